/*
 * Runs the stage's second field map: a treasure chest, two warp points, the way back to
 * s13_field0, and the closing cutscene that clears the stage. Event0 sets up the chest's look and
 * the random encounters on every entry, then saves.
 */
using System.Collections;
using Cydetec;

public class s13_field1 : FieldScript
{
	FieldCharacter treasure13_0;
	
	public IEnumerator Event0()
	{
		treasure13_0 = Character(CharacterName.Takarabako, 40, Direction.Down, 40);
		// When ExistsTreasure(8) is false, chest 8 has already been taken, so it is shown open;
		// Event40 uses the same check to do nothing.
		if(!global.ExistsTreasure(8)) {
			treasure13_0.SetSpecialAnimation("open", 1);
		}
		
		FieldEncount.Set("stage13_field01", 3);
		SaveData.Write();
		yield break;
	}

	public IEnumerator Event1()
	{
		// Goes back to s13_field0 at point 6.
		yield return Next( "s13_field0", 6, Direction.None );
	}
	
	public IEnumerator Event2()
	{
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		goku.SetTilePosition( 2, Direction.Left );
		yield return Effect.FadeIn( 0.5f );
		SaveData.Write();
	}
	
	public IEnumerator Event3()
	{
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		goku.SetTilePosition( 3, Direction.Left );
		yield return Effect.FadeIn( 0.5f );
		SaveData.Write();
	}
	
	public IEnumerator Event4()
	{
		yield return goku.Move( 5, 0.2f );
		goku.Dir = Direction.Up;
		yield return Wait(0.5f);
		yield return SetCameraPoint(6, 0.5f);
		yield return Dialogue("event0-0", CharacterName.Rr_white, Face.NormalL);
		yield return Dialogue("event0-1", goku, Face.NormalR);
		yield return Dialogue("event0-2", CharacterName.Rr_white, Face.NormalL);
		yield return Dialogue("event0-3", goku, Face.NormalR);
		yield return Wait(0.5f);
		Parallel(goku.Move(6, 0.2f));
		yield return Wait(0.5f);
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 1f);
		yield return Wait(0.5f);
		yield return Dialogue("epilogue");
		yield return ClearStage();
	}
	
	public IEnumerator Event40()
	{
		if(global.ExistsTreasure(8)) {
			// The chest stays shut until stage 15 is cleared; until then, touching it plays a
			// notice sound and a dialogue.
			if(StageData.Get(15).IsClear) {
				yield return OpenTreasure(8, ItemName.Summon_white);
			}
			else {
				SoundPlayer.PlaySE("Sounds/se/s_notice");
				yield return Dialogue("notopen");
			}
		}
	}
}
