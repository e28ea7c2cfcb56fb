/*
 * Scripts for a cave and a snow field that share saved progress through stage23 (init, battle0,
 * battle1, fallen, box, rocks) and through global treasure and achievement records. The Event
 * method numbers match the event indices given to Character: a rock made at i + 20 pairs with
 * Event20 to Event38, and the pots at 44 to 46 pair with Event44 to Event46. s23_field0 builds its
 * encounters and its two story battles from the battle flags, and its Event methods set those
 * flags and then call SaveData.Write. Exits go through Next, and random encounters are cleared
 * first where they were set.
 */
using UnityEngine;
using System.Collections;

public class s23_doukutu : FieldScript {
	private FieldCharacter treasure23_2;

    public IEnumerator Event0() {
        // Chest for treasure 45, created at index 60 with event 60, which Event60 opens.
        treasure23_2 = Character(CharacterName.Takarabako, 60, Direction.Down, 60);
        // If treasure 45 is already taken, the chest is still drawn but shown open.
        if (!global.ExistsTreasure(45))
        {
            treasure23_2.SetSpecialAnimation("open", 1);
        }
        // Rock i is recreated only while stage23.ExistsRock(i) holds. For example, rock 3 goes at
        // index 23 with event 23, and Event23 passes 3 to DestroyRock.
        for (int i = 0; i < 19; i++)
        {
            if (stage23.ExistsRock(i))
            {
                Character(CharacterName.Rock, i + 20, Direction.Down, i + 20);
            }
        }
        SaveData.Write();
		yield break;
	}

	public IEnumerator Event3() {
		yield return Next ("s23_field0", 3, Direction.Right);
	}

	/// <summary>
	/// Each of these nineteen handlers passes its own number minus 20 as the rock index.
	/// </summary>
	public IEnumerator Event20() {
		yield return DestroyRock (0, Direction.None);
	}

	public IEnumerator Event21() {
		yield return DestroyRock (1, Direction.None);
	}

	public IEnumerator Event22() {
		yield return DestroyRock (2, Direction.None);
	}

	public IEnumerator Event23() {
		yield return DestroyRock (3, Direction.None);
	}

	public IEnumerator Event24() {
		yield return DestroyRock (4, Direction.None);
	}

	public IEnumerator Event25() {
		yield return DestroyRock (5, Direction.None);
	}

	public IEnumerator Event26() {
		yield return DestroyRock (6, Direction.None);
	}

	public IEnumerator Event27() {
		yield return DestroyRock (7, Direction.None);
	}

	public IEnumerator Event28() {
		yield return DestroyRock (8, Direction.None);
	}

	public IEnumerator Event29() {
		yield return DestroyRock (9, Direction.None);
	}

	public IEnumerator Event30() {
		yield return DestroyRock (10, Direction.None);
	}

	public IEnumerator Event31() {
		yield return DestroyRock (11, Direction.None);
	}

	public IEnumerator Event32() {
		yield return DestroyRock (12, Direction.None);
	}

	public IEnumerator Event33() {
		yield return DestroyRock (13, Direction.None);
	}

	public IEnumerator Event34() {
		yield return DestroyRock (14, Direction.None);
	}

	public IEnumerator Event35() {
		yield return DestroyRock (15, Direction.None);
	}

	public IEnumerator Event36() {
		yield return DestroyRock (16, Direction.None);
	}

	public IEnumerator Event37() {
		yield return DestroyRock (17, Direction.None);
	}

	public IEnumerator Event38() {
		yield return DestroyRock (18, Direction.None);
	}

	/// <summary>
	/// For a roll r: 2 to 6 gives Recovercapsule, 7 to 11 Mp_simple_1, 12 to 16 Hp_simple_1 and 17
	/// to 41 Bomb, and every other value returns None. A roll of 30 therefore drops a Bomb.
	/// </summary>
	protected override ItemName GetRockItem () {
		int random = Cydetec.Random.GetIntAbs (100);
		ItemName item = ItemName.None;
		if (random < 1) {

		} else if (random < 2) {
			
		} else if (random < 7) {
            item = ItemName.Recovercapsule;
		} else if (random < 12) {
            item = ItemName.Mp_simple_1;
		} else if (random < 17) {
            item = ItemName.Hp_simple_1;
		} else if (random < 42) {
			item = ItemName.Bomb;
		} 
		return item;
	}

    public IEnumerator Event60() {
        yield return OpenTreasure(45, ItemName.Zennyrader1);
    }
}

public class s23_field0 : FieldScript {
	private FieldCharacter soldier;
	private FieldCharacter murasaki;
	private FieldCharacter treasure23_0;
    /// <summary>
    /// inv_event and inv_hint live on this script instance rather than in stage23. They stop
    /// Event40 from replaying the reveal or the hint.
    /// </summary>
    private bool inv_event;
    private bool inv_hint;

	public IEnumerator Event0() {
		Cydetec.SoundPlayer.PlayBGM ("Sounds/bgm/b_snow");

        Character(CharacterName.Gyousyounin, 60, Direction.Left, 60);

		// The intro narration plays only while stage23.init is unset, and the flag is set at its
		// end.
		if (!stage23.init) {
			goku.Dir = Direction.Up;
			yield return Effect.FadeOut (0, 0, 0, 1, 0);
			yield return Wait (1);
			yield return Dialogue ("narration0-0");
			yield return Wait (1);
			yield return Effect.Eyecatch (4.1f);
			yield return Effect.FadeIn ();
			yield return Wait (2);
			yield return Dialogue ("goku0-0", goku, Face.NormalL);
            stage23.init = true;
		}

        // Once the soldier is beaten, random encounters are on for this field; until then the
        // soldier stands at 34 instead. Likewise, murasaki appears at 37 until battle1 is set.
        if (stage23.battle0) {
            FieldEncount.Set("stage23_field01", 1);
        } else if (!stage23.battle0) {
            soldier = Character(CharacterName.Rr_soldier_usagi0, 34, Direction.Right);
        }
		
        if ( ! stage23.battle1) {
            murasaki = Character(CharacterName.Rr_murasaki, 37, Direction.Left);
        }

		// The pots are recreated on every entry. Whether a pot still gives anything is decided in
		// SearchBox from stage23.box.
		CreateBox ();
        SaveData.Write();
        }

	public IEnumerator Event1() {
        if (!stage23.battle0) {
            // goku's walk to 33 runs alongside the camera pan to 35 instead of before it.
            Parallel(goku.Move(33, 0.15f));
            yield return SetCameraPoint(35, 0.5f);
            yield return Dialogue("goku1-0", goku, Face.NormalR);
            yield return Dialogue("soldier1-0", soldier, Face.NormalL);
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_gun2");
            yield return Effect.Flash(1, 1, 1, 0.2f, 2);
            yield return Dialogue("goku1-1", goku, Face.ConfuseR);
            yield return Encount("stage23_field01_sboss_01", "j_battle");
            // WaitScreenFade holds the script until the screen returns from the battle, so the
            // soldier's flash and removal are seen on the field.
            yield return WaitScreenFade();
            yield return soldier.Flash(4);
            soldier.RemoveSelf();
            yield return Dialogue("goku1-2", goku, Face.AngryR);
            yield return SetCamera(goku, 0.3f);
            // Encounters start here, and battle0 is set and saved, so Event0 and Event5 turn them
            // back on in later visits.
            FieldEncount.Set("stage23_field01", 1);
            stage23.battle0 = true;
            SaveData.Write();
        }
    }

	public IEnumerator Event2() {
        if (!stage23.battle1) {
            Parallel(SetCameraPoint(38, 0.4f));
            yield return goku.Move(36, 0.15f);
            goku.Dir = Direction.Right;
            yield return Dialogue("murasaki2-0", murasaki, Face.NormalR);
            yield return Dialogue("goku2-0", goku, Face.NormalL);
            yield return Dialogue("murasaki2-1", murasaki, Face.NormalR);
            yield return Encount("stage23_field01_boss_01", "j_boss");
            yield return WaitScreenFade();
            #region Achievement
            // Needs exactly one active party member after the boss fight. The adventure[31] guard
            // keeps num_adventure from being counted twice, and the new count is what goes to
            // Unlock.
            if (Party.ActiveCount == 1 && !global.adventure[31])
            {
                global.adventure[31] = true;
                global.num_adventure++;
                Achievement.Unlock(global.num_adventure, "goku");
            }
            #endregion
            yield return Dialogue("murasaki2-2", murasaki, Face.NormalR);
            yield return murasaki.Flash(4);
            murasaki.RemoveSelf();
            yield return SetCamera(goku, 0.3f);
            stage23.battle1 = true;
            SaveData.Write();
        }
	}

	public IEnumerator Event3() {
        FieldEncount.Clear();
        yield return Next ("s23_doukutu", 3, Direction.Down);
	}

	/// <summary>
	/// Pairs with Event5. This one clears encounters and moves goku to index 4. Event5 moves him to
	/// 5 and restores encounters, but only once battle0 is set, as in Event0.
	/// </summary>
	public IEnumerator Event4() {
		yield return Effect.FadeOut ();
        FieldEncount.Clear();
		goku.SetTilePosition (4, Direction.Left);
		yield return Effect.FadeIn (0.5f, 0.5f);
        SaveData.Write();
    }

	public IEnumerator Event5() {
		yield return Effect.FadeOut ();
        if (stage23.battle0) {
            FieldEncount.Set("stage23_field01", 1);
        }
		goku.SetTilePosition (5, Direction.Left);
		yield return Effect.FadeIn (0.5f, 0.5f);
        SaveData.Write();
	}

	public IEnumerator Event6() {
		yield return Next ("s23_field1", 6, Direction.None);
	}

	/// <summary>
	/// Each of Event10 to Event16 passes its own number to Fall, which uses it as the arrival index
	/// in s23_doukutu.
	/// </summary>
	public IEnumerator Event10() {
		yield return Fall (10);
	}

	public IEnumerator Event11() {
		yield return Fall (11);
	}

	public IEnumerator Event12() {
		yield return Fall (12);
	}

	public IEnumerator Event13() {
		yield return Fall (13);
	}

	public IEnumerator Event14() {
		yield return Fall (14);
	}

	public IEnumerator Event15() {
		yield return Fall (15);
	}

	public IEnumerator Event16() {
		yield return Fall (16);
	}

	/// <summary>
	/// Each Dialogue with the trailing true is followed by a short Wait and an explicit
	/// CloseDialogue. fallen is set and encounters are cleared before Next, so the cave starts
	/// without field encounters.
	/// </summary>
	public IEnumerator Fall(int index) {
		Cydetec.SoundPlayer.PlaySE ("Sounds/se/s_evade");
		yield return Dialogue ("fallen0", true);
		yield return Wait (0.3f);
		CloseDialogue ();
		yield return Dialogue ("fallen1", goku, Face.ConfuseL, true);
		yield return Wait (0.3f);
		CloseDialogue ();
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_burst");
		yield return Effect.FadeOut (1, 1, 1, 1, 0.5f);
		yield return Effect.FadeOut ();
        stage23.fallen = true;
        FieldEncount.Clear();
        yield return Next ("s23_doukutu", index);
	}

	public IEnumerator Event40() {
		// Does nothing once treasure 17 is taken. Otherwise, a non-empty InventionBag entry "7"
		// runs the reveal once and creates chest 41 for Event41, and without that entry the hint
		// plays once. Event0 never creates this chest.
		if (global.ExistsTreasure (17)) {
            if (InventionBag.Get("7").Count != 0 && !inv_event)
            {
                yield return Dialogue("bashousen1-0", CharacterName.Bulma, Face.NormalL);
                yield return Dialogue("bashousen1-1");
                Cydetec.SoundPlayer.PlaySE ("Sounds/se/s_wind");
				yield return Effect.FadeOut (0.95f, 0.95f, 1, 1, 1);
				treasure23_0 = Character (CharacterName.Takarabako, 41, Direction.Down, 41);
				yield return Effect.FadeIn (1, 0.5f);
                inv_event = true;
                SaveData.Write();
            }
            else if (!inv_hint && !inv_event)
			{
				yield return Dialogue ("bashousen0-0", CharacterName.Bulma, Face.NormalL);
				yield return Dialogue ("bashousen0-1", CharacterName.Uron, Face.NormalR);
				yield return Dialogue ("bashousen0-2", CharacterName.Bulma, Face.NormalL);
                inv_hint = true;
			}
		}
	}

	public IEnumerator Event41() {
		yield return OpenTreasure (17, ItemName.Rocketlauncher);
        #region Achievement
        // The invention_event[10] guard stops a repeat from increasing num_invention_event again,
        // and the updated count goes to Unlock.
        if (!global.invention_event[10])
        {
            global.invention_event[10] = true;
            global.num_invention_event++;
            Achievement.Unlock(global.num_invention_event, "invention_event");
        }
        #endregion
    }

	public IEnumerator Event44() {
		yield return SearchBox ();
	}

	public IEnumerator Event45() {
		yield return SearchBox ();
	}

	public IEnumerator Event46() {
		yield return SearchBox ();
	}

	public IEnumerator SearchBox () {
		yield return goku.MoveTarget (Target, 0.2f);
		// Manhattan distance to the pot. For example, goku at (3,5) and a pot at (4,6) gives 1 + 1
		// = 2, so stopping diagonally ends the search with no roll and no save.
		if (Mathf.Abs (goku.TileX - Target.TileX) + Mathf.Abs (goku.TileY - Target.TileY) > 1) {
			yield break;
		}

		// Rolls 2 and 3 give Hp_simple_1, 4 to 8 Hp_simple_0, 9 to 13 Bomb, 14 to 18
		// Kamehamecapsule_0, and 19 and 20 Hp_all_1; every other value leaves None. The roll is
		// taken even when the pot was already searched.
		int random = Cydetec.Random.GetIntAbs (100);
		ItemName name = ItemName.None;
		if (random < 1) {

		} else if (random < 2) {

		} else if (random < 4) {
			name = ItemName.Hp_simple_1;
		} else if (random < 9) {
			name = ItemName.Hp_simple_0;
		} else if (random < 14) {
			name = ItemName.Bomb;
		} else if (random < 19) {
			name = ItemName.Kamehamecapsule_0;
		} else if (random < 21) {
			name = ItemName.Hp_all_1;
		}

        // stage23.box is indexed by the pot's event index (44 to 46), so the array needs at least
        // 47 entries.
        if (stage23.box[Target.EventIndex])
        {
            yield break;
        }

        // Both outcomes mark the pot as searched, so each pot gives at most one result.
        if (name != ItemName.None)
        {
            stage23.box[Target.EventIndex] = true;
            ItemBag.Add(name);
            // The jingle plays through PlayBGM with false. After the message, LastBGM is passed
            // back to PlayBGM to resume the area music, and %ITEM in "itemget" is replaced by the
            // item's display name.
            Cydetec.SoundPlayer.PlayBGM("Sounds/jgl/j_levelup", false);
            yield return SystemDialogue("itemget", true, new string[] { "%ITEM", ItemData.Get(name).DisplayName });
            yield return Wait(0.8f);
            CloseDialogue();
            Cydetec.SoundPlayer.PlayBGM(Cydetec.SoundPlayer.LastBGM);
        }
        else
        {
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_cancel");
            yield return Dialogue("nothingbox", true);
            yield return Wait(0.5f);
            CloseDialogue();
            stage23.box[Target.EventIndex] = true;
        }

        SaveData.Write();
    }
		
	private void CreateBox() {
		// Indices 44, 45 and 46 are also the event indices, linking each pot to Event44, Event45
		// or Event46.
		for (int i = 44; i < 47; i++) {
			Character (CharacterName.Tubo, i, Direction.Down, i);
		}
	}

	public IEnumerator Event60() {
		int random = Cydetec.Random.GetIntAbs (100);
		// A roll below 50 picks the first of two lines, and then the shop opens with nine items.
		if (random < 50) {
			yield return Dialogue ("hostage0", CharacterName.Gyousyounin);
		} else {
			yield return Dialogue ("hostage1", CharacterName.Gyousyounin);
		}
		yield return Shop (ItemName.Hp_simple_1, ItemName.Hp_all_2, ItemName.Mp_simple_1, ItemName.Recovercapsule, ItemName.Flashcapsule, ItemName.Sleepcapsule, ItemName.Groggycapsule, ItemName.Bigbomb, ItemName.Kamehamecapsule_2);
	}
}
