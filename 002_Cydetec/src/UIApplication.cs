/*
 * Keeps one persistent root object that runs registered UIView objects and routes input to them.
 * Instance creates it on first access, keeps it across scene loads and subscribes it to
 * InputDevice events. Each Update refreshes the screen and camera, polls InputDevice, runs active
 * views and clears the cached input order. Quit stops updates and exits after half a second.
 */
using System; 
using System.Collections; 
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Cydetec {
	
	public class UIApplication : MonoBehaviour {
		/// <summary>
		/// Empty handlers mean raising these events needs no null check.
		/// </summary>
		public static event Action AppQuit = delegate { };
		public static event Action<bool> AppPause = delegate { };
		
		static bool IsQuit { get; set; }

		List<UIView> viewers = new List<UIView>();
		List<UIView> sortedViewers;

		static UIApplication instance;
		public static UIApplication Instance {
			get {
				if (instance == null) {
					var obj = new GameObject("UIApplication");
					DontDestroyOnLoad(obj);
					instance = obj.AddComponent<UIApplication>();
					instance.SetEventHandler();
				}
				return instance;
			}
		}

		UIApplication() {
		}

		public static bool Exists {
			get {
				return instance != null;
			}
		}
		
		public static void Quit() {
			Instance.StartCoroutine(QuitApplication());
		}

		public static Camera2D MainCamera {
			get {
				return Instance.mainCamera;
			}
		}


		Camera2D mainCamera;


		#region Monobehaviour Functions
		
		void Awake() {
			// A FrameRate of zero or less leaves the target frame rate unchanged.
			if (AppInfo.FrameRate > 0) {
				Application.targetFrameRate = AppInfo.FrameRate;
			}

			mainCamera = Camera2D.CreateDefault();
			mainCamera.transform.parent = transform;
			
			UpdateScreenInfo();
		}
		
		void Update() {
			if (IsQuit) {
				return;
			}
			
			UpdateScreenInfo();

			InputDevice.Update();

			// ToArray takes a snapshot so a view may add or remove views during Run.
			foreach(var v in viewers.ToArray().Where(v => v.Active)) {
				v.Run();
			}

			// Clearing the cache makes the next input event rebuild the order from current view
			// state.
			SortedViewers = null;
		}

		public void OnApplicationQuit() {
			AppQuit();
		}

		public void OnApplicationPause(bool pause) {
			AppPause(pause);
		}

		#endregion

		public static void Add(UIView view) {
			Instance.viewers.Add(view);
			view.SetParent(Instance.transform);
		}

		public static void Remove(UIView view) {
			Instance.viewers.Remove(view);
		}

		public static bool Remove(string name) {
			var view = Instance.viewers.FirstOrDefault(v => v.name == name);
			if (view != null) {
				Remove(view);
				return true;
			}
			return false;
		}

		public static UIView Get(string name) {
			var view = Instance.viewers.FirstOrDefault(v => v.name == name);
			if (view != null) {
				return view;
			}
			return null;
		}
		
		void OnPinch(Vector2 v1, Vector2 v2, float distance) {
			// Any stops at the first view returning true, so the front-most view that handles an
			// event consumes it.
			SortedViewers.Any(view => view.OnPinch(v1, v2, distance));
		}
		
		void OnDown(int fingerId, Vector2 v) {
			SortedViewers.Any(view => view.OnDown(fingerId, v));
		}
		
		void OnUp(int fingerId, Vector2 v) {
			// A release reaches every view rather than stopping at the first.
			SortedViewers.ForEach(view => view.OnUp(fingerId, v));
		}
		
		void OnScroll(Vector2 v1, Vector2 v2, Vector2 v3) {
			SortedViewers.Any(view => view.OnScroll(v1, v2, v3));
		}

		void OnSingleTapUp(Vector2 v) {
			SortedViewers.Any(view => view.OnSingleTapUp(v));
		}

		void OnPressing(Vector2 v, float time) {
			SortedViewers.Any(view => view.OnPressing(v, time));
		}

		void OnLongTap(Vector2 v) {
			SortedViewers.Any(view => view.OnLongTap(v));
		}

		void OnFling(Vector2 v1, Vector2 v2, float velocityX, float velocityY) {
			SortedViewers.Any(view => view.OnFling(v1, v2, velocityX, velocityY));
		}

		void OnBackKey() {
			SortedViewers.Any(view => view.OnBackKey());
		}

		void SetEventHandler() {
			InputDevice.Down += OnDown;
			InputDevice.Scroll += OnScroll;
			InputDevice.LongTap += OnLongTap;
			InputDevice.SingleTap += OnSingleTapUp;
			InputDevice.Flick += OnFling;
			InputDevice.Up += OnUp;
			InputDevice.Pressing += OnPressing;
			InputDevice.BackKey += OnBackKey;
			InputDevice.Pinch += OnPinch;
		}

		/// <summary>
		/// LINQ sorting is stable, so the second sort makes camera depth the main key and Z the
		/// tie-break, both highest first. The setter ignores its value and only clears the cache.
		/// </summary>
		List<UIView> SortedViewers {
			get {
				if (sortedViewers == null) {
					var active = viewers.Where(v => v.Active && v.UserInteraction).OrderByDescending(v => v.Z);
					sortedViewers = active.OrderByDescending(v => v.MainCamera.depth).ToList();
				}
				return sortedViewers;
			}
			set {
				sortedViewers = null;
			}
		}

		static IEnumerator QuitApplication() {
			IsQuit = true;
			yield return new WaitForSeconds(0.5f);
			Application.Quit();
		}
		
		/// <summary>
		/// An orthographic size of CenterY with the camera at the center puts the bottom edge of
		/// the view at y 0.
		/// </summary>
		void UpdateScreenInfo() {
			VirtualScreen.Update();
			mainCamera.orthographicSize = VirtualScreen.CenterY;
			mainCamera.transform.localPosition = new Vector3(VirtualScreen.CenterX, VirtualScreen.CenterY, mainCamera.transform.localPosition.z);
		}
	}
}
