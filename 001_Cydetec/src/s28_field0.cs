/*
 * Runs the cutscenes and triggers for one field as coroutines. Event0 picks the opening scene or
 * PiccoloVsKame from the stage28.init0 flag. Event1 runs a boss encounter, clears the foes the
 * opening spawned, sets init0 and leaves for s28_field1. PiccoloVsKame runs inline through
 * MahubaOne, starts FallPiccolo and FlyJar in parallel beside ShieldEffect, and leaves for
 * s28_field2. Characters kept in fields pass between coroutines, so order matters: Event1 needs
 * FirstEvent's foes, and the helpers need piccolo, jar and invisibletarget to be created first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cydetec;

public class s28_field0 : FieldScript
{
	/// <summary>
	/// Set by FirstEvent and removed by Event1, which reads them with no null check, so FirstEvent
	/// must have run earlier in the same scene load.
	/// </summary>
	public FieldCharacter sanzoku;
	public FieldCharacter enemy0;
	public FieldCharacter enemy1;
	/// <summary>
	/// Assigned in PiccoloVsKame before MahubaOne and FallPiccolo read it; RemoveSelf at the end of
	/// that scene does not clear this field.
	/// </summary>
	public FieldCharacter piccolo;
	/// <summary>
	/// Spawned at invisibletarget's tile in PiccoloVsKame and moved later by FlyJar.
	/// </summary>
	public FieldCharacter jar;
	/// <summary>
	/// Never seen itself; its tile is the anchor where the smoke, the jar, the falling Piccolo and
	/// every ShieldEffect sprite are placed.
	/// </summary>
	public FieldCharacter invisibletarget;
	public FieldCharacter blackrock;
	
	public IEnumerator Event0() 
	{
		// init0 becomes true only at the end of Event1, so every entry before the boss is beaten
		// replays the opening.
		if(!stage28.init0)
		{
			yield return FirstEvent();
			// init0 is still false here, so this save alone does not skip the opening on the next
			// entry; Event1 sets the flag.
			SaveData.Write(true);
		}
		else
		{
			yield return PiccoloVsKame();
		}
	}

	public IEnumerator FirstEvent() 
	{
		SoundPlayer.PlayBGM("Sounds/bgm/b_dungeon");
		
		// The screen goes dark before the camera move and character placement, so the setup stays
		// unseen until the FadeIn below.
		yield return Effect.FadeOut(0f,0f,0f,1f,0.0f);
		yield return Wait(1);
		yield return Dialogue("narration0-0");
		yield return SetCameraPoint(8,0f);
		
		goku.Active = false;
		
		// kame, ten and chaozu are locals that exist only for this coroutine; Event1 refers to
		// Kamesennin and Tenshinhan by CharacterName instead.
		FieldCharacter kame    = Character(CharacterName.Kamesennin, 2, Direction.Left, -1);
		FieldCharacter ten     = Character(CharacterName.Tenshinhan, 3,  Direction.Left, -1);
		ten.SetSpecialAnimation("tati_left");
		FieldCharacter chaozu  = Character(CharacterName.Chaozu,4,  Direction.Left, -1);
		
		if(!@global.blackrock22)
		{
			blackrock = Character(CharacterName.Rock_black,40,Direction.Down,40);
		}
		
		// Unlike the locals above, these three are stored in fields because Event1 must remove
		// them after the encounter.
		sanzoku = Character(CharacterName.Mohikan,5, Direction.Right, 1);
		enemy0   = Character(CharacterName.Badboy_00, 6 , Direction.Right, 1);
		enemy1   = Character(CharacterName.Badboy_00, 7, Direction.Right, 1);
		
		yield return Wait(1);
		yield return Effect.Eyecatch(4.1f);
		yield return Effect.FadeIn(0f,0f);
		yield return Wait(2);
		
		yield return Dialogue("kame1-0",  kame, Face.NormalR);
		yield return Dialogue("sanzoku1-0", sanzoku,Face.NormalL);
		yield return Dialogue("ten1-0", ten, Face.NormalR);
		yield return Dialogue("sanzoku1-1", sanzoku,Face.NormalL);
		yield return Dialogue("kame1-1",  kame, Face.NormalR);
		yield return Dialogue("sanzoku1-2", sanzoku,Face.NormalL);
		yield return Dialogue("ten1-1", ten, Face.AngryR);
		yield return Dialogue("kame1-2",  kame, Face.NormalR);
		yield return Dialogue("sanzoku1-3", sanzoku,Face.NormalL);
		yield return Dialogue("kame1-3",  kame, Face.NormalR);
		yield return Dialogue("sanzoku1-4", sanzoku,Face.NormalL);
		yield return Dialogue("kame1-4",  kame, Face.NormalR);
		yield return Dialogue("ten1-2", ten, Face.NormalR);
		yield return Dialogue("sanzoku1-5", sanzoku,Face.NormalL);
		yield return Dialogue("kame1-5",  CharacterName.Kamesennin, Face.NormalR);
		yield return Dialogue("narration1-0");
	}

	public IEnumerator Event1() 
	{
		// After the encounter returns, the three foes are removed before the screen fade
		// completes, so they are gone when the field reappears.
		yield return Encount("stage28_field01_boss","j_boss",true);
		sanzoku.RemoveSelf();
		enemy0.RemoveSelf();
		enemy1.RemoveSelf();
		yield return WaitScreenFade();
		yield return Dialogue("kame1-6",CharacterName.Kamesennin,Face.NormalR);
		yield return Dialogue("ten1-3",CharacterName.Tenshinhan,Face.NormalR);
		yield return Dialogue("kame1-7",CharacterName.Kamesennin,Face.NormalR);
		yield return Dialogue("ten1-4",CharacterName.Tenshinhan,Face.NormalR);
		yield return Dialogue("kame1-8",CharacterName.Kamesennin,Face.NormalR);
		yield return Wait(0.5f);
		// Set just before the transition, so Event0 runs PiccoloVsKame instead of the opening on
		// any later entry.
		stage28.init0 = true;
		yield return Next("s28_field1",1,Direction.None);
	}
	public IEnumerator PiccoloVsKame() 
	{
		
		SoundPlayer.PlayBGM("Sounds/bgm/b_desert");
		yield return SetCameraPoint(20,0f);
		
		goku.Active = false;
		
		FieldCharacter kame    = Character(CharacterName.Kamesennin, 28, Direction.Left, -1);
		FieldCharacter ten     = Character(CharacterName.Tenshinhan, 21,  Direction.Right, -1);
		ten.SetSpecialAnimation("tati_right");
		FieldCharacter chaozu  = Character(CharacterName.Chaozu,22,  Direction.Right, -1);
		// The Dragon Ball is placed one tile to the right of Chaozu on the same row, so it follows
		// wherever Chaozu is spawned.
		FieldCharacter ball3  = Character(CharacterName.Dragonball3,chaozu.TileX + 1,chaozu.TileY,Direction.Down, -1);
		
		yield return Wait(1);
		
		SoundPlayer.PlaySE("Sounds/se/s_decide");
		yield return Dialogue("chaozu2-0", chaozu,Face.NormalL);
		yield return Dialogue("kame2-0", kame,Face.NormalR);
		yield return Dialogue("ten2-0", ten,Face.NormalL);
		yield return Wait(0.5f);
		SoundPlayer.PlaySE("Sounds/se/s_decide");
		yield return Wait(0.5f);
		yield return Dialogue("kame2-1", kame,Face.NormalR);
		yield return Dialogue("ten2-1", ten,Face.NormalL);
		yield return Dialogue("kame2-2", kame,Face.NormalR);
		yield return Dialogue("ten2-2", ten,Face.NormalL);
		yield return Dialogue("kame2-3", kame,Face.NormalR);
		
		yield return Wait(0.5f);
		// While the screen is dark, all four characters are hidden and the music changes; the same
		// objects are reactivated later instead of being created again.
		yield return Effect.FadeOut(0f,0f,0f,1f,0.5f);
		kame.Active = false;
		ten.Active = false;
		chaozu.Active = false;
		ball3.Active = false;
		SoundPlayer.PlayBGM("Sounds/bgm/b_lboss");
		yield return Effect.FadeIn(0.5f,0.5f);
		
		yield return Wait(0.5f);
		FieldCharacter ship   = Character(CharacterName.Piccolo_ship, 23, Direction.Right, -1);
		ship.ScaleX = 2;
		ship.ScaleY = 2;
		ship.Z = 200;
		
		// Slides the ship 7 tiles left of its spawn tile at point 23, keeping the same row.
		yield return ship.PositionMove(ship.TileX - 7,ship.TileY, 2 , Easing.Linear);
		yield return Wait(0.5f);
		
		// The trailing true goes with the CloseDialogue call below; the box stays up across the
		// flash and the waits until that call.
		yield return Dialogue("piccolo2-0", CharacterName.Piccolo_old,Face.NormalR,true);
		
		yield return Wait(1.5f);
		SoundPlayer.PlaySE("Sounds/se/s_evade");
		yield return Effect.FadeOut(0.5f,1,0.2f,0.5f, 0.3f);
		yield return Effect.FadeIn(0f,0.3f);
		yield return Wait(0.5f);
		
		CloseDialogue();
		
		yield return Effect.FadeOut(0f,0f,0f,1f,0.5f);
		// Kame and Tenshinhan are repositioned and turned while the screen is black, and only then
		// set active again.
		kame.SetTilePosition(30,Direction.Right);
		ten.SetTilePosition(31,Direction.Left);
		ten.SetSpecialAnimation("tati_left");
		
		kame.Active = true;
		ten.Active = true;
		yield return SetCameraPoint(34,0f);
		yield return Effect.FadeIn(0.5f,0.5f);
		yield return Dialogue("ten2-3",ten,Face.ConfuseR);
		yield return Dialogue("kame2-4",kame,Face.ConfuseL);
		yield return Dialogue("ten2-4",ten,Face.NormalR);
		yield return Dialogue("kame2-5",kame,Face.NormalL);
		SoundPlayer.PlaySE("Sounds/se/s_wind");
		yield return Effect.FadeOut(0.75f,0.4f,0.75f,0.7f,0.3f);
		yield return Effect.FadeIn(0.5f,1f);
		
		// For a 0.1 wait Tenshinhan is mirrored, tilted by -45 and plays the jump animation; then
		// scale and rotation are reset before the knocked-down pose.
		ten.ScaleX = -1f;
		ten.RotateZ = -45;
		ten.Shadow = false;
		ten.SetSpecialAnimation("jump_right");
		yield return Wait(0.1f);
		ten.ScaleX = 1f;
		ten.RotateZ = 0;
		ten.SetSpecialAnimation("taore_left");
		
		yield return Wait(0.5f);
		
		yield return Dialogue("ten2-5",ten,Face.ConfuseR);
		yield return Dialogue("kame2-6",kame,Face.NormalL);
		
		yield return Effect.FadeOut(0f,0f,0f,1f,0.5f);
		
		// The ship is destroyed and its reference cleared once the scene no longer needs it.
		ship.RemoveSelf();
		ship = null;
		
		kame.SetTilePosition(26,Direction.Right);
		yield return SetCameraPoint(25,0f);
		yield return Effect.FadeIn(0.5f,0.5f);
		yield return Dialogue("kame2-7",kame,Face.NormalL);
		
		// Stored in the field, not a local, because MahubaOne and FallPiccolo act on it.
		piccolo = Character(CharacterName.Piccolo_old,27, Direction.Left, -1);
		piccolo.Shadow = false;
		piccolo.Z = 201;
		yield return piccolo.PositionMove(24, 0.5f , Easing.Linear);
		
		SoundPlayer.PlaySE("Sounds/se/s_boxing");
		// Smoke appears on Piccolo's current tile after his move and is removed 0.3 later.
		FieldCharacter smoke   = Character(CharacterName.Kemuri, piccolo.TileX, piccolo.TileY,Direction.Down, -1);
		smoke.Z = 202;
		yield return Wait(0.3f);
		piccolo.Shadow = true;
		smoke.RemoveSelf();
		yield return Wait(1);
		yield return Dialogue("piccolo2-1", piccolo,Face.NormalR);
		yield return Dialogue("kame2-8",kame,Face.NormalL);
		SoundPlayer.PlaySE("Sounds/se/s_snpower");
		yield return Dialogue("kame2-81",kame,Face.NormalL);
		yield return Dialogue("piccolo2-2", piccolo,Face.NormalR);
		
		invisibletarget = Character(CharacterName.Invisible,25, Direction.Down, -1);

		SoundPlayer.PlaySE("Sounds/se/s_cancel");
		yield return Wait(0.5f);
		SoundPlayer.PlaySE("Sounds/se/s_blast");
		smoke   = Character(CharacterName.Kemuri, invisibletarget.TileX, invisibletarget.TileY,Direction.Down, -1);
		yield return Wait(0.3f);
		// The jar spawns on the anchor tile under the smoke; smoke.Flash is not awaited, so the
		// smoke is removed at once.
		jar = Character(CharacterName.Densizya,invisibletarget.TileX, invisibletarget.TileY,Direction.Down, -1);
		smoke.Flash(2);
		smoke.RemoveSelf();
		
		jar.Z = 200;
		
		yield return Wait(0.5f);
		
		
		yield return Dialogue("kame2-9",kame,Face.NormalL);
		yield return Dialogue("piccolo2-3", piccolo,Face.NormalR);
		
		yield return Dialogue("kame2-10",kame,Face.NormalL);
		
		// Leaves Piccolo stretched to 0.7 by 4 and 15 tiles above his tile; FallPiccolo later
		// resets scale and position.
		yield return MahubaOne();
		
		yield return Dialogue("piccolo2-4", piccolo,Face.NormalR,true);
		
		yield return Wait(0.5f);
		CloseDialogue();
		
		
		SoundPlayer.PlaySE("Sounds/se/s_Burst");
		yield return Effect.Cutin("event06", 4, 800);
		
		yield return Wait(2);
		
		yield return Dialogue("kame2-11",kame,Face.NormalL,true);
		yield return Wait(0.5f);

		CloseDialogue();
		
		yield return Wait(1.2f);
		// FallPiccolo lasts 0.2 + 4 × 0.05 = 0.4, matching its 0.4 drop. FlyJar starts 0.27 in, so
		// the jar hops near the end of the fall. ShieldEffect, awaited, runs about 0.7 beside
		// both.
		Parallel(FallPiccolo());
		yield return Wait(0.27f);
		Parallel(FlyJar());
		
		yield return ShieldEffect();
		yield return Effect.FadeIn(0.5f,0.5f);
		
		yield return Wait(1);
		
		yield return Dialogue("kame2-12",kame,Face.NormalL);
		
		yield return Wait(0.5f);
		
		SoundPlayer.PlaySE("Sounds/se/s_boxing");
		kame.SetSpecialAnimation("yarare_right");
		kame.Shadow = false;
		yield return Wait(1);
		
		yield return Dialogue("piccolo2-5", piccolo,Face.NormalR);
		yield return SetCameraPoint(22,0.4f);
		// Shenron spawns two tiles left of Piccolo, on the side the camera has just panned to at
		// point 22.
		FieldCharacter shenron   = Character(CharacterName.Shenron, piccolo.TileX - 2, piccolo.TileY ,Direction.Down, -1);
		
		
		yield return Effect.Shenron(shenron);
		
		yield return Dialogue("shenron2-0", shenron, Face.NormalL);
		yield return Dialogue("piccolo2-6", piccolo, Face.NormalR);
		yield return Dialogue("shenron2-1", shenron, Face.NormalL);
		
		
		shenron.RemoveSelf();
		
		
		yield return Effect.FadeIn(0.5f,0.5f);
		
		// The old Piccolo flashes without waiting while the young one spawns on the same tile;
		// ColorA = 1 leaves the new sprite fully opaque after its own Flash, and only then is the
		// old one removed.
		Parallel(piccolo.Flash(6));
		yield return Wait(1);
		FieldCharacter young = Character(CharacterName.Piccolo_young,piccolo.TileX, piccolo.TileY, Direction.Left);
		yield return young.Flash(4);
		young.ColorA = 1f;
		piccolo.RemoveSelf();
		
		
		SoundPlayer.PlaySE("Sounds/se/s_lightning");
		yield return Dialogue("piccolo2-7", young, Face.NormalR);
		yield return Wait(1);
		
		
		yield return Next("s28_field2",1,Direction.Left);
	}
	public IEnumerator MahubaOne() 
	{
		SoundPlayer.PlaySE("Sounds/se/s_lightning");
		yield return Effect.FadeOut(0f,1f,0.5f,0.3f, 0.05f);
		yield return Effect.FadeOut(0f,1f,0.5f,0.3f, 0.05f);
		yield return Effect.FadeIn(0f,0.3f);
		yield return Effect.FadeOut(0f,1f,0.5f,0.3f, 0.05f);
		yield return Effect.FadeIn(0f,0.3f);
		SoundPlayer.PlaySE("Sounds/se/s_burst");
		// Two Item sprites at Piccolo's tile make the beam: one twice as tall, one narrow and five
		// times as tall, both at 0.6 alpha.
		FieldCharacter hikari = Character(CharacterName.Item, piccolo.TileX, piccolo.TileY,Direction.Down);
		hikari.ScaleY = 2;
		hikari.ColorA = 0.6f;
		hikari.Z =  202;
		yield return Wait(0.3f);
		FieldCharacter hikari2 = Character(CharacterName.Item, piccolo.TileX, piccolo.TileY,Direction.Down);
		hikari2.ScaleX = 0.3f;
		hikari2.ScaleY = 5;
		hikari2.ColorA = 0.6f;
		hikari2.Z = 203;
		yield return Wait(0.5f);
		
		piccolo.ScaleX = 0.7f;
		piccolo.ScaleY = 4;
		
		// Moves Piccolo 15 tiles straight up over 0.5 while he is stretched, so he leaves upward
		// with the beam.
		yield return piccolo.PositionMove(piccolo.TileX, piccolo.TileY - 15, 0.5f , Easing.Linear);
		
		Parallel(hikari.Flash(2));
		yield return hikari2.Flash(2);
	}
	public IEnumerator FallPiccolo()
	{
		// Starts 15 tiles above the anchor, flipped by 180, and falls to 4 tiles above it over 0.4
		// without waiting, while the waits below shrink him in four steps from 0.5 by 4 to 0.1 by
		// 2.
		piccolo.SetTilePosition(invisibletarget.TileX, invisibletarget.TileY - 15,Direction.Left);
		
		piccolo.ScaleX = 0.5f;
		piccolo.ScaleY = 4;
		piccolo.RotateZ = 180;
		piccolo.Z = 300;
		 
		
		
		piccolo.Shadow = false;
		Parallel(piccolo.PositionMove(invisibletarget.TileX, invisibletarget.TileY - 4, 0.4f,Easing.Linear));
		
		
		yield return Wait(0.2f);
		piccolo.ScaleX = 0.4f;
		piccolo.ScaleY = 3.5f;
		yield return Wait(0.05f);
		piccolo.ScaleX = 0.3f;
		piccolo.ScaleY = 3;
		yield return Wait(0.05f);
		piccolo.ScaleX = 0.2f;
		piccolo.ScaleY = 2.5f;
		yield return Wait(0.05f);
		piccolo.ScaleX = 0.1f;
		piccolo.ScaleY = 2;
		yield return Wait(0.05f);
		// After the 0.4 of waits the drop has ended, and he snaps onto the anchor tile with scale
		// and shadow restored.
		piccolo.SetTilePosition(invisibletarget.TileX, invisibletarget.TileY,Direction.Left);
		piccolo.ScaleX = 1;
		piccolo.ScaleY = 1;
		piccolo.RotateZ = 1;
		piccolo.Shadow = true;
	}
	public IEnumerator ShieldEffect()
	{
		SoundPlayer.PlaySE("Sounds/se/s_lightning");
		// Four sprites are added 0.1 apart, each wider and flatter than the last (0.2 by 3 up to
		// 1.5 by 0.7). They are removed in the same order, so the whole effect takes 0.7.
		FieldCharacter hikari = Character(CharacterName.Item, invisibletarget.TileX, invisibletarget.TileY,Direction.Down);
		hikari.ScaleX = 0.2f;
		hikari.ScaleY = 3;
		hikari.ColorA = 0.8f;
		hikari.Z =  205;
		yield return Wait(0.1f);
		FieldCharacter hikari2 = Character(CharacterName.Item, invisibletarget.TileX, invisibletarget.TileY,Direction.Down);
		hikari2.ScaleX = 0.5f;
		hikari2.ScaleY = 2;
		hikari2.ColorA = 0.7f;
		hikari2.Z = 206;
		yield return Wait(0.1f);
		FieldCharacter hikari3 = Character(CharacterName.Item, invisibletarget.TileX, invisibletarget.TileY,Direction.Down);
		hikari3.ScaleX = 1f;
		hikari3.ScaleY = 1;
		hikari3.ColorA = 0.6f;
		hikari3.Z = 207;
		yield return Wait(0.1f);
		FieldCharacter hikari4 = Character(CharacterName.Item, invisibletarget.TileX, invisibletarget.TileY,Direction.Down);
		hikari4.ScaleX = 1.5f;
		hikari4.ScaleY = 0.7f;
		hikari4.ColorA = 0.6f;
		hikari4.Z = 208;
		yield return Wait(0.1f);
		hikari.RemoveSelf();
		yield return Wait(0.1f);
		hikari2.RemoveSelf();
		yield return Wait(0.1f);
		hikari3.RemoveSelf();
		yield return Wait(0.1f);
		hikari4.RemoveSelf();
	}
	public IEnumerator FlyJar()
	{
		SoundPlayer.PlaySE("Sounds/se/s_boxing");
		jar.RotateZ = 30;
		
		
		// Each hop is relative to the jar's current tile: one tile up-right, then one tile
		// down-right, with the tilt going from 30 to 60.
		yield return jar.PositionMove(jar.TileX + 1, jar.TileY - 1 , 0.15f , Easing.Linear);
		jar.RotateZ = 60;
		yield return jar.PositionMove(jar.TileX + 1, jar.TileY + 1 , 0.15f , Easing.Linear);
	}
	
	
	public IEnumerator Event40()
	{
		// Runs only when endcontents is set and the item has not yet been taken; setting
		// blackrock22 below makes this false on later calls, so the item is granted once.
		if(@global.endcontents && !@global.blackrock22)
		{
			Target.Z = 300;
			Target.SetSpecialAnimation("effect",1);
			yield return Wait(0.5f);
			SoundPlayer.PlayBGM("Sounds/jgl/j_levelup",false);
			yield return SystemDialogue("itemget",true,"%ITEM",ItemData.Get(ItemName.Dragonbeard).DisplayName);
			yield return Wait(0.8f);
			CloseDialogue();
			// Restores the music that was playing before the level-up jingle.
			SoundPlayer.PlayBGM(SoundPlayer.LastBGM);
			Target.RemoveSelf();
			// The item is added and the flag set before saving, so both are written together.
			ItemBag.Add(ItemName.Dragonbeard);
			@global.blackrock22 = true;
			SaveData.Write(true);
		}
	}
	
}
