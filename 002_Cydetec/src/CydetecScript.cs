/*
 * Drives CoroutineClass roots from Unity's Update, advancing each by Time.smoothDeltaTime and
 * dropping those that finish. Starting a coroutine runs it once at once, and one that finishes on
 * that first step is never stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace Cydetec
{    
	public class CydetecScript : CydetecBehaviour
	{
		List<CoroutineClass> coroutines = new List<CoroutineClass>();
		public int Count { get { return coroutines.Count; } }

		// Update is called once per frame
		void Update ()
		{
			if (coroutines.Count == 0) {
				return;
			}

			CoroutineClass coroutine;
			// Loop over a copy so that removing finished entries does not disturb the iteration.
			var array = coroutines.ToArray ();
			for (var i = 0; i < array.Length; i++) {
				coroutine = array [i];
				if (!coroutine.IsNext (Time.smoothDeltaTime)) {
					coroutines.Remove (coroutine);
				}
			}
		}

		public CoroutineClass StartCydetecCoroutine(IEnumerator coroutine) {
			var c = new CoroutineClass (coroutine);
			if (c.IsNext (0)) {
				coroutines.Add (c);
				return c;
			} else {
				// The returned instance has a null coroutine, so yielding it from another
				// coroutine is skipped as already done.
				return new CoroutineClass (null);
			}
		}

		public bool ExistCoroutine() {
			return coroutines.Count != 0;
		}

		public void Remove (IEnumerator coroutine)
		{
			// Compares by reference with each root enumerator only, not with nested children.
			coroutines.RemoveAll (c => c.Coroutine == coroutine);
		}

		public void RemoveAllCoroutine ()
		{
			coroutines.Clear ();
		}

		public void RemoveAll(Predicate<IEnumerator> match)
		{
			coroutines.RemoveAll (coroutine => match (coroutine.Coroutine));
		}
	}
}
