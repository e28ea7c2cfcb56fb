// Stands in for Unity 4's engine API: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, ScriptableObject and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		[NonSerialized] internal int instanceId = ++lastId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal string objectName = "";

		public string name
		{
			get { var c = this as Component; return c != null && c.go != null ? c.go.objectName : objectName; }
			set { var c = this as Component; if (c != null && c.go != null) c.go.objectName = value; else objectName = value; }
		}

		public override int GetHashCode() { return instanceId; }
		public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }

		// A copy of an asset (Material, Mesh, ...); its own collections are copied by AfterClone.
		internal Object CloneAsset()
		{
			var o = (Object)MemberwiseClone();
			o.instanceId = ++lastId;
			o.objectName = objectName + "(Clone)";
			o.AfterClone();
			return o;
		}
		internal virtual void AfterClone() { }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
		/// <summary>
		/// Does nothing here; in Unity the object is kept alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }

		public static Object FindObjectOfType(Type type)
		{
			var all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in Engine.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (var c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			var arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool selfActive = true;
		[NonSerialized] internal Transform tr;
		string tagName = "Untagged";
		/// <summary>
		/// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for any
		/// other value.
		/// </summary>
		public int layer;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool withTransform)
		{
			objectName = name;
			Engine.objects.Add(this);
			if (withTransform) AddComponent(typeof(Transform));
		}

		public Transform transform { get { return tr; } }
		/// <summary>
		/// Any string is stored here; Unity rejects a tag that is not defined in the project's tag
		/// list with an error.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get
			{
				for (var t = tr; t != null; t = t.parentTr)
					if (!t.go.selfActive) return false;
				return !destroyed;
			}
		}
		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			var before = Engine.ActiveStates(tr);
			selfActive = value;
			Engine.ApplyActiveChanges(before);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			var t = Engine.FindType(className, typeof(Component));
			if (t == null)
			{
				Debug.LogError("AddComponent asking for invalid class name '" + className + "'");
				return null;
			}
			return AddComponent(t);
		}
		public Component AddComponent(Type type)
		{
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent: can't add component of type '" + type.Name + "'");
				return null;
			}
			if (type == typeof(Transform) && tr != null) return null;
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Activate(c);
			return c;
		}
		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (c is Transform) tr = (Transform)c;
			if (c is Behaviour) Engine.behaviours.Add((Behaviour)c);
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		internal Component GetComponent(Type type)
		{
			foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return (T[])GetComponentsInChildren(typeof(T), includeInactive); }
		internal Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			Collect(tr, type, includeInactive, list);
			return Engine.TypedArray(list, type);
		}
		static void Collect(Transform t, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !t.go.activeInHierarchy) return;
			foreach (var c in t.go.components) if (type.IsInstanceOfType(c)) list.Add(c);
			foreach (var child in t.children.ToArray()) Collect(child, type, includeInactive, list);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			var all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(go => !go.destroyed && go.activeInHierarchy && go.tagName == tag).ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.tr; } }

		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Camera camera { get { return go.GetComponent<Camera>(); } }
		public Animation animation { get { return go.GetComponent<Animation>(); } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool enabledFlag = true;
		[NonSerialized] internal bool live;      // OnEnable was called and OnDisable not yet
		[NonSerialized] internal bool started;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (value) Engine.Activate(this); else Engine.Deactivate(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			var m = Engine.FindMessage(GetType(), methodName);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var routine = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[1]) as IEnumerator;
			return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.Send(so, "Awake", null);
			Engine.Send(so, "OnEnable", null);
			return so;
		}
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform parentTr;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		protected Transform() { }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
			set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
			set { localRot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
		}
		/// <summary>
		/// Only a setter here; in Unity eulerAngles can also be read.
		/// </summary>
		public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentTr == null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = localPos + localRot * Vector3.Scale(localScl, p);
			return parentTr == null ? v : parentTr.TransformPoint(v);
		}
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTr != null) p = parentTr.InverseTransformPoint(p);
			var v = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform parent { get { return parentTr; } set { SetParent(value); } }
		void SetParent(Transform p)
		{
			if (p == parentTr) return;
			for (var t = p; t != null; t = t.parentTr)
				if (t == this) { Debug.LogError("Can't make a transform a child of itself or of one of its children"); return; }
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			var before = Engine.ActiveStates(this);
			if (parentTr != null) parentTr.children.Remove(this);
			parentTr = p;
			if (p != null) p.children.Add(this);
			position = pos;
			rotation = rot;
			var ps = p == null ? Vector3.one : p.lossyScale;
			localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			Engine.ApplyActiveChanges(before);
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	// Instantiate: copies the object tree; each script gets what Unity serializes (public or [SerializeField] fields of
	// serializable types), references into the copied tree are pointed at the copies; engine components copy their state.
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The thing you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var src = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (src == null) return original.CloneAsset();
			var root = CopyTree(src.tr, null, map);
			root.go.objectName += "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map, 0);
			root.localPosition = src.tr.position;
			root.localRotation = src.tr.rotation;
			foreach (var c in root.go.GetComponentsInChildren<Component>(true)) Engine.Activate(c);
			return (Object)map[original];
		}

		static Transform CopyTree(Transform src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.go.objectName, false) { layer = src.go.layer, tag = src.go.tag };
			go.selfActive = src.go.selfActive;
			map[src.go] = go;
			foreach (var c in src.go.components)
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			if (parent != null)
			{
				go.tr.parentTr = parent;
				parent.children.Add(go.tr);
			}
			foreach (var child in src.children) CopyTree(child, go.tr, map);
			return go.tr;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			var b = src as Behaviour;
			if (b != null) ((Behaviour)dst).enabledFlag = b.enabledFlag;
			for (var t = dst.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(Fields))
				{
#pragma warning disable SYSLIB0050
					if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
#pragma warning restore SYSLIB0050
					if (engine)
					{
						var v = f.GetValue(src);
						f.SetValue(dst, v is Object ? Remap((Object)v, map) : v);
						continue;
					}
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (!Serializable(f.FieldType, true)) continue;
					f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, depth));
				}
			}
			if (src is Object) ((Object)dst).AfterClone();
		}

		static object Remap(Object o, Dictionary<object, object> map)
		{
			object m;
			return (object)o != null && map.TryGetValue(o, out m) ? m : o;
		}

		static object Copy(object value, Type type, Dictionary<object, object> map, int depth)
		{
			if (typeof(Object).IsAssignableFrom(type)) return Remap((Object)value, map);
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) return value;
			if (depth >= 7) return null;
			if (type.IsArray)
			{
				if (value == null) return Array.CreateInstance(type.GetElementType(), 0);
				var a = (Array)value;
				var copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), type.GetElementType(), map, depth + 1), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				if (value != null)
					foreach (var item in (IList)value) list.Add(Copy(item, type.GetGenericArguments()[0], map, depth + 1));
				return list;
			}
			var obj = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			if (value != null) CopyFields(value, obj, map, depth + 1);
			return obj;
		}

		static bool Serializable(Type t, bool top)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
			if (t.IsArray) return top && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
			if (t.IsGenericType) return top && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0], false);
#pragma warning disable SYSLIB0050
			return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsInterface
				&& !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
#pragma warning restore SYSLIB0050
		}
	}
}
