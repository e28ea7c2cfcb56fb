/*
 * Runs a stage's first field map: a one-time opening cutscene guarded by stage13.init, then a
 * rebuild of the map from saved stage13 state every time Event0 runs. Breakable rocks and five
 * soldiers are spawned only while their saved flags say they remain. Each spawned object's last
 * Character argument equals the number of the EventNN handler that deals with it. Beating soldiers
 * counts stage13.enemy_number down, and Event1 lets the player leave only once it reaches zero.
 */
using System.Collections;
using Cydetec;

public class s13_field0 : FieldScript
{
	public IEnumerator Event0()
	{
		// The character at point 60 is placed before the init check, so it appears on every entry
		// and not only after the cutscene.
		Character(CharacterName.Gyousyounin, 60, Direction.Left, 60);
		// Everything in this block plays once, because stage13.init is set near its end; later
		// entries go straight to the rock and enemy rebuild.
		if(!stage13.init) {
			// A zero-length fade to black hides the map while the narration plays, and the fade-in
			// follows it.
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.0f);
			SoundPlayer.PlayBGM("Sounds/bgm/b_snow");
			yield return Dialogue("narration");
			yield return Effect.FadeIn( 0.5f );
			yield return Wait( 2 );
			yield return Dialogue("start0", goku, Face.NormalL);
			
			yield return Wait( 0.5f );
			goku.SetSpecialAnimation("yowari_right", 0);
			yield return Wait( 0.5f );
			yield return Dialogue("start1", goku, Face.ConfuseL);
			yield return Wait( 0.5f );
			SoundPlayer.PlaySE("Sounds/se/s_boxing");
			goku.Shadow = false;
			goku.SetSpecialAnimation("taore_right", 0);
			yield return Wait( 0.5f );
			yield return Dialogue("start2", goku, Face.ConfuseL);
			yield return Wait( 0.5f );
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 1f);
			yield return Wait( 1.5f );
			yield return Effect.Eyecatch(4.1f);
			yield return SetCameraPoint( 9, 0f );
			goku.SetTilePosition( 2, Direction.Left );
			goku.Shadow = true;
			FieldCharacter suno = Character(CharacterName.Suno, 3, Direction.Right, -1);
			FieldCharacter mother = Character(CharacterName.Sunomother, 8, Direction.Right, -1);
			yield return Wait( 1.0f );
			Parallel(Effect.Cutin("event13", 8.5f, 300));
			yield return Wait( 0.1f );
			yield return Effect.FadeIn( 0.5f );
			yield return Wait( 2 );
			yield return Dialogue("opening0", goku, Face.NormalR, true);
			yield return Wait(1.5f);
			CloseDialogue();
			yield return Dialogue("opening1", suno, Face.NormalL, true);
			yield return Wait(1.5f);
			CloseDialogue();
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			yield return SetCameraPoint( 4, 0f );
			yield return Effect.FadeIn( 0.5f );
			
			yield return Dialogue("opening2", suno, Face.NormalL, false);
			yield return Dialogue("opening4", goku, Face.NormalR, false);
			yield return Dialogue("opening5", suno, Face.NormalL, false);
			yield return Dialogue("opening6", goku, Face.NormalR, false);
			yield return Dialogue("opening7", suno, Face.NormalL, false);
			yield return Dialogue("opening8", goku, Face.NormalR, false);
			yield return Dialogue("opening11", suno, Face.NormalL, false);
			yield return Dialogue("opening12", goku, Face.NormalR, false);
			yield return Dialogue("opening13", suno, Face.NormalL, false);
			yield return Dialogue("opening14", goku, Face.NormalR, false);
			yield return Dialogue("opening15", suno, Face.NormalL, false);
			yield return Dialogue("opening16", goku, Face.NormalR, false);
			SoundPlayer.PlaySE("Sounds/se/s_boxing");
			yield return Wait( 0.2f );
			SoundPlayer.PlaySE("Sounds/se/s_boxing");
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			
			// This soldier exists only for the cutscene and is removed with RemoveSelf after the
			// punch; the five battle soldiers come from CreateEnemies.
			FieldCharacter rr = Character( CharacterName.Rr_soldier_snow2, 5, Direction.Right, -1 );
			suno.Dir = Direction.Left;
			mother.Dir = Direction.Left;
			yield return SetCameraPoint( 8, 0f );
			yield return Effect.FadeIn( 0.5f );
			
			yield return Dialogue("opening17", rr, Face.None);
			yield return Dialogue("opening18", suno, Face.NormalR);
			yield return Dialogue("opening19", goku, Face.NormalR);
			yield return Dialogue("opening20", suno, Face.NormalR);
			yield return Dialogue("opening21", goku, Face.NormalR);
			SoundPlayer.PlaySE("Sounds/se/s_wind");
			// Goku's Z is set 100 above the soldier's before he dashes across it.
			goku.Z = rr.Z + 100;
			yield return goku.PositionMove(4, 0.2f, Easing.OutExpo);
			// The second leg of the dash ends two tiles left of wherever the first move stopped.
			yield return goku.PositionMove(goku.TileX - 2, goku.TileY, 0.2f, Easing.OutExpo);
			goku.SetSpecialAnimation("punch_left", 1);
			yield return Wait(0.1f);
			SoundPlayer.PlaySE("Sounds/se/s_boxing");
			yield return Effect.Flash(1, 1, 1, 0.3f, 1);
			rr.RotateX = -15.0f;
			yield return rr.PositionMove(rr.TileX - 5, rr.TileY - 2, 0.3f, Easing.Linear);
			rr.RemoveSelf();
			yield return Wait(0.3f);
			goku.Dir = Direction.Right;
			yield return Wait(0.3f);
			yield return Dialogue("opening22", goku, Face.NormalL);
			yield return Wait( 0.5f );
			yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
			goku.SetTilePosition(7, Direction.Down);
			yield return SetCamera( goku, 0f );
			// The count of 5 matches the five soldiers that CreateEnemies spawns, and
			// CommonEnemies counts it down. It is set together with init, and both are written by
			// the SaveData.Write at the end of Event0.
			stage13.enemy_number = 5;
			stage13.init = true;
			yield return Effect.FadeIn( 0.5f );
		}
		// Rock i is spawned at point 30+i with last argument 30+i, which Event(30+i) handles by
		// calling DestroyRock(i). Rocks that ExistsRock reports as gone are skipped.
		for(int i = 0; i < 14; ++i) {
			if(stage13.ExistsRock(i)) {
				Character(CharacterName.Rock, 30 + i, Direction.Down, 30 + i);
			}
		}
		CreateEnemies();
		SaveData.Write();
	}
	
	public IEnumerator Event1()
	{
		// The exit stays blocked until every soldier is beaten; until then Goku is moved one tile
		// in +Y, away from the exit.
		if(stage13.enemy_number == 0) {
			yield return Next("s13_field1", 1);
		}
		else {
			yield return Dialogue("noexit", goku, Face.NormalL);
			yield return goku.Move(goku.TileX, goku.TileY + 1, 0.2f);
		}
	}
	
	/// <summary>
	/// Events 30 to 43 map one-to-one onto rock indices 0 to 13, matching the spawn loop in Event0.
	/// </summary>
	public IEnumerator Event30()
	{
		yield return DestroyRock(0);
	}
	public IEnumerator Event31()
	{
		yield return DestroyRock(1);
	}
	public IEnumerator Event32()
	{
		yield return DestroyRock(2);
	}
	public IEnumerator Event33()
	{
		yield return DestroyRock(3);
	}
	public IEnumerator Event34()
	{
		yield return DestroyRock(4);
	}
	public IEnumerator Event35()
	{
		yield return DestroyRock(5);
	}
	public IEnumerator Event36()
	{
		yield return DestroyRock(6);
	}
	public IEnumerator Event37()
	{
		yield return DestroyRock(7);
	}
	public IEnumerator Event38()
	{
		yield return DestroyRock(8);
	}
	public IEnumerator Event39()
	{
		yield return DestroyRock(9);
	}
	public IEnumerator Event40()
	{
		yield return DestroyRock(10);
	}
	public IEnumerator Event41()
	{
		yield return DestroyRock(11);
	}
	public IEnumerator Event42()
	{
		yield return DestroyRock(12);
	}
	public IEnumerator Event43()
	{
		yield return DestroyRock(13);
	}
	
	protected override ItemName GetRockItem()
	{
		// An r of 0 or 1 leaves the item as None. Values 2 to 6 give Groggycapsule (5 values), 7
		// to 16 give Mp_simple_1 (10), 17 to 31 give Hp_simple_1 (15), and 32 or more give None.
		// If r spans 0 to 99, that is a 30 in 100 chance of an item.
		int r = Random.GetIntAbs( 100 );
		ItemName item = ItemName.None;
		if(r < 1) {
			
		}
		else if(r < 2) {
			
		}
		else if(r < 7) {
			item = ItemName.Groggycapsule;
		}
		else if(r < 17) {
			item = ItemName.Mp_simple_1;
		}
		else if(r < 32) {
			item = ItemName.Hp_simple_1;
		}
		return item;
	}
	
	/// <summary>
	/// Each of Events 50 to 54 sets its own soldier's flag, so CreateEnemies will not spawn that
	/// soldier again. The flag and the new count are saved at the end of CommonEnemies.
	/// </summary>
	public IEnumerator Event50()
	{
		yield return MoveGokuToEnemy();
		stage13.enemy1 = true;
		yield return CommonEnemies();
	}
	public IEnumerator Event51()
	{
		yield return MoveGokuToEnemy();
		stage13.enemy2 = true;
		yield return CommonEnemies();
	}
	public IEnumerator Event52()
	{
		yield return MoveGokuToEnemy();
		stage13.enemy3 = true;
		yield return CommonEnemies();
	}
	public IEnumerator Event53()
	{
		yield return MoveGokuToEnemy();
		stage13.enemy4 = true;
		yield return CommonEnemies();
	}
	public IEnumerator Event54()
	{
		yield return MoveGokuToEnemy();
		stage13.enemy5 = true;
		yield return CommonEnemies();
	}
	
	public IEnumerator MoveGokuToEnemy()
	{
		// Goku walks to the tile whose TileY is one greater than Target's, then turns Up toward
		// it.
		yield return goku.Move(Target.TileX, Target.TileY + 1, 0.2f);
		goku.Dir = Direction.Up;
	}
	
	public IEnumerator CommonEnemies()
	{
		// The dialogue depends on how many soldiers remained before this fight: 5 means the first
		// fight, 4 the second, and any lower count gives the generic line.
		if(stage13.enemy_number == 5) {
			yield return Dialogue("soldier1-0", goku, Face.NormalL);
			yield return Dialogue("soldier1-1", CharacterName.Rr_soldier_snow2, Face.None);
		}
		else if(stage13.enemy_number == 4) {
			yield return Dialogue("soldier2-0", CharacterName.Rr_soldier_snow2, Face.None);
			yield return Dialogue("soldier2-1", CharacterName.Rr_white, Face.NormalR);
		}
		else {
			yield return Dialogue("soldier3", CharacterName.Rr_soldier_snow2, Face.NormalL);
		}
		yield return Encount("stage13_field01_sboss_01", "j_battle", true);
		yield return Target.Flash(4);
		Target.RemoveSelf();
		// The count drops only after the battle and the removal. When it reaches 0, the closing
		// line plays and Event1's exit opens.
		stage13.enemy_number--;
		if(stage13.enemy_number == 0) {
			yield return Dialogue("soldier4", goku, Face.NormalL);
		}
		SaveData.Write();
	}
	
	/// <summary>
	/// Soldier N (1 to 5) is spawned at point 49+N with last argument 49+N. Its handler,
	/// Event(49+N), sets that same flag.
	/// </summary>
	void CreateEnemies()
	{
		if(!stage13.enemy1) {
			Character( CharacterName.Rr_soldier_snow2, 50, Direction.Left, 50 );
		}
		if(!stage13.enemy2) {
			Character( CharacterName.Rr_soldier_snow2, 51, Direction.Left, 51 );
		}
		if(!stage13.enemy3) {
			Character( CharacterName.Rr_soldier_snow2, 52, Direction.Left, 52 );
		}
		if(!stage13.enemy4) {
			Character( CharacterName.Rr_soldier_snow2, 53, Direction.Left, 53 );
		}
		if(!stage13.enemy5) {
			Character( CharacterName.Rr_soldier_snow2, 54, Direction.Left, 54 );
		}
	}
	
	public IEnumerator Event60()
	{
		// Talking to the character placed at point 60 in Event0 opens a shop with these nine
		// items.
		yield return Dialogue( "hostage0", CharacterName.Gyousyounin );
		yield return Shop(ItemName.Hp_simple_0,
						 ItemName.Hp_all_1,
						 ItemName.Mp_simple_0,
						 ItemName.Recovercapsule,
						 ItemName.Flashcapsule,
						 ItemName.Grenade,
						 ItemName.Bomb,
						 ItemName.Kamehamecapsule_0,
						 ItemName.Kamehamecapsule_1);
	}
}
