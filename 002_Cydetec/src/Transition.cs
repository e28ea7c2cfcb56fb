/*
 * Animates numeric properties of a CydetecBehaviour from their current values to targets given as
 * name/value pairs. A To overload checks the pairs and builds the instance, then InitParams reads
 * them: the keys for easing, delay and time set options, and each other key becomes a Value bound
 * to a setter and getter from the two static tables. Run, called each frame, waits out the delay,
 * reads start values, writes eased values and fires the callbacks, while Done jumps straight to
 * the targets.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Cydetec {

	/// <summary>
	/// Tweens named properties of one CydetecBehaviour toward target values over timeMax seconds,
	/// after an optional delay; Run is called once per frame until it returns true.
	/// </summary>
	public class Transition {
		/// <summary>
		/// Keys are the lowercase property names InitParams accepts; both tables need the same
		/// keys, and an unknown name makes the dictionary lookup in Add throw KeyNotFoundException.
		/// </summary>
		static readonly Dictionary<string, Action<CydetecBehaviour, float>> SetElements = new Dictionary<string, Action<CydetecBehaviour, float>> {
			{"x", (o, v) => o.X = v},
			{"y", (o, v) => o.Y = v},
			{"z", (o, v) => o.Z = v},
			{"scalex", (o, v) => o.ScaleX = v},
			{"scaley", (o, v) => o.ScaleY = v},
			{"scalez", (o, v) => o.ScaleZ = v},
			{"rotatex", (o, v) => o.RotateX = v},
			{"rotatey", (o, v) => o.RotateY = v},
			{"rotatez", (o, v) => o.RotateZ = v},
			{"r", (o, v) => o.ColorR = v},
			{"g", (o, v) => o.ColorG = v},
			{"b", (o, v) => o.ColorB = v},
			{"alpha", (o, v) => o.ColorA= v}
		};

		static readonly Dictionary<string, Func<CydetecBehaviour, float>> GetElements = new Dictionary<string, Func<CydetecBehaviour, float>> {
			{"x", (o) => o.X},
			{"y", (o) => o.Y},
			{"z", (o) => o.Z},
			{"scalex", (o) => o.ScaleX},
			{"scaley", (o) => o.ScaleY},
			{"scalez", (o) => o.ScaleZ},
			{"rotatex", (o) => o.RotateX},
			{"rotatey", (o) => o.RotateY},
			{"rotatez", (o) => o.RotateZ},
			{"r", (o) => o.ColorR},
			{"g", (o) => o.ColorG},
			{"b", (o) => o.ColorB},
			{"alpha", (o) => o.ColorA}
		};

		CydetecBehaviour obj;
		Easing.EasingDelegate ease = Easing.Linear;
		float delay;
		float time;
		float timeMax;
		List<Value> values = new List<Value>();

		Action<CydetecBehaviour> onStart;
		Action<CydetecBehaviour> onFinish;
		Func<CydetecBehaviour, bool> onRun;

		Transition(CydetecBehaviour obj, Action<CydetecBehaviour> onStart, Action<CydetecBehaviour> onFinish, Func<CydetecBehaviour, bool> onRun, float time, Easing.EasingDelegate ease) {
			this.obj = obj;
			this.onStart = onStart;
			this.onFinish = onFinish;
			this.onRun = onRun;
			this.time = 0;
			this.timeMax = time;
			this.ease = ease;
		}

		public static Transition To(CydetecBehaviour obj, Action<CydetecBehaviour> onStart, Action<CydetecBehaviour> onFinish, Easing.EasingDelegate ease, params object[] args) {
			return To(obj, onStart, onFinish, null, ease, args);	
		}

		public static Transition To(CydetecBehaviour obj, Action<CydetecBehaviour> onStart, Action<CydetecBehaviour> onFinish, Func<CydetecBehaviour, bool> onRun, Easing.EasingDelegate ease, params object[] args) {
			if (args.Length % 2 != 0) {
				throw new ArgumentException("引数は必ず対になっている必要があります。");
			}
			var t = new Transition(obj, onStart, onFinish, onRun, 0, ease);
			t.InitParams(args);
			return t;
		}

		public static Transition To(CydetecBehaviour obj, Action<CydetecBehaviour> onFinish, params object[] args) {
			if (args.Length % 2 != 0) {
				throw new ArgumentException("引数は必ず対になっている必要があります。");
			}
			var t = new Transition(obj, null, onFinish, null, 0, Easing.Linear);
			t.InitParams(args);
			return t;
		}

		/// <summary>
		/// Returns true once the tween ends or onRun asks to stop. Example with timeMax 1 and
		/// 0.4-second frames: time becomes 0.4, 0.8, then 1.2, and on that third frame the values
		/// are written, onFinish fires and true is returned.
		/// </summary>
		public bool Run() {
			if (delay > 0) {
				delay -= Time.smoothDeltaTime;
				return false;
			}

			if (time < timeMax) {
				// time is still 0 only on the first frame after the delay, so start values are
				// read then rather than at creation.
				if (time == 0) {
					SetStartParam();
					if (onStart != null) {
						onStart(obj);
					}
				}

				time += Time.smoothDeltaTime;
				values.ForEach(v => v.setElement(obj, ease(v.origin, v.next, time, timeMax)));

				if (time >= timeMax) {
					if (onFinish != null) {
						onFinish(obj);
					}
				}

				// If onRun returns true before timeMax is reached, the tween stops without calling
				// onFinish.
				if (onRun != null) {
					if (onRun(obj)) {
						return true;
					}
				}
			}

			return time >= timeMax;
		}

		public void Done() {
			values.ForEach(v => v.setElement(obj, v.next));
			if (onFinish != null) {
				onFinish(obj);
			}
		}
		
		void Add(string name, float next) {
			var v = new Value();
			v.next = next;
			v.setElement = SetElements[name];
			v.getElement = GetElements[name];
			values.Add(v);
		}

		void SetStartParam() {
			foreach (var v in values) {
				v.origin = v.getElement(obj);
				v.move = v.next - v.origin;
			}
		}

		/// <summary>
		/// Example: "x", 10, "time", 0.5 adds one Value for x with target 10 and sets timeMax to
		/// 0.5; an easing value is parsed as an EasingFunc name, ignoring case.
		/// </summary>
		void InitParams(object[] args) {
			for (var i=0; i<args.Length; i+=2) {
				var key = (args[i] as string).ToLower();
				if (key == "easing") {
					ease = EasingFuncExtensions.GetFunc((EasingFunc)Enum.Parse(typeof(EasingFunc), args[i+1] as string, true));
				}
				else if (key == "delay") {
					delay = Convert.ToSingle(args[i+1]);
				}
				else if (key == "time") {
					timeMax = Convert.ToSingle(args[i+1]);
				}
				else {
					Add(key, Convert.ToSingle(args[i+1]));
				}
			}

			// With no "time" pair the targets are applied and onFinish fires at once; Run then
			// returns true on its first call after any delay.
			if (timeMax == 0) {
				Done();
			}
		}

		class Value {
			public float origin;
			public float move;
			public float next;
			public Action<CydetecBehaviour, float> setElement;
			public Func<CydetecBehaviour, float> getElement;
		}
	}
}
