/*
 * Steps a hand-driven coroutine one frame at a time and supports timed waits and nested
 * coroutines. The root instance keeps the deepest running coroutine in Active. A yielded
 * IEnumerator or CoroutineClass becomes a child linked through Parent, and when a child finishes,
 * control returns to its parent. IsNext counts WaitTime down by the given delta and returns false
 * once the whole chain has finished.
 */
using System;
using System.Collections;

namespace Cydetec
{
	public class CoroutineClass {
		IEnumerator coroutine;
		protected internal IEnumerator Coroutine {
			get { return coroutine; }
			set { coroutine = value;	}
		}

		CoroutineClass p;
		public CoroutineClass Parent {
			get { return p; }
			set { p = value;	}
		}
		CoroutineClass active;
		CoroutineClass Active {
			get { return active; }
			set { active = value;	}
		}


		float waitTime;
		public float WaitTime {
			get { return waitTime; }
			set { waitTime = value;	}
		}
		float deltaTime;
		public float DeltaTime {
			get { return deltaTime; }
			set { deltaTime = value; }
		}

		public CoroutineClass(IEnumerator coroutine) {
			Coroutine = coroutine;
			WaitTime = 0;
			DeltaTime = 0;

			Active = this;
		}

		/// <summary>
		/// Only a root advances its chain: once an instance has a Parent it returns false, so it is
		/// not also stepped on its own.
		/// </summary>
		public bool IsNext(float deltaTime) {
			if (Parent != null) {
				return false;
			}
			// Example: WaitTime 0.5 and delta 0.2 leave 0.3, so nothing runs this frame.
			Active.WaitTime -= deltaTime;
			if (0 < Active.WaitTime) {
				return true;
			}

			while (Active.Coroutine.MoveNext ()) {
				if (Active.Coroutine.Current is CydetecWaitForSeconds) {
					var time = Active.Coroutine.Current as CydetecWaitForSeconds;
					Active.WaitTime = time.WaitTime;
					return true;
				}
				// A plain number is taken as seconds to wait.
				if (Active.Coroutine.Current is float || Active.Coroutine.Current is double || Active.Coroutine.Current is int) {
					Active.WaitTime = Convert.ToSingle (Active.Coroutine.Current);
					return true;
				}
				if (Active.Coroutine.Current is CoroutineClass) {
					var c = Active.Coroutine.Current as CoroutineClass;
					if (c.Coroutine != null) {
						c.Parent = Active;
						// Continue from the yielded instance's own active leaf, so an instance
						// started earlier resumes where it stopped.
						Active = c.Active;
						if (0 < Active.WaitTime) {
							return true;
						}
					}
				} else if (Active.Coroutine.Current is IEnumerator) {
					var c = new CoroutineClass(Active.Coroutine.Current as IEnumerator);
					c.Parent = Active;
					Active = c;
				}
				else {
					throw new ArgumentException("return value was not CydetecWaitForSeconds or CroutineClass");
				}
			}
			// 内包型コルーチン制御
			if (Active.Parent != null) {
				// The child is exhausted, so resume the parent at once with delta 0 so that this
				// frame's time is not subtracted twice.
				Active = Active.Parent;
				return IsNext (0);
			}
			return false;
		}
	}
}
