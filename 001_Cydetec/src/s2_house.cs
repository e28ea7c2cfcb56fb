/*
 * Runs the cutscenes inside the house map. Event0 snaps the camera to point 2, starts a pan to
 * point 3 without waiting, and fades in so the dialogue plays during the pan. Event1 clears
 * stage2.kikyu, which s2_field0 sets before sending the player here, and then exits to s2_field.
 * Event2 branches on @global.capture21 and @global.st2inv. Its second branch grants the Songohan
 * summon, counts an invention event, sets st2inv and saves, so afterwards neither branch runs
 * again.
 */
using System.Collections;
using System.Collections.Generic;

public class s2_house : FieldScript {
	public s2_house ()
	{
	}

	public IEnumerator Event0()
	{
		yield return this.Effect.FadeOut(0.0f, 0.0f, 0.0f, 1.0f, 0.0f);
		yield return this.SetCameraPoint(2, 0f);
		// Parallel does not wait, so the following dialogue starts while the camera is still
		// moving toward point 3.
		this.Parallel(this.SetCameraPoint(3, 20f));
		yield return this.Effect.FadeIn(0.5f, 0.5f);
		yield return this.Dialogue("goku0-0", this.goku, Face.NormalL);
		yield return this.Dialogue("umigame0-0", CharacterName.Umigame, Face.NormalL);
		yield return this.Dialogue("bulma0-0", CharacterName.Bulma, Face.ConfuseR);
		yield return this.Dialogue("umigame0-1", CharacterName.Umigame, Face.NormalL);
		yield return this.Dialogue("bulma0-1", CharacterName.Bulma, Face.NormalR);
		yield return this.Dialogue("umigame0-2", CharacterName.Umigame, Face.NormalL);
		yield return this.Effect.FadeOut(0.0f, 0.0f, 0.0f, 1.0f, 0.5f);
		yield return this.Wait(0.5f);
		// The camera snaps back to Goku behind the fade-out so the cut is hidden.
		yield return this.SetCamera(this.goku, 0.0f);
		this.goku.Dir = Direction.Down;
		yield return this.Effect.FadeIn(0.5f, 0.5f);
		yield return this.Wait(0.5f);
		yield return this.Dialogue("goku1-0", this.goku, Face.LaughL);
		yield return this.Dialogue("bulma1-0", CharacterName.Bulma, Face.AngryR);
		SaveData.Write (true);
		yield break;
	}

	public IEnumerator Event1() //キョリでの出口
	{
		stage2.kikyu = false;
		// Entry point 2 with Direction.Up places Goku back on the field facing up.
		yield return this.Next("s2_field", 2, Direction.Up);
	}

	//抽出器前 / 再訪不可
	public IEnumerator Event2() {
		// When st2inv is already true, both conditions fail and the event does nothing.
		if (!@global.capture21 && !@global.st2inv) { //21抽出前，st2終了前
			yield return this.Dialogue("bulma2-0", CharacterName.Bulma, Face.NormalR);
			yield return this.Dialogue("goku2-0", this.goku, Face.NormalL);
			yield return this.Dialogue("bulma2-1", CharacterName.Bulma, Face.NormalR);
			yield return this.Dialogue("goku2-1", this.goku, Face.NormalL);
			yield return this.Dialogue("bulma2-2", CharacterName.Bulma, Face.NormalR);
			yield return this.Dialogue("goku2-2", this.goku, Face.NormalL);
		}
		else if (@global.capture21 && !@global.st2inv) { //21抽出後，st2終了前
			yield return this.Dialogue("goku3-0", this.goku, Face.NormalL);
			yield return this.Effect.FadeOut(0.0f, 0.0f, 0.0f, 1.0f, 0.5f);
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_evade");
			yield return this.Wait(0.7f);
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_evade");
			yield return this.Wait(0.7f);
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_evade");
			yield return this.Wait(0.5f);
			yield return this.Effect.FadeIn(0.5f, 0.5f);
			yield return this.Dialogue("goku3-1", this.goku, Face.NormalL);
			yield return this.Dialogue("bulma3-0", CharacterName.Bulma, Face.NormalR);
			// The 0.4 value, below the 1.0 used by the other fades, only darkens the screen
			// partway while the next line is shown.
			yield return this.Effect.FadeOut(0.0f, 0.0f, 0.0f, 0.4f, 0.5f);
			yield return this.Dialogue("gohan3-0", CharacterName.Songohan, Face.NormalR);
			yield return this.Effect.FadeIn(0.5f, 0.5f);
			yield return this.Dialogue("goku3-2", this.goku, Face.ConfuseL);
			yield return this.Dialogue("bulma3-1", CharacterName.Bulma, Face.NormalR);
			yield return this.Wait(0.5f);
			// Goku steps one tile right over 0.3 before the narration.
			yield return this.goku.Move(this.goku.TileX + 1, this.goku.TileY, 0.3f, -1);
			yield return this.Wait(0.5f);
			yield return this.Dialogue("narration3-0");
			yield return this.Wait(0.5f);
			ItemBag.Add(ItemName.Summon_songohan);
            Cydetec.SoundPlayer.PlayBGM("Sounds/jgl/j_levelup", false);
			// The true flag pairs with the explicit CloseDialogue after the wait, which is called
			// before the music is restored.
			yield return this.Dialogue("narration3-1", true);
			yield return this.Wait(0.8f);
			this.CloseDialogue();
            // Once the jingle has played, this replays whatever SoundPlayer reports as LastBGM.
            Cydetec.SoundPlayer.PlayBGM(Cydetec.SoundPlayer.LastBGM);

            // The slot-0 flag keeps this event from being counted twice. For example, with one
            // event already counted, the total becomes 2 and 2 is passed to Achievement.Unlock.
            if (!@global.invention_event [0]) {
				@global.invention_event[0] = true;
				@global.num_invention_event++;
				Achievement.Unlock(@global.num_invention_event, "invention_event");
			}
			// This also makes the st2inv check in s2_field0 fail, so its first branch no longer
			// runs.
			@global.st2inv = true; //st2クリア (with Umigame)
			SaveData.Write(true);
		}
	}
}
