/*
 * Plays the stage 16 ending at Kame House in one run of Event0: a short exchange, a Dragonball3
 * appearing, then a fade, the epilogue text and ClearStage. Nothing here sets a flag or saves.
 */
using UnityEngine;
using System.Collections;
using Cydetec;

public class s16_kamehouse : FieldScript
{
	public s16_kamehouse()
	{
		
	}
	
	public IEnumerator Event0()
	{
		Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_town");
		goku.SetTilePosition(1, Direction.Right);
		FieldCharacter bulma = Character(CharacterName.Bulma, 2, Direction.Left, -1);
		FieldCharacter kuririn = Character(CharacterName.Kuririn, 3, Direction.Left, -1);
	
		Character(CharacterName.Submarine, 6, Direction.Left, -1);
		// The camera starts on the submarine at 6, then moves to 5 over 0.5 s.
		yield return SetCameraPoint(6, 0);
		yield return Wait(1f);
		yield return SetCameraPoint(5, 0.5f);
		yield return Wait(1f);
		yield return Dialogue("event0-0", goku, Face.NormalL, false, false);
		yield return Dialogue("event0-1", bulma, Face.NormalR, false, false);
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_select");
		FieldCharacter ball = Character(CharacterName.Dragonball3, 4, Direction.Right, -1);
	
		yield return Wait(0.5f);
		yield return Dialogue("event0-2", goku, Face.NormalL, false, false);
		yield return Wait(1f);
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		yield return Dialogue("epilogue", false, false);
		yield return ClearStage();
		yield break;
	}
}
