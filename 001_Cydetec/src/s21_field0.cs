/*
 * Scripts the story of one field map as coroutines: each step is yielded, so fades, dialogues,
 * moves and battles run one after another. Event0 places the cast, stores them in fields, plays
 * the intro and ends in GoRocker, which returns goku to tile 10 and writes save data. Event1
 * repositions goku and kuririn, increments stage21.num_match and picks one of five match
 * coroutines by its new value. Each match fights through Encount, may unlock an achievement for a
 * solo party, and ends in GoRocker, except the fifth, which ends in ClearStage. The cast fields
 * are only assigned in Event0, so Event1 needs Event0 to have run on the same instance.
 */
using System.Collections;

using Cydetec;

public class s21_field0 : FieldScript {

	#region implementation

	/// <summary>
	/// Cast members created in Event0 and read by Event1 and the match coroutines; they remain null
	/// until Event0 runs.
	/// </summary>
	private FieldCharacter bulma;
	private FieldCharacter yamcha;
	private FieldCharacter kuririn;
	private FieldCharacter sennin;
	private FieldCharacter baba;
	private FieldCharacter obake;
	/// <summary>
	/// Set only inside VsSongohan, swapped for a different character midway and nulled at its end;
	/// StrikeGoku reads it, so it must be non-null whenever StrikeGoku runs.
	/// </summary>
	private FieldCharacter gohan;
	/// <summary>
	/// Chest placed in Event0; it is kept only for the setup call that may switch it to its open
	/// animation.
	/// </summary>
	private FieldCharacter treasure21_0;

	public IEnumerator Event0 () {
		
		// The screen is covered first so the cast placed below is not seen appearing; it is
		// uncovered by the FadeIn after the eyecatch.
		yield return Effect.FadeOut(0, 0, 0, 1, 0);
		Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_town");
		yield return Wait(1.0f);
		
		//Init
		treasure21_0 = Character(CharacterName.Takarabako, 40, Direction.Down, 40);
		// When ExistsTreasure(42) is false, the chest starts in its "open" animation; Event40
		// passes the same id 42 to OpenTreasure.
		if(!@global.ExistsTreasure(42)) treasure21_0.SetSpecialAnimation("open", 1);
		// This character is not kept in a field. Its last argument is 11 and the chest's is 40,
		// matching Event11 and Event40, while every stored cast member gets -1.
		Character(CharacterName.Obake, 11, Direction.Left, 11);
		goku.Dir = Direction.Left;
		// Tiles 2 to 5 hold the party side facing left, and baba and obake at 6 and 7 face right.
		// Match opponents are later created at tile 6.
		bulma = Character(CharacterName.Bulma, 2, Direction.Left, -1);
		yamcha = Character(CharacterName.Yamcha, 3, Direction.Left, -1);
		yamcha.SetSpecialAnimation("tati_left", 0);
		kuririn = Character(CharacterName.Kuririn, 4, Direction.Left, -1);
		sennin = Character(CharacterName.Kamesennin, 5, Direction.Left, -1);
		baba = Character(CharacterName.Uranaibaba, 6, Direction.Right, -1);
		obake = Character(CharacterName.Obake, 7, Direction.Right, -1);
		
		yield return SetCameraPoint(1, 0.0f);
		
		yield return Dialogue("narration0");

		yield return Wait(1.0f);
		yield return Effect.Eyecatch(4.1f);

		yield return Effect.FadeIn(0, 0);
		Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_temple");
		yield return Wait(2.0f);
		
		yield return Dialogue("baba0-0", baba, Face.NormalL);
		yield return Dialogue("goku0-0", goku, Face.NormalR);
		yield return Dialogue("baba0-1", baba, Face.NormalL);
		yield return Dialogue("goku0-1", goku, Face.NormalR);
		yield return Dialogue("baba0-2", baba, Face.NormalL);
		yield return Dialogue("yamcha0-0", yamcha, Face.ConfuseR);
		yield return Dialogue("baba0-3", baba, Face.NormalL);
		yield return Dialogue("yamcha0-1", yamcha, Face.NormalR);
		yield return Dialogue("kuririn0-0", kuririn, Face.LaughR);
		yield return Dialogue("baba0-4", baba, Face.NormalL);

		// The intro closes the same way as every match except the last, by handing control to
		// GoRocker.
		yield return GoRocker();
	}
	
	/// <summary>
	/// Moves goku to tile 10 facing down behind a fade, snaps the camera to him with a zero
	/// duration, and writes save data only after the screen has faded back in. The intro and the
	/// first four matches all end here.
	/// </summary>
	IEnumerator GoRocker () {
		yield return Wait(1.0f);

		yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
		
		goku.SetTilePosition(10, Direction.Down);
		yield return SetCamera(goku, 0.0f);
		
		yield return Effect.FadeIn(0.5f, 0.5f);
		SaveData.Write(true);
	}

	/// <summary>
	/// Runs once per match. Goku and kuririn are put back at tiles 1 and 4 under a fade, since
	/// earlier scenes move them or change their animation.
	/// </summary>
	public IEnumerator Event1 () {
		yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);

		goku.SetTilePosition(1, Direction.Left);
		kuririn.SetTilePosition(4, Direction.Left);
		yield return SetCameraPoint(1, 0.0f);
		
		yield return Effect.FadeIn(0.5f, 0.5f);
		
		// The increment comes before the test, so the tested value is the number of the match now
		// starting. If the count starts at 0, the first call reads 1 and runs VsDoracuraman, and
		// the fifth reads 5 and runs VsSongohan. Any value outside 1 to 5 matches no branch, and
		// the event ends right after the fade-in.
		stage21.num_match++;
		
		if(stage21.num_match == 1) {
			yield return VsDoracuraman();
		}
		else if(stage21.num_match == 2) {
			yield return VsSukesan();
		}
		else if(stage21.num_match == 3) {
			yield return VsMiirakun();
		}
		else if(stage21.num_match == 4) {
			yield return VsAkkuman();
		}
		else if(stage21.num_match == 5) {
			yield return VsSongohan();
		}
	}
	
	/// <summary>
	/// Baba moves from tile 6 to 7 and obake from 7 to 8, which frees tile 6 for the opponent. All
	/// three changes happen while the screen is covered.
	/// </summary>
	IEnumerator VsDoracuraman () {
		yield return Dialogue("baba1-0", baba, Face.NormalL);

		yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
		obake.SetTilePosition(8, Direction.Right);
		baba.SetTilePosition(7, Direction.Right);
		FieldCharacter dorakyura = Character(CharacterName.Dorakyuraman, 6, Direction.Right, -1);
		yield return Effect.FadeIn(0.5f, 0.5f);

		yield return Dialogue("dora1-0", dorakyura, Face.NormalL);
		yield return Dialogue("kuririn1-0", kuririn, Face.LaughR);

		// The opponent's sprite is removed after the battle returns and before WaitScreenFade, so
		// it is already gone when the field shows again.
		yield return Encount("stage21_field01_boss_01", "j_boss");
		dorakyura.RemoveSelf();
		dorakyura = null;
		yield return WaitScreenFade();

		// Unlocks only when exactly one party member is active and flag 24 is unset. The flag is
		// set first, so a later solo win does not count again. The counter is incremented and its
		// new value is passed on: a count of 3 becomes 4, then Unlock(4, "goku"). Matches two to
		// five use flags 25 to 28 in the same way.
		if(Party.ActiveCount == 1 && !@global.adventure[24]) {
			@global.adventure[24] = true;
			@global.num_adventure++;
			Achievement.Unlock(@global.num_adventure, "goku");
		}

		yield return Dialogue("baba2-0", baba, Face.NormalL);
		
		yield return GoRocker();
	}
	
	/// <summary>
	/// Holds two battles against the same opponent. Before the first, the opponent speaks only
	/// through its CharacterName and has no sprite. A sprite is created at tile 6 only after the
	/// flash and fade sequence.
	/// </summary>
	IEnumerator VsSukesan () {
		yield return Dialogue("yamcha2-0", yamcha, Face.NormalR);
		yield return Dialogue("baba2-1", baba, Face.NormalL);
		yield return Dialogue("yamcha2-1", yamcha, Face.NormalR);
		yield return Dialogue("baba2-2", baba, Face.NormalL);
		yield return Dialogue("yamcha2-2", yamcha, Face.ConfuseR);
		yield return Dialogue("baba2-3", baba, Face.NormalL);

		yield return Dialogue("sukesan2-0", CharacterName.Sukesan, Face.NormalL);

		yield return Encount("stage21_field01_boss_02_1", "j_boss");

		yield return WaitScreenFade();
		
		yield return Dialogue("baba2-4", baba, Face.NormalL);
		yield return Dialogue("kuririn2-0", kuririn, Face.NormalR);
		
		yield return Wait(0.3f);
		bulma.Dir = Direction.Right;
		yield return Wait(0.3f);
		
		yield return Dialogue("kuririn2-1", kuririn, Face.NormalR);
		yield return Dialogue("kamesennin2-0", sennin, Face.NormalR);
		yield return Dialogue("kuririn2-2", kuririn, Face.NormalR);

		// Kuririn's Z is set one below goku's before he walks to the tile left of bulma, in
		// bulma's row, over 0.2 seconds.
		kuririn.Z = goku.Z - 1;
		yield return kuririn.PositionMove(bulma.TileX-1, bulma.TileY, 0.2f, Easing.Linear);
		kuririn.Dir = Direction.Right;
		
		yield return Wait(0.3f);
		
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_snpower");
		// Parallel lets the flash run while the narration below opens, not before it.
		Parallel(Effect.Flash(1.0f, 0.95f, 0.95f, 0.5f, 1));
		yield return Dialogue("narration2-0");
		yield return Dialogue("kamesennin2-1", sennin, Face.NormalR);
		yield return Dialogue("narration2-1");
		
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_wind");
		yield return Effect.FadeOut(1, 0, 0, 1, 0.5f);
		yield return Wait(0.5f);
		yield return Effect.FadeIn(0.5f, 0.5f);
		
		FieldCharacter sukesan = Character(CharacterName.Sukesan, 6, Direction.Right, -1);
		// The flash is awaited, and ColorA is then set to 1.0, so the sprite is left at full alpha
		// whatever the flashing ended on.
		yield return sukesan.Flash(4);
		sukesan.ColorA = 1.0f;
		
		yield return Wait(0.5f);
		
		yield return Dialogue("sukesan2-1", sukesan, Face.NormalL);
		yield return Dialogue("yamcha2-3", yamcha, Face.NormalR);

		yield return Encount("stage21_field01_boss_02_2", "j_boss");
		yield return WaitScreenFade();

		yield return Dialogue("sukesan2-2", sukesan, Face.NormalL);
		yield return Wait(0.5f);
		
		bulma.Dir = Direction.Left;
		yield return Wait(0.3f);
		
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_boxing");
		yield return Effect.Flash(1.0f, 1.0f, 0.9f, 0.1f, 1);
		// Kuririn is left in a knocked-down pose, and his next line uses Face.DownL to match it.
		kuririn.SetSpecialAnimation("taore_right", 0);
		
		yield return Wait(0.3f);
		
		yield return Dialogue("bulma2-0", bulma, Face.NormalR);
		yield return Dialogue("kuririn2-3", kuririn, Face.DownL);
		yield return sukesan.Flash(4);
		sukesan.RemoveSelf();
		sukesan = null;
		
		yield return Wait(0.5f);
		
		if(Party.ActiveCount == 1 && !@global.adventure[25]) {
			@global.adventure[25] = true;
			@global.num_adventure++;
			Achievement.Unlock(@global.num_adventure, "goku");
		}

		yield return Dialogue("baba2-5", baba, Face.NormalL);
		
		yield return GoRocker();
	}
	
	/// <summary>
	/// Same shape as VsDoracuraman: the opponent appears at tile 6 under a fade, is fought, and is
	/// removed. Baba and obake are not moved again here.
	/// </summary>
	IEnumerator VsMiirakun () {
		yield return Dialogue("baba3-0", baba, Face.NormalR);

		yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
		FieldCharacter miira = Character(CharacterName.Miirakun, 6, Direction.Right, -1);
		yield return Effect.FadeIn(0.5f, 0.5f);
		
		yield return Dialogue("miira3-0", miira, Face.NormalL);
		yield return Dialogue("yamcha3-0", yamcha, Face.NormalR);
		yield return Dialogue("baba3-1", baba, Face.NormalL);

		yield return Encount("stage21_field01_boss_03", "j_boss");
		miira.RemoveSelf();
		miira = null;
		yield return WaitScreenFade();

		if(Party.ActiveCount == 1 && !@global.adventure[26]) {
			@global.adventure[26] = true;
			@global.num_adventure++;
			Achievement.Unlock(@global.num_adventure, "goku");
		}

		yield return Dialogue("goku3-0", goku, Face.NormalR);
		yield return Dialogue("baba3-2", baba, Face.NormalL);
		
		yield return GoRocker();
	}

	IEnumerator VsAkkuman () {
	
		yield return Dialogue("goku4-0", goku, Face.NormalR);
		yield return Dialogue("baba4-0", baba, Face.NormalL);

		yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
		FieldCharacter akkuman = Character(CharacterName.Akkuman, 6, Direction.Right, -1);
		yield return Effect.FadeIn(0.5f, 0.5f);

		yield return Dialogue("kame4-0", sennin, Face.NormalR);
		yield return Dialogue("baba4-1", baba, Face.NormalL);

		yield return Encount("stage21_field01_boss_04", "j_boss");
		akkuman.RemoveSelf();
		akkuman = null;
		yield return WaitScreenFade();
		
		if(Party.ActiveCount == 1 && !@global.adventure[27]) {
			@global.adventure[27] = true;
			@global.num_adventure++;
			Achievement.Unlock(@global.num_adventure, "goku");
		}

		yield return Dialogue("goku4-1", goku, Face.LaughR);
		yield return Dialogue("baba4-2", baba, Face.NormalL);

		yield return GoRocker();
	}

	/// <summary>
	/// The final match. Gohan is stored in the field, not a local, because StrikeGoku reads it.
	/// </summary>
	IEnumerator VsSongohan () {

		yield return Dialogue("goku5-1", goku, Face.NormalR);
		yield return Dialogue("baba5-1", baba, Face.NormalL);
		
		yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
		gohan = Character(CharacterName.Songohan_kitune, 6, Direction.Right, -1);
		yield return Effect.FadeIn(0.5f, 0.5f);
		
		yield return Dialogue("gohan5-0", gohan, Face.NormalL);
		yield return Dialogue("goku5-2", goku, Face.NormalR);
		yield return Dialogue("kuririn5-0", kuririn, Face.NormalR);
		yield return Dialogue("baba5-2", baba, Face.NormalL);
		yield return Dialogue("gohan5-1", gohan, Face.NormalL);
		yield return Dialogue("kuririn5-1", kuririn, Face.LaughR);
		yield return Dialogue("goku5-3", goku, Face.NormalR);
		yield return Dialogue("kuririn5-2", kuririn, Face.NormalR);
		yield return Dialogue("goku5-4", goku, Face.NormalR);
		yield return Dialogue("kuririn5-3", kuririn, Face.NormalR);
		yield return Dialogue("goku5-5", goku, Face.NormalR);
		yield return Dialogue("baba5-3", baba, Face.NormalL);
		yield return Dialogue("goku5-6", goku, Face.NormalR);
		yield return Dialogue("gohan5-2", gohan, Face.NormalL);
		yield return Dialogue("goku5-7", goku, Face.NormalR);
		yield return Dialogue("baba5-4", baba, Face.NormalL);
		
		yield return Encount("stage21_field01_boss_05", "j_boss");
		yield return WaitScreenFade();

		yield return Dialogue("gohan6-0", gohan, Face.NormalL);
		yield return Dialogue("kuririn6-0", kuririn, Face.LaughR);
		yield return Dialogue("yamcha6-0", yamcha, Face.LaughR);
		yield return Dialogue("gohan6-1", gohan, Face.NormalL);

		yield return Effect.FadeOut(1, 1, 1, 1, 0.1f);
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_evade");
		// Under a short fade, gohan steps one tile right and goku changes pose. Goku's Z is set to
		// gohan's plus 100, as it is after every later reposition of goku next to gohan.
		gohan.SetTilePosition(gohan.TileX+1, gohan.TileY, Direction.Right);
		goku.SetSpecialAnimation("yowari_right", 0);
		goku.Z = gohan.Z + 100;
		yield return Effect.FadeIn(0.1f, 0.5f);

		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_critical");
		yield return Dialogue("narration6-0");
		yield return Dialogue("goku6-0", goku, Face.ConfuseR);
		yield return Dialogue("yamcha6-1", yamcha, Face.NormalR);
		yield return Dialogue("sennin6-0", sennin, Face.NormalR);
		yield return Dialogue("yamcha6-2", yamcha, Face.NormalR);
		yield return Dialogue("gohan6-2", gohan, Face.NormalL);
		yield return Dialogue("goku6-1", goku, Face.DownR);
		yield return Dialogue("baba6-0", baba, Face.NormalL);
		yield return Dialogue("sennin6-1", sennin, Face.NormalR);
		yield return Dialogue("yamcha6-3", yamcha, Face.NormalR);
		yield return Dialogue("bulma6-0", bulma, Face.NormalR);
		yield return Dialogue("gohan6-3", gohan, Face.NormalL);

		// The shadow stays off through both strikes and the jump, and is turned back on only after
		// goku lands.
		goku.Shadow = false;

		yield return StrikeGoku();
		
		yield return Wait(0.5f);
		
		yield return Dialogue("gohan6-4", gohan, Face.NormalL);
		yield return Dialogue("goku6-2", goku, Face.DownR);
		yield return Dialogue("gohan6-5", gohan, Face.NormalL);

		yield return StrikeGoku();

		yield return Wait(0.5f);
		
		yield return Dialogue("gohan6-6", gohan, Face.NormalL);
		yield return Dialogue("goku6-3", goku, Face.DownR);
		yield return Dialogue("sennin6-2", sennin, Face.NormalR);
		yield return Dialogue("bulma6-1", bulma, Face.NormalR);
		yield return Dialogue("gohan6-7", gohan, Face.NormalL);
		
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_critical");
		yield return Effect.Flash(1, 1, 0.5f, 0.1f, 1);

		// Each of these dialogues is passed true and then closed by CloseDialogue after a fixed
		// wait, so the script sets how long each line stays open.
		yield return Dialogue("narration6-1", true);
		yield return Wait(0.2f);
		CloseDialogue();
		yield return Dialogue("gohan6-8", gohan, Face.NormalL, true);
		yield return Wait(0.2f);
		CloseDialogue();
		
		goku.SetSpecialAnimation("jump_stop_right", 0);
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_wind");
		// Runs in parallel so goku rises 9 tiles over 0.4 seconds while his line is shown. The
		// one-second wait lets the rise finish before the reverse move.
		Parallel(goku.PositionMove(goku.TileX, goku.TileY-9, 0.4f, Easing.Linear));
		yield return Dialogue("goku6-4", goku, Face.ConfuseR, true);

		yield return Wait(1.0f);
		CloseDialogue();
		
		// Moving +9 undoes the earlier -9, so goku lands on his starting row. Gohan's one-tile
		// step left back from his earlier step right is awaited alongside it.
		Parallel(goku.PositionMove(goku.TileX, goku.TileY+9, 0.3f, Easing.Linear));
		yield return gohan.PositionMove(gohan.TileX-1, gohan.TileY, 0.2f, Easing.Linear);
		goku.Shadow = true;
		yield return Wait(0.2f);
		goku.Dir = Direction.Left;

		yield return Dialogue("gohan6-9", gohan, Face.NormalL);
		yield return Dialogue("goku6-5", goku, Face.AngryR);
		yield return Dialogue("gohan6-10", gohan, Face.NormalL);
		yield return Dialogue("goku6-6", goku, Face.ConfuseR);
		yield return Dialogue("gohan6-11", gohan, Face.NormalL);
		yield return Dialogue("goku6-7", goku, Face.ConfuseR);
		yield return Dialogue("gohan6-12", gohan, Face.NormalL);
		yield return Dialogue("goku6-8", goku, Face.ConfuseR);
		yield return Dialogue("gohan6-13", gohan, Face.NormalL);

		yield return Wait(0.5f);
		// The first gohan character is removed and a character with another name is created at
		// tile 6, which changes the sprite in the same field.
		gohan.RemoveSelf();
		gohan = null;
		gohan = Character(CharacterName.Songohan, 6, Direction.Right, -1);
		
		yield return Wait(0.5f);
		
		yield return Dialogue("gohan6-14", gohan, Face.NormalL);
		yield return Dialogue("goku6-90", goku, Face.ConfuseR);
		yield return Dialogue("goku6-91", goku, Face.ConfuseR);
		yield return Dialogue("goku6-92", goku, Face.LaughR);
		
		yield return goku.PositionMove(goku.TileX-1, goku.TileY, 0.15f, Easing.OutExpo);

		// The cut-in runs in parallel. After 0.5 seconds goku is moved one more tile left, raised
		// 3 units on Y, layered above gohan and turned up, all under the cut-in.
		Parallel(Effect.Cutin("event04", 4.0f, 300));
		yield return Wait(0.5f);
		goku.SetTilePosition(goku.TileX-1, goku.TileY, Direction.Left);
		goku.Y += 3;
		goku.Z = gohan.Z + 100;
		goku.Dir = Direction.Up;

		yield return Dialogue("gohan6-15", gohan, Face.NormalL);
		yield return Dialogue("goku6-10", goku, Face.LaughR);
		yield return Dialogue("gohan6-16", gohan, Face.NormalL);
		
		// After the one-tile step down, Dir is set to Up again so goku keeps facing up.
		yield return goku.Move(goku.TileX, goku.TileY+1, 0.2f, -1);
		goku.Dir = Direction.Up;
		
		yield return Wait(0.5f);
		
		yield return Dialogue("gohan6-90", gohan, Face.NormalL);
		yield return Dialogue("sennin6-3", sennin, Face.NormalR);
		yield return Dialogue("goku6-11", goku, Face.NormalR);
		yield return Dialogue("gohan6-17", gohan, Face.NormalL);
		yield return Dialogue("goku6-12", goku, Face.NormalR);
		yield return Dialogue("gohan6-18", gohan, Face.NormalL);
		yield return Dialogue("goku6-13", goku, Face.NormalR);
		yield return Dialogue("gohan6-19", gohan, Face.NormalL);
		yield return Dialogue("baba6-1", baba, Face.NormalL);
		yield return Dialogue("gohan6-20", gohan, Face.NormalL);
		yield return Dialogue("sennin6-4", sennin, Face.NormalR);
		yield return Dialogue("kuririn6-1", kuririn, Face.NormalR);
		yield return Dialogue("yamcha6-4", yamcha, Face.NormalR);
		yield return Dialogue("bulma6-2", bulma, Face.NormalR);
		yield return Dialogue("goku6-14", goku, Face.LaughR);
		yield return Dialogue("gohan6-21", gohan, Face.NormalL);
		
		yield return gohan.Flash(4);
		gohan.RemoveSelf();
		gohan = null;
		
		yield return Wait(0.5f);
		goku.Dir = Direction.Down;
		yield return Wait(0.5f);
		
		yield return Dialogue("goku6-15", goku, Face.LaughR);
		yield return Dialogue("sennin6-5", sennin, Face.NormalR);
		
		// The achievement check and epilogue happen while the screen is covered.
		yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);

		if(Party.ActiveCount == 1 && !@global.adventure[28]) {
			@global.adventure[28] = true;
			@global.num_adventure++;
			Achievement.Unlock(@global.num_adventure, "goku");
		}

		yield return Dialogue("epilogue");
		
		// Runs only on the first clear. It shows the tile 20 scene, unlocks Function.Reset and
		// sets capture21 as its last step, so later clears skip to ClearStage.
		if(!@global.capture21) {
			yield return Wait(2.0f);
			
			goku.SetTilePosition(20, Direction.Down);
			yield return SetCameraPoint(20, 0.0f);
			
			yield return Effect.FadeIn(0.5f, 0.5f);
			yield return Wait(0.5f);

			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_snpower");
			// The aura starts at ScaleY 1.5. After 0.5 seconds it fades in four 0.1-second steps,
			// alpha 0.7, 0.5, 0.3, 0.1, while ScaleY grows by 0.5 each step from 2.0 to 3.5, and
			// is then removed.
			FieldCharacter aura = Character(CharacterName.Item, 20, Direction.Down, -1);
			aura.ScaleY = 1.5f;
			yield return Wait(0.5f);
			aura.ColorA = 0.7f;
			aura.ScaleY = 2.0f;
			yield return Wait(0.1f);
			aura.ColorA = 0.5f;
			aura.ScaleY = 2.5f;
			yield return Wait(0.1f);
			aura.ColorA = 0.3f;
			aura.ScaleY = 3.0f;
			yield return Wait(0.1f);
			aura.ColorA = 0.1f;
			aura.ScaleY = 3.5f;
			yield return Wait(0.1f);
			aura.RemoveSelf();
			
			yield return Wait(1.0f);
			
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return Wait(0.5f);
			yield return Dialogue("narration9-0", true);
			
			yield return Wait(3.0f);
			CloseDialogue();
			yield return Dialogue("narration9-1", true);

			yield return Wait(3.0f);
			CloseDialogue();
			
			yield return Effect.FadeOut(0.0f, 0.0f, 0.0f, 1.0f, 0.5f);
		
			GameFunction.Unlock(Function.Reset);
			@global.capture21 = true;
		}

		yield return ClearStage();
	}
	
	/// <summary>
	/// Two hits that knock goku 2 tiles left and then 2 tiles right, with gohan turning to face
	/// each side, so goku ends on the tile where he began: x = 5 goes to 3, then back to 5. It is
	/// called twice in VsSongohan and relies on the gohan field being set.
	/// </summary>
	IEnumerator StrikeGoku () {
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_boxing");
		yield return Effect.Flash(1, 1, 1, 0.05f, 2);
		gohan.Dir = Direction.Left;
		goku.SetTilePosition(goku.TileX-2, goku.TileY, Direction.Left);
		goku.SetSpecialAnimation("taore_left", 0);
		goku.Z = gohan.Z + 100;

		yield return Wait(0.2f);

		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_boxing");
		yield return Effect.Flash(1, 1, 1, 0.05f, 2);
		gohan.Dir = Direction.Right;
		goku.SetTilePosition(goku.TileX+2, goku.TileY, Direction.Right);
		goku.SetSpecialAnimation("taore_right", 0);
		goku.Z = gohan.Z + 100;
	}

	#endregion
	#region events

	/// <summary>
	/// Obake speaks through its CharacterName, since no field holds it, and then opens a shop
	/// offering eleven items.
	/// </summary>
	public IEnumerator Event11 () {
		yield return Dialogue("hostage0", CharacterName.Obake, Face.None);
		yield return Shop(ItemName.Hp_simple_1, ItemName.Hp_all_2, ItemName.Mp_simple_1, ItemName.Recovercapsule, ItemName.Flashcapsule, ItemName.Sleepcapsule, ItemName.Groggycapsule, ItemName.Bomb, ItemName.Bigbomb, ItemName.Kamehamecapsule_1, ItemName.Kamehamecapsule_2);
	}

	/// <summary>
	/// Uses treasure id 42, the same id Event0 checks to decide whether the chest is drawn open.
	/// </summary>
	public IEnumerator Event40 () {
		yield return OpenTreasure(42, ItemName.Summon_draculaman);
	}

	#endregion
}
