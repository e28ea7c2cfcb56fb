/*
 * Scripts for one house scene, written as coroutine events. Each step is yielded so that it
 * finishes before the next one starts. Event0 sets up the scene and plays the opening story only
 * until stage1.init is set. The later-content path goes from Event2 to the dream in Event19.
 * Event22 runs a counted boss fight and then always wakes the party in Event23. The steps share
 * flags on stage1 and @global and persist them with SaveData.Write.
 */
using System.Collections;

public class s1_house : FieldScript {
	private FieldCharacter bulma_dream;
	private FieldCharacter songohan_dream;

	// 未初期化
	public IEnumerator Event0() {
		// 監視人 のいるきょくつと、いないきょくつで切り替え
		if( @global.endcontents ) {
			// This character only appears when @global.endcontents is set, and the returned
			// reference is not kept.
			Character( CharacterName.Gyousyounin, 10, Direction.Left, 10 );
		}

		// ブルマのユメ
		bulma_dream = Character( CharacterName.Bulma, 21, Direction.Right, 21 );
		
		// ソンゴハンのユメ
		songohan_dream = Character( CharacterName.Songohan, 22, Direction.Left, 22 );
		
		//
		// はじめてロード
		//
		if( !stage1.init ) {
			// The opening runs only while stage1.init is false. The screen is faded out first, so
			// the setup below happens out of view.
			yield return Effect.FadeOut( 0, 0, 0, 1, 0 );
		
			// ゴクウを常時最初にパーティに
			Party.Add( StatusName.Goku );
			// Goku joins the party and becomes active before he is placed. He is parked at tile
			// 15,40 with Active false, so he stays hidden until he is switched on for his
			// entrance.
			Party.AddActive( StatusName.Goku );
			goku.TileX = 15;
			goku.TileY = 40;
			goku.Active = false;
			
			//ブルマ
			FieldCharacter bulma = Character( CharacterName.Bulma, 16, 30, Direction.Left, -1 );
				
			//カーソル位置、設定
			yield return SetCamera( 15, 8 );
			
			// W191／火山遺跡
			Cydetec.SoundPlayer.PlayBGM( "Sounds/bgm/b_field" );

			// These short waits pace the cut scene between the music starting, the first line and
			// the eyecatch.
			yield return Wait( 0.5f );
			
			// ココはどこですか・・・
			yield return Dialogue( "start0" );

			yield return Wait( 2 );

			// The eyecatch finishes before the parallel fade-in and camera pan begin.
			yield return Effect.Eyecatch( 4.1f );
			
			// 肩にフェードインはじめる
			Parallel( Effect.FadeIn( 0, 5 ) );
			
			//カメラを動かす
			yield return SetCamera( 15, 31, 5 );

			// The pause lets the 5-unit camera move settle before Bulma speaks.
			yield return Wait( 1 );

			// まったく ここはどこよ
			yield return Dialogue( "start1", bulma, Face.NormalR );
			
			// ここは・・・
			yield return Dialogue( "start3", goku, Face.NormalL );
			
			//
			// ここは・・・画面にゴクウ現れ移動
			//
			goku.Active = true;
			// He walks from the hidden spot to 14,30, two tiles left of Bulma at 16,30, and then
			// turns right so the two face each other.
			yield return goku.Move( 14, 30, 0.2f );
			goku.Dir = Direction.Right;
			
			// まったく 待たせるワネ
			yield return Dialogue( "start2", bulma, Face.NormalR );
			
			// 起きたわね しばらく見ないうちにずいぶん たるんじゃったわね
			yield return Dialogue( "start4", bulma, Face.NormalR );
			
			// 何の はなしだ？
			yield return Dialogue( "start5", goku, Face.NormalL );
			
			// とぼけたって ムダよ	ウッカリじゃすまないわよ オカシな てまねきなんかして・・・
			yield return Dialogue( "start6", goku, Face.AngryL );
			
			// オカシなことは 何もしてねえゾ？
			yield return Dialogue( "start7", bulma, Face.NormalR );
			
			// カワイコちゃんと まちあわせてただけで なにが オカシいってんだよ？
			yield return Dialogue( "start8", goku, Face.ConfuseL );
			
			// まったく・・・ あきれて 何もいえないわね、そんな非常識なカッコしてるくせに
			yield return Dialogue( "start9", bulma, Face.NormalR );
			
			// ひじょうしきだ？ ひでぇコト いいやがるナァ
			yield return Dialogue( "start10", goku, Face.NormalL );
			
			// サァ いらっしゃい 今日は1日つきあってもらうわよ
			yield return Dialogue( "start11", bulma, Face.NormalR );
			
			// ア、ハハハ まいったナァ・・・
			yield return Dialogue( "start12", goku, Face.LaughL );
			
			// さあ！ おみせまわり 街まで行くわよ
			yield return Dialogue( "start13", bulma, Face.NormalR );
			
			// ウッ そ そんなァ
			yield return Wait( 1 );

			//
			// 俺様ともあろうものが・・・
			//
			yield return Dialogue( "start14", bulma, Face.NormalR );
			
			// 俺様ともあろうものが 今日1日女につきあうだと げんなり
			yield return Dialogue( "start15", goku, Face.AngryL );
			
			// キャハハ・・・
			yield return Dialogue( "start16", bulma, Face.NormalR );

			//
			//	カットイン
			//
			yield return Effect.Cutin( "event00", 4, 300 );
			
			//
			//	ゴクウをブルマの後ろに走らせる
			//
			yield return Wait( 0.5f );
			
			// ・・・・・・・・
			yield return Dialogue( "start17", goku, Face.ConfuseL );

			// とでも言うと思っていたの・・・
			yield return Dialogue( "start19", goku, Face.ConfuseL );
			
			// ふふふ さすがねゴクウ とっさの判断が できるなんて
			yield return Dialogue( "start20", bulma, Face.NormalR );

			// オスウツシテ ヤンヨーナ
			yield return Dialogue( "start21", goku, Face.NormalL );
			
			// アハハハ・・・・イタタタ・・・
			yield return Dialogue( "start22", bulma, Face.NormalR );
			
			// 男ダッタラ サッサトニゲロ
			yield return Dialogue( "start23", goku, Face.NormalL );

			// つかれ果てて、アンタがいると 楽しくて・・・
			yield return Dialogue( "start24", bulma, Face.NormalR );
			
			// つかれ果て ウミヲ見テル カメラ持ツナヨ
			yield return Dialogue( "start25", goku, Face.NormalL );
			
			// イジワルねぇ・・・　プン
			yield return Dialogue( "start26", bulma, Face.NormalR );
			
			// モトモトデグチ わるいクセニ
			yield return Dialogue( "start27", goku, Face.NormalL );
			
			// 何よ そのいいかた
			yield return Dialogue( "start28", bulma, Face.NormalR );
			
			// イクゾ 日が暮れちまウゾ
			yield return Dialogue( "start29", goku, Face.AngryL );
			
			// ちょっと まってよ
			yield return Dialogue( "start30", bulma, Face.NormalR );
			
			// ウグ・・・ ツカレチまったゼ
			yield return Dialogue( "start31", goku, Face.NormalL );
			
			// ・・・・・
			yield return Dialogue( "start32", bulma, Face.NormalR );
			
			// ン？ オイ オンナ なにか出て来たゾ
			yield return Dialogue( "start33", goku, Face.NormalL );
			
			// えっ？ なに？
			yield return Dialogue( "start34", bulma, Face.NormalR );
			
			//
			// ブルマ消えてゆく
			//
			yield return Effect.FadeOut( 0, 0, 0, 1, 0.5f );
			// Bulma's field character is removed while the screen is faded out, so she vanishes
			// off-screen. She then joins the party as a member in the next steps.
			bulma.RemoveSelf();
			
			//
			// たんさくナンでそこへ行くの？　若者だけねェ～
			//
			yield return SetCamera( goku );
			// Adding her to the party after removing the scene character means she continues as a
			// party member, not as a separate sprite.
			Party.Add( StatusName.Bulma );
			Party.AddActive( StatusName.Bulma );
			// Goku faces down before the fade-in so the tutorial starts with him in a neutral
			// pose.
			goku.Dir = Direction.Down;			
			yield return Effect.FadeIn( 0.5f, 0.5f );
			yield return Wait( 0.5f );
			
			// たんさくナンでそこへ行くの？　若者だけねェ～
			yield return Dialogue( "tutorial" );
			
			// The flag is set only after the tutorial. If the scene stops earlier, the whole
			// opening replays on the next load.
			stage1.init = true;
		} 
		
		// def変位置調整のため毎回セーブ
		SaveData.Write( true );
	}
	
	// 脱出ポイント
	public IEnumerator Event1() {
		// Leaves this house for s1_field0, passing 1 as the second argument.
		yield return Next( "s1_field0", 1 );
	}

	// 指輪
	public IEnumerator Event2() {
		// With later content unlocked, the ring spot starts the dream instead of giving the item.
		// stage1.indream stays true until Event23 clears it, and yield break skips the item code.
		if( @global.endcontents ) {
			stage1.indream = true;
			yield return Event19();
			yield break;
		}
		
		// house_item makes the gift one-time. The flag is set and saved only after the items are
		// added.
		if( stage1.house_item == false ) {
			// 気づいて・・・こっち・・・
			yield return Wait( 0.5f );
			yield return Dialogue( "item0", goku, Face.NormalL );
			// Goku is hidden while item1 plays and shown again facing down after item3.
			goku.Visible = false;
			yield return Dialogue( "item1" );
			yield return Dialogue( "item2", goku, Face.NormalL );
			yield return Dialogue( "item3" );
			goku.Dir = Direction.Down;
			goku.Visible = true;
			yield return Wait( 0.5f );
			
			// Adds 5 of Hp_simple_0 to the bag.
			ItemBag.Add( ItemName.Hp_simple_0, 5 );
			stage1.house_item = true;
 			// Saving right here keeps the one-time flag and the new items in step.
 			SaveData.Write( true );
		}
		
		// When the item was already taken, nothing happens.
		yield break;
	}
	
	// ユメ
	public IEnumerator Event19() {
		// The field music stops and the wind sound covers the switch into the dream.
		Cydetec.SoundPlayer.StopBGM();
		Cydetec.SoundPlayer.PlaySE( "Sounds/se/s_wind" );
		
		// The fade completes before the temple music starts and Goku is repositioned, so the move
		// is not seen.
		yield return Effect.FadeOut( 1, 1, 1, 1, 1 );
		Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_temple");
		
		yield return Wait( 0.5f );
		
		// Goku is placed and the camera moved while the screen is still faded out.
		goku.SetTilePosition( 20, Direction.Right );
		yield return SetCameraPoint( 24 );

		//１夜目
		if( !@global.endcontents_dream ) {
			// 約束の地へようこそ！
			yield return Dialogue( "songohan8-0", CharacterName.Songohan, Face.None );

			// Songohan's first line plays over the faded screen. The fade-in only starts after it.
			yield return Effect.FadeIn( 0, 1 );
			
			// ココはどこだ？
			yield return Dialogue( "goku8-0", goku, Face.ConfuseL );
			
			// 神殿・・・だろ
			yield return Dialogue( "songohan8-1", CharacterName.Songohan, Face.NormalR );
			
			// 寺なのか？
			yield return Dialogue( "goku8-1", goku, Face.ConfuseL );
			
			// ボロボロじゃないの
			yield return Dialogue( "bulma8-0", CharacterName.Bulma, Face.ConfuseL );
			
			// 違う世界・・・か？
			yield return Dialogue( "goku8-2", goku, Face.NormalL );
			
			// え、ウソ！
			yield return Dialogue( "bulma8-1", CharacterName.Bulma, Face.ConfuseL );
			
			// 地面は舗装されていないし・・・
			yield return Dialogue( "songohan8-2", CharacterName.Songohan, Face.NormalR );
			
			// ウソって、事実は もっと奇なり、だぜ
			yield return Dialogue( "goku8-3", goku, Face.LaughL );

			// 新しいプレイヤーキャラを君たちにあげよう・・・
			yield return Dialogue( "songohan8-3", CharacterName.Songohan, Face.NormalR );
			
			// The flag is set after the last line, so an interrupted first night replays in full.
			// Later runs take the second branch.
			@global.endcontents_dream = true;
		//２回目
		} else if( @global.endcontents_dream ) {
			// On later visits the screen fades in at once, with no opening line.
			yield return Effect.FadeIn( 0, 1 );
			
			// バルマックの野郎！
			yield return Dialogue( "goku9-0", goku, Face.NormalL );

			// アイツはまだ自分の力をよく理解していない・・・
			yield return Dialogue( "songohan9-0", CharacterName.Songohan, Face.NormalR );
		} 
		
		// Saves the dream flag so the first night is not repeated after a reload.
		SaveData.Write( true );
	}

	// ゴク×バルマ
	public IEnumerator Event21() {
		// A single random draw picks between two Bulma lines.
		int random = Cydetec.Random.GetIntAbs( 100 );
		
		// Values below 50 use bulma17-0, and any other value uses bulma17-1.
		if( random < 50 ) {
			// やるじゃない ゴクウ
			yield return Dialogue( "bulma17-0", CharacterName.Bulma, Face.LaughL );
		} else {
			// ちょっと待ってゴクウ
			yield return Dialogue( "bulma17-1", CharacterName.Bulma, Face.NormalL );
		}
	}
	
	// バルマ一回目終わり
	public IEnumerator Event22() {
		//１回目
		if( @global.endcontents_fight == 0 ) {
			// よし！じゃいっちょ変身するか・・・
			yield return Dialogue( "goku10-0", goku, Face.NormalL );
			
			// 変身するしかない！
			yield return Dialogue( "songohan10-0", CharacterName.Songohan, Face.NormalR );
			
			// バルマック１号と戦闘
			yield return Encount( "stage01_field01_boss_ex_01", "j_boss", true );
				
			// カンタンにできちゃうんだよな
			yield return Dialogue( "goku11-0", goku, Face.LaughL );
			
			// え！
			yield return Dialogue( "songohan11-0", CharacterName.Songohan, Face.NormalR );
			
			// あっけないってことさ・・・
			yield return Dialogue( "goku11-1", goku, Face.NormalL );
			
			// きこえない
			yield return Dialogue( "songohan11-1", CharacterName.Songohan, Face.NormalR );
		//２回目
		} else if( @global.endcontents_fight == 1 ) {
			// だからいっただろ、カンタンにできちまうって
			yield return Dialogue( "goku12-0", goku, Face.LaughL );
			
			// 残念だがゴクウ・・・
			yield return Dialogue( "songohan12-0", CharacterName.Songohan, Face.NormalR );
			
			// バルマック２号と戦闘
			yield return Encount( "stage01_field01_boss_ex_02", "j_boss", true );
				
			// このド素人！
			yield return Dialogue( "goku13-0", goku, Face.LaughL );

			//・・・・
			yield return Dialogue( "songohan13-0", CharacterName.Songohan, Face.NormalR );
		//３回目
		} else if( @global.endcontents_fight == 2 ) {
			// ・・・・やっぱり君じゃ無理だ・・・見ていることしかできないのか・・・
			yield return Dialogue( "songohan14-0", CharacterName.Songohan, Face.NormalR );

			// ドキがむねむねするぜ・・・
			yield return Dialogue( "goku14-0", goku, Face.NormalL );
			
			// バルマック３号と戦闘
			yield return Encount( "stage01_field01_boss_ex_03", "j_boss", true );
				
			// ま	当然よ・・・
			yield return Dialogue( "songohan15-0", CharacterName.Songohan, Face.NormalR );
			
			// そのままつかまってろよォ～
			yield return Dialogue( "goku15-0", goku, Face.LaughL );
			
			// 仕方ないよ・・
			yield return Dialogue( "songohan15-1", CharacterName.Songohan, Face.NormalR );
		//負け確定
		} else if( @global.endcontents_fight == 3 ) {
			// バルマック２号出せよッ、
			yield return Dialogue( "goku16-0", goku, Face.NormalL );
			
			// くっ・・・
			yield return Dialogue( "songohan16-0", CharacterName.Songohan, Face.NormalR );
			
			// バルマック３号と戦闘（勝てない）
			yield return Encount( "stage01_field01_boss_ex_03", "j_boss", true );
				
			// ま	当然よ・・・
			yield return Dialogue( "songohan15-0", CharacterName.Songohan, Face.NormalR );
			
			// そのままつかまってろよォ～
			yield return Dialogue( "goku15-0", goku, Face.LaughL );
			
			// 仕方ないよ・・
			yield return Dialogue( "songohan15-1", CharacterName.Songohan, Face.NormalR );
		}
		
		// The counter climbs 0 to 1 to 2 to 3 and then stops. From then on, every call replays the
		// branch for 3. A value outside 0 to 3 would skip the story and the fight but still lead
		// to Event23.
		if( @global.endcontents_fight < 3 ) {
			@global.endcontents_fight ++;
		}
		
		// Every pass through the fight ends by waking up in Event23.
		yield return Event23();
	}
	
	// 目覚め
	public IEnumerator Event23() {
		// This mirrors the dream entry: the music stops, the wind plays, and the screen fades out
		// before Goku is moved.
		Cydetec.SoundPlayer.StopBGM();
		Cydetec.SoundPlayer.PlaySE( "Sounds/se/s_wind" );
		
		yield return Effect.FadeOut( 1, 1, 1, 1, 1 );

		yield return Wait( 0.5f );
		
		// Goku is placed facing down and the camera follows him while the screen is out.
		goku.SetTilePosition( 23, Direction.Down );
		yield return SetCamera( goku );

		//
		// んっ？何だ　夢か　とりあえず一言
		//
		yield return Dialogue( "bulma18-0", CharacterName.Bulma, Face.None );
		// Bulma's first line plays before the fade-in, the same way Songohan's does in Event19.
		yield return Effect.FadeIn( 0, 1 );

		// The field music returns only after the scene is visible again.
		Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_field");
	
		yield return Wait( 0.5f );
		
		// Goku looks right, then left, then down, with half-second pauses, before he speaks.
		goku.Dir = Direction.Right;
		yield return Wait( 0.5f );
		goku.Dir = Direction.Left;
		yield return Wait( 0.5f );
		goku.Dir = Direction.Down;
		yield return Wait( 0.5f );
		
		// オハヨウ
		yield return Dialogue( "goku18-0", goku, Face.NormalL );
		
		// 明日もまたつきあってもらうからね
		yield return Dialogue( "bulma18-1", CharacterName.Bulma, Face.NormalR );
		
		// 今日はもうたくさんだぜ　ねかせてくれよ
		yield return Dialogue( "goku18-1", goku, Face.ConfuseL );
		
		// あら、疲れてない方がオカシイのよ？
		yield return Dialogue( "bulma18-2", CharacterName.Bulma, Face.NormalR );
		
		// ・・・
		yield return Dialogue( "goku18-2", goku, Face.ConfuseL );
		
		// ユメ終わり
		stage1.indream = false;

		// 目覚めたらあまりでセーブ
		SaveData.Write( true );
	}

	/// <summary>
	/// Plays a line for the shop character spawned in Event0 and then opens the shop.
	/// </summary>
	public IEnumerator Event10() {
		// 人質が居る店
		yield return Dialogue( "hostage0", CharacterName.Gyousyounin, Face.None );
		
		// The shop offers nine items in this order.
		yield return Shop(
			ItemName.Hp_simple_2,
			ItemName.Hp_all_2,
			ItemName.Mp_simple_2,
			ItemName.Recovercapsule,
			ItemName.Flashcapsule,
			ItemName.Sleepcapsule,
			ItemName.Groggycapsule,
			ItemName.Bigbomb,
			ItemName.Kamehamecapsule_2
		);
	}
}
