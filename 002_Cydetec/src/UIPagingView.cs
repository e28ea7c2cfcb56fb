using System;
using UnityEngine;

namespace Cydetec
{
    /// <summary>
    /// Pager view that extended from <c>UIView</c>.
    ///	This view can scroll left and right.
    /// </summary>
    /// <seealso cref="Cydetec.UIPanel" />
    public class UIPagingView : UIView
    {
        /// <summary>
        /// The panel for <see cref="Cydetec.UIView">UIView</see>
        /// </summary>
        private UIPanel viewers;

        /// <summary>
        /// Pager scroll event
        /// </summary>
        public event Action<int> ScrollHandler;

        /// <summary>
        /// Gets the present page.
        /// </summary>
        /// <value>
        /// The present page.
        /// </value>
        public int NowPage { get; private set; }

        /// <summary>
        /// Easing method
        /// </summary>
        public Easing.EasingDelegate Ease = Easing.OutExpo;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Cydetec.UIPagingView"/> is loop.
        /// </summary>
        /// <value>
        ///   <c>true</c> if loop; otherwise, <c>false</c>.
        /// </value>
        public bool Loop { get; set; }

        /// <summary>
        /// Gets or sets the scroll time.
        /// </summary>
        /// <value>
        /// The scroll time.
        /// </value>
        public float ScrollTime { get; set; }

        /// <summary>
        /// Gets or sets the width of UIPagingView.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public override float Width { get; set; }

        /// <summary>
        /// Gets or sets the height of UIPagingView.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public override float Height { get; set; }

        private bool Bounce { get; set; }

        /// <summary>
        /// Creates the UIPagingView.
        /// <example>
        /// <code>
        /// UIPagingView view = UIPagingView.CreatePagingView(0,0,0,480,800);
        /// view.Parent = parent;
        /// view.Add(child1).Add(child2).Add(child3);
        /// </code>
        /// </example>
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="z">The z.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>The created UIPagingView.</returns>
        public static UIPagingView CreatePagingView(float x, float y, float z, float width, float height)
        {
            // Pages live in a child panel so they can be scrolled as one unit by moving the
            // panel's x, while this view stays fixed and keeps its collider.
            GameObject obj = new GameObject("UIPagingView");
            UIPagingView view = obj.AddComponent<UIPagingView>();
            view.SetPosition(x, y, z);
            view.Width = width;
            view.Height = height;
            view.UserInteraction = true;
            // The page panel is created here, so Add, Next, Prev and Page must only be called on
            // views made through this factory.
            view.viewers = UIPanel.CreateUIPanel("UIPanel");
            view.viewers.SetParent(view.transform);
            view.ScrollTime = 0.5f;
            // The collider matches the given size, so touches over the whole pager area reach it
            // even between pages.
            ObjectUtils.CreateCollider(view.gameObject, width, height);
            return view;
        }

        /// <summary>
        /// Add a UIView.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <returns>
        /// Returns itself as UIView.
        /// </returns>
        public override UIView Add(UIView view)
        {
            Add(view, Width);
            return this;
        }

        /// <summary>
        /// Add a view
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="distance">The distance.</param>
        public void Add(UIView view, float distance)
        {
            // The first page keeps its own X; every later page is placed one distance to the right
            // of the current last page. For example, with a width of 480, pages sit at 0, 480,
            // 960.
            if (viewers.Count > 0)
            {
                UIView last = viewers[viewers.Count - 1];
                view.X = last.X + distance;
            }
            viewers.Add(view);
        }

        /// <summary>
        /// Remove added view.
        /// And Set parent NULL.
        /// </summary>
        /// <param name="view">The view.</param>
        public override void Remove(UIView view)
        {
            int index = viewers.IndexOf(view);
            if (index == -1) return;
            // Each page after the removed one takes the X of the page before it, which closes the
            // gap before the list shrinks. The indexes are still those from before the removal.
            for (int i = viewers.Count - 1; i > index; i--)
            {
                viewers[i].X = viewers[i - 1].X;
            }
            viewers.Remove(view);
            // The shown slot keeps its X, so NowPage already names the page that now holds it.
            // Removing the shown last page steps back one page.
            if (NowPage > 0 && NowPage == viewers.Count)
                NowPage--;
        }

        /// <summary>
        /// Next the specified number.
        /// </summary>
        /// <param name="num">The number.</param>
        public void Next(int num)
        {
            // Any running scroll is stopped first, so the new tween starts from the panel's
            // current x and does not fight the old one.
            viewers.RemoveTransitions();
            if (NowPage < viewers.Count - 1)
            {
                // Moving by more than one page is clamped to the last page. For example, NowPage 2
                // plus 5 with 4 pages gives 3.
                NowPage = Math.Min(NowPage + num, viewers.Count - 1);
                // The panel moves to minus the page's X, so the chosen page lands at the pager's
                // origin.
                viewers.To(null, OnScroll, Ease, "x", -viewers[NowPage].X, "time", ScrollTime);
                Bounce = false;
            }
            else
            {
                // A repeated flick during a bounce snaps back to the rest position first, so
                // bounces do not add up and drift further away.
                if (Bounce)
                {
                    viewers.X = -viewers[viewers.Count - 1].X;
                }

                Bounce = true;
                // At the last page, the panel overshoots left by an eighth of the width in 0.2 s,
                // then returns linearly to the last page in 0.2 s. With a width of 480 the
                // overshoot is 60.
                viewers.To(null, (o1) =>
                {
                    viewers.To(Easing.Linear, "x", -viewers[viewers.Count - 1].X, "time", 0.2f);
                    Bounce = false;
                }, Easing.OutBack, "x", viewers.X - Width / 8, "time", 0.2f);
            }
        }

        /// <summary>
        /// Previous the specified number.
        /// </summary>
        /// <param name="num">The number.</param>
        public void Prev(int num)
        {
            viewers.RemoveTransitions();
            if (NowPage > 0)
            {
                NowPage = Math.Max(NowPage - num, 0);
                viewers.To(null, OnScroll, Ease, "x", -viewers[NowPage].X, "time", ScrollTime);
                Bounce = false;
            }
            else
            {
                if (Bounce)
                {
                    // At the first page the rest position is x 0, because page 0 sits at X 0.
                    viewers.X = 0;
                }

                Bounce = true;
                // This mirrors the bounce in Next: the panel overshoots right by an eighth of the
                // width, then returns to 0.
                viewers.To(null, (o1) =>
                {
                    viewers.To(Easing.Linear, "x", 0, "time", 0.2f);
                    Bounce = false;
                }, Easing.OutBack, "x", viewers.X + Width / 8, "time", 0.2f);
            }
        }

        /// <summary>
        /// Move the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        public void Page(int index)
        {
            // No bounds check is done here; an index outside the page list throws when the page is
            // read.
            viewers.RemoveTransitions();
            NowPage = index;
            viewers.To(null, OnScroll, Ease, "x", -viewers[index].X, "time", ScrollTime);
        }

        /// <summary>
        /// Runs the view.
        /// </summary>
        protected override void RunView()
        {
            viewers.Run();
        }

        /// <summary>
        /// Called when [flicked].
        /// </summary>
        /// <param name="v1">The v1.</param>
        /// <param name="v2">The v2.</param>
        /// <param name="velocityX">The velocity x.</param>
        /// <param name="velocityY">The velocity y.</param>
        /// <returns>
        /// A value indicating whether the event was received.
        /// </returns>
        protected internal override bool OnFlicked(Vector2 v1, Vector2 v2, float velocityX, float velocityY)
        {
            // A leftward flick, where the end point has a smaller x, goes forward. A flick with no
            // horizontal change moves nothing but is still treated as handled.
            if (v1.x > v2.x)
            {
                Next(1);
            }
            else if (v1.x < v2.x)
            {
                Prev(1);
            }
            return true;
        }

        /// <summary>
        /// Called when [dragged].
        /// </summary>
        /// <param name="v1">The v1.</param>
        /// <param name="v2">The v2.</param>
        /// <param name="distance">The distance.</param>
        /// <returns>
        /// A value indicating whether the event was received.
        /// </returns>
        protected internal override bool OnDragged(Vector2 v1, Vector2 v2, Vector2 distance, bool hit)
        {
            // Drags are ignored during a bounce so the finger cannot pull against the overshoot
            // tween.
            if (!Bounce)
            {
                viewers.X += distance.x;
            }
            return true;
        }

        /// <summary>
        /// Called when [pressed].
        /// </summary>
        /// <param name="v">The v.</param>
        /// <returns>
        /// True if receive touch, false if not.
        /// </returns>
        protected internal override bool OnPressed(Vector2 v)
        {
            // Touching down stops any running scroll, so the pages stay under the finger.
            viewers.RemoveTransitions();
            return true;
        }

        /// <summary>
        /// Called when [clicked].
        /// </summary>
        /// <param name="v">The Position.</param>
        protected internal override void OnClicked(Vector2 v, bool hit)
        {
            // On release, if nothing is moving, the view snaps to the page whose left edge is
            // closest to the origin. This needs at least one page, because viewers[0] is read.
            if (!viewers.IsTransition)
            {
                int index = 0;
                float distance = Mathf.Abs(viewers[0].X + viewers.X);
                for (int i = 1; i < viewers.Count; i++)
                {
                    if (Mathf.Abs(viewers[i].X + viewers.X) < distance)
                    {
                        distance = Mathf.Abs(viewers[i].X + viewers.X);
                        index = i;
                    }
                }
                Page(index);
            }
        }


        /// <summary>
        /// Called when [scroll].
        /// </summary>
        /// <param name="o">The o.</param>
        private void OnScroll(CydetecBehaviour o)
        {
            if (ScrollHandler != null)
            {
                ScrollHandler(NowPage);
            }
        }
    }
}
