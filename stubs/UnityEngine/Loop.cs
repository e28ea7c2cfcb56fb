// Stands in for Unity 4's engine API: the player loop (messages, coroutines, destroys) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unity derives WaitForSeconds, WaitForEndOfFrame, Coroutine and AsyncOperation from
	/// YieldInstruction, but here they share no common base class.
	/// </summary>
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done, yieldedAtEnd;
		internal object current;
		internal int yieldFrame;
		internal double wakeAt;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
		internal Coroutine() { }
	}

	/// <summary>
	/// Only isDone is offered here, while Unity's AsyncOperation also has progress, priority and
	/// allowSceneActivation.
	/// </summary>
	public class AsyncOperation
	{
		internal bool done;
		public bool isDone { get { return done; } }
	}

	// The engine's world and its frame, driven by StandIn.Frame.
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		internal static int frame;
		internal static double time, realtime;
		internal static float delta = 1f / 60;
		static bool atEndOfFrame;

		/// <summary>
		/// Each frame advances time by this fixed step times timeScale, and realtime by the step
		/// alone: 1/targetFrameRate when that is positive, else 1/60 s. Unity instead measures the
		/// elapsed wall-clock time.
		/// </summary>
		internal static float Step { get { return Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60; } }

		internal static void Frame()
		{
			frame++;
			delta = Step * Time.timeScale;
			Input.NextFrame();
			NotificationServices.Deliver();
			for (int i = 0; i < behaviours.Count; i++)
			{
				var b = behaviours[i];
				if (!b.live || b.started) continue;
				b.started = true;
				var r = Send(b, "Start", null) as IEnumerator;
				if (r != null && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, r, null);
			}
			Call("Update");
			foreach (var c in coroutines.ToArray())
				if (Ready(c)) Resume(c);
			Call("LateUpdate");
			atEndOfFrame = true;
			foreach (var c in coroutines.ToArray())
				if (!c.done && c.current is WaitForEndOfFrame && (c.yieldFrame < frame || !c.yieldedAtEnd)) Resume(c);
			atEndOfFrame = false;
			for (int i = 0; i < doomed.Count; i++)
			{
				if (doomed[i].Value > time + 1e-6) continue;
				var o = doomed[i].Key;
				doomed.RemoveAt(i--);
				if (o) DestroyNow(o);
			}
			time += delta;
			realtime += Step;
		}

		static void Call(string message)
		{
			foreach (var b in behaviours.ToArray())
				if (b.live && b.started && !b.destroyed) Send(b, message, null);
		}

		internal static void Reset()
		{
			foreach (var go in objects.ToArray())
				if (!go.destroyed && go.tr.parentTr == null) DestroyNow(go);
			foreach (var go in objects)
			{
				foreach (var c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			doomed.Clear();
			frame = 0;
			time = realtime = 0;
			Time.timeScale = 1f;
			Application.Restart();
			Input.Reset();
			Screen.SetResolution(640, 960, true);
			NotificationServices.Reset();
			AssetLoader.Reset();
		}

		// Messages: found by name on the class or its bases, any access; an exception is logged and the frame goes on.
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		internal static MethodInfo FindMessage(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo m;
			if (messages.TryGetValue(key, out m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return messages[key] = m;
		}
		internal static object Send(Object target, string name, object arg)
		{
			var m = FindMessage(target.GetType(), name);
			if (m == null || m.GetParameters().Length != (arg == null ? 0 : 1)) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return null;
		}
		internal static void SendAll(string name, object arg)
		{
			foreach (var b in behaviours.ToArray())
				if (b.live && b is MonoBehaviour) Send(b, name, arg);
		}

		// Active state: Awake once the object is active, OnEnable/OnDisable as enabled and active change.
		internal static void Activate(Component c)
		{
			if (c.destroyed || !c.go.activeInHierarchy) return;
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake", null);
			}
			var b = c as Behaviour;
			if (b != null && b.enabled && !b.live && !b.destroyed && b.go.activeInHierarchy)
			{
				b.live = true;
				Send(b, "OnEnable", null);
			}
		}
		internal static void Deactivate(Component c)
		{
			var b = c as Behaviour;
			if (b == null || !b.live) return;
			b.live = false;
			Send(b, "OnDisable", null);
		}
		internal static List<KeyValuePair<GameObject, bool>> ActiveStates(Transform root)
		{
			var list = new List<KeyValuePair<GameObject, bool>>();
			Walk(root, t => list.Add(new KeyValuePair<GameObject, bool>(t.go, t.go.activeInHierarchy)));
			return list;
		}
		internal static void ApplyActiveChanges(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (var p in before)
			{
				var go = p.Key;
				if (go.destroyed || go.activeInHierarchy == p.Value) continue;
				foreach (var c in go.components.ToArray())
				{
					if (p.Value)
					{
						Deactivate(c);
						if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, x => true);
					}
					else Activate(c);
				}
			}
		}
		static void Walk(Transform t, Action<Transform> action)
		{
			action(t);
			foreach (var c in t.children.ToArray()) Walk(c, action);
		}

		// Destroy
		internal static void ScheduleDestroy(Object o, float t)
		{
			doomed.Add(new KeyValuePair<Object, double>(o, t > 0 ? time + t : -1));
		}
		internal static void DestroyNow(Object o)
		{
			var go = o as GameObject;
			var comp = o as Component;
			if (comp is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			if (go != null)
			{
				var all = new List<GameObject>();
				Walk(go.tr, t => all.Add(t.go));
				foreach (var g in all)
					foreach (var c in g.components.ToArray()) Deactivate(c);
				foreach (var g in all)
					foreach (var c in g.components.ToArray()) Unbind(c);
				if (go.tr.parentTr != null) go.tr.parentTr.children.Remove(go.tr);
				go.tr.parentTr = null;
				foreach (var g in all)
				{
					foreach (var c in g.components) c.destroyed = true;
					g.destroyed = true;
					objects.Remove(g);
				}
			}
			else if (comp != null)
			{
				Deactivate(comp);
				Unbind(comp);
				comp.go.components.Remove(comp);
				comp.destroyed = true;
			}
			else
			{
				if (o is ScriptableObject)
				{
					Send(o, "OnDisable", null);
					Send(o, "OnDestroy", null);
				}
				o.destroyed = true;
			}
		}
		static void Unbind(Component c)
		{
			if (c.awoken) Send(c, "OnDestroy", null);
			var mb = c as MonoBehaviour;
			if (mb != null) StopCoroutines(mb, x => true);
			if (c is Behaviour) behaviours.Remove((Behaviour)c);
		}

		// Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Resume(c);
			return c;
		}
		static bool Ready(Coroutine c)
		{
			if (c.done || c.yieldFrame >= frame) return false;
			var y = c.current;
			if (y is WaitForEndOfFrame) return false;
			if (y is WaitForSeconds) return time + 1e-6 >= c.wakeAt;
			if (y is Coroutine) return ((Coroutine)y).done;
			if (y is WWW) return ((WWW)y).isDone;
			if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
			return true;
		}
		static void Resume(Coroutine c)
		{
			object y;
			try
			{
				if (!c.routine.MoveNext())
				{
					Finish(c);
					return;
				}
				y = c.routine.Current;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				Finish(c);
				return;
			}
			if (c.done) return;
			if (y is IEnumerator) y = StartCoroutine(c.owner, (IEnumerator)y, null);
			c.current = y;
			c.yieldFrame = frame;
			c.yieldedAtEnd = atEndOfFrame;
			if (y is WaitForSeconds) c.wakeAt = time + ((WaitForSeconds)y).seconds;
			var sub = y as Coroutine;
			if (sub != null && !sub.done) sub.waiters.Add(c);
		}
		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
			foreach (var w in c.waiters)
				if (!w.done && w.current == c) Resume(w);
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (var c in coroutines.ToArray())
				if (c.owner == (object)owner && match(c))
				{
					c.done = true;
					coroutines.Remove(c);
				}
		}

		// Types by class name, in every loaded assembly
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static Type FindType(string name, Type baseType)
		{
			Type found;
			if (types.TryGetValue(name, out found) && baseType.IsAssignableFrom(found)) return found;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = asm.GetTypes(); }
				catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
				found = all.FirstOrDefault(t => (t.FullName == name || t.Name == name) && !t.IsAbstract && baseType.IsAssignableFrom(t));
				if (found != null) return types[name] = found;
			}
			return null;
		}

		internal static Component[] TypedArray(IEnumerable<Component> items, Type type)
		{
			var list = items.ToList();
			var arr = Array.CreateInstance(typeof(Component).IsAssignableFrom(type) ? type : typeof(Component), list.Count);
			for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
			return (Component[])arr;
		}
	}
}
