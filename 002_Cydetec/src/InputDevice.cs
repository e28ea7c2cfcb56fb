using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Cydetec {

	/// <summary>
	/// Turns Input's touches (or mouse button 0 as finger 0 when there is no touch) into gestures,
	/// once per frame in Update. Positions are screen pixels; velocities are screen pixels per
	/// second (y up). While Enabled is false nothing is raised and fingers already down are
	/// forgotten.
	/// </summary>
	public static class InputDevice {
		// Screen pixels a finger may move before a press becomes a drag.
		const float TouchSlop = 10;
		// Seconds a finger must rest before a long tap.
		const float LongTapTime = 0.5f;
		// Speed at release, in pixels per second, from which a drag is a flick.
		const float FlickSpeed = 100;

		public static event Action<int, Vector2> Down;
		public static event Action<int, Vector2> Up;
		/// <summary>(start, current, previous) of a one-finger drag, each frame it moves.</summary>
		public static event Action<Vector2, Vector2, Vector2> Scroll;
		public static event Action<Vector2> SingleTap;
		public static event Action<Vector2> LongTap;
		/// <summary>(start, end, velocityX, velocityY) of a drag released fast, before its Up.</summary>
		public static event Action<Vector2, Vector2, float, float> Flick;
		/// <summary>(position, seconds held), each frame a finger stays down.</summary>
		public static event Action<Vector2, float> Pressing;
		/// <summary>(finger 1, finger 2, their distance), each frame one of two fingers moves.</summary>
		public static event Action<Vector2, Vector2, float> Pinch;
		/// <summary>Escape, Android's back key.</summary>
		public static event Action BackKey;

		public static bool Enabled { get; set; } = true;

		class Finger {
			public Vector2 start, last, velocity;
			public float startTime, lastTime;
			public bool moved, longTapped;
		}

		static Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();

		static bool movedNow;

		public static void Update() {
			if (!Enabled) {
				fingers.Clear();
				return;
			}
			if (Input.GetKeyDown(KeyCode.Escape) && BackKey != null) {
				BackKey();
			}

			var seen = new List<int>();
			float now = Time.realtimeSinceStartup;
			movedNow = false;
			if (Input.touchCount > 0) {
				for (int i = 0; i < Input.touchCount; i++) {
					Touch t = Input.GetTouch(i);
					seen.Add(t.fingerId);
					Track(t.fingerId, t.position, t.phase, now);
				}
			} else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) {
				seen.Add(0);
				TouchPhase phase = Input.GetMouseButtonDown(0) ? TouchPhase.Began : Input.GetMouseButtonUp(0) ? TouchPhase.Ended : TouchPhase.Moved;
				Track(0, Input.mousePosition, phase, now);
			}
			// A finger no longer reported is dropped without events.
			foreach (int id in fingers.Keys.Where(id => !seen.Contains(id)).ToArray()) {
				fingers.Remove(id);
			}

			if (fingers.Count == 2 && movedNow && Pinch != null) {
				Finger[] f = fingers.Values.ToArray();
				Pinch(f[0].last, f[1].last, Vector2.Distance(f[0].last, f[1].last));
			}
		}

		static void Track(int id, Vector2 pos, TouchPhase phase, float now) {
			Finger f;
			if (phase == TouchPhase.Began) {
				fingers[id] = new Finger { start = pos, last = pos, startTime = now, lastTime = now };
				if (Down != null) Down(id, pos);
				return;
			}
			// A finger that came down while disabled is not followed.
			if (!fingers.TryGetValue(id, out f)) {
				return;
			}

			bool ended = phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
			if (pos != f.last) {
				movedNow = true;
				if (now > f.lastTime) {
					f.velocity = (pos - f.last) * (1 / (now - f.lastTime));
				}
				f.moved |= Vector2.Distance(pos, f.start) > TouchSlop;
				if (f.moved && fingers.Count == 1 && Scroll != null) {
					Scroll(f.start, pos, f.last);
				}
			} else if (!ended) {
				// A finger at rest loses its speed; lifting it where it last was keeps it.
				f.velocity = Vector2.zero;
			}
			f.last = pos;
			f.lastTime = now;

			if (ended) {
				fingers.Remove(id);
				if (phase == TouchPhase.Ended) {
					if (f.moved) {
						if (Vector2.Distance(f.velocity, Vector2.zero) >= FlickSpeed && Flick != null) {
							Flick(f.start, pos, f.velocity.x, f.velocity.y);
						}
					} else if (!f.longTapped && SingleTap != null) {
						SingleTap(pos);
					}
				}
				if (Up != null) Up(id, pos);
				return;
			}

			if (Pressing != null) Pressing(pos, now - f.startTime);
			if (!f.moved && !f.longTapped && now - f.startTime >= LongTapTime && fingers.Count == 1) {
				f.longTapped = true;
				if (LongTap != null) LongTap(pos);
			}
		}
	}
}
