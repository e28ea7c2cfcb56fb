/// <summary>
/// Scripts one field map as coroutine events run by the FieldScript base. Event0 places the
/// treasure chest and whichever of rocks 0–2 stage1 still records as existing, then saves. The
/// rocks get the numbers 34–36, matching the events that break rocks 0–2. Other events switch maps,
/// run a one-time battle with a first-time tutorial, and open the chest. GetRockItem picks the drop
/// for broken rocks.
/// </summary>
public class s1_field0 : FieldScript {
	private FieldCharacter treasure;

	public s1_field0() {
	}

	public System.Collections.IEnumerator Event0() {
		treasure = Character(CharacterName.Takarabako, 10, Direction.Down, 33);
		if (!global.ExistsTreasure(0)) {
			// A chest whose treasure 0 is already taken is shown in its open state.
			treasure.SetSpecialAnimation("open", 1);
		}
		if (stage1.ExistsRock(0)) {
			Character(CharacterName.Rock, 11, Direction.Down, 34);
		}
		if (stage1.ExistsRock(1)) {
			Character(CharacterName.Rock, 12, Direction.Down, 35);
		}
		if (stage1.ExistsRock(2)) {
			Character(CharacterName.Rock, 13, Direction.Down, 36);
		}
		SaveData.Write(true);
		yield break;
	}

	public System.Collections.IEnumerator Event1() {
		yield return Next("s1_house", 2, Direction.None);
	}

	public System.Collections.IEnumerator Event3() {
		yield return Next("s1_ptera", 1, Direction.None);
	}

	public System.Collections.IEnumerator Event4() {
		// The battle flag is set only after Encount finishes, so the battle stays one-time.
		if (!stage1.field0_battle) {
			yield return SystemDialogue("battle0", false, new string[0]);
			// Field music stops before the battle only when the tutorial will follow, because the
			// tutorial path restarts b_field afterwards.
			if (!global.tutorial0) {
				Cydetec.SoundPlayer.StopBGM();
			}
			yield return Encount("stage01_field01_sboss_01", "j_battle", true);
			stage1.field0_battle = true;
			if (!global.tutorial0) {
				yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0f);
				yield return WaitScreenFade();
				GrowScreen screen = GrowScreen.CreateTutorial(Party.Get(StatusName.Goku), "tutorial0");
				Field.ConnectLevel(screen);
				yield return WaitScreenOut();
				Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_field");
				yield return Effect.FadeIn(0f, 0f);
				yield return WaitScreenFade();
				global.tutorial0 = true;
			}
			SaveData.Write(true);
		}
	}

	public System.Collections.IEnumerator Event33() {
		yield return OpenTreasure(0, ItemName.Handgun);
	}

	public System.Collections.IEnumerator Event34() {
		yield return DestroyRock(0, Direction.None);
		// The lines play only if rock 0 is gone after DestroyRock.
		if (!stage1.ExistsRock(0)) {
			yield return Dialogue("Event11-0", goku, Face.NormalL, false, false, new string[0]);
			yield return Dialogue("Event11-1", CharacterName.Bulma, Face.NormalL, false, false, new string[0]);
		}
	}

	public System.Collections.IEnumerator Event35() {
		yield return DestroyRock(1, Direction.None);
	}

	public System.Collections.IEnumerator Event36() {
		yield return DestroyRock(2, Direction.None);
	}

	protected override ItemName GetRockItem() {
		int intAbs = Cydetec.Random.GetIntAbs(100);
		ItemName result = ItemName.None;
		// On a roll from 0–99: 0–1 gives None, 5 gives Recovercapsule, 30 gives Hp_simple_0, and
		// 60 gives None.
		if (intAbs >= 2) {
			if (intAbs < 12) {
				result = ItemName.Recovercapsule;
			} else if (intAbs < 27) {
				result = ItemName.Mp_simple_0;
			} else if (intAbs < 52) {
				result = ItemName.Hp_simple_0;
			}
		}
		return result;
	}
}
