/*
 * Makes added buttons behave as a radio group: when one reports being selected, the previously
 * tracked button is re-enabled and deselected, and the new one stops accepting input.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cydetec
{
    public class ButtonGroup
    {
		private AbstractButton selectedButton;
		
		public static ButtonGroup CreateButtonGroup()
		{
			return new ButtonGroup();
		}
		
		public void Add(AbstractButton button)
		{
			buttons.Add(button);
			button.SelectedHandler += SelectedAction;
		}
		
		private void SelectedAction(AbstractButton button, bool selected)
		{
			// Deselect notifications are ignored; only a true selection changes which button is
			// tracked.
			if (selected) 
			{
				if(selectedButton != null)
				{
					selectedButton.UserInteraction = true;
					selectedButton.Selected = false;
				}
				selectedButton = button;
				selectedButton.UserInteraction = false;
			}
		}
		
		private List<AbstractButton> buttons = new List<AbstractButton>();
		
	}
}
