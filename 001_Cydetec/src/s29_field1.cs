/*
 * Scripts one field map as a set of coroutine events that drive the field's characters, camera,
 * screen effects, sound and dialogue, and often save along the way. Event0 sets up a chest whose
 * look depends on treasure id 27, the same id Event40 passes to OpenTreasure. Event2 runs the long
 * story sequence: pre-battle talk, a forced encounter, the post-battle scene, an achievement
 * check, a run of cut-in images and a first-time-only epilogue before ClearStage. Event30 and
 * Event31 share the private Move helper, and Event1 hands control to another field.
 */
using Cydetec;
using System.Collections;
using UnityEngine;

public class s29_field1 : FieldScript
{
	/// <summary>
	/// Chest character created in Event0; it stays on the map for the rest of the field's life.
	/// </summary>
	private FieldCharacter treasure29_1;

	public IEnumerator Event0()
	{
		this.treasure29_1 = this.Character(CharacterName.Takarabako, 40, Direction.Down, 40);
		// When treasure 27 no longer exists, the chest is shown with its "open" animation, so its
		// look follows the state that Event40 acts on.
		if (!this.global.ExistsTreasure(27))
		{
			this.treasure29_1.SetSpecialAnimation("open", 1);
		}
		SaveData.Write(true);
		yield break;
	}

	public IEnumerator Event1()
	{
		// Passes the field name, point 25 and Direction.None on to Next as given.
		yield return this.Next("s29_field0", 25, Direction.None);
		yield break;
	}

	public IEnumerator Event2()
	{
		// Fading out first hides the snap of Goku's position and Piccolo's creation at point 3.
		yield return this.Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		this.goku.SetTilePosition(2, Direction.Left);
		FieldCharacter piccolo = this.Character(CharacterName.Piccolo_young, 3, Direction.Right, -1);
		yield return this.SetCameraPoint(4, 0f);
		yield return this.Effect.FadeIn(0.5f, 0.5f);
		yield return this.Wait(1f);
		yield return this.Dialogue("piccolo0-0", piccolo, Face.NormalL, false, false, new string[0]);
		yield return this.Dialogue("goku0-0", this.goku, Face.AngryR, false, false, new string[0]);
		yield return this.Dialogue("piccolo0-1", piccolo, Face.NormalL, false, false, new string[0]);
		yield return this.Dialogue("goku0-1", this.goku, Face.AngryR, false, false, new string[0]);
		yield return this.Dialogue("piccolo0-2", piccolo, Face.NormalL, false, false, new string[0]);
		// Starts a battle; the scene goes on only after WaitScreenFade returns on the next line.
		yield return this.Encount("stage29_boss_03_piccolo_young", "j_lboss", true);
		yield return this.WaitScreenFade();
		yield return this.Wait(0.5f);
		yield return this.Dialogue("piccolo1-0", piccolo, Face.NormalL, false, false, new string[0]);
		yield return this.Dialogue("goku1-0", this.goku, Face.AngryR, false, false, new string[0]);
		global::Cydetec.SoundPlayer.PlaySE("Sounds/se/s_boxing");
		// Tenshinhan starts one tile to the right of Piccolo and is then nudged by 17 and 25
		// pixels and tilted 5 degrees. Setting Piccolo's Z one below Tenshinhan's fixes the draw
		// order of the two overlapping sprites.
		FieldCharacter tenshinhan = this.Character(CharacterName.Tenshinhan, piccolo.TileX + 1, piccolo.TileY, Direction.Right, -1);
		tenshinhan.SetSpecialAnimation("tati_right", 0);
		tenshinhan.Shadow = false;
		tenshinhan.X -= 17f;
		tenshinhan.Y -= 25f;
		tenshinhan.RotateZ = -5f;
		piccolo.Z = tenshinhan.Z - 1f;
		yield return this.Wait(0.5f);
		yield return this.Dialogue("piccolo1-1", piccolo, Face.NormalL, false, false, new string[0]);
		yield return this.Dialogue("goku1-1", this.goku, Face.AngryR, false, false, new string[0]);
		yield return this.Dialogue("piccolo1-2", piccolo, Face.NormalL, false, false, new string[0]);
		global::Cydetec.SoundPlayer.PlaySE("Sounds/se/s_dodon");
		yield return this.Effect.Flash(1f, 1f, 1f, 0.1f, 2);
		this.goku.SetSpecialAnimation("yowari_left", 0);
		yield return this.Wait(0.5f);
		yield return this.Dialogue("goku1-2", this.goku, Face.AngryR, false, false, new string[0]);
		yield return this.Dialogue("piccolo1-3", piccolo, Face.NormalL, false, false, new string[0]);
		global::Cydetec.SoundPlayer.PlaySE("Sounds/se/s_dodon");
		yield return this.Effect.Flash(1f, 1f, 1f, 0.1f, 2);
		this.goku.SetSpecialAnimation("taore_left", 0);
		this.goku.Shadow = false;
		yield return this.Wait(0.5f);
		yield return this.Dialogue("goku1-3", this.goku, Face.AngryR, false, false, new string[0]);
		yield return this.Dialogue("piccolo1-4", piccolo, Face.NormalL, false, false, new string[0]);
		global::Cydetec.SoundPlayer.PlaySE("Sounds/se/s_boxing");
		// Re-placing Tenshinhan on its own tile and setting RotateZ to 0 removes the lean. The
		// explicit Z values of 302 and 300 keep the same draw order as before.
		tenshinhan.SetTilePosition(tenshinhan.TileX, tenshinhan.TileY, Direction.Right);
		tenshinhan.SetSpecialAnimation("taore_right", 0);
		tenshinhan.RotateZ = 0f;
		tenshinhan.Z = 302f;
		piccolo.Z = 300f;
		yield return this.Wait(0.5f);
		piccolo.Shadow = false;
		global::Cydetec.SoundPlayer.PlaySE("Sounds/se/s_wind");
		// Moves Piccolo ten tiles toward smaller Y over 1.5 seconds at constant speed, and waits
		// for the move to finish.
		yield return piccolo.PositionMove(piccolo.TileX, piccolo.TileY - 10, 1.5f, new Easing.EasingDelegate(Easing.Linear));
		yield return this.Dialogue("piccolo1-41", piccolo, Face.NormalL, false, false, new string[0]);
		yield return this.Dialogue("goku1-4", this.goku, Face.AngryR, false, false, new string[0]);
		global::Cydetec.SoundPlayer.PlaySE("Sounds/se/s_kame2");
		this.goku.SetSpecialAnimation("tame_kamehame0", 1);
		// A ScaleX of -1 mirrors the sprite, and the -110 degree rotation sets it at a steep
		// angle.
		this.goku.ScaleX = -1f;
		this.goku.RotateZ = -110f;
		FieldCharacter smoke = this.Character(CharacterName.Kemuri, this.goku.TileX, this.goku.TileY, Direction.Down, -1);
		// Parallel starts a coroutine without waiting, so Goku's 0.9-second move and the smoke
		// flash both run during the awaited screen flash.
		this.Parallel(this.goku.PositionMove(this.goku.TileX - 3, this.goku.TileY - 10, 0.9f, new Easing.EasingDelegate(Easing.Linear)));
		this.Parallel(smoke.Flash(2));
		yield return this.Effect.Flash(1f, 1f, 1f, 0.1f, 2);
		yield return this.Wait(1.5f);
		yield return this.Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		yield return this.SetCameraPoint(15, 0f);
		this.goku.SetTilePosition(11, Direction.Left);
		this.goku.RotateZ = -40f;
		this.goku.SetSpecialAnimation("jump_stop_right", 0);
		piccolo.SetTilePosition(13, Direction.Right);
		piccolo.Y += 20f;
		piccolo.RotateZ = 10f;
		yield return this.Effect.FadeIn(0.5f, 0.5f);
		// This dialogue and the one at 104 are passed true and are each followed by an explicit
		// CloseDialogue, so the script decides when the text disappears while the parallel move
		// keeps going.
		this.Parallel(this.goku.PositionMove(12, 1.7f, new Easing.EasingDelegate(Easing.Linear)));
		yield return this.Dialogue("goku1-5", this.goku, Face.AngryR, true, false, new string[0]);
		yield return this.Wait(1f);
		this.CloseDialogue();
		yield return this.Dialogue("goku1-51", this.goku, Face.AngryR, true, false, new string[0]);
		this.Parallel(this.SetCameraPoint(16, 0.5f));
		// The camera pan to point 16 runs alongside and is not awaited. Only Goku's 0.3-second
		// move to point 13 holds the script.
		yield return this.goku.PositionMove(13, 0.3f, new Easing.EasingDelegate(Easing.Linear));
		this.CloseDialogue();
		global::Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
		yield return this.Effect.FadeOut(1f, 1f, 1f, 1f, 0.5f);
		yield return this.Effect.Cutin("event05", 4f, 560f);
		this.Parallel(this.goku.PositionMove(14, 4f, new Easing.EasingDelegate(Easing.Linear)));
		yield return this.Effect.FadeIn(0.5f, 0.5f);
		yield return this.Dialogue("piccolo1-5", piccolo, Face.NormalL, false, true, new string[0]);
		global::Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
		// The 4-second white fade runs in parallel, so the two blast sounds, 2 seconds apart, land
		// at the fade's start and midpoint.
		this.Parallel(this.Effect.FadeOut(1f, 1f, 1f, 1f, 4f));
		yield return this.Wait(2f);
		global::Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
		yield return this.Wait(2f);
		// Runs only with a single active party member and while adventure[41] is unset. Setting
		// the flag first keeps a replay from counting twice. For example, num_adventure goes from
		// 5 to 6 and Unlock receives 6.
		if (Party.ActiveCount == 1 && !this.global.adventure[41])
		{
			this.global.adventure[41] = true;
			this.global.num_adventure++;
			Achievement.Unlock(this.global.num_adventure, new string[]
			{
				"goku"
			});
		}
		yield return this.Wait(5f);
		yield return this.Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		yield return this.SetCameraPoint(64, 0f);
		yield return this.Effect.FadeIn(0f, 0f);
		yield return this.Effect.FadeIn(0f, 0f);
		yield return this.Wait(1f);
		global::Cydetec.SoundPlayer.StopBGM();
		yield return this.Wait(1f);
		// Uses the base overload that takes a CharacterName, so Bulma speaks without a field
		// character being created.
		yield return base.Dialogue("bulma2-0", CharacterName.Bulma, Face.NormalL, false, true, new string[0]);
		yield return this.Wait(0.5f);
		global::Cydetec.SoundPlayer.PlaySE("Sounds/se/s_cancel");
		yield return this.Wait(1f);
		global::Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_ending", false);
		yield return this.Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		// Each cut-in below is started in parallel for 6 seconds. The fade-in of 0.5, wait of 4.5,
		// fade-out of 0.5 and wait of 0.5 add up to 6 seconds, so the next one starts as this
		// one's time runs out. The last cut-in has 8 seconds and ends with a slower 2-second fade.
		this.Parallel(this.Effect.Cutin("event16", 6f, 300f));
		yield return this.Effect.FadeIn(0.5f, 0.5f);
		yield return this.Wait(4.5f);
		yield return this.Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		yield return this.Wait(0.5f);
		this.Parallel(this.Effect.Cutin("event19", 6f, 300f));
		yield return this.Effect.FadeIn(0.5f, 0.5f);
		yield return this.Wait(4.5f);
		yield return this.Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		yield return this.Wait(0.5f);
		this.Parallel(this.Effect.Cutin("event15", 6f, 300f));
		yield return this.Effect.FadeIn(0.5f, 0.5f);
		yield return this.Wait(4.5f);
		yield return this.Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		yield return this.Wait(0.5f);
		this.Parallel(this.Effect.Cutin("event11", 6f, 300f));
		yield return this.Effect.FadeIn(0.5f, 0.5f);
		yield return this.Wait(4.5f);
		yield return this.Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		yield return this.Wait(0.5f);
		this.Parallel(this.Effect.Cutin("event18", 6f, 300f));
		yield return this.Effect.FadeIn(0.5f, 0.5f);
		yield return this.Wait(4.5f);
		yield return this.Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		yield return this.Wait(0.5f);
		this.Parallel(this.Effect.Cutin("event00", 6f, 300f));
		yield return this.Effect.FadeIn(0.5f, 0.5f);
		yield return this.Wait(4.5f);
		yield return this.Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		yield return this.Wait(0.5f);
		this.Parallel(this.Effect.Cutin("event17", 8f, 300f));
		yield return this.Effect.FadeIn(0.5f, 0.5f);
		yield return this.Wait(4.5f);
		yield return this.Effect.FadeOut(0f, 0f, 0f, 1f, 2f);
		yield return this.Wait(2f);
		yield return this.Dialogue("narration2-0", false, true, new string[0]);
		yield return this.Wait(1f);
		this.CloseDialogue();
		// Plays only while endcontents is false. The flag is set at the end of this block, so
		// later runs go straight to ClearStage.
		if (!this.global.endcontents)
		{
			yield return this.Wait(2f);
			this.goku.SetTilePosition(64, Direction.Down);
			this.goku.RotateZ = 0f;
			yield return this.Effect.FadeIn(0.5f, 0.5f);
			yield return this.Wait(0.5f);
			global::Cydetec.SoundPlayer.PlaySE("Sounds/se/s_snpower");
			// A temporary Item character acts as the aura. In 0.1-second steps its alpha drops
			// from 0.7 to 0.1 while ScaleY grows from 2 to 3.5, and then it is removed.
			FieldCharacter aura = this.Character(CharacterName.Item, 64, Direction.Down, -1);
			aura.ScaleY = 1.5f;
			yield return this.Wait(0.5f);
			aura.ColorA = 0.7f;
			aura.ScaleY = 2f;
			yield return this.Wait(0.1f);
			aura.ColorA = 0.5f;
			aura.ScaleY = 2.5f;
			yield return this.Wait(0.1f);
			aura.ColorA = 0.3f;
			aura.ScaleY = 3f;
			yield return this.Wait(0.1f);
			aura.ColorA = 0.1f;
			aura.ScaleY = 3.5f;
			yield return this.Wait(0.1f);
			aura.RemoveSelf();
			yield return this.Wait(1f);
			global::Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return this.Wait(0.5f);
			yield return this.Dialogue("narration3-0", false, true, new string[0]);
			yield return this.Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			this.global.endcontents = true;
		}
		// Reached on both branches, so every run of Event2 ends by clearing the stage.
		yield return this.ClearStage();
		yield break;
	}

	public IEnumerator Event30()
	{
		yield return this.Move(30, Direction.Up);
		yield break;
	}

	public IEnumerator Event31()
	{
		yield return this.Move(31, Direction.Down);
		yield break;
	}

	/// <summary>
	/// Shared by Event30 and Event31, which pass their own number as the target point. It fades
	/// out, places Goku on the point facing dir, fades back in, and only then saves.
	/// </summary>
	private IEnumerator Move(int point, Direction dir)
	{
		yield return this.Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		this.goku.SetTilePosition(point, dir);
		yield return this.Effect.FadeIn(0.5f, 0.5f);
		SaveData.Write(true);
		yield break;
	}

	public IEnumerator Event40()
	{
		// Uses treasure id 27, the id Event0 checks to decide whether the chest is drawn open.
		yield return this.OpenTreasure(27, ItemName.Katana1);
		yield break;
	}
}
