/*
 * Scripts one field map: each time Event0 runs it places a character and a treasure chest, and it
 * plays an opening cutscene only while stage8.init is false. That cutscene sets stage8.init and
 * saves, so it does not replay on later visits. Event40 opens treasure 35, which is the same
 * treasure Event0 checks when it draws the chest. Event50 shows a line and then a shop, and Event1
 * plays a short scene before moving to field s8_field.
 */
using System.Collections;
using UnityEngine;
using Cydetec;

//
//  Assembly-CSharp.s8_field0
public class s8_field0 : FieldScript
{
	//
	// 独自宣言
	//
	FieldCharacter	treasure8_1;

	//以下は編集不要

	public	IEnumerator	Event0()
	{
		Character (CharacterName.Gyousyounin, 50, Direction.Right, 50);
		treasure8_1		= Character (CharacterName.Takarabako, 40, Direction.Down, 40);
		// When treasure 35 no longer exists, the chest is drawn with its "open" animation, so it
		// still looks opened after the map is reloaded.
		if (!@global.ExistsTreasure (35)) {
			treasure8_1.SetSpecialAnimation ("open", 1);
		}

		// Because the flag is set and saved at the end of this block, the opening scene plays only
		// once per save.
		if (!stage8.init) {
			// Fading out first means the cast below is placed while the screen is dark; the later
			// FadeIn reveals the finished setup.
			yield return Effect.FadeOut (0.0f, 0f, 0f, 1f, 0.0f);
			FieldCharacter	bulma	= Character (CharacterName.Bulma, 2, Direction.Left, -1);
			FieldCharacter	uron	= Character (CharacterName.Uron, 3, Direction.Right, -1);
			FieldCharacter	yamcha	= Character (CharacterName.Yamcha, 4, Direction.Left, -1);
			yamcha.SetSpecialAnimation ("tati_left", 0);
			FieldCharacter	puar	= Character (CharacterName.Puar, 5, Direction.Right, -1);
			FieldCharacter	mai	= Character (CharacterName.Mai, 6, Direction.Left, -1);
			// Mai is shifted off her tile point by adjusting X and Z after placement.
			mai.X -= 35.0f;
			mai.Z = 300f;

			yield return SetCameraPoint (7, 0.0f);
			SoundPlayer.PlayBGM ("Sounds/bgm/b_desert");
			yield return Wait (0.5f);

			yield return Dialogue ("prologue0-0");

			yield return Wait (0.5f);
			yield return Effect.FadeIn (0.5f, 0.5f);

			yield return Dialogue ("prologue0-1", CharacterName.Uron, Face.NormalL);
			yield return Dialogue ("prologue0-2", CharacterName.Bulma, Face.LaughR);
			yield return Dialogue ("prologue0-3", CharacterName.Uron, Face.NormalL);
			yield return Dialogue ("prologue0-4", CharacterName.Bulma, Face.NormalR);

			yield return Wait (0.7f);
			yield return SetCameraPoint (8, 1.5f);

			yield return Dialogue ("pirafu0-0", CharacterName.Mai, Face.NormalR);
			yield return Dialogue ("pirafu0-1", CharacterName.Pirafu, Face.NormalL);
			yield return Dialogue ("pirafu0-2", CharacterName.Mai, Face.NormalR);
			yield return Dialogue ("pirafu0-3", CharacterName.Pirafu, Face.NormalL);

			yield return Wait (2f);
			// Parallel starts the eyecatch without waiting for it, so the cast is removed and the
			// camera moved while it is still on screen.
			Parallel (Effect.Eyecatch (4.1f));
			yield return Wait (1f);

			bulma.RemoveSelf();
			uron.RemoveSelf();
			yamcha.RemoveSelf();
			puar.RemoveSelf();
			yield return SetCamera (goku, 0.0f);

			FieldEncount.Set ("stage08_field01", 1);

			// The flag is set before SaveData.Write so that the written save already holds it.
			stage8.init		= true;
			SaveData.Write (true);
		}
	}

	//  ピラフ
	public	IEnumerator	Event1()
	{

		Parallel (Effect.Cutin ("event07", 20f, 300f));
		yield return Dialogue ("pirafu1-0", CharacterName.Bulma, Face.ConfuseR);
		yield return Dialogue ("pirafu1-1", goku, Face.NormalL);
		yield return Dialogue ("pirafu1-2", CharacterName.Yamcha, Face.NormalR);
		yield return Dialogue ("pirafu1-3", CharacterName.Bulma, Face.ConfuseR);
		yield return Dialogue ("pirafu1-4", goku, Face.NormalL);
		yield return Next ("s8_field", 1, Direction.Down);

	}

	//  捕虜
	public	IEnumerator	Event50()
	{
		yield return Dialogue ("hostage0", CharacterName.Gyousyounin, Face.None);
		// Opens a shop offering these five items once the dialogue closes.
		yield return Shop (	ItemName.Hp_simple_0,
							ItemName.Hp_all_1,
							ItemName.Mp_simple_0,
							ItemName.Grenade,
							ItemName.Kamehamecapsule_0);
	}

	//
	// -- 宝箱35
	public	IEnumerator	Event40()
	{
		// This is the same treasure id that Event0 checks to show the chest as open.
		yield return OpenTreasure (35, ItemName.Fatiguering);
	}

}
