/*
 * Scripts one field scene. Event0 places the pots and characters, plays an opening cutscene once
 * and saves. Event1 picks one of three battle setups from the stored loss count, then either plays
 * the victory talk and leaves for s18_field1, or runs Lose, which raises that count. The three pot
 * events share PotCommon, which shows an explanation first and then needs two taps made next to
 * the pot, tracked in tap20 and cleared by Event23. Event30 hands out an item once, and only if an
 * invention is owned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Cydetec;

public class s18_field0 : FieldScript
{
	/// <summary>
	/// Set by Event0 in both of its branches, and used by Event1 and Lose as the speaker for
	/// Karin's lines.
	/// </summary>
	private FieldCharacter karin = null;
	
	//ポットの場所スクリプト用、人のポット起動用
	private bool tap20 = false;
	
	public IEnumerator Event0()
	{
		Character( CharacterName.Tubo, 20, Direction.Down, 20 );
		Character( CharacterName.Tubo, 21, Direction.Down, 21 );
		Character( CharacterName.Tubo, 22, Direction.Down, 22 );
		
		// Karin_hole is placed only until Event30 finishes its item handout, which sets
		// global.st18inv.
		if( !global.st18inv )
		{
			Character( CharacterName.Karin_hole, 30, Direction.Down, 30 );
		}
		
		Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_temple");
		
		// stage18.init is set true only at the end of the cutscene, so the opening plays until it
		// has run to the end once.
		if( !stage18.init )
		{
			//オープニング
			yield return Effect.FadeOut( 0f, 0f, 0f, 1f, 0f );
			karin = Character( CharacterName.Karin, 2, Direction.Right, 1 );
			yield return SetCameraPoint( 10, 0f );
			// Goku is moved five tiles right while the screen is dark, and the walk after the
			// fade-in takes him five tiles back to his starting tile.
			goku.SetTilePosition( goku.TileX + 5, goku.TileY, Direction.Left );
			
			yield return Wait( 1f );
			yield return Dialogue( "narration0" );
			yield return Wait( 1f );
			yield return Effect.Eyecatch( 4.1f );
		
			yield return Effect.FadeIn( 0f, 0f );
			yield return Wait( 1f );
			yield return goku.Move( goku.TileX - 5, goku.TileY, 0.2f );
			yield return Wait( 0.5f );
			
			//再会とあれって言った後テレポートして終わり
			yield return Dialogue( "goku0-0", goku, Face.NormalR );
			yield return Dialogue( "karin0-0", karin, Face.NormalL );
			yield return Dialogue( "goku0-1", goku, Face.NormalR );
			yield return Dialogue( "karin0-1", karin, Face.NormalL );
			yield return Dialogue( "goku0-2", goku, Face.ConfuseR );
			yield return Dialogue( "karin0-2", karin, Face.NormalL );
			yield return Dialogue( "goku0-3", goku, Face.NormalR );
			yield return Dialogue( "karin0-3", karin, Face.NormalL );
			
			yield return SetCameraPoint( 3, 1f );
			yield return Wait( 1f );
			
			yield return SetCameraPoint( 10, 1f );
			yield return Dialogue( "goku0-4", goku, Face.NormalR );
			yield return goku.Move( 3, 0.2f );
			yield return Dialogue( "karin0-4", karin, Face.NormalL );
			yield return Dialogue( "goku0-5", goku, Face.NormalR );
			yield return Dialogue( "karin0-5", karin, Face.NormalL );
			yield return Dialogue( "goku0-6", goku, Face.NormalR );
			
			yield return Effect.FadeOut( 1f, 1f, 1f, 1f, 0f );
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_boxing");
			// Both are moved while the screen is faded, so the fade-in shows them already on tiles
			// 4 and 3, facing each other.
			goku.SetTilePosition( 4, Direction.Left );
			karin.SetTilePosition( 3, Direction.Right );
			yield return Wait( 0.1f );
			
			yield return Effect.FadeIn( 0f, 0.5f );
			yield return Dialogue( "goku0-7", goku, Face.ConfuseR );
			yield return Dialogue( "karin0-6", karin, Face.NormalL );
			yield return Dialogue( "goku0-8", goku, Face.NormalR );
			
			stage18.init = true;
		
		}
		else if( stage18.init )//生成されていれば
		{
			// Tile 3 matches where Karin stands at the end of the opening, so a revisit looks the
			// same as the finished cutscene.
			karin = Character( CharacterName.Karin, 3, Direction.Right, 1 );
			yield return SetCameraPoint( 10, 0f );
		}
		
		Character( CharacterName.Invisible, 5, Direction.Down,-1 );
		
		// Saves after setup, so the init flag set by the opening is stored.
		SaveData.Write( true );
		
	}
	
	public IEnumerator Event1()
	{
		yield return Wait( 0.5f );
		
		// Example: a count of 0 uses boss_01, 1 to 3 use boss_01_02, and 4 or more use boss_02.
		// After two losses the count is 2, so the second setup is chosen.
		if( stage18.lose_number == 0 )
		{
			yield return Encount( "stage18_field01_boss_01", "j_boss", true );
		}
		else if( stage18.lose_number < 4 )
		{
			yield return Encount( "stage18_field01_boss_01_02", "j_boss", true );
		}
		else
		{
			yield return Encount( "stage18_field01_boss_02", "j_boss", true );
		}


		// stage18.win is read only after the screen fade has finished.
		yield return WaitScreenFade();

		//勝利後の会話
		if( stage18.win )
		{
			yield return Dialogue( "goku5-0", goku, Face.LaughR );
			yield return Dialogue( "karin5-0", karin, Face.NormalL );
			yield return Dialogue( "goku5-1", goku, Face.NormalR );
			yield return Dialogue( "karin5-1", karin, Face.NormalL );
			yield return Dialogue( "goku5-2", goku, Face.NormalR );
			yield return Dialogue( "narration5-0" );
			yield return Dialogue( "goku5-3", goku, Face.NormalR );
			yield return Dialogue( "karin5-2", karin, Face.NormalL );
			yield return Dialogue( "goku5-4", goku, Face.ConfuseR );
			yield return Dialogue( "karin5-3", karin, Face.NormalL );
			yield return Dialogue( "goku5-5", goku, Face.NormalR );
			yield return Dialogue( "karin5-4", karin, Face.NormalL );
			yield return Dialogue( "goku5-6", goku, Face.NormalR );
			
			yield return Wait( 0.5f );
			
			//s18_field1に移動
			yield return Next( "s18_field1", 1, Direction.Left );
		}
		else
		{
			yield return Lose();
			// Lose has already raised the loss count by this point, so the save stores the new
			// value.
			SaveData.Write( true );
		}
		
	}
	
	private IEnumerator Lose()
	{
		// Counts 0 to 3 each play their own lines and raise the count by one. From 4 on the count
		// stops growing and karin4-0 repeats, and Event1 then keeps choosing boss_02.
		if( stage18.lose_number == 0 )
		{
			yield return Dialogue( "goku1-0", goku, Face.AngryR );
			yield return Dialogue( "karin1-0", karin, Face.NormalL );
			stage18.lose_number += 1;
		}
		else if( stage18.lose_number == 1 )
		{
			yield return Dialogue( "goku2-0", goku, Face.ConfuseR );
			yield return Dialogue( "karin2-0", karin, Face.NormalL );
			stage18.lose_number += 1;
		}
		else if( stage18.lose_number == 2 )
		{
			yield return Dialogue( "goku3-0", goku, Face.NormalR );
			yield return Dialogue( "karin3-0", karin, Face.NormalL );
			yield return Dialogue( "goku3-1", goku, Face.NormalR );
			yield return Dialogue( "karin3-1", karin, Face.NormalL );
			yield return Dialogue( "goku3-2", goku, Face.NormalR );
			yield return Dialogue( "karin3-2", karin, Face.NormalL );
			yield return Dialogue( "goku3-3", goku, Face.NormalR );
			yield return Dialogue( "karin3-3", karin, Face.NormalL );
			yield return Dialogue( "goku3-4", goku, Face.ConfuseR );
			yield return Dialogue( "karin3-4", karin, Face.NormalL );
			yield return Dialogue( "goku3-5", goku, Face.NormalR );
			stage18.lose_number += 1;
		}
		else if( stage18.lose_number == 3 )
		{
			yield return Dialogue( "karin4-0", karin, Face.NormalL );
			stage18.lose_number += 1;
		}
		else
		{
			yield return Dialogue( "karin4-0", karin, Face.NormalL );
		}
		
	}
	
	//ポット
	public IEnumerator Event20()
	{
		// Each pot stores its level in shared stage state before the common handler runs;
		// PotCommon itself does not read it.
		stage18.pot_level = 1;
		yield return PotCommon();
	}
	public IEnumerator Event21()
	{
		stage18.pot_level = 2;
		yield return PotCommon();
	}
	public IEnumerator Event22()
	{
		stage18.pot_level = 3;
		yield return PotCommon();
	}
	
	public IEnumerator PotCommon()
	{
		// The first tap on any pot shows the explanation and saves pot_explan, wherever Goku
		// stands.
		if( !stage18.pot_explan )
		{
			yield return Dialogue( "explan0", CharacterName.Karin, Face.NormalL );
			yield return Dialogue( "explan1" );
			stage18.pot_explan = true;
			SaveData.Write( true );
		}
		else if( !tap20 && (Target.TileX + 1) >= goku.TileX && (Target.TileX - 1) <= goku.TileX && (Target.TileY + 1) >= goku.TileY && (Target.TileY - 1) <= goku.TileY )
		{
			tap20 = true;
		}
		else if( tap20 && (Target.TileX + 1) >= goku.TileX && (Target.TileX - 1) <= goku.TileX && (Target.TileY + 1) >= goku.TileY && (Target.TileY - 1) <= goku.TileY )
		{
			yield return Next( "s18_sabaku0", 1, Direction.Down );
		}
		else
		{
			// A tap from farther away repeats the explanation and leaves tap20 as it was.
			yield return Dialogue( "explan1" );
		}
	}
	
	public IEnumerator Event23()
	{
		// Clears a pending first tap, so two adjacent taps are needed again.
		tap20 = false;
		yield break;
	}
	
	public IEnumerator Event30 ()//発明品解禁　カリンぬいぐるみ召還！
	{
		yield return goku.MoveTarget( Target, 0.2f, 3, new[]{Direction.Left, Direction.Right} );
		
		// The event goes on only if Goku ends on Target's row and at most one column away.
		// Example: with Target at column 10, columns 9 to 11 pass.
		if( Mathf.Abs( goku.TileX - Target.TileX ) > 1 || goku.TileY != Target.TileY )
		{
			yield break;
		}
		
		if( !global.st18inv )
		{
			yield return Dialogue( "goku6-0", goku, Face.NormalL );
			yield return Dialogue( "karin6-0", CharacterName.Karin, Face.NormalL );
			yield return Dialogue( "goku6-1", goku, Face.NormalL );
			yield return Dialogue( "karin6-1", CharacterName.Karin, Face.NormalL );
			yield return Dialogue( "goku6-2", goku, Face.NormalL );
			yield return Dialogue( "karin6-2", CharacterName.Karin, Face.NormalL );
			
			// Without invention "23" only one line is spoken and st18inv stays false, so the event
			// can be repeated.
			if( InventionBag.Get("23").Count == 0 )
			{
				yield return Dialogue( "goku7-0", goku, Face.NormalL );
			}
			else if( InventionBag.Get("23").Count != 0 )
			{
				yield return Dialogue( "goku8-0", goku, Face.NormalL );
				yield return Wait( 0.3f );
				Cydetec.SoundPlayer.PlaySE( "sounds/se/s_decide" );
				yield return Wait( 0.5f );
				
				Cydetec.SoundPlayer.PlaySE( "sounds/se/s_wind" );
				
				// Goku shrinks from 0.9 to 0.2 in 0.05 s steps, about 0.4 s in all.
				goku.ScaleX = 0.9f;
				goku.ScaleY = 0.9f;
				yield return Wait( 0.05f );
				
				goku.ScaleX = 0.8f;
				goku.ScaleY = 0.8f;
				yield return Wait( 0.05f );

				goku.ScaleX = 0.7f;
				goku.ScaleY = 0.7f;
				yield return Wait( 0.05f );

				goku.ScaleX = 0.6f;
				goku.ScaleY = 0.6f;
				yield return Wait( 0.05f );

				goku.ScaleX = 0.5f;
				goku.ScaleY = 0.5f;
				yield return Wait( 0.05f );

				goku.ScaleX = 0.4f;
				goku.ScaleY = 0.4f;
				yield return Wait( 0.05f );

				goku.ScaleX = 0.3f;
				goku.ScaleY = 0.3f;
				yield return Wait( 0.05f );

				goku.ScaleX = 0.2f;
				goku.ScaleY = 0.2f;
				yield return Wait( 0.05f );
				
				yield return Dialogue( "goku8-1", goku, Face.NormalL );
				yield return Wait( 0.5f );
				
				// Goku is hidden and a copy is made on his tile at his scale of 0.2, so the swap
				// doesn't show. The copy then moves to 30, the value Event0 passed when placing
				// Karin_hole.
				goku.Visible = false;
				
				FieldCharacter goku2 = Character( CharacterName.Goku, goku.TileX, goku.TileY, Direction.Right, -1 );
				
				goku2.ScaleX = 0.2f;
				goku2.ScaleY = 0.2f;
				yield return goku2.PositionMove( 30, 1.6f, Easing.OutExpo );

				// The copy fades out in two steps and stays in place at alpha 0.
				goku2.ColorA = 0.6f;
				yield return Wait( 0.05f );

				goku2.ColorA = 0.3f;
				yield return Wait( 0.05f );

				goku2.ColorA = 0.0f;
				
				yield return Wait( 0.5f );
				
				yield return Dialogue( "narration8-0" );
				yield return Dialogue( "goku8-2", goku, Face.NormalL );
				yield return Wait( 0.5f );
				
				// The copy turns, fades back in and returns to Goku's tile before it is removed.
				// Goku is shown again, still at scale 0.2 from the shrink.
				goku2.Dir = Direction.Left;//振り返って

				goku2.ColorA = 0.3f;
				yield return Wait( 0.05f );

				goku2.ColorA = 0.6f;
				yield return Wait( 0.05f );

				goku2.ColorA = 1.0f;
				
				yield return goku2.PositionMove( goku.TileX, goku.TileY, 1.6f, Easing.OutExpo );
				
				goku.Dir = Direction.Left;
				goku2.RemoveSelf();

				goku.Visible = true;
				
				yield return Wait( 0.5f );
				
				yield return Wait( 0.3f );
				Cydetec.SoundPlayer.PlaySE( "sounds/se/s_decide" );
				yield return Wait( 0.5f );
				
				Cydetec.SoundPlayer.PlaySE( "sounds/se/s_wind" );
				
				// Goku grows back from 0.3 to 1.0, mirroring the shrink.
				goku.ScaleX = 0.3f;
				goku.ScaleY = 0.3f;
				yield return Wait( 0.05f );

				goku.ScaleX = 0.4f;
				goku.ScaleY = 0.4f;
				yield return Wait( 0.05f );

				goku.ScaleX = 0.5f;
				goku.ScaleY = 0.5f;
				yield return Wait( 0.05f );

				goku.ScaleX = 0.6f;
				goku.ScaleY = 0.6f;
				yield return Wait( 0.05f );

				goku.ScaleX = 0.7f;
				goku.ScaleY = 0.7f;
				yield return Wait( 0.05f );

				goku.ScaleX = 0.8f;
				goku.ScaleY = 0.8f;
				yield return Wait( 0.05f );

				goku.ScaleX = 0.9f;
				goku.ScaleY = 0.9f;
				yield return Wait( 0.05f );

				goku.ScaleX = 1.0f;
				goku.ScaleY = 1.0f;
				yield return Wait( 0.05f );
				
				yield return Dialogue( "karin8-0", CharacterName.Karin, Face.NormalL );
				ItemBag.Add( ItemName.Summon_karin );
				Cydetec.SoundPlayer.PlayBGM( "Sounds/jgl/j_levelup", false );
				yield return SystemDialogue( "itemget", true, "%ITEM", ItemData.Get( ItemName.Summon_karin ).DisplayName );
				yield return Wait( 0.8f );
				CloseDialogue();
				
				// Restores the field music after the item jingle.
				Cydetec.SoundPlayer.PlayBGM( Cydetec.SoundPlayer.LastBGM );
				
				// The flag keeps the invention counter from being raised twice for this event; the
				// new count is what Achievement.Unlock receives.
				if( !global.invention_event[7] )
				{
					global.invention_event[7] = true;
					global.num_invention_event++;
					Achievement.Unlock( global.num_invention_event, "invention_event" );
				}
				
				// With st18inv set, Event0 no longer places Karin_hole and this whole branch is
				// skipped.
				global.st18inv = true;
				SaveData.Write( true );
			}
		}
	}
}
