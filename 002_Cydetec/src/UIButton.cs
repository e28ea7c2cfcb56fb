using UnityEngine;
using System;
using System.Collections.Generic;

namespace Cydetec
{
	/// <summary>
	/// Main button for Scene.
	/// </summary>
	public class UIButton : AbstractButton
	{
		[SerializeField]
		private Image _image;
		public Image Image {
			get { return _image; }
			set { _image = value; }
		}
		
		/// <summary>
		/// Image to display to SelectButton.
		/// It will not be displayed when there is no difference from Image.
		/// </summary>
		[SerializeField]
		private Image _selectedImage;
		
		/// <summary>
		/// Image to display to SelectButton.
		/// It will not be displayed when there is no difference from Image.
		/// </summary>
		public Image SelectedImage {
			get { return _selectedImage; }
			set { _selectedImage = value; }
		}
		
		
		[SerializeField]
		private string pushParams = string.Empty;
		[SerializeField]
		private string releaseParams = string.Empty;
		
		public string PushParams {
			get { return pushParams; }
			set { pushParams = value; }
		}
		
		public string ReleaseParams {
			get { return releaseParams; }
			set { releaseParams = value; }
		}

		private bool selected = false;
		public override bool Selected {
			get { return selected; }
			set
			{
				selected = value;
				if(SelectedHandler != null)
					SelectedHandler.Invoke(this, value);
				
				// SelectedImage is set to Image when no separate selected image was given, so this
				// swap only runs when two distinct images exist.
				if(this.Image != this.SelectedImage) {
					this.SelectedImage.Active = value;
					this.Image.Active = !value;
				}
			}
		}
		
		public override bool Active {
			set {
				if(!value) {
					// Deactivating while pressed or mid-animation cancels first, so the release
					// transition and Selected = false run before the view goes inactive.
					if(Selected || IsTransition) {
						OnCanceled();
					}
				}
				base.Active = value;
			}
		}
		
		public override Color DefaultColor {
			get { return Color.gray; }
		}
		
		public override event Action<AbstractButton, bool> SelectedHandler;
		
		public event Action<AbstractButton> DecidedHandler;

		/// <summary>
		/// Create a button that can be touched.
		/// </summary>
		public static UIButton CreateButtonView(Image image, float x, float y, float z)
		{
			return CreateButtonView(image, null, x ,y, z);
		}

		/// <summary>
		/// Create a button that can be touched.
		/// </summary>
		public static UIButton CreateButtonView(Image image, Image selectedImage, float x, float y, float z)
		{
			GameObject go = new GameObject("UIButton");
			UIButton btn = go.AddComponent<UIButton>();
			btn.InitButton(image, selectedImage, x, y, z);
		
			return btn;
		}
		
		protected internal override bool OnPressed(Vector2 v)
		{
			// Selected becomes true only after the push animation finishes, or at once when
			// PushParams is empty.
			SetTransition(PushParams, AnimationType.Push, () => Selected = true);
			return true;
		}
		
		protected internal override void OnClicked(Vector2 v, bool area)
		{
			// DecidedHandler fires only after the release animation completes, so listeners see
			// the button already deselected.
			SetTransition(ReleaseParams, AnimationType.Release, () => {
				Selected = false;
				if(DecidedHandler != null)
					DecidedHandler.Invoke(this);
			});
		}
		
		protected internal override bool OnDragged(Vector2 v1, Vector2 v2, Vector2 distance, bool hit)
		{
			// Dragging back over the button replays the push, and dragging off it plays the
			// release without firing DecidedHandler.
			if(hit) {
				SetTransition(PushParams, AnimationType.Push, () => Selected = true);
			} else {
				SetTransition(ReleaseParams, AnimationType.Release, () => Selected = false);
			}
			return true;
		}
		
		protected internal override void OnCanceledView()
		{
			// DoneTransitions runs right after the release starts, so a cancel is not left waiting
			// on a running animation.
			SetTransition(ReleaseParams, AnimationType.Release, () => Selected = false);
			DoneTransitions();
		}
		
		/// <summary>
		/// To initialize a new field when created
		/// </summary>
		/// <param name='image'>
		/// The image to display the default
		/// </param>
		/// <param name='selectedImage'>
		/// The image to display when being touched
		/// 
		/// It will be an image by the default option when null
		/// </param>
		/// <param name='x'>
		/// x coordinate
		/// </param>
		/// <param name='y'>
		/// y coordinate
		/// </param>
		/// <param name='z'>
		/// z coordinate
		/// </param>
		protected virtual void InitButton(Image image, Image selectedImage, float x, float y, float z)
		{
			color = Color.gray;
			Image = image;
			Image.transform.parent = transform;
			if(selectedImage != null) {
				SelectedImage = selectedImage;
				SelectedImage.transform.parent = transform;
				SelectedImage.Active = false;
			} else {
				// With no selected image, both fields refer to the same Image, which turns off the
				// swap in Selected.
				SelectedImage = Image;
			}

			SetPosition(x, y, z);
			CreateCollider(image.RendererRect);
			
			UserInteraction = true;
		}
		
		
		protected enum AnimationType
		{
			None,
			Push,
			Release,
		}
		
		protected AnimationType Animation { get; set; }
		
		/// <summary>
		/// Start the transition with parameters
		/// </summary>
		protected void SetTransition(string easingParam, AnimationType type, Action onFinished)
		{
			// A repeated request of the same type is ignored, so a drag that stays over the button
			// does not restart the push every frame.
			if(Animation == type) return;
			Animation = type;
			
			// With no easing params the callback runs at once and any running transition is left
			// in place.
			if(string.IsNullOrEmpty(easingParam)) {
				if(onFinished != null)
					onFinished();
				
				return;
			}
			
			RemoveTransitions();
			// Each line is a separate tween run in parallel; onFinished fires once, when the last
			// of them finishes. For example, three lines give count 3 and the callback on the
			// third completion.
			string[] array = easingParam.Split('\n');
			int count = array.Length;
			foreach(var item in array) {
				To(o => {
					count--;
					if(count == 0) {
						if(onFinished != null)
							onFinished();
					}
				}, ToEasingParams(item));
			}
		}

		/// <summary>
		/// Convert string of params to easing params
		/// </summary>
		/// <param name='easing'>
		/// string of like "easing=linear, sec=1, x=500"
		/// </param>
		protected static object[] ToEasingParams(string easing)
		{
			List<object> list = new List<object>();
			// Every pair must hold an '='; a missing value throws IndexOutOfRange, and a
			// non-numeric value other than easing throws from float.Parse.
			foreach(var item in easing.Split(',')) {
				var s = item.Split('=');
				list.Add(s[0].Trim());
				// Only the easing key keeps its value as an untrimmed string; every other value is
				// parsed as a float.
				if(s[0].Trim().ToLower() == "easing") { // enum
					list.Add(s[1]);
				} else { // float
					list.Add(float.Parse(s[1], System.Globalization.CultureInfo.InvariantCulture));
				}
			}
			
			return list.ToArray();
		}
	}
}
