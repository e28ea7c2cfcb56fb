/*
 * Checks SoundPlayer against the test data sounds: each test starts a fresh world with sound on
 * and full BGM volume, plays sounds through SoundPlayer, runs frames, then inspects the
 * AudioSource objects in the scene.
 */
using System;
using Cydetec;
using UnityEngine;
using Xunit;

namespace Tests.Game {
	public class SoundTests : IDisposable {
		// The framework's test sounds: a looping BGM and a 0.5 s clip.
		public SoundTests() {
			TestSetup.Start("tests/Data");
			SoundPlayer.Enable = true;
			SoundPlayer.BgmVolume = 1;
		}

		public void Dispose() {
			SoundPlayer.StopBGM();
		}

		static AudioSource[] Sources() {
			return (AudioSource[])UnityEngine.Object.FindObjectsOfType(typeof(AudioSource));
		}

		[Fact]
		public void AfterTheFanfareTheEarlierBgmComesBack() {
			SoundPlayer.PlayBGM("Sounds/bgm/title");
			// As the invention screens play their fanfare: once, then the BGM they backed up, looped.
			string backUpBGM = SoundPlayer.LastBGM;
			SoundPlayer.StopBGM();
			SoundPlayer.PlayBGM("Sounds/se/ok", 1, backUpBGM, 0);
			TestSetup.Frames(2);
			AudioSource source = Assert.Single(Sources());
			Assert.Equal("ok", source.clip.name);
			Assert.False(source.loop);

			// After the fanfare, the same AudioSource object holds the title clip, so the
			// follow-up BGM reuses that source instead of adding another.
			TestSetup.Frames(30);
			Assert.Equal("title", source.clip.name);
			Assert.True(source.loop && source.isPlaying);
			Assert.Equal("Sounds/bgm/title", SoundPlayer.LastBGM);
		}

		[Fact]
		public void StopSEStopsTheSoundEffectsButNotTheBgm() {
			SoundPlayer.PlayBGM("Sounds/bgm/title");
			SoundPlayer.PlaySE("Sounds/se/ok");
			// Each sound gets its own AudioSource, and a frame must pass after StopSE before only
			// the BGM's source remains.
			Assert.Equal(2, Sources().Length);
			SoundPlayer.StopSE();
			TestSetup.Frames(1);
			AudioSource bgm = Assert.Single(Sources());
			Assert.True(bgm.loop && bgm.isPlaying);
		}
	}
}
