using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Cydetec
{
	/// <summary>
	/// Panel is a collection of <see cref="UIView"/>
	/// created by <see cref="UIPanel.CreatePanelFromScene(string, SceneLoadedCallBack)">CreatePanelFromScene</see> or other.
    /// </summary>
    /// <seealso cref="System.Collections.Generic.IEnumerable{UIView}" />
	public class UIPanel : UIView, IEnumerable<UIView>
	{
        #region basic




        /// <summary>
        /// Creates the UIPanel.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The created UIPanel</returns>
		public static UIPanel CreateUIPanel(string name)
		{
			GameObject obj = new GameObject(name);
			return obj.AddComponent<UIPanel>();
		}

		/// <summary>
		/// Creates the panel from scene.
		/// The <paramref name="scene" /> created on the UIEditor is loaded
		/// additively and its views are added to the panel.
		/// <paramref name="callback" /> is called after loading.
		/// </summary>
		/// <param name="scene">The scene.</param>
		/// <param name="callback">The callback.</param>
		/// <returns>
		/// The created panel.
		/// </returns>
		public static UIPanel CreatePanelFromScene(string scene, SceneLoadedCallBack callback)
		{
			UIPanel panel = new GameObject(scene).AddComponent<UIPanel>();
			panel.LoadLevel(scene, callback);
			return panel;
		}

		/// <summary>
		/// Same as CreatePanelFromScene, but the scene is loaded in the background where the
		/// license allows it.
		/// </summary>
		public static UIPanel CreatePanelFromSceneAsync(string scene, SceneLoadedCallBack callback)
		{
			UIPanel panel = new GameObject(scene).AddComponent<UIPanel>();
			panel.LoadLevelAsync(scene, callback);
			return panel;
		}

        /// <summary>
        /// Gets a <see cref="UIView">UIView</see> with <paramref name="i"/> index from viewers.
        /// </summary>
        /// <value>
        /// The <see cref="UIView">UIView</see>.
        /// </value>
        /// <param name="i">The index.</param>
        /// <returns>The <see cref="UIView">UIView</see> at the index.</returns>
		public UIView this[int i]
		{
			get
			{
				return viewers[i];
			}
		}

        /// <summary>
        /// Gets a <see cref="UIView">UIView</see> with <paramref name="name"/> name from viewers.
        /// </summary>
        /// <value>
        /// The <see cref="UIView">UIView</see>.
        /// </value>
        /// <param name="name">The name.</param>
        /// <returns>
        /// The <see cref="UIView">UIView</see> if <c>true</c> , null if <c>false</c>.
        /// </returns>
        public override UIView this[string name]
        {
            get
            {
                // Returns the first view with a matching name, or null if none matches.
                if (viewers.Any(v => v.name == name))
                    return viewers.FirstOrDefault(v => v.name == name);
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>
        /// list enumerator
        /// </returns>
        public IEnumerator<UIView> GetEnumerator()
        {
            for (int i = 0; i < viewers.Count; i++)
            {
                yield return viewers[i];
            }
        }

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return viewers.GetEnumerator();
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int Count
        {
            get { return viewers.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether [is transition].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is transition]; otherwise, <c>false</c>.
        /// </value>
        public override bool IsTransition
        {
            // The panel counts as moving if it or any of its direct child views is moving.
            get { return viewers.Any(v => v.IsTransition) || base.IsTransition; }
        }
        #endregion

        #region viewer 


        /// <summary>
        /// The viewers
        /// </summary>
        [SerializeField]
        protected List<UIView> viewers = new List<UIView>();


        /// <summary>
        /// Gets the view rect.
        /// </summary>
        /// <value>
        /// The view rect.
        /// </value>
        public override Rect ViewRect
        {
            get
            {
                // The bounds start from the first child's rect, not an empty rect, so the origin
                // is not pulled into the union. With no children the result is a zero-size rect at
                // the panel's position.
                bool first = false;
                Rect result = new Rect();
                foreach (UIView view in viewers)
                {
                    if (!first)
                    {
                        first = true;
                        result = view.ViewRect;
                    }
                    else
                    {
                        result = result.Union(view.ViewRect);
                    }
                }
                // Child rects are local to the panel, so the panel's own offset is added to give
                // the result in the parent's space.
                result.x += X;
                result.y += Y;
                return result;
            }
        }

        /// <summary>
        /// Adds the specified view.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <returns>
        /// Returns itself as UIPanel.
        /// </returns>
        public override UIView Add(UIView view)
        {
            return Add(view, true);
        }

        /// <summary>
        /// Adds the specified view.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="keepLocal">if set to <c>true</c> [keep local].</param>
        /// <returns>Returns itself as UIPanel.</returns>
        public virtual UIView Add(UIView view, bool keepLocal)
        {
            // A panel is never added to itself. Adding it would make it its own parent.
            if (view != this)
            {
                // The view is first detached from any previous parent, so it is never listed in
                // two panels.
                view.RemoveParent();
                viewers.Add(view);
                view.SetParent(this.transform, keepLocal);
                view.Parent = this;
                // The child takes this panel's camera and layer, so it renders and hit-tests
                // alongside the panel.
                view.SetCameraWithChildren(MainCamera, Layer);
            }
            return this;
        }

        /// <summary>
        /// Remove added view.
        /// And Set parent NULL.
        /// </summary>
        /// <param name="view">The view.</param>
        public override void Remove(UIView view)
        {
            // The view's position is saved before it is detached and restored afterwards, so it
            // keeps its place in the world.
            Vector3 before = view.Position;
            viewers.Remove(view);
            view.transform.parent = null;
            view.Position = before;
            view.Parent = null;
        }

        /// <summary>
        /// Removes all.
        /// </summary>
        public virtual void RemoveAll()
        {
            // A copy is walked because RemoveSelf can change the list while it is being iterated.
            UIView[] views = viewers.ToArray();
            foreach (UIView view in views)
            {
                view.RemoveSelf();
            }
            viewers.Clear();
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            // Unlike Remove, this leaves the transform hierarchy as it is and only clears the
            // logical parent.
            viewers.ForEach(v => v.Parent = null);
            viewers.Clear();
        }

        /// <summary>
        /// Performs the specified action on each element of the System.Collections.Generic.List`1.
        /// </summary>
        /// <param name="action">The System.Action`1 delegate to perform on each element of the System.Collections.Generic.List`1.</param>
        /// <exception cref="ArgumentNullException"><paramref name="action">action</paramref> is null.</exception>
        public void ForEach(Action<UIView> action)
        {
            viewers.ForEach(action);
        }

        /// <summary>
        /// Searches for an element that matches the conditions defined by the specified predicate,
        /// and returns the first occurrence within the entire System.Collections.Generic.List`1.
        /// </summary>
        /// <param name="match">The System.Predicate`1 delegate that defines the conditions of the element to search for.</param>
        /// <returns>
        /// The first element that matches the conditions defined by the specified
        ///	predicate, if found; otherwise, the default value for type <see cref="UIView" />.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="match">match</paramref> is null.</exception>
        public UIView Find(Predicate<UIView> match)
        {
            return viewers.Find(match);
        }

        /// <summary>
        /// Searches for an element that matches the conditions defined by the specified predicate,
        /// and returns all elements that meets conditions.
        /// </summary>
        /// <param name="match">The System.Predicate`1 delegate that defines the conditions of the element to search for.</param>
        /// <returns>
        /// List of that matches the conditions defined by the specified
        /// predicate, if found; otherwise, empty list.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="match">match</paramref> is null.</exception>
        public List<UIView> FindAll(Predicate<UIView> match)
        {
            return viewers.FindAll(match);
        }

        /// <summary>
        /// Returns the index of the specified view.
        /// </summary>
        /// <param name="item">The view.</param>
        /// <returns>
        /// The index of the view if found; otherwise, -1.
        /// </returns>
        public int IndexOf(UIView item)
        {
            return viewers.IndexOf(item);
        }

        /// <summary>
        /// Sorts this instance.
        /// </summary>
        public void Sort(Comparison<UIView> comparison)
        {
            viewers.Sort(comparison);
        }
        #endregion

        #region method


        /// <summary>
        /// Runs the view.
        /// </summary>
        protected override void RunView()
        {
            // The loop walks a snapshot, so views that add or remove siblings during Run do not
            // break it.
            foreach (UIView view in viewers.ToArray().Where(v => v.Active))
            {
                view.Run();
            }
            // The touch order is reset every frame, so it picks up changes in Z, Active,
            // interaction or camera since the last frame.
            SortedViewers = null;
        }


        public override bool Contains(float x, float y)
        {
            return viewers.Where(v => v.UserInteraction && v.IsVisible && v.Active).Any(v => v.Contains(x, y));
        }

        /// <summary>
        /// Called when [down].
        /// </summary>
        /// <param name="v">The v.</param>
        /// <returns>
        /// True if receive touch, false if not.
        /// </returns>
        public override bool OnDown(int fingerId, Vector2 v)
        {
            // The first child in depth order that accepts the down event wins. The panel's own
            // handler still runs, but its result is overridden by true.
            foreach (UIView view in SortedViewers)
            {
                if (view.OnDown(fingerId, v))
                {
                    base.OnDown(fingerId, v);
                    return true;
                }
            }
            return base.OnDown(fingerId, v);
        }

        /// <summary>
        /// Called when [up].
        /// </summary>
        /// <param name="v">The v.</param>
        public override void OnUp(int fingerId, Vector2 v)
        {
            // Up is sent to every child, not only to the one that took the down, so no child is
            // left in a pressed state.
            base.OnUp(fingerId, v);
            SortedViewers.ForEach(view => view.OnUp(fingerId, v));
        }

        /// <summary>
        /// Called when [single tap up].
        /// </summary>
        /// <param name="v">The v.</param>
        /// <returns>
        /// A value indicating whether the event was received.
        /// </returns>
        public override bool OnSingleTapUp(Vector2 v)
        {
            if (base.OnSingleTapUp(v))
            {
                return true;
            }
            return SortedViewers.Any(view => view.OnSingleTapUp(v));
        }

        /// <summary>
        /// Called when [pressing].
        /// </summary>
        /// <param name="v">The v.</param>
        /// <param name="time">The time.</param>
        /// <returns>
        /// A value indicating whether the event was received.
        /// </returns>
        public override bool OnPressing(Vector2 v, float time)
        {
            if (base.OnPressing(v, time))
            {
                return true;
            }
            return SortedViewers.Any(view => view.OnPressing(v, time));
        }

        /// <summary>
        /// Called when [long tap].
        /// </summary>
        /// <param name="v">The v.</param>
        /// <returns>
        /// A value indicating whether the event was received
        /// </returns>
        public override bool OnLongTap(Vector2 v)
        {
            if (base.OnLongTap(v))
            {
                return true;
            }
            return SortedViewers.Any(view => view.OnLongTap(v));
        }

        /// <summary>
        /// Called when [scroll].
        /// </summary>
        /// <param name="v1">The v1.</param>
        /// <param name="v2">The v2.</param>
        /// <param name="v3">The v3.</param>
        /// <returns>
        /// A value indicating whether the event was received.
        /// </returns>
        public override bool OnScroll(Vector2 v1, Vector2 v2, Vector2 v3)
        {
            // For scroll and fling the children get the first chance, so inner scrollable views
            // take priority over the panel. For taps, long presses and pinch the panel itself goes
            // first.
            if (SortedViewers.Any(view => view.OnScroll(v1, v2, v3)))
            {
                return true;
            }
            if (base.OnScroll(v1, v2, v3))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called when [fling].
        /// </summary>
        /// <param name="v1">The v1.</param>
        /// <param name="v2">The v2.</param>
        /// <param name="velocityX">The velocity x.</param>
        /// <param name="velocityY">The velocity y.</param>
        /// <returns>
        /// A value indicating whether the event was received.
        /// </returns>
        public override bool OnFling(Vector2 v1, Vector2 v2, float velocityX, float velocityY)
        {
            if (SortedViewers.Any(view => view.OnFling(v1, v2, velocityX, velocityY)))
            {
                return true;
            }
            else if (base.OnFling(v1, v2, velocityX, velocityY))
            {
                // When the panel itself consumes the fling, its direct children are told their
                // touch was cancelled.
                ForEach(v => v.OnCanceled());
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called when [pinch].
        /// </summary>
        /// <param name="v1">The v1.</param>
        /// <param name="v2">The v2.</param>
        /// <param name="distance">The distance.</param>
        /// <returns>
        /// A value indicating whether the event was received.
        /// </returns>
        public override bool OnPinch(Vector2 v1, Vector2 v2, float distance)
        {
            if (base.OnPinch(v1, v2, distance))
            {
                return true;
            }
            return SortedViewers.Any(view => view.OnPinch(v1, v2, distance));
        }

        /// <summary>
        /// Called when [canceled].
        /// </summary>
        protected internal override void OnCanceled()
        {
            base.OnCanceled();
            SortedViewers.ForEach(view => view.OnCanceled());
        }



        #endregion

        #region level


        /// <summary>
        /// Level loaded delegate
        /// </summary>
        /// <param name="panel">The panel.</param>
        public delegate void SceneLoadedCallBack(UIPanel panel);



        /// <summary>
        /// Loads the level.
        /// </summary>
        /// <param name="level">The level.</param>
		protected void LoadLevel(string level, SceneLoadedCallBack callback)
		{
			Application.LoadLevelAdditive(level);
			// The additive load finishes on a later frame, so the editor scene is polled from a
			// coroutine.
			StartCoroutine(AddObject(level, callback));
		}

        /// <summary>
        /// Loads the level async.
        /// </summary>
        /// <param name="level">The level.</param>
		protected void LoadLevelAsync(string level, SceneLoadedCallBack callback)
		{
			// Background loading requires a Pro license. Without one, loading falls back to the
			// blocking additive load.
			if (Application.HasProLicense())
			{
				StartCoroutine(AddObjectAsync(level, callback));
			}
			else
			{
				LoadLevel(level, callback);
			}
		}

        /// <summary>
        /// Adds the object.
        /// Waits frame by frame until the editor scene is found.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <returns></returns>
		private IEnumerator AddObject(string level, SceneLoadedCallBack callback)
		{
			UIEditorScene scene;
			// The loop yields before the first lookup, because the scene's objects do not exist in
			// the frame the load was requested. If a scene of that name never appears, it polls
			// forever.
			do
			{
				yield return 0;
				scene = GetEditorScene(level);
			}
			while (scene == null);
			SetLevel(scene, callback);
		}

        /// <summary>
        /// Adds the object asynchronous.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <returns></returns>
		private IEnumerator AddObjectAsync(string level, SceneLoadedCallBack callback)
		{
			AsyncOperation operation = Application.LoadLevelAdditiveAsync(level);
			while (!operation.isDone)
			{
				yield return 0;
			}
			// The lookup is not checked for null. If the loaded scene has no UIEditorScene with
			// this name, SetLevel fails.
			UIEditorScene scene = GetEditorScene(level);
			SetLevel(scene, callback);
		}

        /// <summary>
        /// Sets the level.
        /// </summary>
        /// <param name="scene">The scene.</param>
		private void SetLevel(UIEditorScene scene, SceneLoadedCallBack callback)
		{
			//get infomation from UIEditorScene
			scene.EditorToPanel(this);
			// Only direct views added by EditorToPanel are walked here. Child panels pull in their
			// own descendants recursively.
			foreach (UIView view in viewers)
			{
				view.SetEditorSetting();
				if (view is UIPanel)
				{
					(view as UIPanel).ChildrenToViewers();
				}
			}

			// The loaded scene brings its own main camera, and any root-level one is destroyed.
			// This runs after the views have taken their camera settings.
			RemoveCamera();
			
			// Leftover objects are kept under this panel so they stay alive with it, and an empty
			// editor scene root is destroyed at once.
			if (scene.transform.childCount > 0)
			{
				scene.transform.parent = transform;
			}
			else
			{
				DestroyImmediate(scene.gameObject);
			}

            if (callback != null)
            {
                callback(this);
            }
		}
        #endregion


        #region button group

        /// <summary>
        /// Group of UIToggleButton
        /// Key: Name of Group
        /// Value: Group
        /// </summary>
		private Dictionary<string, ButtonGroup> buttons = new Dictionary<string, ButtonGroup>();

        /// <summary>
        /// Adds the button group.
        /// </summary>
        /// <param name="button">The button.</param>
        /// <param name="groupName">Name of the group.</param>
		internal protected void AddButtonGroup(AbstractButton button, string groupName)
		{
			// A null or empty group name puts the button in no group.
			if (string.IsNullOrEmpty(groupName)) return;
			ButtonGroup group;
			// Buttons with the same group name share one group, which is created the first time
			// the name is seen.
			if (buttons.TryGetValue(groupName, out group))
			{
				group.Add(button);
			}
			else
			{
				group = ButtonGroup.CreateButtonGroup();
				group.Add(button);
				buttons[groupName] = group;
			}
		}
        #endregion


        #region convert to Work

        /// <summary>
        /// Removes new camera from editor scene
        /// </summary>
		private static void RemoveCamera()
		{
			// Only root objects tagged MainCamera are destroyed. Cameras nested under other
			// objects are left alone.
			foreach (GameObject o in GameObject.FindGameObjectsWithTag("MainCamera").Where(o=>o.transform.parent == null))
			{
				DestroyImmediate(o);
			}
		}

        /// <summary>
        /// Gets the editor scene.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
		private UIEditorScene GetEditorScene(string name)
		{
			UIEditorScene[] scenes = FindObjectsOfType(typeof(UIEditorScene)) as UIEditorScene[];
			// The first editor scene whose object name equals the scene name is returned, or null
			// if there is none.
			return Array.Find(scenes, scene => scene.name == name);
		}


		/// <summary>
		/// Gets or sets the sorted viewers.
		/// </summary>
		/// <value>
		/// The sorted viewers.
		/// </value>
		protected virtual List<UIView> SortedViewers
		{
			get
			{
				if (sortedViewers == null)
				{
					// Only active, interactive views can receive touches. They are sorted by
					// camera depth, highest first, and the Z order is kept within the same depth,
					// because LINQ's OrderBy sorts stably.
					var list1 = viewers.Where(v => v.Active && v.UserInteraction).OrderByDescending(v => v.Z);
					sortedViewers = list1.OrderByDescending(v => v.MainCamera.depth).ToList();
				}
				return sortedViewers;
			}
			private set
			{
				sortedViewers = value;
			}
		}

		/// <summary>
		/// Sorted viewers list.
		/// </summary>
		private List<UIView> sortedViewers;


        /// <summary>
        /// child -> viewers
        /// </summary>
		private void ChildrenToViewers()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                UIView view = transform.GetChild(i).GetComponent<UIView>();
                // The check skips children without a UIView and skips the panel itself.
                if (view != this && view != null)
                {
                    view.SetEditorSetting();
                    viewers.Add(view);
                    view.Parent = this;
                    view.SetCameraWithChildren(MainCamera, Layer);
                    if (view is UIPanel)
                    {
                        (view as UIPanel).ChildrenToViewers();
                    }
                    // Toggle buttons are grouped under this panel, not under the root panel.
                    if (view is UIToggleButton)
                    {
                        UIToggleButton button = view as UIToggleButton;
                        AddButtonGroup(button, button.ButtonGroup);
                    }
                }
            }
		}
		#endregion
	}
}
