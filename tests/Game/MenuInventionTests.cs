using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cydetec;
using UnityEngine;
using Xunit;

namespace Tests.Game {
	public class MenuInventionTests {
		public MenuInventionTests() {
			Menu.Start();
		}

		// The expedition screen with its page of four stage slots, each holding every stage's view.
		static InventionStageScreen OpenStages() {
			string slot = "{" + string.Join(" ", Enumerable.Range(0, 12).Select(i => i + "{image name}")) + " on off}";
			MainResource.Scene("invention_quest_board", MainResource.Views("0" + slot + " 1" + slot + " 2" + slot + " 3" + slot));
			InventionStageScreen screen = InventionStageScreen.CreateScreen();
			Menu.Open(screen, "invention_quest", "panelpage{on off button_back button_next}");
			return screen;
		}

		[Fact]
		public void AnInventionIsCompleteOnceMadeNormaTimes() {
			Party.Add(StatusName.Goku);
			InventionBag.AddMaterial("1", 4);
			InventionBag.AddMaterial("2", 2);
			Invention radar = InventionBag.Get("1");
			// Opened over the invention list as InventionScreen opens it, with the list's input off.
			Menu.Field.UserInteraction = false;
			UIView[] views = MainResource.Views("bg panel_detail{black image{1{image name}} #0_label #0_num #0_label_shortage #0_num_shortage " +
				"#1_label #1_num #1_label_shortage #1_num_shortage #2_label #2_num #2_label_shortage #2_num_shortage} bottom_win{#label}");
			UISprite word = UISprite.CreateSpriteView("sprite_word", 0, 0), completion = UISprite.CreateSpriteView("sprite_completion", 0, 0);
			word.name = "sprite_word";
			completion.name = "sprite_completion";
			MainResource.Scene("invention_detail", views.Concat(new[] { word, completion }).ToArray());
			UIApplication.Add(InventionDetailScreen.CreateScreen(radar, s => { }));
			TestSetup.Frames(40);
			for (int i = 0; i < 2; i++) {
				Assert.False(radar.Completed);
				StandIn.Touch(0, new Vector2(320, 480), true);
				TestSetup.Frames(2);
				StandIn.Touch(0, new Vector2(320, 480), false);
				TestSetup.Frames(2);
				Menu.Answer(true);
				// A make below the norma redraws the counts the bag now holds (2 and 1 needed).
				if (i == 0) Assert.Equal(new[] { "02/02", "01/01" }, new[] { "0_num", "1_num" }.Select(n => ((UILabel)views[1][n]).Text));
			}
			Assert.True(radar.Completed);
			Assert.Equal(5, Party.Get(StatusName.Goku).Point);
			// Short of the second material: the first, though enough, is not taken.
			InventionBag.AddMaterial("1", 2);
			Assert.False(InventionBag.Create("1"));

			Menu.SaveAndRead();
			radar = InventionBag.Get("1");
			Assert.True(radar.Completed);
			Assert.Equal(new[] { 2, 2, 0 }, new[] { radar.Count, InventionBag.GetMaterial("1").Count, InventionBag.GetMaterial("2").Count });
		}

		[Fact]
		public void TurningPagesShowsOnlyThatPagesStages() {
			InventionStageScreen screen = OpenStages();
			UIPanel page = (UIPanel)screen["invention_quest"]["panelpage"];
			// Stages 0 to 8 are open, four a page: the first board comes back for the third page.
			System.Action<string> turn = button => {
				for (int i = 0; i < 2; i++) {
					MainResource.Click(page[button]);
					TestSetup.Frames(30);
				}
			};
			turn("button_next");
			UIPanel board = ((UIPanel)screen["PageView"]).OfType<InventionStageBoard>().Single(b => b.Active);
			Assert.True(board["0"]["8"].Active);
			Assert.False(board["1"].Active);
			// Back on the first page, that board shows a stage in every slot again.
			turn("button_back");
			Assert.True(board.Active);
			Assert.Equal(new[] { true, true, true, true }, Enumerable.Range(0, 4).Select(i => board[i + ""].Active && board[i + ""][i + ""].Active));
		}

		[Fact]
		public void AnExpeditionRollsItsCountAndItsReturnAddsTheMaterials() {
			InventionBag.SetGroupCompleted("1", true);
			InventionStageScreen screen = OpenStages();
			UIView[] dialog = MainResource.Views("label{#label_place #label0 #label_story} button_yes button_no bg");
			MainResource.Scene(UIPath.Scene.invention_dialog, dialog);
			MainResource.Click(screen["PageView"]["InventionStageBoard"]["0"]);
			TestSetup.Frames(30);
			MainResource.Click(dialog[1]);
			// Stage count 3 + the rate row's 2 + one completed set, all of the only material with weight.
			Assert.Equal(Enumerable.Repeat("1", 6), InventionStage.StageGetItems.Select(i => i.itemId));
			Assert.InRange(InventionStage.QuestRestTime, 1790, 1800);

			// Back to the field, as the walk animation's end leads.
			screen.PrevLevel();
			TestSetup.Frames(40);
			Menu.SaveAndRead();
			Assert.Equal(6, InventionStage.StageGetItems.Count);
			InventionStage.QuestStartTime -= 1800;
			string tiles = string.Join(" ", Enumerable.Range(0, 6).Select(i => i + "{get0{item anime}}"));
			Menu.Open(InventionResultScreen.CreateScreen(), "invention_result", "stage{0} tab button_all button_ok item_name getname item{" + tiles + "}");
			Menu.SaveAndRead();
			Assert.Equal(6, InventionBag.GetMaterial("1").Count);
			Assert.False(InventionStage.IsQuest);
		}
	}

	public class MenuAchievementTests {
		public MenuAchievementTests() {
			Menu.Start();
		}

		// Names of the test's achievements (their rows and texts come with the main_resource scene), as
		// a loaded table; TextResources.Delete drops it.
		static void Names(params string[] keys) {
			var files = (Dictionary<string, Dictionary<string, string>>)typeof(TextResources).GetField("files", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			files["achievements"] = keys.ToDictionary(k => k);
		}

		// The achievement_unlock scene; its name label once loaded.
		static UIPanel Popup() {
			UIView[] views = MainResource.Views("achievement{#label_bg #label_name #label_get}");
			MainResource.Scene("achievement_unlock", views);
			return (UIPanel)views[0];
		}

		[Fact]
		public void ReachingAnAchievementOnceAddsItsPointsOnce() {
			Party.Add(StatusName.Goku);
			Achievement[] all = Achievement.ToArray().Take(2).ToArray();
			Party.Zenny = 600;
			Party.Zenny = 300;
			ItemBag.Add(ItemName.Bomb, 3);
			Assert.Equal(new[] { 300, 3 }, all.Select(a => a.Number));
			Assert.Equal(0, Party.GrowPoint);

			Names("name1", "name2");
			Party.Zenny = 1500;
			UIPanel first = Popup();
			TestSetup.Frames(2);
			Party.Zenny = 2000;
			ItemBag.Add(ItemName.Bomb, 4);
			Assert.Equal(new[] { 1000, 5 }, all.Select(a => a.Number));
			Assert.Equal(30, Party.Get(StatusName.Goku).Point);
			// One reached while another's popup shows pops up after it.
			UIPanel second = Popup();
			Assert.Equal("name1", ((UILabel)first["label_name"]).Text);
			TestSetup.Until(() => (second["label_name"] as UILabel)?.Text == "name2", 400);
			TextResources.Delete("achievements");

			SaveData.Write(false);
			Achievement.LockAll();
			SaveData.Read();
			Assert.Equal(new[] { 1000, 5 }, all.Select(a => a.Number));
			Party.Zenny = 5000;
			ItemBag.Add(ItemName.Bomb, 1);
			Assert.Equal(30, Party.GrowPoint);
		}
	}
}
