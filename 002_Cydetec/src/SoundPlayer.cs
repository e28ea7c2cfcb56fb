using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Object = UnityEngine.Object;

namespace Cydetec
{
	/// <summary>
	/// ファイル名を指定して、音楽を再生できます.
	/// </summary>
	public static class SoundPlayer
	{
		/// <summary>
		/// The extension is appended only by editor lookups.
		/// </summary>
		public static readonly string DefaultExtension = ".mp3";
		
		/// <summary>
		/// Defaults to 0. BGM is played at this volume, so music is silent until BgmVolume is set.
		/// </summary>
		private static float bgmVolume;
		
		private static SoundSource bgmSource;
		
		/// <summary>
		/// Gets the last BGM.
		/// </summary>
		/// <value>The last BGM.</value>
		public static string LastBGM
		{
			get
			{
				if(bgmSource != null)
				{
					return bgmSource.LastBGM;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// BGMが演奏中かフラグで確認
		/// </summary>
		/// <value><c>true</c> if this is playing; otherwise, <c>false</c>.</value>
		public static bool IsPlaying
		{
			get
			{
				if(bgmSource != null)
				{
					return bgmSource.IsPlaying;
				}
				return false;
			}
		}
	
		/// <summary>
		/// オーディオ再生を有効にすることができます、trueで再生.
		/// </summary>
		public static bool Enable { get; set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Cydetec.SoundPlayer"/> enable cache.
		/// </summary>
		public static bool EnableCache { get; set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Cydetec.SoundPlayer"/>  from asset bundle.
		/// </summary>
		public static bool IsLoadFromAssetBundle { get; set; }
		
		/// <summary>
		/// 音声を聞くAudioListenerがシーンに登録されているか.
		/// </summary>
		private static bool ExistsListener { get; set; }

		static SoundPlayer()
		{
			Enable = true;
			EnableCache = true; // キャッシュを有効に
		}

		/// <summary>
		/// BGMのボリュームを取得または設定します.
		/// </summary>
		/// <value>ボリューム.</value>
		public static float BgmVolume
		{
			set
			{
				if(bgmSource != null)
				{
					bgmSource.Volume = value;
				}
				bgmVolume = value;
			}
			get
			{
				return bgmVolume;
			}
		}

		/// <summary>
		/// SEのボリュームを取得または設定します.
		/// </summary>
		/// <value>ボリューム.</value>
		public static float SeVolume { get; set; }
		
		/// <summary>
		/// BGMをループ演奏させます.
		/// </summary>
		/// <param name="filename">演奏する音楽ファイル名.</param>
		public static void PlayBGM(string filename)
		{
			PlayBGM(filename, true);
		}

		/// <summary>
		/// BGMを演奏させます.
		/// </summary>
		/// <param name="filename">演奏する音楽ファイル名.</param>
		/// <param name="loop">繰り返して演奏するならtrue、さもなければfalse</param>
		public static void PlayBGM(string filename, bool loop)
		{
			if(!Enable)
			{
				return;
			}
			if(string.IsNullOrEmpty(filename))
			{
				return;
			}
			
			// AudioListenerが存在しない(TitleScene以外を起動)とLogが出る、Titleでなんかnew別に用意してAudioListener付けてるみたい
			ListenerCheck();
			
			// 音源が設定されてないなら生成
			if(bgmSource == null)
			{
				// ゲーム内の音楽再生を担当するゲームオブジェクトにソースを作る
				bgmSource = SoundSource.CreateSource("AudioPlayer");
			}
			
			// 同じBGMが演奏中なら何もしない
			if(bgmSource.Clip != null && bgmSource.Loop)
			{
				// Only a looping BGM with the same name is skipped. A non-looping request always
				// restarts.
				if(LastBGM == filename)
				{
					return;
				}
			}
			
			// 前のBGMを停止
			bgmSource.Stop();
			
			// Looping BGM loads asynchronously and is cached. One-shot BGM loads synchronously.
			if(!loop)
			{
				bgmSource.Play(filename, false);
			}
			else
			{
				bgmSource.PlayAsync(filename, true, null);
			}
			
			// シーンで使えるオブジェクトにする
			Object.DontDestroyOnLoad(bgmSource.gameObject);
		}

		/// <summary>
		/// ファイル時間と再生ポイントを使って、BGMを演奏させます.
		/// </summary>
		/// <param name="args">再生するファイルのパスと再生回数.</param>
		public static void PlayBGM(params object[] args)
		{
			// args are (string file, int count) pairs, so the length must be even. A count of 0
			// makes that file loop forever and ends the sequence. Example: ("a", 2, "b", 0) plays
			// a twice, then loops b.
			if(!Enable)
			{
				return;
			}
			
			// AudioListenerが存在しない(TitleScene以外を起動)とLogが出る、Titleでなんかnew別に用意してAudioListener付けてるみたい
			ListenerCheck();
			
			// 音源が設定されてないなら生成
			if(bgmSource == null)
			{
				// ゲーム内の音楽を再生させるゲームオブジェクトにソースを作る
				bgmSource = SoundSource.CreateSource("AudioPlayer");
				
				// シーンで使えるオブジェクトにする
				Object.DontDestroyOnLoad(bgmSource.gameObject);
			}
			
			// 前のBGMを停止
			bgmSource.Stop();
			
			// ループ開始
			bgmSource.StartCoroutine(PlayLinkedBGM(args));
		}

		/// <summary>
		/// BGM演奏を停止させます.
		/// </summary>
		public static void StopBGM()
		{
			if(bgmSource != null)
			{
				bgmSource.Stop();
				// The object is destroyed, and the next PlayBGM creates a new one.
				Object.Destroy(bgmSource.gameObject);
			}
			bgmSource = null;
		}

		/// <summary>
		/// SEを演奏させます.
		/// </summary>
		/// <param name="filename">演奏する音楽ファイル名.</param>
		public static float PlaySE(string filename)
		{
			return PlaySE(filename, 1f);
		}

		/// <summary>
		/// SEを演奏させます.
		/// </summary>
		/// <param name="filename">演奏する音楽ファイル名.</param>
		/// <param name="pitch">再生スピード 1=標準, 2=倍速</param>
		public static float PlaySE(string filename, float pitch)
		{
			if(!Enable)
			{
				return 0f;
			}
			
			// AudioListenerが存在しない(TitleScene以外を起動)とLogが出る、Titleでなんかnew別に用意してAudioListener付けてるみたい
			ListenerCheck();
			
			// 演奏するAuidoClipを取得
			var clip = (AudioClip)CydetecResources.Load(filename, DefaultExtension);
			// A missing clip reports a length of 0.
			if(clip == null)
			{
				return 0f;
			}
	
			// One shot AudioClipとして再生
			return PlayAudioClip(clip, SeVolume, pitch, clip.length);
		}

		/// <summary>
		/// SE演奏を止めます.
		/// </summary>
		public static void StopSE()
		{
			// シーンからSoundSourceを探し出し配列に返す
			var elements = Object.FindObjectsOfType(typeof(SoundSource)) as SoundSource[];
			
			// 探した個数だけ
			foreach(var item in elements)
			{
				// 同じオブジェクトならbgmSource以外は破棄
				if(item != bgmSource)
				{
					// OneShot以外を含むオブジェクト
					var deleteObj = item.gameObject;

					// Every SoundSource but bgmSource is a one-shot made by PlaySE.
					deleteObj.name = "One shot audio destroyed";
					Object.Destroy(deleteObj);
				}
			}
		}

		/// <summary>
		/// FadeBGM.
		/// </summary>
		/// <param name="volume">Volume.</param>
		/// <param name="time">Time.</param>
		public static void FadeBGM(float volume, float time)
		{
			if(bgmSource != null)
			{
				bgmSource.Fade(volume, time);
			}
		}
	
		//////////////////////////////
		// private メソッド
		/////
	
		/// <summary>
		/// AudioClipを再生する行います.
		/// OneShot中は停止できないが、そんなに長いと思ってないので、SE演奏用で使う.
		/// </summary>
		/// <param name="clip">AudioClip.</param>
		/// <param name="volume">ボリューム.</param>
		/// <param name="pitch">演奏スピード.</param>
		/// <param name="length">AudioClip演奏時間.</param>
		private static float PlayAudioClip(AudioClip clip, float volume, float pitch, float length)
		{
			// 効果音担当のゲームオブジェクト作成
			var source = SoundSource.CreateSource("One shot audio[" + clip.name + "]");
			
			// 各種パラメータを登録
			source.Clip = clip;
			source.Volume = volume;
			source.Pitch = pitch;
			// A one-shot sound should not shift pitch with movement.
			source.DopplerLevel = 0f;
			
			// 登録したパラメータをもとに効果音を再生
			source.Play();
			
			// 音声をならした本人オブジェクト削除予約
			Object.Destroy(source.gameObject, length);
			
			// The value is the clip length in seconds at normal pitch. The object is destroyed
			// after that time whatever the pitch.
			return length;
		}

		/// <summary>
		/// AudioListener.
		/// </summary>
		private static void ListenerCheck()
		{
			// 音声を聞く人が居ないなら生成
			if(!ExistsListener)
			{
				// AudioListenerを作っておけばいいや
				ExistsListener = true;
				// This is done once per run and persists across scenes. A listener that a scene
				// brings with it is not checked for.
				var obj = new GameObject("AudioListener");
				obj.AddComponent<AudioListener>();
				Object.DontDestroyOnLoad(obj);
			}
		}
	
		/// <summary>
		/// Plays the linked BGM.
		/// </summary>
		/// <returns>The linked BGM.</returns>
		/// <param name="args">Arguments.</param>
		private static IEnumerator PlayLinkedBGM(params object[] args)
		{
			for(int s = 0; s < args.Length; s += 2)
			{
				var file = (string)args[s + 0];
				var count = (int)args[s + 1];
				if(count == 0)
				{
					// ファイル記述のセットが終わったら脱出
					bgmSource.PlayAsync(file, true, null);
					break;
				}
				// AudioClipを再生
				bgmSource.Play(file, false);
				
				// 再生時間経過するまでループ
				yield return new WaitForSeconds(bgmSource.Clip.length);
				// The first play is already counted above, so only count - 1 repeats follow.
				// Example: a count of 3 gives 2 more plays.
				for(var c = 0; c < count - 1; ++c)
				{
					// 件数経過するまでループ
					bgmSource.Play();
					
					// 再生中のAudioClipのwhile処理を通過する時間
					yield return new WaitForSeconds(bgmSource.Clip.length);
				}
			}
		}
	}
}
