/*
 * Runs the middle stage 16 map. It has the exits to s16_field1 and s16_field3, the robot boss
 * scene, the departure scene that leads to s16_kamehouse, an encounter toggle, one chest and six
 * search markers. Event0 builds the markers and the chest, and shows the chest open when
 * global.ExistsTreasure(21) is false. Event10 runs once under stage16.robot. Event11 runs only
 * once stage16.blue is true, and that flag is set in s16_field3. SearchBox works as in s16_field1
 * but records results in stage16.box2.
 */
using UnityEngine;
using System.Collections;
using Cydetec;
using static Cydetec.Easing;

public class s16_field2 : FieldScript
{
	bool surprise;
	
	/// <summary>
	/// Chest sprite created in Event0; Event13 opens treasure 21 on it.
	/// </summary>
	FieldCharacter treasure12_2;
	
	public s16_field2()
	{
	}
	
	public IEnumerator Event0()
	{
		CreateBox();
		// Placed at 13 and passed 13, matching the Event13 handler.
		treasure12_2 = Character(CharacterName.Takarabako, 13, Direction.Down, 13);
		// A treasure that no longer exists is shown already open.
		if(!global.ExistsTreasure(21))
			treasure12_2.SetSpecialAnimation("open",1);
		
		// Event0 saves on every entry to the map.
		SaveData.Write(true);
		yield break;
	}
	
	public IEnumerator Event1()
	{
		yield return Next("s16_field1", 7, Direction.Left);
	}
	
	public IEnumerator Event2()
	{
		yield return Next("s16_field3", 1, Direction.Right );
	}
	
	public IEnumerator Event10()
	{
		// The boss scene plays once; stage16.robot is set and saved at the end, after the battle.
		if( !stage16.robot )
		{
			yield return Effect.FadeOut(0f,0f,0f,1f,0.5f);
			goku.SetTilePosition(10, Direction.Left);
			FieldCharacter bulma = Character(CharacterName.Bulma, 11, Direction.Left, -1); 
			FieldCharacter kuririn = Character(CharacterName.Kuririn, 12, Direction.Left, -1); 
			FieldCharacter robot = Character(CharacterName.Pirate_robo, 13, Direction.Right, -1); 
			yield return SetCameraPoint(14, 0);
			yield return Effect.FadeIn(0.5f,0.5f);

			yield return Dialogue("event10-0", goku, Face.AngryR, false, false);
			yield return Dialogue("event10-1", kuririn, Face.NormalR, false, false);
			yield return Dialogue("event10-2", goku, Face.AngryR, false, false);
			yield return Dialogue("event10-3", bulma, Face.ConfuseR, false, false);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_wind");
			// The robot slides to three tiles left of goku on his row, with OutExpo easing.
			// Example: goku at x=10 sends it to x=7.
			yield return robot.PositionMove(goku.TileX-3, goku.TileY, 0.6f, OutExpo);
			yield return Wait(0.5f);
			yield return Dialogue("event10-4", robot, Face.NormalL, false, false);
			yield return Dialogue("event10-5", kuririn, Face.ConfuseR, false, false);
			yield return Dialogue("event10-6", bulma, Face.ConfuseR, false, false);
			yield return Dialogue("event10-7", kuririn, Face.ConfuseR, false, false);
			// Encount is awaited, so the lines after it play only once the battle returns.
			yield return Encount("stage16_field01_boss_01", "j_boss", true) ;
			yield return robot.Flash(4);
			yield return Dialogue("event10-8", goku, Face.NormalR, false, false);
			// Three blast sounds, 1.25 s apart, each with a screen shake started in parallel.
			for(int i = 0;i<3;i++)
			{
				Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
				Parallel( Effect.Vibrate(0.1f, 1f) );
				yield return Wait(1.25f);
			}
			yield return Dialogue("event10-9", kuririn, Face.ConfuseR, false, false);
			yield return Dialogue("event10-10", bulma, Face.ConfuseR, false, false);
			yield return Effect.FadeOut(0f, 0f, 0f, 1.0f, 0.5f);	
			robot.RemoveSelf();
			bulma.RemoveSelf();
			kuririn.RemoveSelf();
			yield return SetCamera(goku, 0);
			yield return Effect.FadeIn(0.5f, 0.5f);
			
			// Adventure 17 unlocks only with exactly one active party member and only if it is not
			// set yet. num_adventure is raised first, so Achievement.Unlock gets the new count.
			// Example: 4 becomes 5, and 5 is passed.
			if(Party.ActiveCount == 1 && !global.adventure[17])
			{
				global.adventure[17] = true;
				global.num_adventure ++;
				Achievement.Unlock(global.num_adventure,"goku");
			}
			stage16.robot = true;
			SaveData.Write(true);
		}
	}
	
	public IEnumerator Event11()
	{
		// Runs only after s16_field3's Event20 has set stage16.blue. This scene has no flag of its
		// own, so it plays on every trigger.
		if( stage16.blue )
		{
			yield return Effect.FadeOut(0f,0f,0f,1f,0.5f);
			goku.SetTilePosition(20, Direction.Left);
			FieldCharacter bulma = Character(CharacterName.Bulma, 21, Direction.Right, -1); 
			FieldCharacter kuririn = Character(CharacterName.Kuririn, 22, Direction.Left, -1); 
			FieldCharacter sub = Character(CharacterName.Submarine, 23, Direction.Left, -1); 
			yield return SetCameraPoint(24,0f);
			yield return Effect.FadeIn(0.5f,0.5f);
			yield return Dialogue("event20-0", bulma, Face.NormalL, false, false);
			yield return Wait(0.5f);
			// Leaves for s16_kamehouse without a SaveData.Write here.
			yield return Next("s16_kamehouse", 1, Direction.Right );
		}
	}
	
	public IEnumerator Event20()
	{
		// Event20 turns random encounters on with the stage16_field01 set, and Event21 turns them
		// off.
		FieldEncount.Set("stage16_field01", 1);
		yield break;	
	}
	
	public IEnumerator Event21()
	{
		FieldEncount.Clear();
		yield break;	
	}

	public IEnumerator Event40()
	{
		yield return SearchBox();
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
	
	/// <summary>
	/// Same as s16_field1's SearchBox, with stage16.box2 as the record.
	/// </summary>
	public IEnumerator SearchBox()
	{
		yield return goku.MoveTarget(Target, 0.2f, 3) ;
		if ( Mathf.Abs(goku.TileX - Target.TileX) + Mathf.Abs(goku.TileY - Target.TileY) > 1 )
		{
			yield break;
		}
		
		// Same bands: 2–21 give one of four items in steps of five values, 22–31 a surprise
		// battle, and the rest nothing. Example: 20 gives Grenade.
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
		// Checked only after the roll above.
		if ( stage16.box2[Target.EventIndex] )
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
			stage16.box2[Target.EventIndex] = true;
		}
		else if ( surprise )
		{
			yield return Dialogue("surprisebox", true, false);
			yield return Wait(0.5f);
			CloseDialogue();
			yield return Encount("stage16_field01", "j_battle", true);
			stage16.box2[Target.EventIndex] = true;
			surprise = false;
		}
		else
		{
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_cancel");
			yield return Dialogue("nothingbox", true, false);
			yield return Wait(0.5f);
			CloseDialogue();
			stage16.box2[Target.EventIndex] = true;
		}
		SaveData.Write(true);
	}
	
	void CreateBox()
	{
		// Six markers, 40 to 45, one for each of the Event40 to Event45 handlers.
		for(int i=40;i<46;i++)
		{
			Character(CharacterName.Invisible, i, Direction.Left, i);
		}
	}
	
	public IEnumerator Event13()
	{
		// Treasure 21 is the same id that Event0 checks to pick the open sprite.
		yield return OpenTreasure(21, ItemName.Machinegun1);
	}
}
