/*
 * Runs the last stage 16 map. It has the way back to s16_field2, the octopus boss scene, the
 * Rr_blue scene with a Dragonball3, two chests and search markers. Event0 builds the markers and
 * both chests, shows each chest open once its treasure id (11 or 12) is gone, and turns random
 * encounters on. Event20 does two jobs: before stage16.blue is set it plays the scene and boss
 * battle, and after that it opens treasure 11. SearchBox is the s16_field1 routine keyed by
 * stage16.box3, and the stage16.blue flag set here is what lets s16_field2's Event11 run.
 */
using UnityEngine;
using System.Collections;
using Cydetec;

public class s16_field3 : FieldScript
{
	/// <summary>
	/// Event20 forces this chest open at the start of its scene.
	/// </summary>
	public FieldCharacter treasure16_0;
	FieldCharacter treasure16_1;
	
	/// <summary>
	/// SearchBox sets this on a roll from 22 to 31 and clears it after the surprise battle.
	/// </summary>
	bool surprise;
	public s16_field3()
	{
	}
	
	public IEnumerator Event0()
	{
		CreateBox();
		// The chest at 20 uses treasure id 11, and Event20 serves both the scene and this chest.
		treasure16_0 = Character(CharacterName.Takarabako, 20, Direction.Down, 20);
		if(!global.ExistsTreasure(11))
			treasure16_0.SetSpecialAnimation("open",1);
		
		// The second chest sits at 40; Event40 handles it with treasure id 12.
		treasure16_1 = Character(CharacterName.Takarabako, 40, Direction.Down, 40);
		if(!global.ExistsTreasure(12))
			treasure16_1.SetSpecialAnimation("open",1);
		
		// Encounters are on from entry here, while s16_field2 toggles them with its Event20 and
		// Event21.
		FieldEncount.Set("stage16_field01", 1);
		SaveData.Write(true);
		yield break;
	}
	
	public IEnumerator Event1()
	{
		yield return Next("s16_field2", 2, Direction.Left);
	}
	
	public IEnumerator Event10()
	{
		// The octopus scene runs once, guarded by stage16.octopus, which is set at the end.
		if ( !stage16.octopus )
		{
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);	
			goku.SetTilePosition(10, Direction.Right);
			FieldCharacter bulma = Character(CharacterName.Bulma, 11, Direction.Right, -1);
			FieldCharacter kuririn = Character(CharacterName.Kuririn, 12, Direction.Right, -1); 
			FieldCharacter octopus = Character(CharacterName.Octopus, 13, Direction.Left, -1); 
			yield return SetCameraPoint(14, 0);
			yield return Effect.FadeIn(0.5f, 0.5f);
			yield return Dialogue("event0-0", octopus, Face.None, false, false);
			yield return Dialogue("event0-1", goku, Face.NormalL, false, false);
			yield return Dialogue("event0-2", octopus, Face.None, false, false);
			yield return Dialogue("event0-3", goku, Face.NormalL, false, false);
			yield return Dialogue("event0-4", octopus, Face.None, false, false);
			yield return Encount("stage16_field01_boss_02", "j_boss", true);
			yield return octopus.Flash(4);
			yield return Effect.FadeOut(0f, 0f, 0f, 1.0f, 0.5f);	
			octopus.RemoveSelf();
			bulma.RemoveSelf();
			kuririn.RemoveSelf(); 
			yield return SetCamera(goku, 0);
			yield return Effect.FadeIn(0.5f, 0.5f);
			// Same one-member achievement rule as the robot fight, using slot 18.
			if(Party.ActiveCount == 1 && !global.adventure[18])
			{
				global.adventure[18] = true;
				global.num_adventure ++;
				Achievement.Unlock(global.num_adventure,"goku");
			}
			stage16.octopus = true;
			SaveData.Write(true);
		}
	}
	
	public IEnumerator Event20()
	{
		// The first trigger plays the scene; every later trigger goes to the else branch.
		if( !stage16.blue )
		{
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);	
			// The chest is shown open as the scene starts, but treasure 11 is passed to
			// OpenTreasure only in the else branch.
			treasure16_0.SetSpecialAnimation("open",1);
			goku.SetTilePosition(21, Direction.Right);
			FieldCharacter bulma = Character(CharacterName.Bulma, 22, Direction.Right, -1); 
			FieldCharacter kuririn = Character(CharacterName.Kuririn, 23, Direction.Right, -1); 
			FieldCharacter ball = Character(CharacterName.Dragonball3, 25, Direction.Right, -1); 
			yield return SetCameraPoint(25, 0f);
			yield return Effect.FadeIn(0.5f, 0.5f);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
			yield return Dialogue("event1-0", kuririn, Face.NormalL, false, false);
			yield return Dialogue("event1-1", bulma, Face.NormalL, false, false);
			// Rr_blue appears only after the two opening lines, and the camera then moves to point
			// 26.
			FieldCharacter blue = Character(CharacterName.Rr_blue, 24, Direction.Right, -1); 
			yield return SetCameraPoint(26, 0.5f);
			yield return Dialogue("event1-2", blue, Face.NormalL, false, false);
			yield return Wait(0.5f);
			// goku, Bulma and Kuririn all turn to face Left before the exchange.
			goku.Dir = Direction.Left;
			bulma.Dir = Direction.Left;
			kuririn.Dir = Direction.Left;
			yield return Wait(0.5f);	
			yield return Dialogue("event1-3", bulma, Face.NormalR, false, false);
			yield return Dialogue("event1-4", blue, Face.NormalL, false, false);
			yield return Dialogue("event1-5", bulma, Face.NormalR, false, false);
			yield return Dialogue("event1-6", blue, Face.NormalL, false, false);
			yield return Encount("stage16_field01_boss_03", "j_boss", true) ;
			blue.Flash(4);
			blue.RemoveSelf();
			// Slot 19 unlocks under the same one-member rule.
			if(Party.ActiveCount == 1 && !global.adventure[19])
			{
				global.adventure[19] = true;
				global.num_adventure ++;
				Achievement.Unlock(global.num_adventure,"goku");
			}
			// Four blasts here, 1.25 s apart, each with a shake started in parallel.
			for(int i = 0;i<4;i++)
			{
				Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
				Parallel( Effect.Vibrate(0.1f, 1f) );
				yield return Wait(1.25f);
			}
			yield return Dialogue("event1-10", kuririn, Face.NormalL, false, false);
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			yield return SetCamera(goku, 0f);
			ball.RemoveSelf();
			kuririn.RemoveSelf();
			bulma.RemoveSelf();
			yield return Effect.FadeIn(0.5f, 0.5f);
			// Set last, and s16_field2's Event11 checks it.
			stage16.blue = true;
			SaveData.Write(true);
		}
		else
		{
			// Reached on any trigger after the scene has played.
			yield return OpenTreasure(11, ItemName.Summon_oodako);
		}
	}
	
	public IEnumerator Event40()
	{
		yield return OpenTreasure(12, ItemName.Summon_blue);
	}
	
	public IEnumerator Event41()
	{
		yield return SearchBox();
	}
	
	public IEnumerator Event42()
	{
		yield return SearchBox();
	}
	
	public IEnumerator Event43()
	{
		yield return SearchBox();
	}
	
	public IEnumerator Event44()
	{
		yield return SearchBox();
	}
	
	public IEnumerator Event45()
	{
		yield return SearchBox();
	}
	
	public IEnumerator Event46()
	{
		yield return SearchBox();
	}
	
	public IEnumerator Event47()
	{
		yield return SearchBox();
	}
	
	public IEnumerator Event48()
	{
		yield return SearchBox();
	}
	
	public IEnumerator Event49()
	{
		yield return SearchBox();
	}
	
	public IEnumerator Event50()
	{
		yield return SearchBox();
	}
	
	public IEnumerator Event51()
	{
		yield return SearchBox();
	}
	
	public IEnumerator Event52()
	{
		yield return SearchBox();
	}
	
	public IEnumerator Event53()
	{
		yield return SearchBox();
	}
	
	public IEnumerator Event54()
	{
		yield return SearchBox();
	}
	
	public IEnumerator Event55()
	{
		yield return SearchBox();
	}
	
	public IEnumerator Event56()
	{
		yield return SearchBox();
	}
	
	/// <summary>
	/// Keyed by stage16.box3; the bands and the order of checks match s16_field1's SearchBox.
	/// </summary>
	public IEnumerator SearchBox()
	{
		yield return goku.MoveTarget(Target, 0.2f, 3) ;
		if ( Mathf.Abs(goku.TileX - Target.TileX) + Mathf.Abs(goku.TileY - Target.TileY) > 1 )
		{
			yield break;
		}
		
		int random = Cydetec.Random.GetIntAbs(100);
		ItemName name = ItemName.None;
		if ( random < 1 )
		{
			
		}
		else if ( random < 2 )
		{
		
		}
		else if ( random < 7 )
		{
			name = ItemName.Flashcapsule;
		}
		else if ( random < 12 )
		{
			name = ItemName.Sleepcapsule;
		}
		else if ( random < 17 )
		{
			name = ItemName.Groggycapsule;
		}
		else if ( random < 22 )
		{
			name = ItemName.Grenade;
		}
		else if ( random < 32 )
		{
			surprise = true;
		}
		// As in the other maps, the roll above is made before this check.
		if ( stage16.box3[Target.EventIndex] )
		{
			yield break;
		}
		if ( name != ItemName.None )
		{
			ItemBag.Add(name);
			Cydetec.SoundPlayer.PlayBGM("Sounds/jgl/j_levelup", false);
			yield return SystemDialogue("itemget", true, "%ITEM", ItemData.Get(name).DisplayName);
			yield return Wait(0.8f);
			CloseDialogue();
			Cydetec.SoundPlayer.PlayBGM(Cydetec.SoundPlayer.LastBGM);
			stage16.box3[Target.EventIndex] = true;
		}
		else if ( surprise )
		{
			yield return Dialogue("surprisebox", true, false);
			yield return Wait(0.5f);
			CloseDialogue();
			yield return Encount("stage16_field01", "j_battle", true);
			stage16.box3[Target.EventIndex] = true;
			surprise = false;
		}
		else
		{
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_cancel");
			yield return Dialogue("nothingbox", true, false);
			yield return Wait(0.5f);
			CloseDialogue();
			stage16.box3[Target.EventIndex] = true;
		}
		SaveData.Write(true);
	}
	
	void CreateBox()
	{
		// Creates ten markers: 41, 43 to 46, 49, 52 to 54 and 56. 40 holds the second chest.
		for(int i=41;i<57;i++)
		{
			if ( i != 42 && i != 47 && i != 48 && i != 50 && i != 51 && i != 55 )
			{
				Character(CharacterName.Invisible, i, Direction.Left, i);
			}
		}
	}
}
