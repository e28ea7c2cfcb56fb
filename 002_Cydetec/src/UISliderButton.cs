/*
 * On/off switch whose knob slides between two fixed offsets inside a base image; the left side,
 * with offsets of 0 or less, means on. Pressing or dragging inside the hit area moves the knob to
 * the pointer and sets the value from its side of center. Once released, RunView pushes the knob
 * SlideSpeed further toward its side each frame until it is clamped. SetImage moves all four knob
 * images to the knob offset and shows one, chosen by the value and whether a press is in progress.
 */
using UnityEngine;

namespace Cydetec
{
    public class UISliderButton : UIView
    {
        private bool value;
        /// <summary>
        /// Knob offset from the button center, kept within SlideLX..SlideRX by SetSelectedWidth.
        /// </summary>
        public float SlidePosition { get; set; }

        public float SlideLX { get; set; }
        public float SlideRX { get; set; }
        protected bool selected = false;

        public Image BaseImage { get; set; }
        public Image OnImage { get; set; }
        public Image SelectedOnImage { get; set; }
        public Image OffImage { get; set; }
        public Image SelectedOffImage { get; set; }

        private static readonly float SlideSpeed = 20.0f;

        public static UISliderButton CreateSliderButtonView(Image baseImage, Image onImage, Image selectedOnImage, Image offImage, Image selectedOffImage, float x, float y)
        {
            return CreateSliderButtonView(baseImage, onImage, selectedOnImage, offImage, selectedOffImage, x, y, 0.0f);
        }

        /// <summary>
        /// ボタンを作る
        /// </summary>
        public static UISliderButton CreateSliderButtonView(Image baseImage, Image onImage, Image selectedOnImage, Image offImage, Image selectedOffImage, float x, float y, float z)
        {
            // オブジェクトの作成
            GameObject gameObject = new GameObject("UISliderButton");
            UISliderButton sliderButtonView = gameObject.AddComponent<UISliderButton>();

            // 画像
            sliderButtonView.BaseImage = baseImage;
            sliderButtonView.OnImage = onImage;
            sliderButtonView.SelectedOnImage = selectedOnImage;
            sliderButtonView.OffImage = offImage;
            sliderButtonView.SelectedOffImage = selectedOffImage;

            sliderButtonView.BaseImage.transform.parent = sliderButtonView.transform;
            sliderButtonView.OnImage.transform.parent = sliderButtonView.transform;
            sliderButtonView.SelectedOnImage.transform.parent = sliderButtonView.transform;
            sliderButtonView.OffImage.transform.parent = sliderButtonView.transform;
            sliderButtonView.SelectedOffImage.transform.parent = sliderButtonView.transform;

            // オンオフ時のスライダーの位置
            sliderButtonView.SlideLX = -(sliderButtonView.BaseImage.Width / 2) + (sliderButtonView.OnImage.Width / 2);
            sliderButtonView.SlideRX = -(sliderButtonView.SlideLX);

            // 初期位置
            sliderButtonView.SlidePosition = sliderButtonView.SlideLX;

            // 画像の座標
            sliderButtonView.BaseImage.SetPosition(0, 0, 0);

            sliderButtonView.OnImage.SetPosition(sliderButtonView.SlideLX, 0, 1);
            sliderButtonView.SelectedOnImage.SetPosition(sliderButtonView.SlideLX, 0, 1);

            sliderButtonView.OffImage.SetPosition(sliderButtonView.SlideRX, 0, 1);
            sliderButtonView.SelectedOffImage.SetPosition(sliderButtonView.SlideRX, 0, 1);

            sliderButtonView.SetPosition(x, y, z);

            // 当たり判定
            sliderButtonView.CreateCollider(sliderButtonView.BaseImage.Width, sliderButtonView.BaseImage.Height);

            sliderButtonView.SetImage();

            sliderButtonView.UserInteraction = true;

            return sliderButtonView;
        }

        protected internal override bool OnPressed(Vector2 v)
        {
            selected = true;
            SetSelectedWidth(v.x);
            return true;
        }

        /// <summary>
        /// Release only clears the press state; RunView then slides the knob to its side.
        /// </summary>
        protected internal override void OnClicked(Vector2 v, bool area)
        {
            selected = false;
        }

        protected internal override bool OnDragged(Vector2 v1, Vector2 v2, Vector2 distance, bool hit)
        {
            // Dragging off the hit area counts as released, so RunView resumes sliding the knob
            // while the drag continues.
            selected = hit;
            if (selected)
            {
                SetSelectedWidth(v2.x);
            }
            return true;
        }

        // Update
        protected override void RunView()
        {
            // スライド
            if (!selected)
            {
                // The step is fixed per frame and not scaled by time. SetSelectedWidth turns it
                // back into an offset and clamps it: with the example limits, -50 - 20 = -70
                // becomes -60. A centered knob at 0 moves toward on.
                if (SlidePosition <= 0.0f)
                {
                    SetSelectedWidth(WorldX + SlidePosition - SlideSpeed);
                }
                else
                {
                    SetSelectedWidth(WorldX + SlidePosition + SlideSpeed);
                }
            }
            SetImage();
        }

        /// <summary>
        /// Snaps the knob straight to its side with no sliding; true goes to the left offset.
        /// </summary>
        public void SetValue(bool value)
        {
            this.value = value;
            if (value == true)
            {
                SlidePosition = SlideLX;
            }
            else
            {
                SlidePosition = SlideRX;
            }
            SetImage();
        }

        public bool GetValue()
        {
            return value;
        }

        private void SetSelectedWidth(float x)
        {
            // Makes the pointer x relative to WorldX, clamps it to the two offsets, and derives on
            // as an offset of 0 or less.
            SlidePosition = x - WorldX;
            SlidePosition = Mathf.Max(SlidePosition, SlideLX);
            SlidePosition = Mathf.Min(SlidePosition, SlideRX);

            bool isOn = (SlidePosition <= 0.0f ? true : false);

            if (value != isOn)
            {
                value = isOn;
            }
        }

        private void SetImage()
        {
            // 表示する画像の座標
            OnImage.SetPosition(SlidePosition, 0, 1);
            SelectedOnImage.SetPosition(SlidePosition, 0, 1);
            OffImage.SetPosition(SlidePosition, 0, 1);
            SelectedOffImage.SetPosition(SlidePosition, 0, 1);

            // All four images are hidden first, so at most one shows. If the object is inactive,
            // all stay hidden.
            OnImage.Active = false;
            SelectedOnImage.Active = false;
            OffImage.Active = false;
            SelectedOffImage.Active = false;

            if (!gameObject.activeSelf)
            {
                return;
            }

            // The selected images show only while a press is in progress.
            if (selected)
            {
                if (value)
                {
                    SelectedOnImage.Active = true;
                }
                else
                {
                    SelectedOffImage.Active = true;
                }
            }
            else
            {
                if (value)
                {
                    OnImage.Active = true;
                }
                else
                {
                    OffImage.Active = true;
                }
            }
        }
    }
}
