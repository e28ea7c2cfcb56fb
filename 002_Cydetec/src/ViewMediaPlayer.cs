using System;
using System.Collections.Generic;

using UnityEngine;
using Object = UnityEngine.Object;

namespace Cydetec
{
	/// <summary>
	/// ViewMediaPlayer.
	/// </summary>
	[Serializable]
	public class ViewMediaPlayer
	{
		/// <summary>
		/// SoundScene.
		/// </summary>
		public enum SoundScene
		{
			/// <summary>
			/// TapDown.
			/// </summary>
			Down,
			/// <summary>
			/// TapUp.
			/// </summary>
			Up,
			/// <summary>
			/// Click.
			/// </summary>
			Click,
			/// <summary>
			///  ValueChanged.
			/// </summary>
			Changed,
			/// <summary>
			/// The awake se.
			/// </summary>
			AwakeSe,
			/// <summary>
			/// The awake bgm.
			/// </summary>
			AwakeBgm,
			/// <summary>
			/// The awake jgl.
			/// </summary>
			AwakeJgl,
		}
		
		/// <summary>
		/// Keys and values are parallel lists paired by index, because Unity does not serialize
		/// dictionaries. The indexer keeps them the same length.
		/// </summary>
		[SerializeField]
		private List<SoundScene> soundKeys = new List<SoundScene>();
		
		[SerializeField]
		private List<string> soundValues = new List<string>();

		/// <summary>
		/// Gets or sets the <see cref="Cydetec.ViewMediaPlayer"/> with the specified key.
		/// </summary>
		/// <param name="scene">Scene.</param>
		public string this[SoundScene scene]
		{
			get
			{
				var index = soundKeys.IndexOf(scene);
				return index != -1 ? soundValues[index] : null;
			}
			set
			{
				var index = soundKeys.IndexOf(scene);
				if(index != -1)
				{
					// Assigning null removes the pair. Assigning null to an absent key does
					// nothing.
					if(value != null)
					{
						soundValues[index] = value;
					}
					else
					{
						soundKeys.RemoveAt(index);
						soundValues.RemoveAt(index);
					}
				}
				else
				{
					if(value != null)
					{
						soundKeys.Add(scene);
						soundValues.Add(value);
					}
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the sound map.
		/// </summary>
		/// <value>The sound map.</value>
		private Dictionary<SoundScene, string> SoundMap { get; set; }
		
		/// <summary>
		/// Gets a value indicating whether this <see cref="Cydetec.ViewMediaPlayer"/> exists sounds.
		/// </summary>
		public bool ExistsSounds
		{
			get
			{
				return soundValues.Count > 0;
			}
		}
		
		/// <summary>
		/// Plays the enabled.
		/// </summary>
		public void PlayEnabled()
		{
			if(soundValues.Count > 0)
			{
				// The map is built only once. Changes made through the indexer after this are not
				// seen by playback.
				Convert();
				PlayBGM(SoundScene.AwakeBgm, true);
				// Both calls use the one BGM source, which each call stops first, so a jingle
				// replaces the AwakeBgm music when both are set.
				PlayBGM(SoundScene.AwakeJgl, false);
				PlaySE(SoundScene.AwakeSe);
			}
		}

		/// <summary>
		/// Plaies the se.
		/// </summary>
		/// <param name="scene">Scene.</param>
		public void PlaySE(SoundScene scene)
		{
			if(SoundMap != null)
			{
				string sound = null;
				if(SoundMap.TryGetValue(scene, out sound))
				{
					SoundPlayer.PlaySE(sound);
				}
			}
		}
		
		/// <summary>
		/// Plaies the bgm.
		/// </summary>
		/// <param name="scene">Scene.</param>
		/// <param name="loop">If set to <c>true</c> loop.</param>
		public void PlayBGM(SoundScene scene, bool loop)
		{
			if(SoundMap != null)
			{
				string sound = null;
				if(SoundMap.TryGetValue(scene, out sound))
				{
					SoundPlayer.PlayBGM(sound, loop);
				}
			}
		}
		
		/// <summary>
		/// Clone this instance.
		/// </summary>
		/// <returns>The clone.</returns>
		public ViewMediaPlayer Clone()
		{
			// This is a shallow copy. The clone shares the same lists and SoundMap, so indexer
			// writes on either instance affect both.
			return (ViewMediaPlayer)MemberwiseClone();
		}

		/// <summary>
		/// Convert this instance.
		/// </summary>
		void Convert()
		{
			// 配列で作ったSoundを辞書型にしておく
			if(soundValues.Count > 0 && SoundMap == null)
			{
				SoundMap = ListExtensions.ToDictionary(soundKeys, soundValues);
			}
		}
	}
}
