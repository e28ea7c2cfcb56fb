/*
 * Base view that turns screen-space input callbacks into hit-tested gestures and public events.
 * Each On* entry point converts screen points to world space through MainCamera, tests them
 * against the collider bounds with Contains, calls a protected virtual hook that subclasses
 * override, and then raises the matching event. touchFlags and TouchCount record which finger ids
 * went down inside the view; a finger counts for OnUp only after OnDown accepted it, and
 * OnPressing, OnLongTap and OnFling act only while exactly one finger is down, OnPinch only with
 * two. OnCanceled clears that touch state and runs whenever interaction or activity is switched
 * off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace Cydetec
{
    public class UIView : CydetecBehaviour
    {
        public enum Base
        {
            Top,
            Bottom,
            Center
        }

        public enum BaseH
        {
            Left,
            Right,
            Center
        }

        public event Action<UIView> Click;
        public event Action<UIView> Up;
        public event Action<UIView> Down;
        public event Action<UIView, Vector2> Drag;
        public event Action<UIView> SingleTap;
        public event Action<UIView> LongTap;
        public event Action<UIView, float, float> Flick;
        public event Action<UIView, Vector2, Vector2, float> Pinch;
        public event Action<UIView> Enter;
        public event Action<UIView> Exit;
        public event Action<UIView, Vector2, float> Pressing;

        /// <summary>
        /// Defaults to false; the base OnPressed and OnPinchArea return this value, so a plain view
        /// claims neither presses nor pinches.
        /// </summary>
        [SerializeField]
        private bool userInteraction = false;

        private Camera2D mainCamera = null;

        /// <summary>
        /// Indexed by finger id, so ids must be 0 to 31; the BitArray indexer throws for anything
        /// outside that range.
        /// </summary>
        private BitArray touchFlags = new BitArray(32);

        [SerializeField]
        private Base basePosition = Base.Top;
        /// <summary>
        /// new BaseH() is the enum's zero value, Left.
        /// </summary>
        [SerializeField]
        private BaseH baseHPosition = new BaseH();
        [SerializeField]
        private bool isVerticalRatio = false;
        [SerializeField]
        private bool isHorizontalRatio = false;
        [SerializeField]
        private ViewMediaPlayer mediaPlayer = new ViewMediaPlayer();

        /// <summary>
        /// Turning interaction off cancels touches already in progress, so a later OnUp raises no
        /// Click or Up for them.
        /// </summary>
        public virtual bool UserInteraction
        {
            get { return userInteraction; }
            set { userInteraction = value; if (!value) OnCanceled(); }
        }

        public override bool Active
        {
            set { base.Active = value; if (!value) OnCanceled(); }
        }

        public virtual bool Paused { get; set; }

        protected virtual bool Removed { get; set; }

        /// <summary>
        /// Number of fingers currently down that began inside the view; gestures branch on it being
        /// 1 or 2.
        /// </summary>
        protected int TouchCount { get; set; }

        /// <summary>
        /// Set on the first finger down and consumed by OnSingleTapUp, so SingleTap fires at most
        /// once per press.
        /// </summary>
        private bool SingleTapped { get; set; }

        /// <summary>
        /// Tracks whether the last scroll point was inside, so Enter and Exit fire only on
        /// transitions.
        /// </summary>
        private bool Entered { get; set; }

        public UIView Parent { get; protected internal set; }

        public Base BasePosition
        {
            get { return basePosition; }
            set { basePosition = value; }
        }

        public BaseH BaseHPosition
        {
            get { return baseHPosition; }
            set { baseHPosition = value; }
        }

        public bool IsVerticalRatio
        {
            get { return isVerticalRatio; }
            set { isVerticalRatio = value; }
        }

        public bool IsHorizontalRatio
        {
            get { return isHorizontalRatio; }
            set { isHorizontalRatio = value; }
        }

        public Camera2D MainCamera
        {
            // A view without its own camera falls back to the application-wide one.
            get { return mainCamera != null ? mainCamera : UIApplication.MainCamera; }
            set { mainCamera = value; }
        }

        public ViewMediaPlayer MediaPlayer
        {
            get { return mediaPlayer; }
            // Stores the result of value.Clone() rather than the given instance.
            internal set { this.mediaPlayer = value.Clone(); }
        }

        /// <summary>
        /// The media player runs only in play mode, not while editing.
        /// </summary>
        public virtual void OnEnable()
        {
            if (Application.isPlaying)
            {
                mediaPlayer.PlayEnabled();
            }
        }

        /// <summary>
        /// Passing true includes inactive children, so they also receive the camera.
        /// </summary>
        public void SetCameraWithChildren(Camera2D camera, int layer)
        {
            Array.ForEach(GetComponentsInChildren<UIView>(true), v => v.mainCamera = camera);
            SetLayerWithChildren(layer);
        }

        /// <summary>
        /// The collider rectangle shifted by the view's X and Y.
        /// </summary>
        public virtual Rect ViewRect
        {
            get
            {
                Rect rt = ColliderRect;
                rt.x += X;
                rt.y += Y;
                return rt;
            }
        }
        /// <summary>
        /// The base view has no named children and always returns null.
        /// </summary>
        public virtual UIView this[string name]
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Shifts a position laid out for the AppInfo size onto the VirtualScreen size: ratio
        /// scaling first, then anchoring. With Bottom, Y keeps its distance from the bottom edge;
        /// for example, AppInfo.Height 960, VirtualScreen.Height 1136 and Y 900 give 1136 - 60 =
        /// 1076. Each call re-applies the adjustment to the current X and Y.
        /// </summary>
        public void SetEditorSetting()
        {
            if (IsHorizontalRatio)
            {
                X *= VirtualScreen.HorizontalRatio;
            }
            if (IsVerticalRatio)
            {
                Y *= VirtualScreen.VerticalRatio;
            }

            if (BasePosition == Base.Center)
            {
                Y = VirtualScreen.Height / 2f - (AppInfo.Height / 2f - Y);
            }
            if (BasePosition == Base.Bottom)
            {
                Y = VirtualScreen.Height - (AppInfo.Height - Y);
            }

            if (BaseHPosition == BaseH.Center)
            {
                X = VirtualScreen.Width / 2f - (AppInfo.Width / 2f - X);
            }
            if (BaseHPosition == BaseH.Right)
            {
                X = VirtualScreen.Width - (AppInfo.Width - X);
            }
        }

        /// <summary>
        /// The transition advances even while the view is paused; only RunView is skipped.
        /// </summary>
        public void Run()
        {
            if (!Paused)
            {
                RunView();
            }
            RunTransition();
        }

        /// <summary>
        /// The Removed flag makes repeated calls do nothing after the first teardown.
        /// </summary>
        public void RemoveSelf()
        {
            if (!Removed)
            {
                RemoveParent();
                RemoveView();
                Removed = true;
                Destroy();
            }
        }

        /// <summary>
        /// Only the first finger inside triggers OnPressed, the Down sound and the Down event, and
        /// its result is what gets returned; later fingers inside just return true, and a miss
        /// returns false without recording the finger.
        /// </summary>
        public virtual bool OnDown(int fingerId, Vector2 v)
        {
            v = MainCamera.ScreenToWorldPoint(v);
            if (Contains(v.x, v.y))
            {
                touchFlags[fingerId] = true;
                TouchCount++;

                if (TouchCount == 1)
                {
                    SingleTapped = true;

                    bool ret = OnPressed(v);
                    mediaPlayer.PlaySE(ViewMediaPlayer.SoundScene.Down);
                    if (Down != null) Down(this);

                    return ret;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fingers that OnDown never recorded are ignored. When the last recorded finger lifts, the
        /// release point decides between a hit click, which raises Click, and a miss; Up is raised
        /// in both cases.
        /// </summary>
        public virtual void OnUp(int fingerId, Vector2 v)
        {
            if (TouchCount > 0)
            {
                if (touchFlags[fingerId])
                {
                    touchFlags[fingerId] = false;
                    TouchCount--;

                    if (TouchCount == 0)
                    {
                        mediaPlayer.PlaySE(ViewMediaPlayer.SoundScene.Up);

                        v = MainCamera.ScreenToWorldPoint(v);
                        if (Contains(v.x, v.y))
                        {
                            OnClicked(v, true);
                            mediaPlayer.PlaySE(ViewMediaPlayer.SoundScene.Click);
                            if (Click != null) Click(this);
                        }
                        else
                        {
                            OnClicked(v, false);
                        }
                        if (Up != null) Up(this);
                    }
                }
            }
            // Cleared on every call, even for unrecorded fingers, so the next scroll into the view
            // raises Enter again.
            Entered = false;
        }

        /// <summary>
        /// Returns true for any point inside, even after this press's tap was already consumed.
        /// </summary>
        public virtual bool OnSingleTapUp(Vector2 v)
        {
            v = MainCamera.ScreenToWorldPoint(v);
            if (Contains(v.x, v.y))
            {
                if (SingleTapped)
                {
                    SingleTapped = false;
                    OnSingleTapUpArea(v);
                    if (SingleTap != null) SingleTap(this);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The hook runs for any one-finger press inside, but true is returned only when a Pressing
        /// handler is attached.
        /// </summary>
        public virtual bool OnPressing(Vector2 v, float time)
        {
            if (TouchCount == 1)
            {
                v = MainCamera.ScreenToWorldPoint(v);
                if (Contains(v.x, v.y))
                {
                    OnPressingArea(v, time);
                    if (Pressing != null)
                    { 
                        Pressing(this, v, time);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Cancelling only when a LongTap handler exists zeroes TouchCount, so the following OnUp
        /// raises neither Click nor Up.
        /// </summary>
        public virtual bool OnLongTap(Vector2 v)
        {
            if (TouchCount == 1)
            {
                v = MainCamera.ScreenToWorldPoint(v);
                if (Contains(v.x, v.y))
                {
                    OnLongTapArea(v);

                    if (LongTap != null)
                    {
                        LongTap(this);

                        // cancel other event.
                        OnCanceled();

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Drag receives v2 minus v3 as the movement, and hit testing uses v2. Enter and Exit are
        /// tracked whatever the finger count, but dragging needs exactly one finger.
        /// </summary>
        public virtual bool OnScroll(Vector2 v1, Vector2 v2, Vector2 v3)
        {
            v1 = MainCamera.ScreenToWorldPoint(v1);
            v2 = MainCamera.ScreenToWorldPoint(v2);
            v3 = MainCamera.ScreenToWorldPoint(v3);

            bool ret = false;
            var hit = Contains(v2.x, v2.y);

            if (TouchCount == 1)
            {
                ret = OnDragged(v1, v2, v2 - v3, hit);
                if (Drag != null) Drag(this, v2 - v3);
            }

            if (hit)
            {
                if (!Entered)
                {
                    OnEntered(v2);
                    Entered = true;
                    if (Enter != null) Enter(this);
                }
            }
            else
            {
                if (Entered)
                {
                    OnExited(v2);
                    Entered = false;
                    if (Exit != null) Exit(this);
                }
            }

            return ret;
        }

        /// <summary>
        /// Flick is raised with the raw velocities whatever OnFlicked returns; the return value
        /// only reports OnFlicked's result.
        /// </summary>
        public virtual bool OnFling(Vector2 v1, Vector2 v2, float velocityX, float velocityY)
        {
            if (TouchCount == 1)
            {
                v1 = MainCamera.ScreenToWorldPoint(v1);
                v2 = MainCamera.ScreenToWorldPoint(v2);

                bool ret = OnFlicked(v1, v2, velocityX, velocityY);
                if (Flick != null)
                {
                    if (Flick != null) Flick(this, velocityX, velocityY);
                }

                return ret;
            }
            
            return false;
        }

        /// <summary>
        /// Needs exactly two recorded fingers and a true result from OnPinchArea before Pinch is
        /// raised; by default that result is UserInteraction.
        /// </summary>
        public virtual bool OnPinch(Vector2 v1, Vector2 v2, float distance)
        {
            if (TouchCount == 2)
            {
                v1 = MainCamera.ScreenToWorldPoint(v1);
                v2 = MainCamera.ScreenToWorldPoint(v2);

                if (OnPinchArea(v1, v2, distance))
                {
                    if (Pinch != null) Pinch(this, v1, v2, distance);
                    return true;
                }
            }
            
            return false;
        }

        // Called at OnUp.
        protected internal virtual void OnClicked(Vector2 v, bool hit)
        {
        }

        // Called at OnDown.
        protected internal virtual bool OnPressed(Vector2 v)
        {
            return UserInteraction;
        }

        // This callback never called except a event sent on the trigger.
        protected internal virtual void OnReleased(Vector2 v)
        {
        }

        // Called at OnScroll.
        protected internal virtual bool OnDragged(Vector2 v1, Vector2 v2, Vector2 distance, bool hit)
        {
            return false;
        }

        // Called at OnScroll.
        protected internal virtual void OnEntered(Vector2 v)
        {
        }

        // Called at OnScroll.
        protected internal virtual void OnExited(Vector2 v)
        {
        }

        // Called at OnFling
        protected internal virtual bool OnFlicked(Vector2 v1, Vector2 v2, float velocityX, float velocityY)
        {
            return false;
        }

        // Called at OnSingleTapUp
        protected internal virtual void OnSingleTapUpArea(Vector2 v)
        {
        }

        // Called at OnPressing
        protected internal virtual void OnPressingArea(Vector2 v, float time)
        {

        }

        // Called when pointer is kept being pressed
        protected internal virtual void OnLongTapArea(Vector2 v)
        {
        }

        // Called at OnPinch.
        protected internal virtual bool OnPinchArea(Vector2 v1, Vector2 v2, float distance)
        {
            return UserInteraction;
        }

        // Called at OnKeyDown.
        protected internal virtual bool OnBackKey()
        {
            return false;
        }

        // Called canceled event. canceled hit event, move event and both. maybe need implement every time.
        protected internal virtual void OnCanceled()
        {
            // Forgetting every finger makes pending OnUp calls do nothing and stops one- and
            // two-finger gestures until new presses arrive.
            TouchCount = 0;
            touchFlags.SetAll(false);

            OnCanceledView();
        }

        protected internal virtual void OnCanceledView()
        {

        }


        protected virtual void RunView()
        {
        }

        public virtual UIView Add(UIView view)
        {
            return this;
        }

        public virtual void Remove(UIView view)
        {
        }

        protected virtual void RemoveView()
        {
        }

        /// <summary>
        /// A top-level view has no Parent and is removed from UIApplication instead.
        /// </summary>
        public override void RemoveParent()
        {
            if (Parent != null)
                Parent.Remove(this);
            else
                UIApplication.Remove(this);

            base.RemoveParent();

            Parent = null;
        }

        /// <summary>
        /// The point takes the bounds' own z, so only x and y are tested; a view without a collider
        /// never hits.
        /// </summary>
        public virtual bool Contains(float x, float y)
        {
            if (collider != null)
            {
                Bounds b = collider.bounds;
                return b.Contains(new Vector3(x, y, collider.bounds.center.z));
            }
            return false;
        }

        public virtual void CreateCollider(float width, float height)
        {
            ObjectUtils.CreateCollider(gameObject, width, height);
        }

        /// <summary>
        /// Passes the rectangle's center, not its corner, to the center-based overload.
        /// </summary>
        public virtual void CreateCollider(Rect rect)
        {
            ObjectUtils.CreateCollider(gameObject, rect.center.x, rect.center.y, rect.width, rect.height);
        }

        public virtual void CreateCollider(float cx, float cy, float width, float height)
        {
            ObjectUtils.CreateCollider(gameObject, cx, cy, width, height);
        }

        public virtual void UpdateCollider()
        {
            // Rebuilds the collider to match the current RendererRect, for example after the
            // rendered size changes.
            CreateCollider(RendererRect);
        }

    }
}
