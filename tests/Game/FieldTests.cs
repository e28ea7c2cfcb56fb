using System;
using System.Linq;
using System.Reflection;
using Cydetec;
using Tests.Framework;
using UnityEngine;
using Xunit;

namespace Tests.Game {
	/// <summary>
	/// The field's world: the main_resource objects, the map scene's UniTile layers and the field's
	/// window scenes, built as those scenes would hold them (none of them is written).
	/// </summary>
	static class FieldWorld {
		const BindingFlags Static = BindingFlags.NonPublic | BindingFlags.Static;

		public static void Start() {
			TestSetup.Start();
			AppInfo.Debug = false;
			Cydetec.Random.Seed = 1;
			MainResource.Reread(typeof(EncountData));
			// A new Variables instance, built through its non-public constructor, keeps no stage
			// flags from an earlier test.
			typeof(Variables).GetField("instance", Static).SetValue(null, Activator.CreateInstance(typeof(Variables), true));
			FieldCharacterData.Clear();
			SaveData.ClearFieldBuffer();
			// The BGM the stage select or the previous map left playing.
			SoundPlayer.PlayBGM("Sounds/bgm/b_field");
			// Stage 13 sits in chapter 4 with 14 next: what the stage clear test checks.
			MainResource.Data(Stage(2, 1, 3), Stage(3, 1, 4), Stage(9, 3, 10), Stage(13, 4, 14), Stage(14, 5, 15));
			MainResource.Items("item", MainResource.Row<ItemData>("unique", "Treasurerader", "isItem", true, "displayName", "treasurerader", "itemCategory", "Normal"));
			MainResource.Tagged<BattleRef>("battle_res", "encountData", MainResource.Asset<SerializeEncountData>("datas", new[] {
				Encount("stage02_field01", "a"), Encount("stage02_field01", "b"), Encount("stage09_field01", "c"), Encount("stage02_field01_sboss_01", "d"), Encount("stage01_field01_sboss_01", "e") }));
			MainResource.EmptySaveSections();
		}

		static StageData Stage(int index, int chapter, int next) {
			return MainResource.Row<StageData>("index", index.ToString(), "chapter", chapter, "next", next);
		}

		static EncountData Encount(string id, string group) {
			return MainResource.Row<EncountData>("id", id, "enemy_group_id", group, "rate", 1, "bgm", "b_battle");
		}

		/// <summary>
		/// Dialogues return at once: the game's debug skip, as its "skip" button sets it.
		/// </summary>
		public static void Skip() {
			AppInfo.Debug = true;
			GameDebug.Init();
			MainResource.Set(typeof(GameDebug).GetField("instance", Static).GetValue(null), "isSkip", true);
		}

		/// <summary>
		/// The map scene's layers, 16 x 8 tiles of 32 dots: "switch" (start points), "event" (step
		/// events; none when null) and "ground" (boxes). Cells are (x, y from the bottom, number);
		/// a layer keeps number - 1 as UniTile does.
		/// </summary>
		public static void Map(int[] points, int[] events, params int[] boxes) {
			Layer("switch", points);
			if (events != null) {
				Layer("event", events);
			}
			TileLayer ground = Layer("ground", new int[0]);
			for (int i = 0; i < boxes.Length; i += 2) {
				// y counts from the bottom, so a row is 7 - y; (3, 0) is cell 7 * 16 + 3 = 115.
				ground.boxes[(7 - boxes[i + 1]) * 16 + boxes[i]] = true;
			}
		}

		static TileLayer Layer(string name, int[] cells) {
			TileLayer l = new GameObject(name).AddComponent<TileLayer>();
			l.layerSize = new Vector2(16, 8);
			l.tileSize = new Vector2(32, 32);
			// -1 is an empty tile, so a cell given number 1 is kept as 0.
			l.tiles = Enumerable.Repeat(-1, 128).ToArray();
			l.boxes = new bool[128];
			for (int i = 0; i < cells.Length; i += 3) {
				l.tiles[(7 - cells[i + 1]) * 16 + cells[i]] = cells[i + 2] - 1;
			}
			return l;
		}

		/// <summary>
		/// The field after the previous screen's NextLevel (as StageScreen and the scripts' Next do),
		/// once its map is in and its script idle.
		/// </summary>
		public static FieldScreen Enter(UIScreen from, FieldScreen field) {
			// With no previous screen, a blank one is added and given a frame to come up.
			if (from == null) {
				from = new GameObject("Start").AddComponent<UIScreen>();
				UIApplication.Add(from);
				TestSetup.Frames(1);
			}
			from.NextLevel(field);
			// Ready means a player is placed, the screen updates and no script is running.
			TestSetup.Until(() => field.Player != null && field.Status == UIScreen.ScreenStatus.Update && !Executor(field).Exists);
			return field;
		}

		public static FieldScreen Enter(string map) {
			return Enter(null, FieldScreen.CreateScreen(map, 1, Direction.Down));
		}

		/// <summary>
		/// s3_field0 entered again from s3_field with the invention still to make (invevent 2):
		/// start 1, point 20 above it, Bulma's point 21 two tiles right, event 10 between them.
		/// </summary>
		public static FieldScreen BackToS3Field0() {
			Variables.Activate(3);
			Variables.Instance.stage3.init = Variables.Instance.stage3.mapchange = true;
			Variables.Instance.stage3.invevent = 2;
			// Triples of (x, y, number); points 10 to 17 are laid at y 5 from x 5 to 12, away from
			// the start.
			int[] points = { 1, 1, 1, 1, 2, 20, 3, 1, 21, 6, 6, 50 };
			for (int i = 10; i < 18; i++) {
				points = points.Concat(new[] { i - 5, 5, i }).ToArray();
			}
			Map(points, new[] { 2, 1, 10 });
			return Enter("s3_field0");
		}

		public static FieldScriptExecutor Executor(FieldScreen field) {
			// The first executor, looked up among inactive children too.
			return field.GetComponentsInChildren<FieldScriptExecutor>(true)[0];
		}

		public static object Field(FieldScreen field, string name) {
			return Executor(field).Script.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Executor(field).Script);
		}

		public static FieldCharacter At(FieldScreen field, int tx, int ty) {
			return field.LayerPanel.Characters.FirstOrDefault(c => c.TileX == tx && c.TileY == ty);
		}

		/// <summary>
		/// A touch on a tile through the field camera, down for that many frames (a press is two:
		/// the second one is pressing), then up.
		/// </summary>
		public static void Tap(FieldScreen field, int tx, int ty, int frames = 1) {
			Vector3 a = field.FieldCamera.ScreenToWorldPoint(Vector3.zero), b = field.FieldCamera.ScreenToWorldPoint(Vector3.one);
			// The tile's world position as a fraction between the camera's screen corners 0 and 1;
			// with corners at 0 and 640, world 320 gives 0.5.
			Vector2 p = new Vector2((field.Map.ToWorldX(tx) - a.x) / (b.x - a.x), (field.Map.ToWorldY(ty) - a.y) / (b.y - a.y));
			StandIn.Touch(0, p, true);
			TestSetup.Frames(frames);
			StandIn.Touch(0, p, false);
			// One more frame lets the release be seen before the caller goes on.
			TestSetup.Frames(1);
		}

		/// <summary>
		/// The "win_message" scene a DialogueWindow loads; returns its message label.
		/// </summary>
		public static UILabel MessageScene() {
			UILabel message = UILabel.CreateLabelView("", 320, 800, 0);
			message.name = "label_message";
			UISprite tap = UISprite.CreateSpriteView("sprites/field/chara", 600, 900);
			tap.name = "message_tap";
			UIImage window = UIImage.CreateImageView(Ui.Image(600, 200), 320, 800);
			window.name = "talk_window";
			UIPanel plate = UIPanel.CreateUIPanel("win_name");
			UILabel name = UILabel.CreateLabelView("", 0, 0, 0);
			name.name = "label_name";
			name.transform.parent = plate.transform;
			MainResource.Scene("win_message", message, tap, window, plate);
			return message;
		}
	}

	/// <summary>
	/// Every field test starts in a fresh world and leaves the debug switch off.
	/// </summary>
	public abstract class FieldTest : IDisposable {
		protected FieldTest() {
			FieldWorld.Start();
		}

		public void Dispose() {
			AppInfo.Debug = false;
		}
	}

	public class FieldWalkTests : FieldTest {
		[Fact]
		public void AWalkGoesAroundABoxAndStopsAtTheRange() {
			// A map with no event layer.
			FieldWorld.Map(new[] { 1, 1, 1 }, null, 3, 0, 3, 1);
			FieldScreen field = FieldWorld.Enter("s2_field");

			FieldWorld.Tap(field, 5, 1, 2);
			// The menu is off while the player walks.
			Assert.False(field.ActiveMenu);
			TestSetup.Until(() => field.ActiveMenu);
			Assert.Equal(new Vector2(5, 1), field.Player.TilePosition);

			FieldWorld.Tap(field, 15, 1, 2);
			TestSetup.Until(() => field.ActiveMenu);
			// Tile 15 is out of the walk's range; the walk ends six tiles on, at 11.
			Assert.Equal(new Vector2(11, 1), field.Player.TilePosition);
		}
	}

	public class FieldScriptTests : FieldTest {
		[Fact]
		public void AFreshEntryRunsEvent0AndAStepRunsItsEventThroughTheBattle() {
			FieldWorld.Skip();
			Variables.Activate(2);
			FieldWorld.Map(new[] { 1, 1, 1 }, new[] { 2, 1, 1 });
			Assert.False(SaveData.Exists);
			FieldScreen field = FieldWorld.Enter("s2_field");
			// The field save starts with the map name, written as a BinaryReader string.
			Assert.Equal("s2_field", new System.IO.BinaryReader(new System.IO.MemoryStream(SaveData.FieldBuffer)).ReadString());

			FieldWorld.Tap(field, 2, 1, 2);
			TestSetup.Until(() => field.Next is BattleScreen && field.Next.Status == UIScreen.ScreenStatus.Update);
			Assert.Equal(UIScreen.ScreenStatus.Closed, field.Status);
			Assert.False(Variables.Instance.stage2.field_enemy0);
			// Deleting the save makes the Exists below prove that the return wrote it.
			SaveData.Delete();

			field.Next.PrevLevel();
			TestSetup.Until(() => field.ActiveMenu);
			// The enemy's flag is set only once the battle is left.
			Assert.True(Variables.Instance.stage2.field_enemy0);
			Assert.True(SaveData.Exists);
		}

		[Fact]
		public void TheFirstBattleIsFollowedByTheGrowTutorialOnceTheFieldHasFadedIn() {
			FieldWorld.Skip();
			Variables.Activate(1);
			MainResource.Items("skill");
			Party.Add(StatusName.Goku);
			FieldWorld.Map(new[] { 1, 1, 1, 10, 6, 10, 11, 6, 11, 12, 6, 12, 13, 6, 13 }, new[] { 2, 1, 4 });
			FieldScreen field = FieldWorld.Enter("s1_field0");
			FieldWorld.Tap(field, 2, 1, 2);
			TestSetup.Until(() => field.Next is BattleScreen && field.Next.Status == UIScreen.ScreenStatus.Update);

			field.Next.PrevLevel();
			TestSetup.Until(() => field.Next is GrowScreen && field.Next.Status == UIScreen.ScreenStatus.Update);
			Assert.False(Variables.Instance.global.tutorial0);
			field.Next.PrevLevel();
			// The tutorial flag is set only after the grow screen has closed.
			TestSetup.Until(() => Variables.Instance.global.tutorial0);
		}

		[Fact]
		public void BackWithTheInventionPendingBulmaWaitsAndHerEventRuns() {
			FieldWorld.Skip();
			FieldScreen field = FieldWorld.BackToS3Field0();
			Assert.Same(FieldWorld.At(field, 3, 1), FieldWorld.Field(field, "bulma"));

			FieldWorld.Tap(field, 2, 1, 2);
			// Bulma's event ends with the player moved to (1, 2).
			TestSetup.Until(() => field.ActiveMenu && field.Player.TilePosition == new Vector2(1, 2));
		}

		[Fact]
		public void BackAfterTheArrivalUronWaitsForHisFight() {
			Variables.Activate(3);
			Variables.Instance.stage3.arrival = true;
			int[] points = { 1, 1, 1, 3, 1, 4, 14, 6, 63 };
			for (int i = 8; i < 16; i++) {
				points = points.Concat(new[] { i - 5, 5, i }).ToArray();
			}
			FieldWorld.Map(points, null);
			FieldScreen field = FieldWorld.Enter("s3_field");
			FieldCharacter uron = FieldWorld.At(field, 3, 1);
			Assert.Equal(10, uron.EventIndex);
			Assert.Same(uron, FieldWorld.Field(field, "uron"));
		}

		[Fact]
		public void BackAfterTheBossTheFoodLeftIsPlacedAgain() {
			Variables.Activate(26);
			// The rocks are broken and the vines cut, so only the chests and the food stand.
			Variables.Instance.stage26.init = Variables.Instance.stage26.yajirobe = Variables.Instance.stage26.removeivy = true;
			Variables.Instance.stage26.rocks = Enumerable.Repeat(true, 9).ToArray();
			Variables.Instance.stage26.num_eat = 2;
			int[] numbers = { 1, 40, 41, 42, 50, 51, 52, 61, 62 };
			// Each number goes at (i, 1), so the points run from x 0 to 8.
			FieldWorld.Map(numbers.SelectMany((n, i) => new[] { i, 1, n }).ToArray(), null);
			FieldScreen field = FieldWorld.Enter("s26_field0");
			// Two of the six eaten: one tiger and the three mushrooms are left.
			Assert.Equal(new[] { 40, 50, 50, 50 }, field.LayerPanel.Characters.Select(c => c.EventIndex).Where(e => e == 40 || e == 50));
		}
	}

	public class FieldSaveTests : FieldTest {
		// s9_field1's points: start 1, rock 20 above it, the chest (40) beside that, the others far off.
		static void Map() {
			FieldWorld.Map(new[] { 1, 1, 1, 1, 3, 20, 3, 3, 40, 5, 6, 21, 6, 6, 22, 7, 6, 23, 8, 6, 24, 9, 6, 25, 10, 6, 26,
				11, 6, 45, 12, 6, 2, 13, 6, 3, 14, 6, 13, 15, 6, 50 }, new int[0]);
		}

		[Fact]
		public void ABrokenRockAndAnOpenedChestStayAfterASaveAndLoad() {
			FieldWorld.Skip();
			Variables.Activate(9);
			Map();
			FieldScreen field = FieldWorld.Enter("s9_field1");
			FieldWorld.Tap(field, 1, 3);
			// The rock at (1, 3) is gone once its event has run.
			TestSetup.Until(() => field.ActiveMenu && FieldWorld.At(field, 1, 3) == null);
			FieldWorld.Tap(field, 3, 3);
			TestSetup.Until(() => field.ActiveMenu && !Variables.Instance.global.ExistsTreasure(6));
			Vector2 at = field.Player.TilePosition;

			Map();
			FieldScreen loaded = FieldWorld.Enter(field, FieldScreen.CreateLoadScreen());
			Assert.Equal(at, loaded.Player.TilePosition);
			Assert.Null(FieldWorld.At(loaded, 1, 3));
			// The chest is back in its open state, not closed again.
			Assert.Equal("open", FieldWorld.At(loaded, 3, 3).CharaSprite.Sprite.Animation.name);
			Assert.Equal(1, FieldWorld.At(loaded, 3, 3).CharaSprite.PlayCount);
			Assert.Same(FieldWorld.At(loaded, 3, 3), FieldWorld.Field(loaded, "treasure9_0"));
			Assert.Same(FieldWorld.At(loaded, 12, 6), FieldWorld.Field(loaded, "enemy0"));

			Map();
			// A fresh entry, not a load, still finds the rock broken and the chest open.
			FieldScreen again = FieldWorld.Enter(loaded, FieldScreen.CreateScreen("s9_field1", 1, Direction.Down));
			Assert.Null(FieldWorld.At(again, 1, 3));
			Assert.NotNull(FieldWorld.At(again, 5, 6));
			Assert.Equal("open", FieldWorld.At(again, 3, 3).CharaSprite.Sprite.Animation.name);
		}

		[Fact]
		public void AfterTheMenuTheSaveHoldsTheBGMPlayingNow() {
			// Sound on, so the BGM is really played and its name saved.
			SoundPlayer.Enable = true;
			FieldWorld.Map(new[] { 1, 1, 1 }, new int[0]);
			FieldScreen field = FieldWorld.Enter("s2_field");
			StandIn.Key(KeyCode.Escape);
			TestSetup.Until(() => field.Next is MenuScreen && field.Next.Status == UIScreen.ScreenStatus.Update);
			field.Next.PrevLevel();
			TestSetup.Until(() => field.ActiveMenu && field.Status == UIScreen.ScreenStatus.Update);

			// A map event switches the BGM and saves.
			SoundPlayer.PlayBGM("Sounds/bgm/b_town");
			SaveData.Write(true);
			System.IO.BinaryReader saved = new System.IO.BinaryReader(new System.IO.MemoryStream(SaveData.FieldBuffer));
			Assert.Equal("s2_field", saved.ReadString());
			// The save holds the BGM playing at write time, not the b_field playing at entry.
			Assert.Equal("Sounds/bgm/b_town", saved.ReadString());
		}
	}

	public class FieldEncountTests : FieldTest {
		[Fact]
		public void ARate100EncounterFiresOnTheNextStepWithARowOfItsIdAndSavesOnReturn() {
			FieldWorld.Map(new[] { 1, 1, 1 }, new int[0]);
			FieldScreen field = FieldWorld.Enter("s2_field");
			FieldEncount.Set("stage02_field01", 100);

			FieldWorld.Tap(field, 4, 1, 2);
			TestSetup.Until(() => field.Next is BattleScreen && field.Next.Status == UIScreen.ScreenStatus.Update);
			// The encounter fires on the first step, from (1, 1) to (2, 1).
			Assert.Equal(new Vector2(2, 1), field.Player.TilePosition);
			Assert.Equal("stage02_field01", FieldEncount.Data.Id);
			SaveData.Delete();

			field.Next.PrevLevel();
			TestSetup.Until(() => field.ActiveMenu && field.Status == UIScreen.ScreenStatus.Update);
			Assert.True(SaveData.Exists);
		}
	}

	public class FieldStageTests : FieldTest {
		[Fact]
		public void ClearingAStageMakesItsNextAppearAndCountsTowardItsChapter() {
			FieldWorld.Skip();
			Variables.Activate(13);
			FieldWorld.Map(new[] { 1, 1, 1, 3, 3, 5, 3, 4, 6, 6, 6, 40 }, new[] { 2, 1, 4 });
			FieldScreen field = FieldWorld.Enter("s13_field1");

			FieldWorld.Tap(field, 2, 1, 2);
			TestSetup.Until(() => UIApplication.Get("StageScreen") != null);
			Assert.True(StageData.Get(13).IsClear);
			Assert.True(StageData.Get(14).IsAppear);
			Assert.Equal(1, StageData.GetClearCount(4));
			SaveData.Read();
			// After the clear, the save holds no field part.
			Assert.False(SaveData.ExistsField);
		}
	}

	public class FieldDialogueTests : FieldTest {
		[Fact]
		public void PagesEndingInANewlineOrATagTypeToTheirEndAndATapWhileTypingIsIgnored() {
			UILabel label = FieldWorld.MessageScene();
			DialogueWindow window = DialogueWindow.CreateDialogueWindow("win_message", "ab<wait=0.2/>c\n<page/>d<wait=0.2/><color=#ff0000>e</color>");
			bool finished = false;
			window.Finished += w => finished = true;
			UIApplication.Add(window);

			TestSetup.Until(() => label.Text == "ab");
			TestSetup.Until(() => label.Text == "abc\n");
			// The page ends in a newline and is typed to its end, so this tap turns to the next
			// page.
			Ui.Tap(320, 480);
			TestSetup.Until(() => label.Text == "d");
			// This tap comes while the page is still typing, and the text still types through to
			// its end.
			Ui.Tap(320, 480);
			TestSetup.Until(() => label.Text == "d<color=#ff0000>e</color>");
			Assert.False(finished);
			Ui.Tap(320, 480);
			// Only a tap on the last page's end finishes the window.
			Assert.True(finished);
		}
	}

	public class FieldHintTests : FieldTest {
		[Fact]
		public void TheTalkButtonShowsTheHintForTheStageFlags() {
			// The "field_button" scene's views.
			UIView[] buttons = new[] { "status", "talk", "battle" }.Select((name, i) => {
				// Buttons 200 wide at x 100, 320 and 540; a tap at (320, 880) lands on "talk".
				UIView view = UICollider.CreateBoxCollierView(100 + 220 * i, 880, 0, 200, 80);
				view.name = name;
				view.UserInteraction = true;
				return view;
			}).ToArray();
			MainResource.Scene("field_button", buttons).UserInteraction = true;
			FieldScreen field = FieldWorld.BackToS3Field0();
			UILabel label = FieldWorld.MessageScene();

			Ui.Tap(320, 880);
			// The hint for invevent 2, the invention still to make.
			TestSetup.Until(() => label.Text == "くまを倒す発明をしないとね！");
			Assert.False(field.ActiveMenu);
			Ui.Tap(320, 480);
			TestSetup.Until(() => field.ActiveMenu);
			var tables = (System.Collections.IDictionary)typeof(TextResources).GetField("files", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			// The hint table isn't kept once the hint is shown.
			Assert.False(tables.Contains("dialogue/hint03"));
		}
	}
}
