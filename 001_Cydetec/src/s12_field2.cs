/*
 * Scene reached from s12_field1 once its ball is found, holding a boss encounter against silver.
 * Event0 places silver on entry and Event1 returns to s12_field1 entry 2. Event10 plays the
 * dialogue, runs the boss battle, removes silver, may unlock an achievement, then fades out and
 * clears the stage.
 */
using UnityEngine;
using Cydetec;
using System.Collections;
using System.Collections.Generic;
public class s12_field2 : FieldScript
{
	private FieldCharacter silver;
	public IEnumerator Event0()
	{
		this.silver = this.Character(CharacterName.Rr_silver, 4, Direction.Left, -1);
		SaveData.Write(true);
		yield break;
	}
	public IEnumerator Event1()
	{
		yield return this.Next("s12_field1", 2, Direction.None);
		yield break;
	}
	public IEnumerator Event10()
	{
		// The camera pan runs in parallel while goku walks, so both move together.
		base.Parallel(this.SetCameraPoint(3, 0.3f));
		yield return this.goku.Move(2, 0.2f);
		this.goku.Dir = Direction.Right;
		yield return this.Wait(0.5f);
		yield return this.Dialogue("silver0-0", this.silver, Face.NormalR, false, false, new string[0]);
		yield return this.Dialogue("silver0-1", this.goku, Face.AngryL, false, false, new string[0]);
		yield return this.Dialogue("silver0-2", this.silver, Face.NormalR, false, false, new string[0]);
		yield return this.Dialogue("silver0-3", this.goku, Face.AngryL, false, false, new string[0]);
		yield return this.Dialogue("silver0-4", this.silver, Face.NormalR, false, false, new string[0]);
		yield return this.Encount("stage12_field01_boss", "j_boss", true);
		yield return this.WaitScreenFade();
		yield return this.silver.Flash(4);
		this.silver.RemoveSelf();
		// Only a win with one active party member counts, and the adventure[13] flag stops
		// num_adventure from being raised twice.
		if (Party.ActiveCount == 1 && !@global.adventure[13])
		{
			@global.adventure[13] = true;
			@global.num_adventure++;
			// The increased count is passed on, so the unlocked entry depends on how many
			// adventures were already recorded.
			Achievement.Unlock(@global.num_adventure, new string[]
			{
				"goku"
			});
		}
		yield return this.Wait(0.5f);
		yield return this.Dialogue("silver0-5", this.goku, Face.NormalL, false, false, new string[0]);
		yield return this.Wait(0.5f);
		yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
		yield return this.Wait(0.5f);
		yield return this.Dialogue("silver0-6", false, false, new string[0]);
		yield return this.Wait(0.5f);
		yield return this.ClearStage();
		yield break;
	}
}
