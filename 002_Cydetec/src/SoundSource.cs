using System;

using UnityEngine;
using Object = UnityEngine.Object;

namespace Cydetec
{
	/// <summary>
	/// AudioSourceをもち、ファイル名からAudioClipを取得し、再生する機能を持っています、
	/// BGM再生状態ならシーン遷移時もサスペンド後も再生を継続します.
	/// </summary>
	public class SoundSource : MonoBehaviour
	{
		/// <summary>
		/// Fade state. startTime is the elapsed time and endTime is the duration; the fade runs
		/// while startTime &lt; endTime.
		/// </summary>
		private float start;
		private float end;
		private float startTime;
		private float endTime;
		
		private AudioSource source;
		
		/// <summary>
		/// Gets the last file.
		/// </summary>
		/// <value>The last file.</value>
		public string LastFile { get; private set; }
		
		/// <summary>
		/// Gets the last BGM.
		/// </summary>
		/// <value>The last BGM.</value>
		public string LastBGM { get; private set; }
		
		private bool IsLoading { get; set; }
		
		//////////////////////////////
		// プロパティ
		/////

		/// <summary>
		/// AudioSource.
		/// </summary>
		public AudioSource Source
		{
			get
			{
				return source;
			}
		}

		/// <summary>
		/// 再生するAudioClip.
		/// </summary>
		public AudioClip Clip
		{
			get
			{
				return source.clip;
			}
			set
			{
				source.clip = value;
			}
		}

		/// <summary>
		/// ループするかどうか.
		/// </summary>
		public bool Loop
		{
			get
			{
				return source.loop;
			}
			set
			{
				source.loop = value;
			}
		}

		/// <summary>
		/// ボリューム.
		/// </summary>
		/// <value>ボリューム.</value>
		public float Volume
		{
			get
			{
				return source.volume;
			}
			set
			{
				source.volume = value;
			}
		}

		/// <summary>
		/// 再生スピード.
		/// </summary>
		/// <value>The pitch.</value>
		public float Pitch
		{
			get
			{
				return source.pitch;
			}
			set
			{
				source.pitch = value;
			}
		}

		/// <summary>
		/// ドップラー
		/// </summary>
		/// <value>The doppler level.</value>
		public float DopplerLevel
		{
			get
			{
				return source.dopplerLevel;
			}
			set
			{
				source.dopplerLevel = value;
			}
		}

		/// <summary>
		/// 再生中かのフラグを取得.
		/// </summary>
		/// <value><c>true</c> if this is playing; otherwise, <c>false</c>.</value>
		public bool IsPlaying
		{
			get
			{
				return source.isPlaying;
			}
		}

		/// <summary>
		/// Create a new instance of <see cref="Cydetec.SoundSource"/>.
		/// </summary>
		/// <returns>The source.</returns>
		/// <param name="name">Name.</param>
		public static SoundSource CreateSource(string name)
		{
			// ゲーム内の音楽再生を担当するゲームオブジェクトにソースを作る
			var obj = new GameObject(name);
			var ss = obj.AddComponent<SoundSource>();
			ss.source = obj.AddComponent<AudioSource>();
			// A sound player should not change pitch with movement.
			ss.source.dopplerLevel = 0f;
			return ss;
		}

		/// <summary>
		/// 再生.
		/// </summary>
		public void Play()
		{
			source.Play();
		}

		/// <summary>
		/// 再生をやめます.
		/// </summary>
		public void Stop()
		{
			// This also cancels linked-BGM coroutines started on this component.
			this.StopAllCoroutines();
			source.Stop();
		}

		/// <summary>
		/// Fade the specified volume and time.
		/// </summary>
		/// <param name="volume">Volume.</param>
		/// <param name="time">Time.</param>
		public void Fade(float volume, float time)
		{
			// Each call restarts the fade from the current volume. A time of 0 or less changes
			// nothing.
			start = source.volume;
			end = volume;
			startTime = 0f;
			endTime = time;
		}

		/// <summary>
		/// フェードの処理
		/// </summary>
		public void Update()
		{
			if(startTime < endTime)
			{
				// Advances by frame time, so the fade pauses when frames stop.
				startTime += Time.deltaTime;
				source.volume = Easing.Linear(start, end, startTime, endTime);
			}
		}

		/// <summary>
		/// アプリがアクティブになると、再生を継続させています.
		/// </summary>
		/// <param name="pause">If set to <c>true</c> pause.</param>
		public void OnApplicationPause(bool pause)
		{
			if(pause)
			{
				// Pausing mutes. Resuming fades back to the current BgmVolume over 3 seconds.
				Volume = 0f;
			}
			else
			{
				Fade(SoundPlayer.BgmVolume, 3.0f);
			}
		}

		/// <summary>
		/// Reads the async<see cref="UnityEngine.AudioClip"/> using LoadAsync and Plays AudioClip.
		/// </summary>
		/// <param name="file">The path, must to open always extension, but you don't have to add extension.</param>
		/// <param name="loop">If set to <c>true</c> loop.</param>
		/// <param name="finished">Finished, plays after reading and finishing the file.</param>
		public void PlayAsync(string file, bool loop, Action finished)
		{
			if(loop)
			{
				// LastFile is set before loading starts, so a later request supersedes any load
				// still pending.
				LastBGM = file;
			}
			LastFile = file;
			
			Action<object> action = (clip) =>
			{
				if(loop)
				{
					// ループはBGMとみなしてキャッシュする
					if(SoundPlayer.EnableCache)
					{
						if(!CydetecResourceCache.IsCached(file))
						{
							// キャッシュしなければ記録
							CydetecResourceCache.Update(file, clip);
						}
					}
				}
				
				// ロードが長すぎると、処理終了時に音源がnullになるので対策しました
				if(!IsPlaying && file == LastFile)
				{
					// Only the most recently requested file is applied, and only if nothing is
					// already playing.
					this.Clip = clip as AudioClip;
					this.Loop = loop;
					this.Volume = SoundPlayer.BgmVolume;
					this.Play();
				}
				
				// 読み込み完了のコールバックを返します
				if(finished != null)
				{
					finished();
				}
			};
			CydetecResources.LoadAsync(file, SoundPlayer.DefaultExtension, action);
		}

		/// <summary>
		/// Read AudioClip, Linked to Sources and Playback.
		/// </summary>
		/// <param name="file">The path, must to open always extension, but you don't have to add extension.</param>
		/// <param name="loop">If set to <c>true</c> loop.</param>
		public void Play(string file, bool loop)
		{
			// The cast throws if the asset is not an AudioClip. A null result leaves the source
			// with no clip.
			Clip = (AudioClip)CydetecResources.Load(file, SoundPlayer.DefaultExtension);
			if(loop)
			{
				LastBGM = file;
				if(SoundPlayer.EnableCache)
				{
					if(!CydetecResourceCache.IsCached(file))
					{
						CydetecResourceCache.Update(file, Clip);
					}
				}
			}
			this.Loop = loop;
			this.Volume = SoundPlayer.BgmVolume;
			this.Play();
		}
	}
}
