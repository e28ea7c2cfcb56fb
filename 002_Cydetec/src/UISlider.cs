/*
 * Horizontal slider built from a background, an optional fill image and a handle, all parented
 * under one UIView. Presses and drags turn the pointer x into a fill width within the background
 * and derive a 0..1 value from it. They then move the handle to the fill edge, size and clip the
 * fill, and raise ValueChanged. Setting SliderValue from code updates the visuals the same way but
 * raises no event.
 */
using UnityEngine;
using System;

namespace Cydetec
{
    public class UISlider : UIView
    {
        private float sliderValue;  // 選択されたバーの割合
        public float SliderValue
        {
            get
            {
                return sliderValue;
            }
            set
            {
                // The value is clamped to 0..1. Example: 0.25 with a 200-wide background gives a
                // fill width of 50.
                sliderValue = Mathf.Clamp(value, 0.0f, 1.0f);
                if (sliderValue > 0.0f)
                {
                    SelectedWidth = baseImage.Width * sliderValue;
                }
                else
                {
                    SelectedWidth = 0.0f;
                }
                SetSelectedImage();
            }
        }

        [SerializeField]
        private Image baseImage;
        [SerializeField]
        private Image selectedImage;
        [SerializeField]
        private Image barImage;

        // 値が変わったとき、登録されているメソッドを呼び出す
        // (スライダー、値)
        Action<UISlider, float> ValueEvent = null;
        public event Action<UISlider, float> ValueChanged
        {
            add { ValueEvent += value; }
            remove { ValueEvent -= value; }
        }

        private float selectedWidth;

        public float SelectedWidth
        {
            get { return selectedWidth; }
            set { selectedWidth = value; }
        }
        /// <summary>
        /// baseImage、selectedImage、barImage にカスタム画像を使用する場合
        /// </summary>
        public static UISlider CreateSliderView(Image baseImage, Image selectedImage, Image barImage, float x, float y)
        {
            return CreateSliderView(baseImage, selectedImage, barImage, x, y, 0.0f);
        }

        public static UISlider CreateSliderView(Image baseImage, Image selectedImage, Image barImage, float x, float y, float z)
        {
            // オブジェクトの作成
            GameObject gameObject = new GameObject("UISlider");
            UISlider sliderView = gameObject.AddComponent<UISlider>();

            // 背景
            sliderView.baseImage = baseImage;
            // The background, fill and handle are parented in depth order 1, 2 and 3.
            sliderView.baseImage.transform.parent = sliderView.transform;
            sliderView.baseImage.SetPosition(0, 0, 1);

            // 選択した部分
            if (selectedImage != null)
            {
                sliderView.selectedImage = selectedImage;
                sliderView.selectedImage.transform.parent = sliderView.transform;
                sliderView.selectedImage.SetPosition(0, 0, 2);
            }

            // バー
            sliderView.barImage = barImage;
            sliderView.barImage.transform.parent = sliderView.transform;
            sliderView.barImage.SetPosition(0, 0, 3);

            sliderView.SetPosition(x, y, z);

            // 当たり判定
            sliderView.CreateCollider(sliderView.baseImage.Width + sliderView.barImage.Width, sliderView.barImage.Height);

            sliderView.UserInteraction = true;

            return sliderView;
        }

        // 当たり判定の更新
        public override void UpdateCollider()
        {
            // The collider spans the background plus one handle width, because the handle's center
            // can sit at either background edge.
            if (baseImage != null && barImage != null)
            {
                CreateCollider(baseImage.Width + barImage.Width, barImage.Height);
            }
        }

        protected internal override bool OnPressed(Vector2 v)
        {
            // 選択した部分を更新
            SetSelectedWidth(v.x);
            return true;
        }

        protected internal override bool OnDragged(Vector2 v1, Vector2 v2, Vector2 distance, bool hit)
        {
            SetSelectedWidth(v2.x);
            return true;
        }

        private void SetSelectedWidth(float x)
        {
            // Makes the pointer x relative to the background's left edge, taking WorldX as the
            // center. Example: WorldX 100, width 200 and pointer 150 give 150 - 100 + 100 = 150,
            // so the value is 0.75.
            SelectedWidth = Mathf.Clamp(x - WorldX + baseImage.Width / 2, 0, baseImage.Width);
            // The SliderValue setter recomputes the same width from the value and also updates the
            // images.
            SliderValue = SelectedWidth / baseImage.Width;
            SetSelectedImage();

            // Only pointer input reaches this point, and the event fires after the visuals are
            // updated.
            if (ValueEvent != null)
            {
                ValueEvent(this, SliderValue);
            }
        }

        private void SetSelectedImage()
        {
            // Fill edge in local coordinates, with 0 at the background center: a width of 50 on a
            // 200-wide background gives -50.
            float selectedImageX = SelectedWidth - baseImage.Width / 2;

            // 選択した部分
            if (selectedImage != null)
            {
                selectedImage.Width = SelectedWidth;
                // Places the fill at the edge minus half its width (-50 - 25 = -75), the midpoint
                // between the left edge -100 and the handle.
                selectedImage.SetPosition(selectedImageX - selectedImage.Width / 2, 0);
                selectedImage.SetClipArea(0, 0, SelectedWidth, selectedImage.Height);
            }

            // バー
            barImage.SetPosition(selectedImageX, 0);
        }
    }
}
