/*
 * Button that flips its Selected state when a press is released inside its area, playing the push
 * and release transitions inherited from UIButton. A release outside the area, or a cancel, plays
 * only the release transition. ButtonGroup holds a serialized group name.
 */
using UnityEngine;

namespace Cydetec
{
    public class UIToggleButton : UIButton
    {
        [SerializeField]
        private string buttonGroup;

        public string ButtonGroup
        {
            get { return buttonGroup; }
            set { buttonGroup = value; }
        }

        // ボタンを作る
        public static UIToggleButton CreateButtonView(Image image, float x, float y, float z)
        {
            return null;
        }

        public static UIToggleButton CreateButtonView(Image image, Image selectedImage, float x, float y, float z)
        {
            // オブジェクトの作成
            GameObject gameObject = new GameObject("UIToggleButton");
            UIToggleButton buttonView = gameObject.AddComponent<UIToggleButton>();

            buttonView.InitButton(image, selectedImage, x, y, z);

            return buttonView;
        }

        protected internal override bool OnPressed(Vector2 v)
        {
            SetTransition(PushParams, UIButton.AnimationType.Push,null);
            return true;
        }

        protected internal override bool OnDragged(Vector2 v1, Vector2 v2, Vector2 distance, bool hit)
        {
            return true;
        }

        protected internal override void OnClicked(Vector2 v, bool area)
        {
            if (area)
            {
                // Selected is flipped inside the callback handed to SetTransition, not
                // immediately.
                SetTransition(ReleaseParams, UIButton.AnimationType.Release, () => Selected = !Selected);
            }
            else
            {
                SetTransition(ReleaseParams, UIButton.AnimationType.Release, null);
            }
        }

        // ゲーム中にOnし続けているとボタンが固まる現象
        protected internal override void OnCanceledView()
        {
            SetTransition(ReleaseParams, UIButton.AnimationType.Release, null);
            DoneTransitions();
        }
    }
}
