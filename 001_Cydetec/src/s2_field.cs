/*
 * Coroutine events for one field map, each driven by the shared FieldScript helpers and yielding
 * until every dialogue, fade, wait or battle finishes. A save point, two one-time battles and a
 * boss cutscene are each gated by a stage2 flag. Each gated event sets its flag only after Encount
 * returns, then calls SaveData.Write so the save records the finished encounter. Event4 plays a
 * long scene without a flag check, can run the one-time Tutorial through @global.tutorial1, and
 * ends in ClearStage. Event5 moves the player on to the map "s2_field0".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cydetec;

// field script
public class s2_field : FieldScript {
	/// <summary>
	/// Has no flag check, so it saves every time the event fires.
	/// </summary>
	public IEnumerator Event0() { // save
		SaveData.Write (true);
		yield break;
	}
	
	/// <summary>
	/// Runs only while field_enemy0 is false. The flag is set after Encount returns and is saved
	/// straight away, so this fight never repeats.
	/// </summary>
	public IEnumerator Event1() { // battle0
		if (!stage2.field_enemy0) {
			yield return SystemDialogue ("battle0");
			yield return Encount ("stage02_field01_sboss_01", "j_battle", true);
			stage2.field_enemy0 = true;
			SaveData.Write (true);
		}
	}
	
	/// <summary>
	/// Same pattern as Event1, with its own flag and encounter id. It reuses the "battle0" dialogue
	/// key.
	/// </summary>
	public IEnumerator Event2() { // battle1
		if (!stage2.field_enemy1) {
			yield return SystemDialogue ("battle0");
			yield return Encount ("stage02_field01_sboss_02", "j_battle", true);
			stage2.field_enemy1 = true;
			SaveData.Write (true);
		}
	}
	
	public IEnumerator Event3() { // battle2
		// The whole cutscene and boss fight are skipped once field_boss is set.
		if (!stage2.field_boss) {
			yield return Wait (0.5f);
			// The characters are spawned and goku is moved while the screen is faded out, so the
			// setup happens off screen before FadeIn.
			yield return Effect.FadeOut (0, 0, 0, 1, 0.5f);
			FieldCharacter mohikan = Character (CharacterName.Mohikan, 9, Direction.Right, -1);
			FieldCharacter bulma = Character (CharacterName.Bulma, 11, Direction.Left, -1);
			FieldCharacter kame = Character (CharacterName.Umigame, 12, Direction.Left, -1);
			goku.SetTilePosition (10, Direction.Left);
			// Places the camera at goku's tile shifted by -1 in x and +1 in y.
			yield return SetCamera (goku.TileX - 1, goku.TileY + 1, 0);
			yield return Effect.FadeIn (0.5f, 0.5f);
			yield return Wait (0.5f);
			
			yield return Dialogue ("event3-0", CharacterName.Mohikan, Face.None);
			yield return Dialogue ("event3-1", CharacterName.Goku, Face.AngryR);
			yield return Dialogue ("event3-2", CharacterName.Mohikan, Face.None);
			
			yield return Wait (0.5f);
			yield return Encount ("stage02_field01_boss", "j_boss", true);
			// Mohikan's character is removed right after the battle, so the closing dialogue plays
			// without it.
			mohikan.RemoveSelf ();
			
			yield return WaitScreenFade ();
			// The adventure entry at index 1 is granted only when exactly one party member is
			// active and the entry is not set yet. The counter is incremented before Unlock, so
			// Unlock gets the new count; for example, 0 becomes 1 and Unlock(1, "goku") is called.
			if (Party.ActiveCount == 1 && !(@global.adventure[1])) {
				// gokuadventure
				@global.adventure [1] = true;
				@global.num_adventure ++;
				Achievement.Unlock (@global.num_adventure, "goku");
			}
			yield return Dialogue ("event3-3", CharacterName.Goku, Face.LaughR);
			yield return Dialogue ("event3-4", CharacterName.Bulma, Face.NormalR);
			
			yield return Wait (0.5f);
			yield return Effect.FadeOut (0, 0, 0, 1, 0.5f);
			bulma.RemoveSelf ();
			kame.RemoveSelf ();
			// Returns the camera to goku during the fade, after the temporary characters are
			// removed.
			yield return SetCamera (goku, 0);
			yield return Effect.FadeIn (0.5f, 0.5f);
			
			// The flag is set only after the entire scene has played and is then saved.
			stage2.field_boss = true;
			SaveData.Write (true);
		}
	}
	
	/// <summary>
	/// Has no completion flag and always ends with ClearStage.
	/// </summary>
	public IEnumerator Event4() { // kamesennin
		yield return Wait (0.5f);
		yield return Effect.FadeOut (0, 0, 0, 1, 0.5f);
		goku.SetTilePosition (20, Direction.Left);
		FieldCharacter bulma = Character (CharacterName.Bulma, 21, Direction.Left, -1);
		FieldCharacter kame = Character (CharacterName.Umigame, 22, Direction.Right, -1);
		yield return SetCameraPoint (24, 0);
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Wait (1);
		
		yield return Dialogue ("event4-0", CharacterName.Umigame, Face.None);
		yield return Dialogue ("event4-1", CharacterName.Goku, Face.NormalR);
		yield return Dialogue ("event4-2", CharacterName.Umigame, Face.None);
		yield return Dialogue ("event4-3", CharacterName.Bulma, Face.NormalR);
		
		yield return Effect.FadeOut (0, 0, 0, 1, 1);
		yield return Wait (1.5f);
		// Swaps the scene while the screen is faded out: kame is removed, and goku and bulma are
		// moved to new tiles.
		kame.RemoveSelf ();
		goku.SetTilePosition (22, Direction.Down);
		bulma.SetTilePosition (20, Direction.Left);
		yield return SetCameraPoint (25, 0);
		yield return Effect.FadeIn (0, 1);
		
		yield return Dialogue ("bulma4-100", CharacterName.Bulma, Face.NormalR);
		yield return Dialogue ("goku4-100", CharacterName.Goku, Face.ConfuseL);
		yield return Wait (0.5f);
		
		yield return Dialogue ("bulma4-101", CharacterName.Bulma, Face.NormalR);
		yield return Dialogue ("goku4-101", CharacterName.Goku, Face.NormalL);
		yield return Wait (1);
		SoundPlayer.PlayBGM ("Sounds/bgm/b_town");
		yield return Wait (0.5f);
		// Parallel starts the cut-in without waiting, so the dialogue below plays over it.
		Parallel (Effect.Cutin ("event08", 5.5f, 300));
		yield return Wait (0.5f);
		// With the extra true argument, the script closes the box itself after a fixed 1.7 second
		// wait.
		yield return Dialogue ("event4-4", CharacterName.Kamesennin, Face.NormalL, true);
		yield return Wait (1.7f);
		CloseDialogue ();
		yield return Wait (0.5f);
		yield return Dialogue ("event4-5", CharacterName.Umigame, Face.None, true);
		yield return Wait (1.7f);
		CloseDialogue ();
		
		yield return Effect.FadeOut (0, 0, 0, 1, 0.5f);
		goku.SetTilePosition (20, Direction.Left);
		bulma.SetTilePosition (21, Direction.Left);
		// kame is created again because the earlier instance was removed. kamesennin is kept so
		// the item below can be placed next to it.
		kame = Character (CharacterName.Umigame, 22, Direction.Right, -1);
		FieldCharacter kamesennin = Character (CharacterName.Kamesennin, 23, Direction.Right, -1);
		yield return SetCameraPoint (24, 0);
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Wait (0.5f);
		
		yield return Dialogue ("event4-6", CharacterName.Kamesennin, Face.NormalL);
		yield return Dialogue ("event4-7", CharacterName.Goku, Face.NormalR);
		yield return Dialogue ("event4-8", CharacterName.Kamesennin, Face.NormalL);
		yield return Dialogue ("event4-10", CharacterName.Umigame, Face.None);
		yield return Dialogue ("event4-11", CharacterName.Kamesennin, Face.NormalL);
		yield return Dialogue ("event4-12", CharacterName.Goku, Face.NormalR);
		yield return Dialogue ("event4-13", CharacterName.Kamesennin, Face.NormalL);
		yield return Wait (2);
		yield return Dialogue ("event4-14", CharacterName.Bulma, Face.NormalR);
		yield return Dialogue ("event4-15", CharacterName.Umigame, Face.None);
		yield return Dialogue ("event4-16", CharacterName.Kamesennin, Face.NormalL);
		yield return Dialogue ("event4-17", CharacterName.Bulma, Face.NormalR);
		yield return Dialogue ("event4-18", CharacterName.Kamesennin, Face.NormalL);
		
		SoundPlayer.PlaySE ("Sounds/se/s_wind");
		
		// Spawned with explicit coordinates (23, 32), then slid to (15, 32) over 0.5 with OutExpo
		// easing.
		FieldCharacter kintoun = Character (CharacterName.Kintoun, 23, 32, Direction.Left, -1);
		yield return kintoun.PositionMove (15, 32, 0.5f, Easing.OutExpo);
		yield return Wait (0.5f);
		
		yield return Dialogue ("event4-19", CharacterName.Kamesennin, Face.NormalL);
		yield return Dialogue ("event4-20", CharacterName.Goku, Face.NormalR);
		yield return Dialogue ("event4-21", CharacterName.Kamesennin, Face.NormalL);
		yield return Dialogue ("event4-22", CharacterName.Goku, Face.NormalR);
		yield return Dialogue ("event4-25", CharacterName.Bulma, Face.NormalR);
		yield return Dialogue ("event4-26", CharacterName.Kamesennin, Face.NormalL);
		yield return Dialogue ("event4-27", CharacterName.Bulma, Face.NormalR);
		yield return Wait (0.5f);
		SoundPlayer.PlaySE ("Sounds/se/s_select");
		// Placed one tile left of bulma's current tile. The returned character is not stored.
		Character (CharacterName.Dragonball2, bulma.TileX - 1, bulma.TileY, Direction.Down, -1);
		yield return Wait (0.5f);
		
		yield return Dialogue ("event4-28", CharacterName.Bulma, Face.NormalR);
		yield return Dialogue ("event4-29", CharacterName.Kamesennin, Face.NormalL);
		yield return Dialogue ("event4-30", CharacterName.Bulma, Face.NormalR);
		yield return Dialogue ("event4-31", CharacterName.Kamesennin, Face.NormalL);
		yield return Wait (0.5f);
		SoundPlayer.PlaySE ("Sounds/se/s_select");
		Character (CharacterName.Dragonball3, kamesennin.TileX + 1, kamesennin.TileY, Direction.Down, -1);
		yield return Wait (0.5f);
		
		yield return Dialogue ("event4-32", CharacterName.Bulma, Face.NormalR);
		yield return Dialogue ("event4-33", CharacterName.Goku, Face.NormalR);
		yield return Dialogue ("event4-34", CharacterName.Bulma, Face.NormalR);
		yield return Dialogue ("event4-35", CharacterName.Kamesennin, Face.NormalL);
		yield return Dialogue ("event4-36", CharacterName.Bulma, Face.NormalR);
		yield return Dialogue ("event4-37", CharacterName.Kamesennin, Face.NormalL);
		yield return Dialogue ("event4-38", CharacterName.Bulma, Face.NormalR);
		
		// The tutorial runs only once, tracked by a global flag. Tutorial ends faded out, so the
		// fade-in here is needed before the next dialogue.
		if (!@global.tutorial1) {
			yield return Tutorial ();
			yield return Effect.FadeIn (0, 1);
		}
		
		yield return Dialogue ("event4-39");
		yield return ClearStage ();
	}
	
	/// <summary>
	/// Adds Kamesennin to the party before the tutorial party screen is created. It then waits for
	/// that screen to close, fades out with zero duration, and sets tutorial1 only after the fade
	/// completes.
	/// </summary>
	IEnumerator Tutorial() {
		Party.Add (StatusName.Kamesennin);
		SoundPlayer.StopBGM ();
		yield return Wait (0.5f);
		SoundPlayer.PlaySE ("Sounds/se/s_notice");
		yield return Dialogue ("narration4-0");
		yield return Wait (0.5f);
		PartyScreen screen = PartyScreen.CreateTutorial ("tutorial1");
		Field.ConnectLevel (screen);
		yield return WaitScreenOut ();
		yield return Effect.FadeOut (0, 0, 0, 1, 0);
		yield return WaitScreenFade ();
		@global.tutorial1 = true;
	}
	
	/// <summary>
	/// Changes to map "s2_field0" at 3 with Direction.None.
	/// </summary>
	public IEnumerator Event5() {
		yield return Next ("s2_field0", 3, Direction.None);
	}
}
