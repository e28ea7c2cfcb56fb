using System;
using UnityEngine;

namespace Cydetec
{
	/// <summary>
	/// Modelオブジェクトを関連付けるView
	/// </summary>
	public class UIModel : UIView
	{
		/// <summary>
		/// Modelオブジェクトを指定してUIModelを作成する
		/// </summary>
		/// <param name="path">表示するGameObjectのパス</param>
		public static UIModel CreateModel (string path, float x, float y, float z)
		{
			GameObject model = (GameObject)UnityEngine.Object.Instantiate ((UnityEngine.Object)CydetecResources.Load (path));
			UIModel uiModel = model.AddComponent<UIModel> ();
			uiModel.SetPosition(x, y, z);
			// Every model is rotated 180 degrees about z on creation.
			uiModel.Rotate = new Vector3 (0, 0, 180);

			return uiModel;
		}

		/// <summary>
		/// Obtains the animation state.
		/// </summary>
		/// <returns>
		/// The animation state.
		/// </returns>
		/// <param name='name'>
		/// Name.
		/// </param>
		public AnimationState GetAnimationState (string name)
		{
			// Throws if the object has no Animation component; all methods below pass straight
			// through to it.
			return this.animation [name];
		}

		/// <summary>
		/// Interrupts all playing animations and plays an animation.
		/// </summary>
		public void Play (string motion)
		{
			this.animation.Play (motion);
		}

		/// <summary>
		/// Plays an animation in a specific play mode.
		/// </summary>
		/// <param name='mode'>
		/// PlayMode:Determines if other animations are interrupted when the animation is played.
		/// </param>
		public void Play (string motion, PlayMode mode)
		{
			this.animation.Play (motion, mode);
		}

		/// <summary>
		/// Adds an animation to the queue of animations that are played after the currently
		/// playing animation finishes.
		/// </summary>
		public void PlayQueued (string motion)
		{
			this.animation.PlayQueued (motion);
		}

		/// <summary>
		/// Adds an animation to the queue of animations that are played after the currently
		/// playing animation finishes.
		/// </summary>
		/// <param name='queueMode'>
		/// QueueMode: Decides if new animations should be played immediately or queued.
		/// </param>
		public void PlayQueued (string motion, QueueMode queueMode)
		{
			this.animation.PlayQueued (motion, queueMode);
		}

		/// <summary>
		/// Adds an animation to the queue of animations that are played after the currently
		/// playing animation finishes.
		/// </summary>
		/// <param name='queueMode'>
		/// QueueMode: Decides if new animations should be played immediately or queued.
		/// </param>
		/// <param name='playMode'>
		/// PlayMode: Determines if other animations are interrupted when the animation is played.
		/// </param>
		public void PlayQueued (string motion, QueueMode queueMode, PlayMode playMode)
		{
			this.animation.PlayQueued (motion, queueMode, playMode);
		}

		/// <summary>
		/// Fades the animation with name animation in over a period of FadeLength seconds
		/// and fades other animations out.
		/// </summary>
		public void CrossFade (string motion)
		{
			this.animation.CrossFade (motion);
		}

		/// <summary>
		/// Fades the animation with name animation in over a period of FadeLength seconds
		/// and fades other animations out.
		/// </summary>
		public void CrossFade (string motion, float fadeLength)
		{
			this.animation.CrossFade (motion, fadeLength);
		}

		/// <summary>
		/// Fades the animation with name animation in over a period of FadeLength seconds
		/// and fades other animations out.
		/// </summary>
		/// <param name='mode'>
		/// PlayMode: Determines if other animations are interrupted when the animation is played.
		/// </param>
		public void CrossFade (string motion, float fadeLength, PlayMode mode)
		{
			this.animation.CrossFade (motion, fadeLength, mode);
		}

		/// <summary>
		/// Queues a future CrossFade (similar to PlayQueued).
		/// </summary>
		public void CrossFadeQueued (string motion)
		{
			this.animation.CrossFadeQueued (motion);
		}

		/// <summary>
		/// Queues a future CrossFade (similar to PlayQueued).
		/// </summary>
		public void CrossFadeQueued (string motion, float fadeLength)
		{
			this.animation.CrossFadeQueued (motion, fadeLength);
		}

		/// <summary>
		/// Queues a future CrossFade (similar to PlayQueued).
		/// </summary>
		public void CrossFadeQueued (string motion, float fadeLength, QueueMode queueMode)
		{
			this.animation.CrossFadeQueued (motion, fadeLength, queueMode);
		}

		/// <summary>
		/// Queues a future CrossFade (similar to PlayQueued).
		/// </summary>
		/// <param name='playMode'>
		/// PlayMode: Determines if other animations are interrupted when the animation is played.
		/// </param>
		public void CrossFadeQueued (string motion, float fadeLength, QueueMode queueMode, PlayMode playMode)
		{
			this.animation.CrossFadeQueued (motion, fadeLength, queueMode, playMode);
		}
	}
}
