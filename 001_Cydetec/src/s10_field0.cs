/*
 * Runs the scripted events of one field area as coroutines: each step yields a dialogue, fade,
 * wait, movement or battle to the base class before the next one runs. Event0 places characters
 * according to the saved stage10 flags and plays a one-time intro. The numbered Event methods
 * react to talking with those characters. Progress lives in the stage10 and @global flags, which
 * these methods read and change before calling SaveData.Write. The milk counter falls once per
 * delivery or Event20 scene; at zero it starts Training2. The aunt chain, once aunt_state reaches
 * 3, leads through Event32 to Training3, Training4 and ClearStage.
 */
using UnityEngine;
using System.Collections;

// 天界南西エリア
public class s10_field0 : FieldScript
{
	/// <summary>
	/// Treasure box placed by Event0; it is shown open when treasure 1 no longer exists.
	/// </summary>
	private FieldCharacter treasure5_0;
	/// <summary>
	/// The four delivery targets are only assigned by CreateMilkTarget, so Training2 needs Event0
	/// to have run with milk_complete false; otherwise these are null when it removes them.
	/// </summary>
	private FieldCharacter milk1;
    private FieldCharacter milk2;
    private FieldCharacter milk3;
    private FieldCharacter milk4;
    /// <summary>
    /// Set by Event0 and reused by Training2, Training3 and Training4, which reposition it and
    /// anchor other characters to its tile.
    /// </summary>
    private FieldCharacter sennin;
    private FieldCharacter kuririn;
    private FieldCharacter launch;
    /// <summary>
    /// Not saved, so after the scene reloads Event12 plays its hint dialogue again until st10inv is
    /// set.
    /// </summary>
    private bool hint_inv = false;

#region Webook Events

	// 天界(南西)初期化
	public IEnumerator Event0 ()
	{
        // キャラ作成
        sennin = Character (CharacterName.Kamesennin, 2, Direction.Left, 2);
		// The last argument lines up with an Event method of this class: 60 here with Event60, 2
		// above with Event2. Invisible markers pass -1.
		Character (CharacterName.Gyousyounin, 60, Direction.Left, 60);
		
		// Delivery targets only exist while the delivery quest is unfinished; once it is complete
		// the two quest NPCs stand in their place.
		if (!stage10.milk_complete) {
			CreateMilkTarget ();
			// ミルクを飲んでるとこ
		} else if (stage10.milk_complete) {
			CreateNPC ();
		}
		
		treasure5_0 = Character (CharacterName.Takarabako, 5, Direction.Down, 5);
		// Treasure id 1 is the same id Event5 passes to OpenTreasure, so a box already looted
		// reappears open on every load.
		if (!@global.ExistsTreasure (1)) {
			treasure5_0.SetSpecialAnimation ("open", 1);	
		}
		
		Character (CharacterName.Invisible, 6, Direction.Down, -1);							// 自分の家
		Character (CharacterName.Invisible, 7, Direction.Down, -1);							// 亀仙流の武道場

        // BGM
        Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_town");
		
		// 初期化イベント
		if (!stage10.init) {

			// カメラ移動、亀仙人に寄る
			yield return Effect.FadeOut (0f, 0f, 0f, 1, 0f);
			goku.Dir = Direction.Right;
			// This local hides the kuririn field, so the intro leaves the field untouched and
			// removes its own copy before leaving.
			FieldCharacter kuririn = Character (CharacterName.Kuririn, 3, Direction.Right, -1);
			yield return SetCameraPoint (4, 0);
			yield return Dialogue ("narration0");
			yield return Wait (1);
            yield return Effect.Eyecatch(4.1f);
            yield return Effect.FadeIn(0, 0);

            yield return 1;

			// セリフ
			yield return Dialogue ("event0-0", sennin, Face.NormalR);
			yield return Dialogue ("event0-1", goku, Face.NormalL);
			yield return Dialogue ("event0-2", sennin, Face.NormalR);
			yield return Dialogue ("event0-3", goku, Face.LaughL);
			yield return Dialogue ("event0-4", sennin, Face.NormalR);
			yield return Wait (0.5f);
			Cydetec.SoundPlayer.PlaySE ("Sounds/se/s_notice");
			yield return Dialogue ("event0-5");

			// カメラ戻す
			yield return Effect.FadeOut (0, 0, 0, 1, 0.5f);
			// Removed while the screen is faded out, so the player never sees Kuririn vanish.
			kuririn.RemoveSelf ();
			yield return SetCamera (goku, 0);
			
			// 乳配達用のミルク人数決定
			stage10.milk_number = 5;															// 人数
			// A fresh array is all false, so every target can be counted once. Index 4 is
			// allocated but no event here uses it.
			stage10.milks = new bool[stage10.milk_number];										// 渡すことができたか
			
			// 初期化
			stage10.init = true;
			
			// 画面を表示
			yield return Effect.FadeIn (0.5f, 0.5f);
		}

		// セーブ実行
		SaveData.Write (true);
	}

	// 下り坂
	public IEnumerator Event1 ()
	{
		// Plays a one-time line on the way down only while the aunt quest sits at state 1.
		// child_voice keeps it from repeating.
		if (stage10.aunt_state == 1 && !stage10.child_voice) {
			yield return Dialogue ("quest3-0");
			yield return Dialogue ("quest3-1", goku, Face.NormalL);
			stage10.child_voice = true;
		}
		
		// Runs in every case, so the dialogue above never blocks leaving the area.
		yield return Next ("s10_field1", 1);
	}

	/// <summary>
	/// Kamesennin's event. It hands out the reward for invention "16" once, gives post-quest lines
	/// after the milk delivery, or gives a default line.
	/// </summary>
	public IEnumerator Event2 ()
	{
		yield return goku.MoveTarget (Target, 0.2f, 3);
		// Manhattan tile distance, e.g. goku at (3,4) and target at (4,5) gives 1+1=2, which is
		// over 1. The event ends if MoveTarget could not bring the player adjacent.
		if (Mathf.Abs (goku.TileX - Target.TileX) + Mathf.Abs (goku.TileY - Target.TileY) > 1) yield break;
		// The reward branch takes priority over the milk_complete branch, so holding the invention
		// triggers it even before deliveries finish.
		if (!@global.st10_2inv && InventionBag.Get ("16").Count != 0) {
			yield return Dialogue ("kame2-0", CharacterName.Goku, Face.NormalR);
			yield return Dialogue ("kame2-1", CharacterName.Kamesennin, Face.NormalL);
			yield return Dialogue ("kame2-2", CharacterName.Bulma, Face.NormalR);
			yield return Dialogue ("kame2-3", CharacterName.Kamesennin, Face.LaughL);
			yield return Dialogue ("kame2-4", CharacterName.Bulma, Face.NormalR);
			yield return Wait (0.5f);
			// The knocked-back pose is held for 1.5 seconds before facing is reset, which restores
			// the normal left-facing look.
			sennin.SetSpecialAnimation ("yarare_left", 0);
			Cydetec.SoundPlayer.PlaySE ("Sounds/se/s_boxing");
			yield return Wait (1.5f);
			sennin.Dir = Direction.Left;
			yield return Wait (0.5f);
			yield return Dialogue ("kame2-5", CharacterName.Kamesennin, Face.NormalL);
			ItemBag.Add (ItemName.Summon_piccolo_old);
			Cydetec.SoundPlayer.PlayBGM ("Sounds/jgl/j_levelup", false);
			// The jingle is started unlooped and the item name is substituted for %ITEM. The
			// previous BGM is restored only after the dialogue is closed.
			yield return SystemDialogue ("itemget", true, "%ITEM", ItemData.Get (ItemName.Summon_piccolo_old).DisplayName);
			yield return Wait (0.8f);
			CloseDialogue ();
			Cydetec.SoundPlayer.PlayBGM (Cydetec.SoundPlayer.LastBGM);
			// invention_event[4] guards the shared counter, so each invention scene adds to
			// num_invention_event once. The new total is what Achievement.Unlock receives.
			if (!@global.invention_event [4]) {
				@global.invention_event [4] = true;
				@global.num_invention_event++;
				Achievement.Unlock (@global.num_invention_event, "invention_event");
			}
			// Set last and saved immediately, so the reward cannot be collected twice across
			// reloads.
			@global.st10_2inv = true;
			SaveData.Write (true);
		} else if (stage10.milk_complete) {
			yield return Dialogue ("kame1-0", CharacterName.Kamesennin, Face.NormalL);
			// After delivery, the invention hint is repeated only while that reward is still
			// unclaimed.
			if (!@global.st10_2inv) {
				yield return Dialogue ("kame2-0", CharacterName.Goku, Face.NormalR);
				yield return Dialogue ("kame2-1", CharacterName.Kamesennin, Face.NormalL);
			}				
		} else
			yield return Dialogue ("kame0-0", CharacterName.Kamesennin, Face.NormalL);
	}

	// 宝箱
	public IEnumerator Event5 ()
	{
		// Treasure id 1 ties this box to the ExistsTreasure check in Event0.
		yield return OpenTreasure (1, ItemName.Sunglasses);
	}

	/// <summary>
	/// Kuririn/Kamesennin hint event for invention "27": it shows a hint once per load, then gives
	/// Summon_guardrobot if the invention is held.
	/// </summary>
	public IEnumerator Event12 ()
	{
		// The hint branch sets hint_inv before the checks below run. The first run therefore both
		// shows the hint and may hand out the reward in the same call.
		if (!@global.st10inv && !hint_inv) {
			yield return Dialogue ("inv0-0", CharacterName.Kuririn, Face.NormalL);
			yield return Dialogue ("inv0-1", CharacterName.Kamesennin, Face.NormalR);
			yield return Dialogue ("inv0-2", CharacterName.Kuririn, Face.NormalL);
			yield return Dialogue ("inv0-3", CharacterName.Kamesennin, Face.NormalR);
			hint_inv = true;
		}
		
		if (InventionBag.Get ("27").Count == 0 && !@global.st10inv && !hint_inv) {
			yield return Dialogue ("inv0-8", CharacterName.Kuririn, Face.NormalL);
		} else if (InventionBag.Get ("27").Count != 0 && !@global.st10inv) {
			yield return Dialogue ("inv0-4", CharacterName.Kuririn, Face.NormalL);
			yield return Effect.FadeOut (0, 0, 0, 1, 0.5f);
			yield return Wait (0.5f);
			yield return Dialogue ("inv0-5");
			yield return Effect.FadeIn (0.5f, 0.5f);
			yield return Dialogue ("inv0-6", CharacterName.Kamesennin, Face.NormalR);
			yield return Dialogue ("inv0-7", CharacterName.Kuririn, Face.NormalL);
			ItemBag.Add (ItemName.Summon_guardrobot);
			Cydetec.SoundPlayer.PlayBGM ("Sounds/jgl/j_levelup", false);
			yield return SystemDialogue ("itemget", false, "%ITEM", ItemData.Get (ItemName.Summon_guardrobot).DisplayName);
			yield return Wait (0.8f);
			CloseDialogue ();
			Cydetec.SoundPlayer.PlayBGM (Cydetec.SoundPlayer.LastBGM);
			// Index 5 is this scene's slot in invention_event, distinct from index 4 used in
			// Event2.
			if (!@global.invention_event [5]) {
				@global.invention_event [5] = true;
				@global.num_invention_event++;
				Achievement.Unlock (@global.num_invention_event, "invention_event");
			}
			@global.st10inv = true;
			SaveData.Write (true);
		}
	}

	// 牛乳配達
	public IEnumerator Event16 ()
	{
		// インデックス0
		yield return DeliveryMilk (0);
	}

	/// <summary>
	/// Index 1 of stage10.milks. The targets created in CreateMilkTarget with events 16–19 map to
	/// indexes 0–3.
	/// </summary>
	public IEnumerator Event17 ()
	{
		// インデックス1
		yield return DeliveryMilk (1);
	}

	public IEnumerator Event18 ()
	{
		// インデックス2
		yield return DeliveryMilk (2);
	}

	public IEnumerator Event19 ()
	{
		// インデックス3
		yield return DeliveryMilk (3);
	}

	// ミルクを飲んでる人
	public IEnumerator Event20 ()
	{
		// Once the scene has played, only a short line is shown, and only when the player reaches
		// the drinker.
		if (stage10.monk_dialogue) {
			yield return goku.MoveTarget (Target, 0.2f, 3);
			if (Mathf.Abs (goku.TileX - Target.TileX) + Mathf.Abs (goku.TileY - Target.TileY) > 1) yield break;
			yield return Dialogue ("milk1-0", Target, Face.None);						
		} else {
			yield return Effect.FadeOut (0, 0, 0, 1, 0.5f);
			// Tiles 33–36 are a fixed staging spot for the scene. The sennin declared below is a
			// local, separate from the field, while kuririn reuses the field.
			goku.SetTilePosition (34, Direction.Right);
			FieldCharacter sennin = Character (CharacterName.Kamesennin, 33, Direction.Left, -1);
			kuririn = Character (CharacterName.Kuririn, 35, Direction.Right, -1);
			yield return SetCameraPoint (36, 0);
			yield return Effect.FadeIn (0.5f, 0.5f);
			yield return Dialogue ("milk0-0", sennin, Face.NormalR);
			yield return Dialogue ("milk0-1", goku, Face.NormalL);
			yield return Dialogue ("milk0-2", Target, Face.None);
			yield return Dialogue ("milk0-3", goku, Face.LaughL);
			yield return Dialogue ("milk0-4", sennin, Face.NormalR);
			// Parallel starts the flash without waiting, so the hit sound plays alongside it.
			Parallel (Effect.Flash (1, 1, 1, 0.2f, 1));
			Cydetec.SoundPlayer.PlaySE ("Sounds/se/s_boxing");
			yield return Wait (0.5f);
			yield return Dialogue ("milk0-5", goku, Face.ConfuseL);
			yield return Dialogue ("milk0-6", Target, Face.None);
			yield return Dialogue ("milk0-7", sennin, Face.NormalR);
			yield return Dialogue ("milk0-8", kuririn, Face.LaughL);
			yield return Dialogue ("milk0-9", goku, Face.LaughL);
			yield return Dialogue ("milk0-10", sennin, Face.NormalR);
			yield return Dialogue ("milk0-11", Target, Face.None);
			yield return Dialogue ("milk0-12", kuririn, Face.LaughL);
			yield return Dialogue ("milk0-13", goku, Face.NormalL);
			yield return Dialogue ("milk0-14", kuririn, Face.LaughL);
			yield return Dialogue ("milk0-15", goku, Face.NormalL);
			yield return Dialogue ("milk0-16", kuririn, Face.LaughL);
			yield return Dialogue ("milk0-17", sennin, Face.NormalR);
			yield return Dialogue ("milk0-18", Target, Face.None);
			yield return Wait (0.5f);
			yield return Effect.FadeOut (0, 0, 0, 1, 0.5f);
			sennin.RemoveSelf ();
			kuririn.RemoveSelf ();
			yield return SetCamera (goku, 0);
			yield return Effect.FadeIn (0.5f, 0.5f);
			// Marks the scene done before counting it, so this receiver cannot be counted twice.
			// It is the fifth slot of milk_number, tracked outside the milks array.
			stage10.monk_dialogue = true;
			stage10.milk_number--;
			// Same completion logic as DeliveryMilk: reaching 0 sets milk_complete and runs
			// Training2. Otherwise the remaining count is substituted for %N and progress is
			// saved.
			if (stage10.milk_number == 0) {
				stage10.milk_complete = true; 
				Cydetec.SoundPlayer.PlayBGM ("Sounds/jgl/j_levelup", false);
				yield return Dialogue ("delivery1", true);
				yield return Wait (0.8f);
				CloseDialogue ();
				Cydetec.SoundPlayer.PlayBGM (Cydetec.SoundPlayer.LastBGM);
				yield return Training2 ();
			} else {
				Cydetec.SoundPlayer.PlaySE ("Sounds/se/s_notice");
				yield return Dialogue ("delivery0", false, false, "%N", stage10.milk_number.ToString ());
				yield return Wait (0.5f);
				SaveData.Write (true);
			}
		}
	}
	
	// 牛乳宅配処理
	private IEnumerator DeliveryMilk (int index)
	{
		// Shared by Event16–Event19. It moves the player next to the target and counts one
		// delivery for that index.
		yield return goku.MoveTarget (Target, 0.2f, 3);
		if (Mathf.Abs (goku.TileX - Target.TileX) + Mathf.Abs (goku.TileY - Target.TileY) > 1) yield break;
		// The per-index flag makes repeat talks free. Example: with milk_number 5, delivering
		// indexes 0, 1 and 2 leaves 2, and talking to index 0 again changes nothing.
		if (!stage10.milks [index]) {
			// Cannot go below zero in normal play: each of the five receivers decrements once,
			// guarded either by its milks flag or by monk_dialogue.
			stage10.milk_number--;
			stage10.milks [index] = true; 
			if (stage10.milk_number == 0) {
				stage10.milk_complete = true; 
				Cydetec.SoundPlayer.PlayBGM ("Sounds/jgl/j_levelup", false);
				yield return Dialogue ("delivery1", true);
				yield return Wait (0.8f);
				CloseDialogue ();
				Cydetec.SoundPlayer.PlayBGM (Cydetec.SoundPlayer.LastBGM);
				yield return Training2 ();
			} else {
				Cydetec.SoundPlayer.PlaySE ("Sounds/se/s_notice");
				yield return Dialogue ("delivery0", false, false, "%N", stage10.milk_number.ToString ());
				yield return Wait (0.5f);
				// Saving happens only on the not-finished path; the finishing path relies on the
				// save at the end of Training2.
				SaveData.Write (true);
			}
		}
	}
	
	// 修行 2
	private IEnumerator Training2 ()
	{
		// Runs right after the fifth delivery. It clears the delivery targets, stages the first
		// battle and then places the quest NPCs.
		yield return Dialogue ("training2-0", goku, Face.ConfuseL);
		yield return Effect.FadeOut (0, 0, 0, 1, 0.5f);
		milk1.RemoveSelf ();
		milk2.RemoveSelf ();
		milk3.RemoveSelf ();
		milk4.RemoveSelf ();
		goku.SetTilePosition (41, Direction.Right);
		FieldCharacter kuririn = Character (CharacterName.Kuririn, 42, Direction.Right, -1);
		sennin.SetTilePosition (43, Direction.Left);
		yield return SetCameraPoint (44, 0);
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Wait (0.5f);
		yield return Dialogue ("training2-1", sennin, Face.NormalR);
		yield return Dialogue ("training2-2", kuririn, Face.NormalL);
		yield return Dialogue ("training2-3", sennin, Face.NormalR);
		yield return Dialogue ("training2-4", goku, Face.ConfuseL);
		yield return Wait (0.5f);
		// The encounter id selects the battle; WaitScreenFade holds the script until the battle's
		// screen transition is over.
		yield return Encount ("stage10_field01_sboss_01", "j_battle");
		yield return WaitScreenFade ();
		// The solo-clear achievement fires only if one party member is active and adventure[9] is
		// unset.
		if (Party.ActiveCount == 1 && !@global.adventure [9]) {
			@global.adventure [9] = true;
			@global.num_adventure++;
			Achievement.Unlock (@global.num_adventure, "goku");
		}
		yield return Dialogue ("training2-5", goku, Face.DownL);
		yield return Dialogue ("training2-6", kuririn, Face.DownL);
		yield return Dialogue ("training2-7", sennin, Face.NormalR);
		yield return Wait (0.5f);
		yield return Effect.FadeOut (0, 0, 0, 1, 0.5f);
		// The quest NPCs for Event32/Event33 appear while faded, replacing the removed milk
		// targets.
		CreateNPC ();
		kuririn.RemoveSelf ();
		sennin.SetTilePosition (2, Direction.Left);
		goku.SetTilePosition (50, Direction.Right);
		yield return SetCameraPoint (51, 0);
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Dialogue ("quest0-0", goku, Face.NormalL);
		yield return Dialogue ("quest0-1", CharacterName.Hito2, Face.None);
		yield return SetCameraPoint (50, 0.4f);
		// The camera pans back toward tile 50 before re-attaching to goku, so the player sees
		// where the new NPC stands.
		yield return SetCamera (goku, 0); 
		SaveData.Write (true);
	}

	// 修行 3
	private IEnumerator Training3 ()
	{
		yield return Effect.FadeOut (0, 0, 0, 1, 0.5f);
		goku.SetTilePosition (1, Direction.Right);
		kuririn = Character (CharacterName.Kuririn, 3, Direction.Right, -1);
		// Launch is placed one tile right of and one below sennin's current tile, so its position
		// follows wherever sennin was last put.
		launch = Character (CharacterName.Launch, sennin.TileX + 1, sennin.TileY + 1, Direction.Left, -1);
		yield return SetCameraPoint (4, 0);
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Dialogue ("sennin3-0", sennin, Face.NormalR);
		yield return Dialogue ("goku3-0", goku, Face.NormalL);
		yield return Dialogue ("kuririn3-0", kuririn, Face.AngryL);
		Cydetec.SoundPlayer.PlaySE ("Sounds/se/s_burst");
		yield return Wait (0.6f);
		// The burst effect is cut off after 0.6 seconds instead of playing out.
		Cydetec.SoundPlayer.StopSE ();
		yield return Dialogue ("kuririn3-1", kuririn, Face.NormalL);
		yield return Dialogue ("goku3-1", goku, Face.LaughL);
		yield return Dialogue ("kuririn3-2", kuririn, Face.ConfuseL);
		yield return Dialogue ("sennin3-1", sennin, Face.NormalR);
		yield return Dialogue ("lunch3-0", launch, Face.NormalR);
		yield return Dialogue ("goku3-2", goku, Face.LaughL);
		yield return Dialogue ("sennin3-2", sennin, Face.NormalR);
		yield return Dialogue ("goku3-3", goku, Face.ConfuseL);
		yield return Dialogue ("kuririn3-3", kuririn, Face.LaughL);
		yield return Encount ("stage10_field01_tutorial", "j_battle");
		// BGM is stopped before the post-battle fade and the town theme restarted after it, so the
		// battle music does not carry into the dialogue.
		Cydetec.SoundPlayer.StopBGM ();
		yield return WaitScreenFade ();
		Cydetec.SoundPlayer.PlayBGM ("Sounds/bgm/b_town");
		yield return Dialogue ("goku3-4", goku, Face.LaughL);
		yield return Dialogue ("sennin3-3", sennin, Face.NormalR);
		yield return Training4 ();
	}
	
	// 修行 4
	private IEnumerator Training4 ()
	{
		// Continues directly from Training3. It reuses the kuririn field set there, so it must not
		// run before Training3.
		yield return Effect.FadeOut (0, 0, 0, 1, 0.5f);
		yield return Wait (2);
		goku.SetTilePosition (53, Direction.Right);
		kuririn.SetTilePosition (55, Direction.Right);
		sennin.SetTilePosition (54, Direction.Left);
		yield return SetCameraPoint (56, 0);
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Dialogue ("sennin4-0", sennin, Face.NormalR);
		yield return Dialogue ("goku4-0", goku, Face.NormalL);
		Cydetec.SoundPlayer.PlaySE ("Sounds/se/s_boxing");
		yield return Effect.Flash (1, 1, 1, 0.2f, 4);
		yield return Dialogue ("goku4-1", goku, Face.ConfuseL);
		yield return Encount ("stage10_field01_sboss_02", "j_battle");
		// An instant fade to black before WaitScreenFade keeps the screen dark while characters
		// are moved for the narration.
		yield return Effect.FadeOut (0, 0, 0, 1, 0);
		yield return WaitScreenFade ();
		// Same solo-clear rule as Training2, but it records adventure[10].
		if (Party.ActiveCount == 1 && !@global.adventure [10]) {
			@global.adventure [10] = true;
			@global.num_adventure++;
			Achievement.Unlock (@global.num_adventure, "goku");
		}
		yield return Dialogue ("narration4-0");
		goku.SetTilePosition (1, Direction.Right);
		kuririn.SetTilePosition (3, Direction.Right);
		sennin.SetTilePosition (2, Direction.Left);
		yield return SetCameraPoint (4, 0);
		yield return Effect.FadeIn (0.5f, 0.5f);
		yield return Dialogue ("sennin4-1", sennin, Face.NormalR);
		yield return Effect.FadeOut (0, 0, 0, 1, 0.5f);
		yield return Dialogue ("narration4-1");
		// Ends the stage after the final narration; nothing after this point runs in this file.
		yield return ClearStage ();
	}
	
	// おばさんと赤ん坊イベ
	public IEnumerator Event32 ()
	{
		// Event 32 belongs to the NPC that CreateNPC places on tile 49 after the delivery quest.
		yield return goku.MoveTarget (Target, 0.2f, 3);
		if (Mathf.Abs (goku.TileX - Target.TileX) + Mathf.Abs (goku.TileY - Target.TileY) > 1)
			yield break;
		// State 3 is only reached through Event33's state-2 branch, so this final training opens
		// after the child scene.
		if (stage10.aunt_state == 3) {
			yield return Dialogue ("quest5-0", goku, Face.NormalL);
			yield return Dialogue ("quest5-1", Target, Face.NormalL);
			yield return Dialogue ("quest5-2", goku, Face.NormalL);
			yield return Training3 ();
		} else {
			yield return Dialogue ("quest1-0", Target, Face.None);
		}
	}

	// おばさんイベ
	public IEnumerator Event33 ()
	{
		// Aunt quest state machine stored in stage10.aunt_state: state 0 plays the request and
		// sets 1, state 1 repeats a reminder, state 2 plays the child scene and sets 3, and state
		// 3 gives a closing line.
		yield return goku.MoveTarget (Target, 0.2f, 3);
		if (Mathf.Abs (goku.TileX - Target.TileX) + Mathf.Abs (goku.TileY - Target.TileY) > 1)
			yield break;
		
		if (stage10.aunt_state == 0) {
			// The player steps to the tile left of the aunt and faces right, so the dialogue
			// portraits match their positions.
			yield return goku.Move (Target.TileX - 1, Target.TileY, 0.2f);
			goku.Dir = Direction.Right;
			yield return Wait (0.5f);
			yield return Dialogue ("quest2-0", goku, Face.NormalR);
			yield return Dialogue ("quest2-1", Target, Face.None);
			yield return Dialogue ("quest2-2", goku, Face.NormalR);
			yield return Dialogue ("quest2-3", Target, Face.None);
			yield return Dialogue ("quest2-4", goku, Face.NormalR);
			yield return Dialogue ("quest2-5", Target, Face.None);
			yield return Dialogue ("quest2-6", goku, Face.NormalR);
			stage10.aunt_state = 1;
			SaveData.Write (true);
		} else if (stage10.aunt_state == 1) {
			yield return goku.Move (Target.TileX - 1, Target.TileY, 0.2f);
			goku.Dir = Direction.Right;
			yield return Dialogue ("quest2-7", Target, Face.None);
		} else if (stage10.aunt_state == 2) {
			yield return Effect.FadeOut (0, 0, 0, 1, 0.5f);
			// Goku is placed right of the aunt and the child spawns below her. The child is a
			// local created only for this scene.
			goku.SetTilePosition (Target.TileX + 1, Target.TileY, Direction.Left);
			Target.Dir = Direction.Right;
			FieldCharacter child = Character (CharacterName.Hito3, Target.TileX, Target.TileY + 1, Direction.Right, -1);
			yield return Effect.FadeIn (0.5f, 0.5f);
			yield return Dialogue ("quest4-0", Target, Face.None);
			yield return Dialogue ("quest4-1", child, Face.None);
			yield return Dialogue ("quest4-2", Target, Face.None);			
			Cydetec.SoundPlayer.PlaySE ("Sounds/se/s_notice");
			yield return Dialogue ("quest4-3");			
			yield return Dialogue ("quest4-4", goku, Face.LaughR);
            yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
			child.RemoveSelf ();
            yield return Effect.FadeIn(0.5f, 0.5f);
            // Advanced after the child is removed and saved at once, which unlocks the Training3
            // path in Event32.
            stage10.aunt_state = 3;
			SaveData.Write (true);
		} else if (stage10.aunt_state == 3) {
			yield return Dialogue ("quest4-5", Target, Face.None);
		}
	}

#endregion

	/// <summary>
	/// Spawns the two quest NPCs. Their last arguments, 32 and 33, match Event32 and Event33.
	/// </summary>
	private void CreateNPC ()
	{
		Character (CharacterName.Hito2, 49, Direction.Left, 32);
		Character (CharacterName.Hito1, 52, Direction.Left, 33);
	}

	/// <summary>
	/// Spawns the five receivers. The first four are kept in fields for removal in Training2; the
	/// Hito4 drinker at tile 21 is not stored.
	/// </summary>
	private void CreateMilkTarget ()
	{
		milk1 = Character (CharacterName.Hito1, 17, Direction.Left, 16);
		milk2 = Character (CharacterName.Hito2, 18, Direction.Right, 17);
		milk3 = Character (CharacterName.Hito1, 19, Direction.Left, 18);
		milk4 = Character (CharacterName.Hito2, 20, Direction.Left, 19);
		Character (CharacterName.Hito4, 21, Direction.Left, 20);
	}

	/// <summary>
	/// Vendor event: after a greeting it opens a shop with the seven listed items.
	/// </summary>
	public IEnumerator Event60 ()
	{
		yield return Dialogue ("hostage0", CharacterName.Gyousyounin, Face.None);
		yield return Shop (
			new ItemName[] {
			ItemName.Hp_simple_0,
			ItemName.Hp_all_1,
			ItemName.Mp_simple_0,
			ItemName.Recovercapsule,
			ItemName.Grenade,
			ItemName.Bomb,
			ItemName.Kamehamecapsule_0
			}
		);
	}
}
