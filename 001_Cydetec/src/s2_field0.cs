/*
 * Scripts the events of one field map, whose rocks tie it to stage2 state. Event0 plays an opening
 * cutscene only while stage2.init is false. The cutscene then branches on whether InventionBag
 * "11" holds anything and @global.st2inv is still false: one path sets stage2.kikyu and moves to
 * s2_house, the other removes the two spawned characters and returns the camera to Goku. On every
 * run, Event0 then re-places each rock that stage2 still reports and writes save data. Event34 to
 * Event36 destroy rocks 0 to 2, and GetRockItem picks the drop from a random roll.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class s2_field0 : FieldScript {
	public s2_field0 ()
	{
	}

	public IEnumerator Event0()
	{
		if (!stage2.init)
		{
			yield return Effect.FadeOut(0.0f, 0.0f, 0.0f, 1.0f, 0.0f);
			// Runs while the screen is faded to black, so the camera jumps one tile right and one
			// up from Goku unseen.
			yield return this.SetCamera(this.goku.TileX + 1, this.goku.TileY - 1, 0.0f);
			this.goku.Dir = Direction.Right;
			FieldCharacter bulma = this.Character (CharacterName.Bulma, 9, Direction.Right, -1);
			FieldCharacter kame = this.Character (CharacterName.Umigame, 10, Direction.Left, -1);

			Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_field");
			yield return this.Wait(0.5f);
			yield return this.Dialogue("narration0");
			yield return this.Wait(1f);
			yield return this.Effect.Eyecatch(4.1f);
			yield return this.Effect.FadeIn(0.0f, 0.0f);
			yield return this.Wait(1f);
			yield return this.Dialogue("event0-0", CharacterName.Goku, Face.NormalL);
			yield return this.Dialogue("event0-1", CharacterName.Umigame, Face.None);
			yield return this.Dialogue("event0-2", CharacterName.Bulma, Face.NormalL);
			yield return this.Dialogue("event0-3", CharacterName.Umigame, Face.None);
			yield return this.Dialogue("event0-4", CharacterName.Bulma, Face.NormalL);
			yield return this.Dialogue("event0-5", CharacterName.Umigame, Face.None);
			yield return this.Dialogue("event0-6", CharacterName.Bulma, Face.NormalL);
			yield return this.Dialogue("event0-7", CharacterName.Goku, Face.NormalL);
			yield return this.Dialogue("event0-8", CharacterName.Umigame, Face.None);
			// Set before the branch, so the cutscene never replays even when the first branch
			// leaves the map.
			stage2.init = true;

			// A non-empty "11" entry only counts while st2inv is false.
			if (InventionBag.Get("11").Count != 0 && !@global.st2inv) {
				yield return this.Dialogue("event1-0", CharacterName.Bulma, Face.NormalL);
				yield return this.Dialogue("event1-1", CharacterName.Goku, Face.NormalL);
				yield return this.Dialogue("event1-2", CharacterName.Umigame, Face.None);
				yield return this.Dialogue("event1-3", CharacterName.Bulma, Face.NormalL);
				stage2.kikyu = true;
				yield return this.Next("s2_house", 1, Direction.None);
			}
			else { //失敗
				yield return this.Dialogue("event0-9", CharacterName.Bulma, Face.NormalL);
				yield return this.Dialogue("event0-10", CharacterName.Goku, Face.NormalL);
				yield return this.Dialogue("event0-11", CharacterName.Umigame, Face.None);
				yield return this.Dialogue("event0-12", CharacterName.Bulma, Face.NormalL);
				yield return this.Dialogue("event0-13", CharacterName.Goku, Face.NormalL);
				yield return this.Dialogue("event0-14", CharacterName.Bulma, Face.NormalL);
				yield return this.Effect.FadeOut(0.0f, 0.0f, 0.0f, 1.0f, 0.5f);
				// Bulma and the Umigame were spawned above and exist only during this cutscene.
				bulma.RemoveSelf();
				kame.RemoveSelf();
				yield return this.SetCamera (this.goku, 0.0f);
				yield return this.Effect.FadeIn(0.5f, 0.5f);
			}
		}

		//岩再配置（しなくてもいいかもしれないけど）
		if (this.stage2.ExistsRock(0)) this.Character(CharacterName.Rock, 11, Direction.Down, 34);
		// The fourth argument 34 to 36 matches Event34 to Event36, and each of those destroys the
		// same rock index that ExistsRock checks here.
		if (this.stage2.ExistsRock(1)) this.Character(CharacterName.Rock, 12, Direction.Down, 35);
		if (this.stage2.ExistsRock(2)) this.Character(CharacterName.Rock, 13, Direction.Down, 36);
		SaveData.Write (true);
	}

	public IEnumerator Event2() { //出口 家へは入らない
		yield return this.Next("s2_field", 1, Direction.None);
	}

	public IEnumerator Event34()
	{
		yield return this.DestroyRock(0);
	}

	public IEnumerator Event35()
	{
		yield return this.DestroyRock(1);
	}

	public IEnumerator Event36()
	{
		yield return this.DestroyRock(2);
	}

	protected override ItemName GetRockItem()
	{           
		// The roll is compared against rising thresholds. For example, 20 fails the tests for 1, 2
		// and 12 and passes the one for 37, giving Mp_simple_0.
		int num = Cydetec.Random.GetIntAbs(100);
		ItemName result = ItemName.None;

		// Rolls 0 and 1 both leave result as None, one by returning early and one through the
		// empty branch.
		if (num < 1) {
			return result;
		} else if (num < 2) {
		}
		else if (num < 12) {
			result = ItemName.Hp_all_1;
		}
		else if (num < 37) {
			result = ItemName.Mp_simple_0;
		}
		else if (num < 52) {
			result = ItemName.Hp_simple_0;
		}
		// Any roll of 52 or more matches no branch and returns None.
		return result;
	}
}
