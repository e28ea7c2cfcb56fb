/*
 * Scripts another tower floor. On entry it darkens the screen, starts music, and places two
 * treasure chests and a shop character. Then two one-time boss scenes lead to s15_tower2. Chest
 * appearance in Event0 and chest contents in Event30/31 share the treasure ids 39 and 49, so the
 * two must stay in step. Boss progress lives in stage15.battle_murasaki1 and battle_murasaki2,
 * each checked at the start of its event and set near its end.
 */
using Cydetec;
using System.Collections;

public class s15_tower1 : FieldScript
{
	/// <summary>
	/// Chest for treasure id 39, created in Event0 at tile and event index 30.
	/// </summary>
	private FieldCharacter treasure15_0;

	/// <summary>
	/// Chest for treasure id 49, created in Event0 at tile and event index 31.
	/// </summary>
	private FieldCharacter treasure15_1;

	public IEnumerator Event0()
	{
		// A zero-length fade to black hides the setup below at once; the zero-length FadeIn after
		// the eyecatch reveals the field.
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0f);
		SoundPlayer.PlayBGM("Sounds/bgm/b_snow");
		yield return Wait(0.5f);
		treasure15_0 = base.Character(CharacterName.Takarabako, 30, Direction.Down, 30);
		// ExistsTreasure returning false means the treasure was already taken, so the chest is
		// shown open.
		if (!@global.ExistsTreasure(39))
		{
			treasure15_0.SetSpecialAnimation("open", 1);
		}
		treasure15_1 = base.Character(CharacterName.Takarabako, 31, Direction.Down, 31);
		if (!@global.ExistsTreasure(49))
		{
			treasure15_1.SetSpecialAnimation("open", 1);
		}
		// Event index 20 ties this character to Event20, the shop.
		base.Character(CharacterName.Gyousyounin, 20, Direction.Left, 20);
		yield return Dialogue("opening", false, false, new string[0]);
		yield return Wait(1f);
		yield return Effect.Eyecatch(4.1f);
		yield return Effect.FadeIn(0f, 0f);
		FieldEncount.Set("stage15_field01", 1);
		SaveData.Write(true);
		yield break;
	}

	public IEnumerator Event1()
	{
		// The first boss scene plays once; battle_murasaki1 is set only after the battle and the
		// dialogue that follows it.
		if (!stage15.battle_murasaki1)
		{
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			goku.SetTilePosition(2, Direction.Left);
			FieldCharacter murasaki = base.Character(CharacterName.Rr_murasaki, 3, Direction.Right, -1);
			yield return SetCameraPoint(4, 0f);
			yield return Effect.FadeIn(0.5f, 0.5f);
			yield return Dialogue("murasaki0-0", murasaki, Face.NormalL, false, false, new string[0]);
			yield return Encount("stage15_field01_boss_01", "j_boss", true);
			yield return WaitScreenFade();
			yield return Dialogue("murasaki0-1", murasaki, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("goku0-0", goku, Face.AngryR, false, false, new string[0]);
			yield return Dialogue("murasaki0-2", murasaki, Face.NormalL, false, false, new string[0]);
			yield return Wait(0.5f);
			yield return murasaki.Flash(2);
			// The boss is removed from the field at the end of its scene, after flashing.
			murasaki.RemoveSelf();
			yield return Dialogue("goku0-1", goku, Face.NormalR, false, false, new string[0]);
			yield return SetCamera(goku, 0.4f);
			stage15.battle_murasaki1 = true;
			SaveData.Write(true);
		}
	}

	public IEnumerator Event2()
	{
		// Second one-time scene. Hatchan and the boss are placed at tiles 6 and 7, facing goku at
		// tile 5, before the fade-in.
		if (!stage15.battle_murasaki2)
		{
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			goku.SetTilePosition(5, Direction.Right);
			FieldCharacter hachan = base.Character(CharacterName.Hatchan, 6, Direction.Left, -1);
			FieldCharacter murasaki = base.Character(CharacterName.Rr_murasaki, 7, Direction.Left, -1);
			yield return SetCameraPoint(8, 0f);
			yield return Effect.FadeIn(0.5f, 0.5f);
			yield return Dialogue("murasaki1-0", murasaki, Face.LaughR, false, false, new string[0]);
			yield return Dialogue("goku1-0", goku, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("murasaki1-1", murasaki, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("hachi0-0", hachan, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("murasaki1-2", murasaki, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("hachi0-1", hachan, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("murasaki1-3", murasaki, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("hachi0-2", hachan, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("murasaki1-4", murasaki, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("hachi0-3", hachan, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("murasaki1-5", murasaki, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("hachi0-4", hachan, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("murasaki1-6", murasaki, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("goku1-1", goku, Face.AngryL, false, false, new string[0]);
			yield return Encount("stage15_field01_boss_02", "j_boss", true);
			// The boss is removed right after the battle, and the local is nulled; later steps use
			// only goku and hachan.
			murasaki.RemoveSelf();
			murasaki = null;
			yield return WaitScreenFade();
			// Same single-member rule as s14_tower2, tracked here in adventure[15]. num_adventure
			// is raised before Unlock, so the new total is passed.
			if (Party.ActiveCount == 1 && !@global.adventure[15])
			{
				@global.adventure[15] = true;
				GlobalVar model = @global;
				int num_adventure = model.num_adventure;
				model.num_adventure = num_adventure + 1;
				Achievement.Unlock(@global.num_adventure, new string[1]
				{
					"goku"
				});
			}
			yield return Dialogue("hachi0-5", hachan, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("goku1-2", goku, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("hachi0-6", hachan, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("goku1-3", goku, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("hachi0-7", hachan, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("goku1-4", goku, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("hachi0-8", hachan, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("goku1-5", goku, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("hachi0-9", hachan, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("goku1-6", goku, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("hachi0-10", hachan, Face.NormalR, false, false, new string[0]);
			// The scene cuts twice under black. First goku and hachan move to tiles 10/11 with
			// camera point 12, then to 13/14 with camera point 15.
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			goku.SetTilePosition(10, Direction.Right);
			hachan.SetTilePosition(11, Direction.Left);
			yield return SetCameraPoint(12, 0f);
			yield return Effect.FadeIn(0.5f, 0.5f);
			yield return Dialogue("goku2-0", goku, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("hachi1-0", hachan, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("goku2-1", goku, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("hachi1-1", hachan, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("goku2-2", goku, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("hachi1-2", hachan, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("goku2-3", goku, Face.NormalL, false, false, new string[0]);
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			goku.SetTilePosition(13, Direction.Right);
			hachan.SetTilePosition(14, Direction.Left);
			yield return SetCameraPoint(15, 0f);
			yield return Effect.FadeIn(0.5f, 0.5f);
			yield return Dialogue("hachi2-0", hachan, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("goku3-0", goku, Face.NormalR, false, false, new string[0]);
			yield return Dialogue("hachi2-1", hachan, Face.NormalL, false, false, new string[0]);
			// The flag is set just before Next moves to s15_tower2 at index 1; this event makes no
			// SaveData.Write call of its own.
			stage15.battle_murasaki2 = true;
			yield return Next("s15_tower2", 1, Direction.None);
		}
	}

	public IEnumerator Event20()
	{
		yield return Dialogue("hostage0", CharacterName.Gyousyounin, Face.None, false, false, new string[0]);
		// Ten items are offered after the greeting dialogue.
		yield return Shop(new ItemName[10]
		{
			ItemName.Hp_simple_1,
			ItemName.Hp_all_1,
			ItemName.Mp_simple_0,
			ItemName.Recovercapsule,
			ItemName.Flashcapsule,
			ItemName.Sleepcapsule,
			ItemName.Grenade,
			ItemName.Bomb,
			ItemName.Kamehamecapsule_0,
			ItemName.Kamehamecapsule_1
		});
	}

	public IEnumerator Event30()
	{
		// Treasure id 39 must match the ExistsTreasure check for treasure15_0 in Event0.
		yield return OpenTreasure(39, ItemName.Restraintring);
	}

	public IEnumerator Event31()
	{
		// Treasure id 49 must match the ExistsTreasure check for treasure15_1 in Event0.
		yield return OpenTreasure(49, ItemName.Katana2);
	}
}
