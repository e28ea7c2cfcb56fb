/*
 * Runs one stage 16 dungeon map through EventN coroutines on FieldScript. Event0 places invisible
 * search markers, plays the opening scene once, and saves. Event1 plays a second scene once, and
 * Event2 leads to s16_field2. Event40 gives a Bomb once. The other box handlers all call
 * SearchBox, which rolls a result and records each marker in stage16.box1 so that it pays out
 * once. The stage16 flags decide which scenes still play, and each change to them is followed by
 * SaveData.Write.
 */
using UnityEngine;
using System.Collections;
using Cydetec;

public class s16_field1 : FieldScript
{
	/// <summary>
	/// SearchBox sets this on a roll from 22 to 31 and clears it only after the surprise battle; as
	/// a field it outlives a single call.
	/// </summary>
	bool surprise;

	public s16_field1()
	{
	}
	
	public IEnumerator Event0()
	{
		// Markers are created before the init check, so they exist on every entry and not only on
		// the first.
		CreateBox();
		// Marker for Event40's hidden Bomb; it passes 40 twice, while cutscene actors below pass
		// -1 as the last argument.
		Character(CharacterName.Invisible, 40, Direction.Down, 40);
	
		// The opening scene plays until stage16.init is set at its end; later entries go straight
		// to the save.
		if ( !stage16.init )
		{
			Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_dungeon");
			yield return Effect.FadeOut(0f,0f,0f,0.5f,0);
			yield return Effect.FadeOut(0f,0f,0f,1f,0);
			goku.SetTilePosition(1, Direction.Left);
			FieldCharacter bulma = Character(CharacterName.Bulma, 2, Direction.Right, -1); 
			FieldCharacter kuririn = Character(CharacterName.Kuririn, 3, Direction.Right, -1); 
			yield return SetCameraPoint(4, 0);
			yield return Wait(1.0f);
			yield return Dialogue("event0-0", false, false);
			yield return Effect.FadeIn(0.5f,0.5f);
			yield return Dialogue("event0-1", goku, Face.NormalR, false, false);
			yield return Dialogue("event0-2", bulma, Face.NormalL, false, false);
			yield return Dialogue("event0-3", kuririn, Face.NormalL, false, false);
			yield return Dialogue("event0-4", goku, Face.NormalR, false, false);
			yield return Dialogue("event0-5", bulma, Face.NormalL, false, false);
			yield return Dialogue("event0-6", kuririn, Face.NormalL, false, false);
			yield return Wait(2f);
			// Parallel starts the 4.1-second eyecatch without waiting for it, and only one second
			// passes before the companions are removed.
			Parallel( Effect.Eyecatch(4.1f) );
			yield return Wait(1f); 
			bulma.RemoveSelf();
			kuririn.RemoveSelf();
			// The flag is set before the camera returns to goku, and the save below writes it.
			stage16.init = true;
			yield return SetCamera(goku, 0);
		}
		// Runs on every Event0 call, whether or not the scene played.
		SaveData.Write(true);
	}
	
	public IEnumerator Event1()
	{
		// Guarded by stage16.light, which is set and saved at the end, so this scene plays once.
		if( !stage16.light )
		{
			yield return Effect.FadeOut(0f,0f,0f,1f,0.5f);
			goku.SetTilePosition(8, Direction.Left);
			FieldCharacter bulma = Character(CharacterName.Bulma, 9, Direction.Right, -1); 
			FieldCharacter kuririn = Character(CharacterName.Kuririn, 10, Direction.Right, -1); 
			yield return SetCameraPoint(11, 0);
			// FadeIn, a short FadeOut, then FadeIn again in quick succession, before goku's first
			// line.
			yield return Effect.FadeIn(0.1f, 0.5f);
			yield return Wait(0.2f);
			yield return Effect.FadeOut(0f, 0f, 0f, 0.5f, 0);
			yield return Wait(0.2f);
			yield return Effect.FadeIn(0.1f, 0.5f);
			yield return Dialogue("event1-0", goku, Face.NormalR, false, false);
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_select");
			yield return Effect.FadeIn(0.5f,0.5f);
			yield return Wait(0.5f);
			yield return Dialogue("event1-1", goku, Face.NormalR, false, false);
			yield return Dialogue("event1-2", bulma, Face.NormalL, false, false);
			yield return Dialogue("event1-3", kuririn, Face.NormalL, false, false);
			yield return Dialogue("event1-4", bulma, Face.NormalL, false, false);
			yield return Dialogue("event1-5", kuririn, Face.ConfuseL, false, false);
			// Rr_blue is spawned for the single line event1-6 and removed once the camera is back
			// on goku.
			FieldCharacter blue = Character(CharacterName.Rr_blue, 6, Direction.Left, -1); 
			yield return Wait(0.5f);
			yield return SetCameraPoint(5, 2);
			yield return Wait(0.5f );
			bulma.RemoveSelf();
			kuririn.RemoveSelf();
			yield return Dialogue("event1-6", blue, Face.NormalR, false, false);
			yield return SetCamera(goku, 2);
			blue.RemoveSelf();
			stage16.light = true;
			SaveData.Write(true);
		}
	}
	
	public IEnumerator Event2()
	{
		yield return Next("s16_field2", 1, Direction.Right );
	}
	
	public IEnumerator Event40()
	{
		// goku walks toward the marker first, and the search is dropped if he does not end next to
		// it. Example: goku at (5,3) and the marker at (6,4) gives 1+1=2, so nothing happens.
		yield return goku.MoveTarget(Target, 0.2f, 3) ;
		if ( Mathf.Abs(goku.TileX - Target.TileX) + Mathf.Abs(goku.TileY - Target.TileY) > 1 )
		{
			yield break;
		}
		// Only the first adjacent search pays out; the saved flag makes later searches do nothing.
		if ( !stage16.hiddenbox )
		{
			ItemBag.Add(ItemName.Bomb);
			// The jingle replaces the BGM, and LastBGM plays again once the dialogue closes.
			Cydetec.SoundPlayer.PlayBGM("Sounds/jgl/j_levelup", false);
			yield return SystemDialogue("itemget", true, "%ITEM", ItemData.Get(ItemName.Bomb).DisplayName);
			yield return Wait(0.8f);
			CloseDialogue();
			Cydetec.SoundPlayer.PlayBGM(Cydetec.SoundPlayer.LastBGM);
			stage16.hiddenbox = true;
			SaveData.Write(true);
		}
	}
	
	public IEnumerator Event43()
	{
		yield return SearchBox();
	}
	
	public IEnumerator Event44()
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

	/// <summary>
	/// Every box handler calls this. Target is the marker being searched, and its EventIndex is the
	/// key into stage16.box1.
	/// </summary>
	public IEnumerator SearchBox()
	{
		yield return goku.MoveTarget(Target, 0.2f, 3) ;
		if ( Mathf.Abs(goku.TileX - Target.TileX) + Mathf.Abs(goku.TileY - Target.TileY) > 1 )
		{
			yield break;
		}
		
		// Roll bands: 0 and 1 leave name None, 2–6 Flashcapsule, 7–11 Sleepcapsule, 12–16
		// Groggycapsule, 17–21 Grenade, 22–31 set surprise, and 32 and up give nothing. Example: a
		// roll of 14 selects Groggycapsule.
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
		// The roll happens before this check, so a marker that was already searched still rolls
		// and then exits here.
		if ( stage16.box1[Target.EventIndex] )
		{
			yield break;
		}
		// A single roll sets either an item or surprise, never both, so the item branch is tested
		// first.
		if ( name != ItemName.None )
		{
			ItemBag.Add(name);
			Cydetec.SoundPlayer.PlayBGM("Sounds/jgl/j_levelup", false);
			yield return SystemDialogue("itemget", true, "%ITEM", ItemData.Get(name).DisplayName);
			yield return Wait(0.8f);
			CloseDialogue();
			Cydetec.SoundPlayer.PlayBGM(Cydetec.SoundPlayer.LastBGM);
			stage16.box1[Target.EventIndex] = true;
		}
		else if ( surprise )
		{
			yield return Dialogue("surprisebox", true, false);
			yield return Wait(0.5f);
			CloseDialogue();
			// The marker counts as searched only after Encount returns.
			yield return Encount("stage16_field01", "j_battle", true);
			stage16.box1[Target.EventIndex] = true;
			surprise = false;
		}
		else
		{
			// The empty result also marks the marker, so each marker gives at most one outcome.
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_cancel");
			yield return Dialogue("nothingbox", true, false);
			yield return Wait(0.5f);
			CloseDialogue();
			stage16.box1[Target.EventIndex] = true;
		}
		SaveData.Write(true);
	}
	
	void CreateBox()
	{
		// Creates nine markers: 43, 44 and 46 to 52. It skips 41, 42 and 45, and Event0 creates 40
		// for the hidden Bomb.
		for(int i=41;i<53;i++)
		{
			if ( i != 41 && i != 42 &&  i != 45)
			{
				Character(CharacterName.Invisible, i, Direction.Left, i);
			}
		}
	}
}
