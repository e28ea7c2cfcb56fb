/*
 * Sets up and scripts one field map as a series of coroutine events. Event0 places rocks, signs
 * and, once the rescue is done, the shop character. It plays an intro scene only while stage5.init
 * is false, then sets random encounters and saves. Event11 plays the rescue and battle once and
 * sets @global.tutorial2, which Event0 and Event10 read. The numbered rock events pass rock
 * indices to DestroyRock, and GetRockItem picks what a broken rock drops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s5_field : FieldScript
{
	public IEnumerator
		Event0()
	{
		// Only rocks still present are placed. Rock i gets the number i+10 and event number i+30,
		// so rock 3 uses 33, which matches Event33 destroying rock 3.
		for (int i = 0; i < 15; i++)
		{
			if (stage5.ExistsRock(i))
				Character(CharacterName.Rock, i + 10, Direction.Down, i + 30);
		}
		// Both signs use event number 50, and Event50 shows the sign dialogue.
		Character(CharacterName.Kanban, 41, Direction.Down, 50);
		Character(CharacterName.Kanban, 42, Direction.Down, 50);

		// After the rescue the shop character stands at 34 with event number 12, which opens the
		// shop in Event12.
		if (@global.tutorial2)
			Character(CharacterName.Gyousyounin, 34, Direction.Left, 12);

		// init is set only at the end of this block, so a session cut off mid-scene replays the
		// intro on the next entry.
		if (!stage5.init)
		{
			yield return Effect.FadeOut(0, 0, 0, 1, 0);
			goku.Dir = Direction.Right;

			// Companions are placed two tiles right of Goku, one above and one below, facing left
			// toward him.
			FieldCharacter bulma = Character(CharacterName.Bulma, goku.TileX + 2, goku.TileY - 1, Direction.Left, -1);
			FieldCharacter uron = Character(CharacterName.Uron, goku.TileX + 2, goku.TileY + 1, Direction.Left, -1);
			// Centres the camera one tile right of Goku, between him and the companions.
			yield return SetCamera(goku.TileX + 1, goku.TileY);
			Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_desert");

			yield return Wait(0.5f);
			yield return Dialogue("event0-0");
			yield return Effect.FadeIn();
			yield return Dialogue("event0-1", bulma, Face.NormalR);
			yield return Dialogue("event0-2", uron, Face.NormalR);
			yield return Dialogue("event0-3", bulma, Face.NormalR);
			yield return Dialogue("event0-4", uron, Face.NormalR);
			yield return Wait(2);
			// Parallel starts the 4.1-second eyecatch without waiting for it. The companions are
			// removed and the camera is reset one second into it.
			Parallel(Effect.Eyecatch(4.1f));
			yield return Wait(1);
			bulma.RemoveSelf();
			uron.RemoveSelf();
			yield return SetCamera(goku);
			stage5.init = true;
		}
		// Runs on every entry, including after the intro.
		FieldEncount.Set("stage05_field01", 1);
		SaveData.Write(true);
	}

	public IEnumerator
		Event1()
	{
		stage5.field1 = true;
		// Clears encounters before moving to the next map.
		FieldEncount.Clear();
		yield return Next("s5_furaipan", 1);
	}

	public IEnumerator
		Event10()
	{
		// Plays only before the rescue and only once, because shreak is saved as true.
		if (!stage5.shreak && !@global.tutorial2)
		{
			yield return Dialogue("event10-0", CharacterName.Gyousyounin, Face.None);
			yield return Dialogue("event10-1", CharacterName.Bulma, Face.NormalL);
			stage5.shreak = true;
			SaveData.Write(true);
		}
	}

	public IEnumerator
		Event11()
	{
		if (!@global.tutorial2)
		{
			// The captive uses event number 12, the same as the shop character placed in Event0.
			FieldCharacter hostage = Character(CharacterName.Gyousyounin, 30, Direction.Right, 12);
			FieldCharacter bandit1 = Character(CharacterName.Badboy_00, 31, Direction.Left, -1);
			FieldCharacter bandit2 = Character(CharacterName.Badboy_00, 32, Direction.Left, -1);
			FieldCharacter bandit3 = Character(CharacterName.Badboy_00, 33, Direction.Left, -1);

			yield return goku.Move(3, 0.2f);
			yield return SetCamera(goku.TileX + 2, goku.TileY + 1, 0.4f);
			yield return Dialogue("event11-0", hostage);
			yield return Dialogue("event11-1", bandit1);
			yield return Dialogue("event11-2", CharacterName.Bulma, Face.NormalL);
			yield return Dialogue("event11-3", CharacterName.Yamcha, Face.AngryR);
			yield return Dialogue("event11-4", CharacterName.Goku, Face.LaughL);
			yield return Dialogue("event11-5", CharacterName.Yamcha, Face.ConfuseR);
			// The bandits stay on the map until this battle finishes.
			yield return Encount("stage05_field01_sboss_02", "j_battle", true);
			bandit1.RemoveSelf();
			bandit2.RemoveSelf();
			bandit3.RemoveSelf();

			// Goku is repositioned after the battle, and the party is placed around him.
			goku.SetTilePosition(4, Direction.Left);
			FieldCharacter bulma = Character(CharacterName.Bulma, goku.TileX + 1, goku.TileY - 1, Direction.Left, -1);
			FieldCharacter yamcha = Character(CharacterName.Yamcha, goku.TileX + 1, goku.TileY + 1, Direction.Left, -1);
			FieldCharacter uron = Character(CharacterName.Uron, goku.TileX + 2, goku.TileY, Direction.Left, -1);
			FieldCharacter puar = Character(CharacterName.Puar, goku.TileX + 2, goku.TileY + 2, Direction.Left, -1);
			yield return SetCamera(goku.TileX - 1, goku.TileY + 1);

			yield return WaitScreenFade();
			yield return Dialogue("event11-10", hostage);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
			yield return Dialogue("event11-11");
			ItemBag.Add(ItemName.Hp_all_1);

			yield return Dialogue("yamcha11-0", CharacterName.Yamcha, Face.NormalR);
			yield return Dialogue("goku11-0", CharacterName.Goku, Face.NormalR);
			yield return Dialogue("yamcha11-1", CharacterName.Yamcha, Face.NormalR);
			yield return Dialogue("hostage11-0", hostage);
			yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
			bulma.RemoveSelf();
			yamcha.RemoveSelf();
			uron.RemoveSelf();
			puar.RemoveSelf();
			yield return SetCamera(goku);
			yield return Effect.FadeIn();
			// tutorial2 is set last, so an interrupted rescue replays. It also stops Event10 and
			// makes Event0 place the shop character.
			@global.tutorial2 = true;
			SaveData.Write(true);
		}
	}

	public IEnumerator
		Event12()
	{
		yield return Dialogue("hostage0", CharacterName.Gyousyounin, Face.None);
		yield return Shop(
			ItemName.Hp_simple_0,
			ItemName.Mp_simple_0,
			ItemName.Grenade);
	}

	/// <summary>
	/// Each event destroys the rock whose index is its event number minus 30.
	/// </summary>
	public IEnumerator Event30() { yield return DestroyRock(0, Direction.None); }
	public IEnumerator Event31() { yield return DestroyRock(1, Direction.None); }
	public IEnumerator Event32() { yield return DestroyRock(2, Direction.None); }
	public IEnumerator Event33() { yield return DestroyRock(3, Direction.None); }
	public IEnumerator Event34() { yield return DestroyRock(4, Direction.None); }
	public IEnumerator Event35() { yield return DestroyRock(5, Direction.None); }
	public IEnumerator Event36() { yield return DestroyRock(6, Direction.None); }
	public IEnumerator Event37() { yield return DestroyRock(7, Direction.None); }
	public IEnumerator Event38() { yield return DestroyRock(8, Direction.None); }
	public IEnumerator Event39() { yield return DestroyRock(9, Direction.None); }
	public IEnumerator Event40() { yield return DestroyRock(10, Direction.None); }
	public IEnumerator Event41() { yield return DestroyRock(11, Direction.None); }
	public IEnumerator Event42() { yield return DestroyRock(12, Direction.None); }
	public IEnumerator Event43() { yield return DestroyRock(13, Direction.None); }
	public IEnumerator Event44() { yield return DestroyRock(14, Direction.None); }
	public IEnumerator Event4() { yield return DestroyRock(15, Direction.None); }

	public IEnumerator
		Event50()
	{
		yield return Wait(0.5f);
		yield return Dialogue("kanban");
	}

	protected override ItemName
		GetRockItem()
	{
		// Trace: 0 or 1 leaves None, 2–11 gives Mp_simple_0, 12–41 gives Hp_simple_0, and 42 or
		// above gives None. If rand spans 0–99, those are 10% and 30% chances.
		int rand = Cydetec.Random.GetIntAbs(100);
		ItemName type = ItemName.None;
		if (rand < 1)
		{
		}
		else if (rand < 2)
		{
		}
		else if (rand < 12)
		{
			type = ItemName.Mp_simple_0;
		}
		else if (rand < 42)
		{
			type = ItemName.Hp_simple_0;
		}
		return type;
	}
}
