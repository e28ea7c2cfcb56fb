/*
 * Plays background music and sound effects from tests/Data through the static SoundPlayer, and
 * counts the AudioSource objects in the scene. The constructor sets known volumes. Dispose turns
 * the player back on and stops the music, so no test leaves music playing or the player disabled.
 */
using Cydetec;
using UnityEngine;
using Xunit;

namespace Tests.Framework {
	public class SoundTests : System.IDisposable {
		public SoundTests() {
			TestSetup.Start("tests/Data");
			SoundPlayer.Enable = true;
			SoundPlayer.BgmVolume = 0.8f;
			SoundPlayer.SeVolume = 0.5f;
		}

		public void Dispose() {
			SoundPlayer.Enable = true;
			SoundPlayer.StopBGM();
		}

		static AudioSource[] Sources() {
			return (AudioSource[])Object.FindObjectsOfType(typeof(AudioSource));
		}

		[Fact]
		public void BgmLoopsAndFadesAndSeFinishesAlone() {
			SoundPlayer.PlayBGM("Sounds/bgm/title");
			Assert.True(SoundPlayer.IsPlaying);
			Assert.Equal("Sounds/bgm/title", SoundPlayer.LastBGM);
			AudioSource bgm = Assert.Single(Sources());
			Assert.True(bgm.loop);
			Assert.Equal(0.8f, bgm.volume);

			SoundPlayer.FadeBGM(0.2f, 0.5f);
			TestSetup.Frames(31);
			// 31 frames cover the 0.5 s fade, which ends at the 0.2 target.
			Assert.Equal(0.2f, bgm.volume, 3);

			// A sound effect plays once at the SE volume; its object goes after the clip's length.
			Assert.Equal(0.5f, SoundPlayer.PlaySE("Sounds/se/ok"));
			Assert.Contains(Sources(), s => s.volume == 0.5f && s.isPlaying);
			TestSetup.Frames(32);
			// After the effect's source is removed, only the music source is left.
			Assert.Single(Sources());

			SoundPlayer.StopBGM();
			Assert.False(SoundPlayer.IsPlaying);
		}

		[Fact]
		public void DisabledPlayerPlaysNothing() {
			SoundPlayer.Enable = false;
			SoundPlayer.PlayBGM("Sounds/bgm/title");
			Assert.Equal(0f, SoundPlayer.PlaySE("Sounds/se/ok"));
			Assert.False(SoundPlayer.IsPlaying);
			Assert.Empty(Sources());
		}
	}
}
