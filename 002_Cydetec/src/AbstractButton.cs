/*
 * Declares a selectable view whose selection changes are announced through an event.
 */
using UnityEngine;
using System;

namespace Cydetec
{
	public abstract class AbstractButton : UIView
	{
		public abstract bool Selected { get; set; }
		
		public abstract event Action<AbstractButton, bool> SelectedHandler;
	}
}
