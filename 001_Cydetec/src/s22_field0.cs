/*
 * Runs one desert field as a set of coroutines. Each EventN method pairs with the last Character
 * argument N given to an object; for example, the chests created with 61 and 62 pair with Event61
 * and Event62. Event0 builds the scene: rocks, treasure chests, the car, the three characters and
 * a short opening conversation. Event1 and Event2 are one-time scenes guarded by stage22 flags and
 * saved at their end. Event3 is the closing fight, which reads the footage counter that Event10
 * and GetRockItem raise once stage22.pirafu0 is set. The character fields are shared across
 * events, so later scenes work with the objects that earlier ones left in them.
 */
using UnityEngine;
using System.Collections;

public class s22_field0 : FieldScript
{
	// Variables
	private FieldCharacter pirafu;
	private FieldCharacter shu;
	private FieldCharacter mai;
	private FieldCharacter car;
	/// <summary>
	/// Only Event3 fills the six mech fields, and only when footage is at least 10. Below 10 they
	/// stay null, and no branch of Event3 touches them.
	/// </summary>
	private FieldCharacter mech01;
	private FieldCharacter mech02;
	private FieldCharacter mech03;
	private FieldCharacter mech04;
	private FieldCharacter mech05;
	private FieldCharacter mech06;
	/// <summary>
	/// Each scene creates its smoke puffs, waits, then calls RemoveSelf and clears the field, so
	/// every scene reuses the same five slots.
	/// </summary>
	private FieldCharacter smoke01;
	private FieldCharacter smoke02;
	private FieldCharacter smoke03;
	private FieldCharacter smoke04;
	private FieldCharacter smoke05;
	/// <summary>
	/// Goes up by one on each GetRockItem call and each Event10 run once stage22.pirafu0 is set. It
	/// starts at 0 with each instance, and this class never writes it to stage22 or SaveData.
	/// Event3 sorts it into three bands: below 10, 10 to 19, and 20 or more.
	/// </summary>
	private int footage;
	/// <summary>
	/// Kept so Event0 can show the chest already opened when global.ExistsTreasure reports its id
	/// gone. Ids 30 and 43 match those passed to OpenTreasure in Event61 and Event62.
	/// </summary>
	private FieldCharacter treasure22_0_end;
	private FieldCharacter treasure22_1;
	
	// Methods
	public IEnumerator Event0()
	{
		// The black rock at point 60 is placed only while rock 24 still exists, which is the index
		// Event60 destroys. Chests take the open animation when their treasure id no longer
		// exists.
		Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_desert");
		if (stage22.ExistsRock(24))
		{
			Character(CharacterName.Rock_black, 60, Direction.Down, 60);
		}
		treasure22_0_end = Character(CharacterName.Takarabako, 61, Direction.Down, 61);
		if (!@global.ExistsTreasure(30))
		{
			treasure22_0_end.SetSpecialAnimation("open", 1);
		}
		treasure22_1 = Character(CharacterName.Takarabako, 62, Direction.Down, 62);
		if (!@global.ExistsTreasure(43))
		{
			treasure22_1.SetSpecialAnimation("open", 1);
		}
		// Rocks 0 to 23 sit at points 30 to 53 with matching event numbers, so rock i goes with
		// Event(30+i). For example, rock 5 sits at point 35 and goes with Event35, which destroys
		// index 5.
		for (int i = 0; i < 24; i++)
		{
			if (stage22.ExistsRock(i))
			{
				Character(CharacterName.Rock, i + 30, Direction.Down, i + 30);
			}
		}
		yield return Wait(2f);

		yield return Dialogue("goku0-0", goku, Face.NormalR, false, false);
		// Pirafu, Mai and Shu get -1 as the last argument, unlike the rocks and chests, so no
		// EventN pairs with them. The car uses 63 and pairs with Event63.
		pirafu = Character(CharacterName.Pirafu, 3, Direction.Right, -1);
		mai = Character(CharacterName.Mai, 4, Direction.Left, -1);
		shu = Character(CharacterName.Syu, 5, Direction.Left, -1);
		car = Character(CharacterName.Car, 2, Direction.Left, 63);
		yield return SetCameraPoint(6, 4f);
		yield return Wait(1f);
		yield return Dialogue("pirafu0-0", pirafu, Face.NormalL, false, false);
		yield return Dialogue("mai0-0", mai, Face.NormalR, false, false);
		yield return Dialogue("pirafu0-1", pirafu, Face.NormalL, false, false);
		yield return Dialogue("shu0-0", shu, Face.NormalR, false, false);
		yield return Dialogue("pirafu0-2", pirafu, Face.NormalL, false, false);
		// The camera jumps back to goku while the screen is black, which hides the cut. The save
		// is written only after the fade-in finishes.
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		yield return SetCamera(goku, 0f);
		yield return Effect.FadeIn(0.5f, 0.5f);
		SaveData.Write(true);
	}

	public IEnumerator Event1()
	{
		// The stage22.pirafu0 flag is set and saved only after the last step, so the scene is
		// skipped only once it has finished before. The camera pan runs in parallel with goku's
		// walk rather than before it.
		if (!stage22.pirafu0)
		{
			Parallel(SetCameraPoint(5, 0.3f));
			yield return goku.Move(15, 0.2f);
			goku.Dir = Direction.Left;
			mai.Dir = Direction.Right;
			shu.Dir = Direction.Right;
			yield return Wait(0.5f);
			yield return Dialogue("goku1-0", goku, Face.NormalR, false, false);
			yield return mai.PositionMove(mai.TileX - 1, mai.TileY, 0.1f, Cydetec.Easing.OutExpo);
			yield return Dialogue("mai1-0", mai, Face.NormalL, false, false);
			yield return shu.PositionMove(shu.TileX - 1, shu.TileY, 0.1f, Cydetec.Easing.OutExpo);
			yield return Dialogue("shu1-0", shu, Face.NormalL, false, false);
			yield return Dialogue("mai1-1", mai, Face.NormalL, false, false);
			yield return Dialogue("pirafu1-0", pirafu, Face.NormalL, false, false);
			yield return Dialogue("goku1-1", goku, Face.AngryR, false, false);
			yield return Dialogue("pirafu1-1", pirafu, Face.NormalL, false, false);
			yield return Dialogue("mai1-2", mai, Face.NormalL, false, false);
			yield return Dialogue("pirafu1-2", pirafu, Face.NormalL, false, false);
			yield return Dialogue("goku1-2", goku, Face.AngryR, false, false);
			yield return Dialogue("pirafu1-3", pirafu, Face.NormalL, false, false);
			yield return Dialogue("goku1-3", goku, Face.NormalR, false, false);
			yield return Dialogue("pirafu1-4", pirafu, Face.NormalL, false, false);
			yield return Dialogue("goku1-4", goku, Face.NormalR, false, false);
			yield return Dialogue("pirafu1-5", pirafu, Face.NormalL, false, false);
			yield return Dialogue("goku1-5", goku, Face.NormalR, false, false);
			yield return Dialogue("pirafu1-6", pirafu, Face.NormalL, false, false);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
			smoke01 = Character(CharacterName.Kemuri, mai.TileX, mai.TileY - 1, Direction.Down, -1);
			smoke01.Z = 800f;
			smoke02 = Character(CharacterName.Kemuri, pirafu.TileX, pirafu.TileY - 1, Direction.Down, -1);
			smoke02.Z = 800f;
			smoke03 = Character(CharacterName.Kemuri, shu.TileX, shu.TileY - 1, Direction.Down, -1);
			smoke03.Z = 800f;
			yield return Wait(0.5f);
			// The three characters are removed, and pirafu is replaced by a Pirafu_3 object at
			// point 3. From here mai and shu stay null, which is why later lines pass
			// CharacterName to Dialogue instead of the fields.
			pirafu.RemoveSelf();
			pirafu = null;
			mai.RemoveSelf();
			mai = null;
			shu.RemoveSelf();
			shu = null;
			pirafu = Character(CharacterName.Pirafu_3, 3, Direction.Right, -1);
			smoke01.RemoveSelf();
			smoke01 = null;
			smoke02.RemoveSelf();
			smoke02 = null;
			smoke03.RemoveSelf();
			smoke03 = null;
			yield return Wait(0.5f);
			yield return Encount("stage22_field01_boss_01", "j_boss", true);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_lightning");
			// After the battle, three puffs line the row above pirafu, at columns x-1, x and x+1.
			smoke01 = Character(CharacterName.Kemuri, pirafu.TileX - 1, pirafu.TileY - 1, Direction.Down, -1);
			smoke01.Z = 800f;
			smoke02 = Character(CharacterName.Kemuri, pirafu.TileX, pirafu.TileY - 1, Direction.Down, -1);
			smoke02.Z = 800f;
			smoke03 = Character(CharacterName.Kemuri, pirafu.TileX + 1, pirafu.TileY - 1, Direction.Down, -1);
			smoke03.Z = 800f;
			yield return Wait(0.5f);
			smoke01.RemoveSelf();
			smoke01 = null;
			smoke02.RemoveSelf();
			smoke02 = null;
			smoke03.RemoveSelf();
			smoke03 = null;
			yield return Wait(0.5f);
			yield return Dialogue("pirafu1-7", CharacterName.Pirafu, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("mai1-3", CharacterName.Mai, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("pirafu1-8", CharacterName.Pirafu, Face.NormalL, false, false, new string[0]);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_snpower");
			// Flash runs to completion before the swap, so the Pirafu_2 object appears only after
			// the flashing one is removed.
			yield return pirafu.Flash(4);
			pirafu.RemoveSelf();
			pirafu = Character(CharacterName.Pirafu_2, 3, Direction.Right, -1);
			yield return Wait(0.5f);
			yield return Dialogue("goku1-6", goku, Face.NormalR, false, false);
			yield return Dialogue("pirafu1-9", CharacterName.Pirafu, Face.NormalL, false, false, new string[0]);
			pirafu.Dir = Direction.Left;
			yield return Wait(0.5f);
			yield return Dialogue("pirafu1-91", CharacterName.Pirafu, Face.NormalL, false, false, new string[0]);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_wind");
			// Pirafu dashes five tiles left and is then set to point 8. Event2 moves it on from
			// that spot.
			yield return pirafu.PositionMove(pirafu.TileX - 5, pirafu.TileY, 0.5f, Cydetec.Easing.OutExpo);
			pirafu.SetTilePosition(8, Direction.Right);
			yield return SetCamera(goku, 0.2f);
			yield return Dialogue("goku1-7", goku, Face.NormalR, false, false);
			// The adventure reward needs exactly one active party member and adventure slot 29
			// still unset. The counter is raised first and its new value is passed to
			// Achievement.Unlock; for example, 4 becomes 5 and Unlock(5, "goku") runs.
			if (Party.ActiveCount == 1 && !@global.adventure[29])
			{
				@global.adventure[29] = true;
				@global.num_adventure++;
				Achievement.Unlock(@global.num_adventure, "goku");
			}
			stage22.pirafu0 = true;
			SaveData.Write(true);
		}
	}

	public IEnumerator Event2()
	{
		// Same one-time pattern as Event1, guarded by stage22.pirafu1 and saved at the end. It
		// drives whatever object the pirafu field holds, which Event1 leaves as Pirafu_2 at point
		// 8.
		if (!stage22.pirafu1)
		{
			Parallel(SetCameraPoint(11, 0.5f));
			yield return goku.Move(7, 0.15f);
			goku.Dir = Direction.Left;
			yield return Wait(0.5f);
			yield return Dialogue("mai2-0", CharacterName.Mai, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("pirafu2-0", CharacterName.Pirafu, Face.NormalL, false, false, new string[0]);
			yield return pirafu.PositionMove(pirafu.TileX - 1, pirafu.TileY, 0.3f, Cydetec.Easing.OutExpo);
			// The two robots are local variables, created at points 9 and 10 and slid down 7 and 9
			// tiles in parallel. The 0.95 s wait before the sound ends just short of the 1 s
			// slides.
			FieldCharacter robo1 = Character(CharacterName.Testmachine, 9, Direction.Right, -1);
			FieldCharacter robo2 = Character(CharacterName.Testmachine, 10, Direction.Right, -1);
			Parallel(robo1.PositionMove(robo1.TileX, robo1.TileY + 7, 1f, Cydetec.Easing.OutExpo));
			Parallel(robo2.PositionMove(robo2.TileX, robo2.TileY + 9, 1f, Cydetec.Easing.OutExpo));
			yield return Wait(0.95f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_dodon");
			yield return Wait(1f);
			yield return Dialogue("pirafu2-1", CharacterName.Pirafu, Face.NormalL, false, false, new string[0]);
			pirafu.Dir = Direction.Left;
			yield return Wait(0.5f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_wind");
			yield return pirafu.PositionMove(pirafu.TileX - 1, pirafu.TileY, 0.1f, Cydetec.Easing.OutExpo);
			// Two moves run in sequence, one tile left and then nine tiles down, before pirafu is
			// set to point 13 facing right.
			yield return pirafu.PositionMove(pirafu.TileX, pirafu.TileY + 9, 0.7f, Cydetec.Easing.OutExpo);
			pirafu.SetTilePosition(13, Direction.Right);
			yield return Wait(1f);
			yield return Encount("stage22_field01_sboss_01", "j_battle", true);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_lightning");
			smoke01 = Character(CharacterName.Kemuri, robo1.TileX, robo1.TileY - 1, Direction.Down, -1);
			smoke01.Z = 800f;
			smoke02 = Character(CharacterName.Kemuri, robo2.TileX, robo2.TileY - 1, Direction.Down, -1);
			smoke02.Z = 800f;
			yield return Wait(1f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
			// The robots are removed while the white fade covers the screen, so they vanish behind
			// the flash.
			yield return Effect.FadeOut(1f, 1f, 1f, 1f, 0.1f);
			robo1.RemoveSelf();
			robo2.RemoveSelf();
			yield return Effect.FadeIn(0.1f, 0.5f);
			yield return Wait(0.5f);
			smoke01.RemoveSelf();
			smoke01 = null;
			smoke02.RemoveSelf();
			smoke02 = null;
			yield return Wait(0.5f);
			yield return SetCamera(goku, 0.2f);
			stage22.pirafu1 = true;
			SaveData.Write(true);
		}
	}

	public IEnumerator Event3()
	{
		// Mechs are placed before the camera moves, so they are already on screen when it arrives.
		// Footage 10 to 19 places two at points 16 and 17, and 20 or more places six at points 18
		// to 23. For example, footage 14 leads to the two-mech branch below.
		if (footage >= 10 && footage < 20)
		{
			mech01 = Character(CharacterName.Testmachine, 16, Direction.Right, -1);
			mech02 = Character(CharacterName.Testmachine, 17, Direction.Right, -1);
		}
		else if (footage >= 20)
		{
			mech01 = Character(CharacterName.Testmachine, 18, Direction.Right, -1);
			mech02 = Character(CharacterName.Testmachine, 19, Direction.Right, -1);
			mech03 = Character(CharacterName.Testmachine, 20, Direction.Right, -1);
			mech04 = Character(CharacterName.Testmachine, 21, Direction.Right, -1);
			mech05 = Character(CharacterName.Testmachine, 22, Direction.Right, -1);
			mech06 = Character(CharacterName.Testmachine, 23, Direction.Right, -1);
		}
		Parallel(SetCameraPoint(14, 0.5f));
		yield return goku.Move(12, 0.15f);
		goku.Dir = Direction.Left;
		yield return Dialogue("mai3-0", CharacterName.Mai, Face.NormalL, false, false, new string[0]);
		// These branches reuse the spawn thresholds above, so each one touches only mechs that
		// exist. Below 10 goes straight to the boss. From 10 to 19 the party first fights one wave
		// of two. At 20 or more it fights two waves of three, mech01 to mech03 and then mech04 to
		// mech06.
		if (footage < 10)
		{
			yield return Dialogue("pirafu3-0", CharacterName.Pirafu, Face.NormalL, false, false, new string[0]);
			yield return Encount("stage22_field01_boss_02", "j_boss", true);
		}
		else if (footage < 20)
		{
			yield return Dialogue("pirafu4-0", CharacterName.Pirafu, Face.NormalL, false, false, new string[0]);
			yield return Encount("stage22_field01_sboss_01", "j_battle", false);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_lightning");
			smoke01 = Character(CharacterName.Kemuri, mech01.TileX, mech01.TileY - 1, Direction.Down, -1);
			smoke01.Z = 800f;
			smoke02 = Character(CharacterName.Kemuri, mech02.TileX, mech02.TileY - 1, Direction.Down, -1);
			smoke02.Z = 800f;
			yield return Wait(1f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
			yield return Effect.FadeOut(1f, 1f, 1f, 1f, 0.1f);
			mech01.RemoveSelf();
			mech02.RemoveSelf();
			yield return Effect.FadeIn(0.1f, 0.5f);
			yield return Wait(0.5f);
			smoke01.RemoveSelf();
			smoke01 = null;
			smoke02.RemoveSelf();
			smoke02 = null;
			yield return Wait(0.5f);
			yield return Dialogue("pirafu4-1", CharacterName.Pirafu, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("mai4-0", CharacterName.Mai, Face.NormalL, false, false, new string[0]);
			yield return Encount("stage22_field01_boss_02", "j_boss", true);
		}
		else
		{
			yield return Dialogue("pirafu5-0", CharacterName.Pirafu, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("mai5-0", CharacterName.Mai, Face.NormalL, false, false, new string[0]);
			yield return Encount("stage22_field01_sboss_01", "j_battle", false);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_lightning");
			smoke01 = Character(CharacterName.Kemuri, mech01.TileX, mech01.TileY - 1, Direction.Down, -1);
			smoke01.Z = 800f;
			smoke02 = Character(CharacterName.Kemuri, mech02.TileX, mech02.TileY - 1, Direction.Down, -1);
			smoke02.Z = 800f;
			smoke03 = Character(CharacterName.Kemuri, mech03.TileX, mech03.TileY - 1, Direction.Down, -1);
			smoke03.Z = 800f;
			yield return Wait(1f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
			yield return Effect.FadeOut(1f, 1f, 1f, 1f, 0.1f);
			mech01.RemoveSelf();
			mech01 = null;
			mech02.RemoveSelf();
			mech02 = null;
			mech03.RemoveSelf();
			mech03 = null;
			yield return Effect.FadeIn(0.1f, 0.5f);
			smoke01.RemoveSelf();
			smoke01 = null;
			smoke02.RemoveSelf();
			smoke02 = null;
			smoke03.RemoveSelf();
			smoke03 = null;
			yield return Wait(0.5f);
			yield return Dialogue("pirafu5-1", CharacterName.Pirafu, Face.NormalL, false, false, new string[0]);
			yield return Encount("stage22_field01_sboss_01", "j_battle", false);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_lightning");
			smoke01 = Character(CharacterName.Kemuri, mech04.TileX, mech04.TileY - 1, Direction.Down, -1);
			smoke01.Z = 800f;
			smoke02 = Character(CharacterName.Kemuri, mech05.TileX, mech05.TileY - 1, Direction.Down, -1);
			smoke02.Z = 800f;
			smoke03 = Character(CharacterName.Kemuri, mech06.TileX, mech06.TileY - 1, Direction.Down, -1);
			smoke03.Z = 800f;
			yield return Wait(1f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
			yield return Effect.FadeOut(1f, 1f, 1f, 1f, 0.1f);
			mech04.RemoveSelf();
			mech04 = null;
			mech05.RemoveSelf();
			mech05 = null;
			mech06.RemoveSelf();
			mech06 = null;
			yield return Effect.FadeIn(0.1f, 0.5f);
			smoke01.RemoveSelf();
			smoke01 = null;
			smoke02.RemoveSelf();
			smoke02 = null;
			smoke03.RemoveSelf();
			smoke03 = null;
			yield return Wait(0.5f);
			yield return Dialogue("pirafu4-1", CharacterName.Pirafu, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("mai4-0", CharacterName.Mai, Face.NormalL, false, false, new string[0]);
			yield return Encount("stage22_field01_boss_02", "j_boss", true);
		}
		// In the closing burst, five puffs form a plus shape on pirafu's tile and its four
		// neighbours. Pirafu is then swapped while the white fade covers the screen.
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_lightning");
		smoke01 = Character(CharacterName.Kemuri, pirafu.TileX, pirafu.TileY - 1, Direction.Down, -1);
		smoke01.Z = 800f;
		smoke02 = Character(CharacterName.Kemuri, pirafu.TileX - 1, pirafu.TileY, Direction.Down, -1);
		smoke02.Z = 800f;
		smoke03 = Character(CharacterName.Kemuri, pirafu.TileX, pirafu.TileY, Direction.Down, -1);
		smoke03.Z = 800f;
		smoke04 = Character(CharacterName.Kemuri, pirafu.TileX + 1, pirafu.TileY, Direction.Down, -1);
		smoke04.Z = 800f;
		smoke05 = Character(CharacterName.Kemuri, pirafu.TileX, pirafu.TileY + 1, Direction.Down, -1);
		smoke05.Z = 800f;
		yield return Wait(0.5f);
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_lightning");
		yield return Wait(1f);
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
		yield return Effect.FadeOut(1f, 1f, 1f, 1f, 0.1f);
		pirafu.RemoveSelf();
		// The plain Pirafu is recreated at point 13 and shifted one tile right. Mai and shu are
		// placed one column behind it, one row above and one row below. These are new objects,
		// since Event1 removed the earlier ones.
		pirafu = Character(CharacterName.Pirafu, 13, Direction.Right, -1);
		pirafu.SetTilePosition(pirafu.TileX + 1, pirafu.TileY, Direction.Right);
		mai = Character(CharacterName.Mai, pirafu.TileX - 1, pirafu.TileY - 1, Direction.Right, -1);
		shu = Character(CharacterName.Syu, pirafu.TileX - 1, pirafu.TileY + 1, Direction.Right, -1);
		yield return Effect.FadeIn(0.1f, 0.5f);
		smoke01.RemoveSelf();
		smoke01 = null;
		smoke02.RemoveSelf();
		smoke02 = null;
		smoke03.RemoveSelf();
		smoke03 = null;
		smoke04.RemoveSelf();
		smoke04 = null;
		smoke05.RemoveSelf();
		smoke05 = null;
		yield return Dialogue("goku3-0", goku, Face.NormalR, false, false);
		yield return Dialogue("pirafu3-1", CharacterName.Pirafu, Face.DownL, false, false, new string[0]);
		yield return Wait(0.5f);
		// Same reward rule as in Event1, but for adventure slot 30.
		if (Party.ActiveCount == 1 && !@global.adventure[30])
		{
			@global.adventure[30] = true;
			@global.num_adventure++;
			Achievement.Unlock(@global.num_adventure, "goku");
		}
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		yield return Wait(1f);
		// The event ends by moving to s22_karin0 behind a black fade.
		yield return Next("s22_karin0", 1, Direction.Right);
	}

	public IEnumerator Event10()
	{
		// Counts only once stage22.pirafu0 is set; before that the coroutine ends without changing
		// footage.
		if (stage22.pirafu0)
		{
			footage++;
			yield break;
		}
	}

	/// <summary>
	/// Each of Event30 to Event53 destroys rock index N - 30, matching the placement loop in
	/// Event0.
	/// </summary>
	public IEnumerator Event30()
	{
		yield return DestroyRock(0, Direction.None);
	}
	
	public IEnumerator Event31()
	{
		yield return DestroyRock(1, Direction.None);
	}

	public IEnumerator Event32()
	{
		yield return DestroyRock(2, Direction.None);
	}

	public IEnumerator Event33()
	{
		yield return DestroyRock(3, Direction.None);
	}

	public IEnumerator Event34()
	{
		yield return DestroyRock(4, Direction.None);
	}

	public IEnumerator Event35()
	{
		yield return DestroyRock(5, Direction.None);
	}

	public IEnumerator Event36()
	{
		yield return DestroyRock(6, Direction.None);
	}

	public IEnumerator Event37()
	{
		yield return DestroyRock(7, Direction.None);
	}

	public IEnumerator Event38()
	{
		yield return DestroyRock(8, Direction.None);
	}

	public IEnumerator Event39()
	{
		yield return DestroyRock(9, Direction.None);
	}

	public IEnumerator Event40()
	{
		yield return DestroyRock(10, Direction.None);
	}
	
	public IEnumerator Event41()
	{
		yield return DestroyRock(11, Direction.None);
	}

	public IEnumerator Event42()
	{
		yield return DestroyRock(12, Direction.None);
	}

	public IEnumerator Event43()
	{
		yield return DestroyRock(13, Direction.None);
	}

	public IEnumerator Event44()
	{
		yield return DestroyRock(14, Direction.None);
	}

	public IEnumerator Event45()
	{
		yield return DestroyRock(15, Direction.None);
	}

	public IEnumerator Event46()
	{
		yield return DestroyRock(16, Direction.None);
	}

	public IEnumerator Event47()
	{
		yield return DestroyRock(17, Direction.None);
	}

	public IEnumerator Event48()
	{
		yield return DestroyRock(18, Direction.None);
	}

	public IEnumerator Event49()
	{
		yield return DestroyRock(19, Direction.None);
	}

	public IEnumerator Event50()
	{
		yield return DestroyRock(20, Direction.None);
	}
	
	public IEnumerator Event51()
	{
		yield return DestroyRock(21, Direction.None);
	}

	public IEnumerator Event52()
	{
		yield return DestroyRock(22, Direction.None);
	}

	public IEnumerator Event53()
	{
		yield return DestroyRock(23, Direction.None);
	}

	protected override ItemName GetRockItem()
	{
		// Footage is raised before the roll, so it grows by one per call whatever item comes out.
		if (stage22.pirafu0)
		{
			footage++;
		}
		// The roll maps to items in bands: 0 and 1 give None, 2 Sensui, 3–11 Recovercapsule, 12–13
		// Mp_simple_2, 14–18 Mp_simple_1, 19–26 Mp_simple_0, 27–28 Hp_all_2, 29–30 Hp_simple_2,
		// 31–35 Hp_all_1, 36–41 Hp_simple_0, 42–44 Flashcapsule, 45–47 Groggycapsule, 48–49
		// Bigbomb, 50–59 Bomb, and 60 or more None. For example, 40 fails every test up to "< 42"
		// and yields Hp_simple_0.
		int intAbs = Cydetec.Random.GetIntAbs(100);
		ItemName result = ItemName.None;
		if (intAbs >= 1)
		{
			if (intAbs < 2)
			{
				result = ItemName.None;
			}
			else if (intAbs < 3)
			{
				result = ItemName.Sensui;
			}
			else if (intAbs < 12)
			{
				result = ItemName.Recovercapsule;
			}
			else if (intAbs < 14)
			{
				result = ItemName.Mp_simple_2;
			}
			else if (intAbs < 19)
			{
				result = ItemName.Mp_simple_1;
			}
			else if (intAbs < 27)
			{
				result = ItemName.Mp_simple_0;
			}
			else if (intAbs < 29)
			{
				result = ItemName.Hp_all_2;
			}
			else if (intAbs < 31)
			{
				result = ItemName.Hp_simple_2;
			}
			else if (intAbs < 36)
			{
				result = ItemName.Hp_all_1;
			}
			else if (intAbs < 42)
			{
				result = ItemName.Hp_simple_0;
			}
			else if (intAbs < 45)
			{
				result = ItemName.Flashcapsule;
			}
			else if (intAbs < 48)
			{
				result = ItemName.Groggycapsule;
			}
			else if (intAbs < 50)
			{
				result = ItemName.Bigbomb;
			}
			else if (intAbs < 60)
			{
				result = ItemName.Bomb;
			}
		}
		return result;
	}

	public IEnumerator Event60()
	{
		// With global.endcontents set, rock 24 can be destroyed like the others. Otherwise goku
		// walks up, and the punch plays only if he ends up beside the rock.
		if (@global.endcontents)
		{
			yield return DestroyRock(24, Direction.None);
			yield break;
		}
		yield return goku.MoveTarget(Target, 0.2f, 3, Direction.Left, Direction.Right);
		// The adjacency test needs the same row and at most one column apart. For example, goku at
		// (5,7) with the target at (6,7) passes, while a target at (6,8) fails and nothing more
		// happens.
		if (Mathf.Abs(goku.TileX - Target.TileX) <= 1 && goku.TileY == Target.TileY)
		{
			yield return Wait(0.1f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_snpower");
			goku.SetSpecialAnimation((goku.Dir == Direction.Left) ? "punch_left" : "punch_right", 1);
			yield return Wait(0.3f);
			goku.Dir = goku.Dir;
			yield return Wait(0.5f);
			yield return Dialogue("goku20-0", goku, Face.ConfuseL, false, false);
		}
	}

	public IEnumerator Event61()
	{
		// Treasure id 30 is the one Event0 checks to show this chest already opened.
		yield return OpenTreasure(30, ItemName.Summon_miirakun);
	}

	public IEnumerator Event62()
	{
		yield return OpenTreasure(43, ItemName.Fatiguering);
	}

	public IEnumerator Event63()
	{
		// The item is given once: global.car22 is set and saved only after the item is added. That
		// happens only when goku reaches a tile next to the car on its row, using the same test as
		// Event60.
		if (!@global.car22)
		{
			yield return goku.MoveTarget(Target, 0.2f, 3, Direction.Left, Direction.Right);
			if (Mathf.Abs(goku.TileX - Target.TileX) <= 1 && goku.TileY == Target.TileY)
			{
				// A jingle replaces the field music during the message, and LastBGM plays again
				// after the dialogue closes.
				Cydetec.SoundPlayer.PlayBGM("Sounds/jgl/j_levelup", false);
				yield return SystemDialogue("itemget", true, "%ITEM", ItemData.Get(ItemName.Treasurerader2).DisplayName);
				yield return Wait(0.8f);
				CloseDialogue();
				Cydetec.SoundPlayer.PlayBGM(Cydetec.SoundPlayer.LastBGM);
				ItemBag.Add(ItemName.Treasurerader2);
				@global.car22 = true;
				SaveData.Write(true);
			}
		}
	}
}
