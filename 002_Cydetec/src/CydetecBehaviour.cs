using System;
using System.Collections.Generic;

using UnityEngine;

namespace Cydetec {

	/// <summary>
	/// Base of every view and drawn object: local transform shortcuts, a colour that reaches the
	/// child objects too, parenting, and the tweens of Transition. Tweens advance only when
	/// RunTransition is called (UIView.Run does so for views in the application tree).
	/// </summary>
	public class CydetecBehaviour : MonoBehaviour {
		[SerializeField]
		Color _baseColor = Color.white;

		List<Transition> transitions = new List<Transition>();

		public virtual void Awake() {
			baseColor = DefaultColor;
		}

		#region transform
		/// <summary>
		/// Local position; X, Y and Z are its parts. The virtual screen's y grows downwards.
		/// </summary>
		public Vector3 Position {
			get { return transform.localPosition; }
			set { transform.localPosition = value; }
		}
		public float X { get { return Position.x; } set { Position = new Vector3(value, Y, Z); } }
		public float Y { get { return Position.y; } set { Position = new Vector3(X, value, Z); } }
		public float Z { get { return Position.z; } set { Position = new Vector3(X, Y, value); } }

		public Vector3 WorldPosition { get { return transform.position; } }
		public float WorldX { get { return WorldPosition.x; } }
		public float WorldY { get { return WorldPosition.y; } }

		public Vector3 Scale {
			get { return transform.localScale; }
			set { transform.localScale = value; }
		}
		public float ScaleX { get { return Scale.x; } set { Scale = new Vector3(value, ScaleY, ScaleZ); } }
		public float ScaleY { get { return Scale.y; } set { Scale = new Vector3(ScaleX, value, ScaleZ); } }
		public float ScaleZ { get { return Scale.z; } set { Scale = new Vector3(ScaleX, ScaleY, value); } }

		/// <summary>
		/// Local Euler angles in degrees.
		/// </summary>
		public Vector3 Rotate {
			get { return transform.localEulerAngles; }
			set { transform.localEulerAngles = value; }
		}
		public float RotateX { get { return Rotate.x; } set { Rotate = new Vector3(value, RotateY, RotateZ); } }
		public float RotateY { get { return Rotate.y; } set { Rotate = new Vector3(RotateX, value, RotateZ); } }
		public float RotateZ { get { return Rotate.z; } set { Rotate = new Vector3(RotateX, RotateY, value); } }

		public void SetPosition(float x, float y) {
			SetPosition(x, y, Z);
		}

		public void SetPosition(float x, float y, float z) {
			Position = new Vector3(x, y, z);
		}

		/// <summary>
		/// The size of the collider, which setting does not change; drawn objects and views that
		/// keep a size of their own override both.
		/// </summary>
		public virtual float Width {
			get { return ColliderRect.width; }
			set { }
		}

		public virtual float Height {
			get { return ColliderRect.height; }
			set { }
		}
		#endregion

		#region color
		/// <summary>
		/// The colour as last set, kept for objects whose material does not hold it.
		/// </summary>
		public Color baseColor {
			get { return _baseColor; }
			set { _baseColor = value; }
		}

		public virtual Color DefaultColor {
			get { return Color.white; }
		}

		/// <summary>
		/// The colour of this object's own material; without one, the colour as last set.
		/// </summary>
		protected virtual Color MaterialColor {
			get { return HasMaterial ? renderer.sharedMaterial.color : baseColor; }
			set {
				if (HasMaterial) {
					renderer.sharedMaterial.color = value;
				}
			}
		}

		bool HasMaterial {
			get { return renderer != null && renderer.sharedMaterial != null; }
		}

		/// <summary>
		/// Setting the colour sets it on every CydetecBehaviour below this one as well.
		/// </summary>
		public Color color {
			get { return MaterialColor; }
			set {
				baseColor = value;
				MaterialColor = value;
				ForEachChild(c => c.color = value);
			}
		}

		// A single channel reaches the children alone, so their other channels stay as they are.
		public float ColorR { get { return color.r; } set { SetChannel(0, value); } }
		public float ColorG { get { return color.g; } set { SetChannel(1, value); } }
		public float ColorB { get { return color.b; } set { SetChannel(2, value); } }
		public float ColorA { get { return color.a; } set { SetChannel(3, value); } }

		public void SetColor(float r, float g, float b, float a) {
			color = new Color(r, g, b, a);
		}

		void SetChannel(int channel, float value) {
			Color c = color;
			if (channel == 0) c.r = value;
			else if (channel == 1) c.g = value;
			else if (channel == 2) c.b = value;
			else c.a = value;
			baseColor = c;
			MaterialColor = c;
			ForEachChild(o => o.SetChannel(channel, value));
		}

		void ForEachChild(Action<CydetecBehaviour> action) {
			for (int i = 0; i < transform.childCount; i++) {
				foreach (CydetecBehaviour c in transform.GetChild(i).GetComponents<CydetecBehaviour>()) {
					action(c);
				}
			}
		}
		#endregion

		#region object
		/// <summary>
		/// Really (de)activates the GameObject, so its components and children stop with it.
		/// </summary>
		public virtual bool Active {
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}

		/// <summary>
		/// Active in the hierarchy and not fully transparent.
		/// </summary>
		public bool IsVisible {
			get { return gameObject.activeInHierarchy && ColorA > 0; }
		}

		public int Layer {
			get { return gameObject.layer; }
		}

		public void SetLayerWithChildren(int layer) {
			foreach (Transform t in GetComponentsInChildren<Transform>(true)) {
				t.gameObject.layer = layer;
			}
		}

		/// <summary>
		/// The material given at creation; a tinted object draws with its own copy of it.
		/// </summary>
		protected Material OriginMaterial { get; set; }

		/// <summary>
		/// The drawn area relative to the world position: this object's own renderer, or else
		/// its children's (ObjectUtils.GetRendererRect).
		/// </summary>
		public Rect RendererRect {
			get {
				if (renderer == null) {
					return ObjectUtils.GetRendererRect(gameObject);
				}
				Bounds b = renderer.bounds;
				return new Rect(b.min.x - transform.position.x, b.min.y - transform.position.y, b.size.x, b.size.y);
			}
		}

		public Rect ColliderRect {
			get { return ObjectUtils.GetColliderRect(gameObject); }
		}

		public void Destroy() {
			Destroy(gameObject);
		}
		#endregion

		#region parent
		public void SetParent(CydetecBehaviour parent) {
			SetParent(parent.transform);
		}

		/// <summary>
		/// keepLocal keeps the local position, rotation and scale, so they become relative to the
		/// new parent; false keeps the place in the world instead.
		/// </summary>
		public void SetParent(Transform parent, bool keepLocal = true) {
			Vector3 position = transform.localPosition;
			Quaternion rotation = transform.localRotation;
			Vector3 scale = transform.localScale;
			transform.parent = parent;
			if (keepLocal) {
				transform.localPosition = position;
				transform.localRotation = rotation;
				transform.localScale = scale;
			}
		}

		/// <summary>
		/// Detaches the transform, keeping the place in the world.
		/// </summary>
		public virtual void RemoveParent() {
			transform.parent = null;
		}
		#endregion

		#region transition
		/// <summary>
		/// Each To adds a tween that runs alongside the others; args are Transition's name and
		/// value pairs, e.g. ("x", 100, "time", 0.5f).
		/// </summary>
		public Transition To(params object[] args) {
			return AddTransition(Transition.To(this, null, args));
		}

		public Transition To(Easing.EasingDelegate ease, params object[] args) {
			return AddTransition(Transition.To(this, null, null, ease, args));
		}

		public Transition To(Action<CydetecBehaviour> onFinish, params object[] args) {
			return AddTransition(Transition.To(this, onFinish, args));
		}

		public Transition To(Action<CydetecBehaviour> onFinish, Easing.EasingDelegate ease, params object[] args) {
			return AddTransition(Transition.To(this, null, onFinish, ease, args));
		}

		public Transition To(Action<CydetecBehaviour> onStart, Action<CydetecBehaviour> onFinish, Easing.EasingDelegate ease, params object[] args) {
			return AddTransition(Transition.To(this, onStart, onFinish, ease, args));
		}

		public Transition To(Action<CydetecBehaviour> onStart, Action<CydetecBehaviour> onFinish, Func<CydetecBehaviour, bool> onRun, Easing.EasingDelegate ease, params object[] args) {
			return AddTransition(Transition.To(this, onStart, onFinish, onRun, ease, args));
		}

		Transition AddTransition(Transition t) {
			transitions.Add(t);
			return t;
		}

		/// <summary>
		/// True until RunTransition has dropped the last finished tween, so onFinish has already
		/// fired when this turns false.
		/// </summary>
		public virtual bool IsTransition {
			get { return transitions.Count > 0; }
		}

		/// <summary>
		/// Advances every tween by one frame; a tween removed by a callback meanwhile is skipped.
		/// </summary>
		public void RunTransition() {
			foreach (Transition t in transitions.ToArray()) {
				if (transitions.Contains(t) && t.Run()) {
					transitions.Remove(t);
				}
			}
		}

		/// <summary>
		/// Drops every tween where it stands, without callbacks.
		/// </summary>
		public void RemoveTransitions() {
			transitions.Clear();
		}

		/// <summary>
		/// Ends every tween at its target and fires its onFinish; tweens started by those
		/// callbacks stay.
		/// </summary>
		public void DoneTransitions() {
			Transition[] done = transitions.ToArray();
			transitions.Clear();
			foreach (Transition t in done) {
				t.Done();
			}
		}
		#endregion
	}
}
