/*
 * One coroutine plays the stage's closing scene. It spawns six characters at fixed tiles, then
 * alternates dialogue, fades, camera moves, flashes and sound effects, and finally removes those
 * characters and clears the stage. Characters are only repositioned while the screen is faded out,
 * and each fade-out is followed by a fade-in before more dialogue. The exception is the last
 * fade-out, which leaves the screen dark for the epilogue line. goku is never spawned here, only
 * moved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class s6_kamehouse : FieldScript {
	
	
	public IEnumerator Event0(){

		// Each character is placed by a single tile number, the same form the later
		// SetTilePosition calls use.
		FieldCharacter bulma = Character (CharacterName.Bulma, 7, Direction.Left);
		FieldCharacter gyu = Character (CharacterName.Gyuumaou, 9, Direction.Right);
		FieldCharacter chichi = Character (CharacterName.Chichi, 2, Direction.Right);
		FieldCharacter sennin = Character (CharacterName.Kamesennin, 3, Direction.Left);
		FieldCharacter kame = Character (CharacterName.Umigame, 4, Direction.Left);
		FieldCharacter ball = Character (CharacterName.Dragonball7, 20, Direction.Down);
		
		// The camera starts at point 5 with 0 as the second argument. The two pans later, which
		// happen while the scene is visible, pass 1.2 instead.
		yield return SetCameraPoint(5,0);
		
		Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_town");
		yield return Wait(1.0f);
		yield return Dialogue ("house0-0", goku, Face.NormalL);
		yield return Dialogue ("house0-1",sennin, Face.NormalR);
		yield return Dialogue ("house0-2", goku, Face.NormalL);
		yield return Dialogue ("house0-3",chichi, Face.NormalL);
		yield return Dialogue ("house0-4",sennin, Face.NormalR);
		yield return Dialogue ("house0-5", goku, Face.NormalL);
		yield return Dialogue ("house0-6",sennin, Face.NormalR);
		yield return Dialogue ("house0-7",chichi, Face.NormalL);
		yield return Dialogue ("house0-8",sennin, Face.NormalR);
		
		// Nothing moves during this fade-out, wait and fade-in, so it acts only as a break between
		// the two conversations.
		yield return Effect.FadeOut(0.0f, 0.0f, 0.0f, 1, 0.5f);	
		yield return Wait(1.0f);
		yield return Effect.FadeIn(1.0f, 0.5f);
		
		yield return Dialogue ("house0-9",sennin, Face.NormalR);
		yield return Dialogue ("house0-10",kame, Face.NormalR);
		yield return Dialogue ("house0-11",sennin, Face.NormalR);
		yield return Dialogue ("house0-12",chichi, Face.NormalL);
		yield return Dialogue ("house0-13",sennin, Face.NormalR);
		yield return Dialogue ("house0-14",kame, Face.NormalR);
		yield return Dialogue ("house0-15",sennin, Face.NormalR);
		
		yield return Effect.FadeOut(0.0f, 0.0f, 0.0f, 1, 0.5f);	
		
		// The characters are rearranged while the screen is dark, and the camera shifts to point
		// 12 before fading back in.
		goku.SetTilePosition(6, Direction.Left);
		sennin.SetTilePosition(8, Direction.Left);
		chichi.SetTilePosition(10, Direction.Right);
		
		yield return SetCameraPoint(12,0);
		
		yield return Wait(1.0f);
		yield return Effect.FadeIn(1.0f, 0.5f);
		
		yield return Dialogue ("fripan0-0", gyu, Face.NormalL);
		yield return Dialogue ("fripan0-1", goku, Face.NormalR);
		yield return Dialogue ("fripan0-2", gyu, Face.NormalL);
		yield return Dialogue ("fripan0-3",sennin,Face.NormalR);
		yield return Dialogue ("fripan0-4", gyu, Face.NormalL);
		yield return Dialogue ("fripan0-5", chichi, Face.NormalL);
		
		yield return Effect.FadeOut(0.0f, 0.0f, 0.0f, 1, 0.5f);	
		
		yield return SetCameraPoint(13,0);
		
		// Only sennin moves for this beat, matching the camera's move to point 13.
		sennin.SetTilePosition(13, Direction.Left);
		
		yield return Effect.FadeIn(0.5f, 0.5f);
		
		yield return Dialogue ("fripan0-6", gyu, Face.NormalL);
		
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_kame1");
		yield return Dialogue ("fripan0-7", sennin, Face.NormalR);
		// The flash runs in parallel, so the next dialogue line appears while it plays.
		Parallel(Effect.Flash(1.0f,1.0f,1.0f,0.4f,1));
		yield return Dialogue ("fripan0-75",sennin,Face.NormalR);
		Parallel(Effect.Cutin("event01", 4.0f, 300.0f));

		yield return Cydetec.SoundPlayer.PlaySE("Sounds/se/s_kame2");
		
		// The fixed three-second hold gives the parallel cut-in and the sound time to play before
		// the screen fades.
		yield return Wait(3.0f);
		
		
		yield return Effect.FadeOut(0.0f, 0.0f, 0.0f, 1, 0.5f);
		yield return SetCameraPoint(21,0);
		
		// The final layout places the five characters on tiles 14 through 18, close to camera
		// point 21.
		goku.SetTilePosition(15, Direction.Left);
		bulma.SetTilePosition(18, Direction.Left);
		gyu.SetTilePosition(16, Direction.Right);
		chichi.SetTilePosition(17, Direction.Right);
		sennin.SetTilePosition(14, Direction.Left);
		
		yield return Wait(0.5f);
		
		yield return Effect.FadeIn(0.5f, 0.5f);
		
		yield return Dialogue ("fripan0-8",sennin,Face.NormalR);
		yield return Dialogue ("fripan0-9", goku, Face.ConfuseR);
		yield return Dialogue ("fripan0-10", goku, Face.NormalR);
		yield return Dialogue ("fripan0-11",sennin,Face.NormalR);
		yield return Dialogue ("fripan0-12", goku, Face.NormalR);
		yield return Dialogue ("fripan0-13", gyu, Face.NormalL);
		yield return Dialogue ("fripan0-14", goku, Face.NormalR);
		
		Parallel(Effect.Flash(1.0f,1.0f,1.0f,0.2f,4));
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
		yield return Wait(1.0f);
		
		yield return Dialogue ("fripan0-15",sennin,Face.NormalR);
		yield return Dialogue ("fripan0-16", goku, Face.NormalR);
		yield return Dialogue ("fripan0-17", gyu, Face.NormalL);
		yield return Dialogue ("fripan0-18",sennin,Face.NormalR);
		yield return Dialogue ("fripan0-19", goku, Face.NormalR);
		
		yield return Wait(0.5f);
		
		// The camera pans to point 19 for Bulma's lines, then back to 21 for the closing exchange.
		yield return SetCameraPoint(19,1.2f);
		
		yield return Wait(0.5f);
		Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
		yield return Dialogue ("fripan0-20", bulma, Face.NormalR);
		yield return Dialogue ("fripan0-21", goku, Face.NormalR);
		
		yield return Wait(0.5f);
		
		yield return SetCameraPoint(21,1.2f);
		
		yield return Wait(0.5f);
		
		yield return Dialogue ("fripan0-22", gyu, Face.NormalL);
		yield return Dialogue ("fripan0-23", chichi, Face.NormalL);
		
		yield return Effect.FadeOut(0.0f, 0.0f, 0.0f, 1, 0.5f);	
		
		yield return Dialogue ("epilogue0-0");
		
		
		// All six spawned characters are removed before ClearStage. goku stays, because this
		// script only moved him.
		bulma.RemoveSelf();
		sennin.RemoveSelf();
		kame.RemoveSelf();
		gyu.RemoveSelf();
		chichi.RemoveSelf();
		ball.RemoveSelf();
		
		
		
		yield return ClearStage();	
	}
}
