/*
 * Provides the shared menu test setup and the growth and party tests built on it. Menu.Start
 * registers item, skill and achievement rows through MainResource, empties the save sections and
 * adds a field screen. Each test class calls Start from its constructor, so Field exists before
 * Open connects a screen from it. Open and Answer register a scene's views before the frames that
 * load them, so the screen or dialog picks up those views. SaveAndRead writes then reads back, so
 * a test sees only what the save keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cydetec;
using UnityEngine;
using Xunit;

namespace Tests.Game {
	/// <summary>
	/// What every menu test starts from: the main_resource scene's tagged objects with a few rows
	/// (items, skills, achievements) as that scene would hold them, a screen to open the menus from,
	/// and the game's saved state emptied by reading an empty save.
	/// </summary>
	static class Menu {
		/// <summary>
		/// The screen that every menu is connected from. Each Start sets it anew.
		/// </summary>
		public static UIScreen Field;

		/// <summary>
		/// A null category makes a row with isItem false, as the skill rows use. The icon is the
		/// lowercased name, and members is split on spaces, with an empty string giving no entries.
		/// </summary>
		public static ItemData Item(string name, string category, bool stack, int number, int zenny, int sort, Ability effect = null, string members = "", Ability need = null, int mp = 0) {
			return MainResource.Row<ItemData>("unique", name, "isItem", category != null,
				"displayName", name, "itemCategory", category ?? "", "canStack", stack, "stack", number, "zenny", zenny, "sort", sort, "icon", name.ToLower(),
				"effectStatus", effect ?? new Ability(), "needStatus", need ?? new Ability(), "useMp", mp,
				"members", members.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		}

		public static Ability Stats(int power, int hp = 0) {
			return new Ability { Power = power, Hp = hp };
		}

		static Achievement Achievement(string index, string tag, int require, bool total, int point) {
			return MainResource.Row<Achievement>("index", index, "tags", new List<string> { tag }, "require", require, "isTotal", total, "point", point);
		}

		public static void Start() {
			TestSetup.Start();
			MainResource.Items("item",
				Item("Hp_simple_0", "Battle", true, 9, 50, 2),
				Item("Bomb", "Battle", true, 9, 100, 1),
				Item("Grenade", "Battle", false, 1, 80, 3),
				Item("Katana", "Equip", false, 1, 300, 1, Stats(10, 20), "Goku Kuririn"),
				Item("Dress1", "Equip", false, 1, 200, 2, Stats(5), "Kuririn"));
			MainResource.Items("skill",
				Item("Kuririn_kick", null, false, 1, 0, 2, members: "Kuririn", mp: 5),
				Item("Kuririn_kamehameha", null, false, 1, 0, 1, members: "Kuririn", need: Stats(45), mp: 3),
				Item("Kuririn_zanzouken", null, false, 1, 0, 1, members: "Kuririn", mp: 5));
			// Achievements 1 and 2 give 10 and 20 points, which make up the 30 Goku gets in the
			// achievement test.
			MainResource.Data(Achievement("1", "zenny", 1000, false, 10), Achievement("2", "bomb", 5, true, 20), Achievement("3", "invention", 1, false, 5));
			// An empty save: no money, points, members, items, inventions or expedition.
			MainResource.EmptySaveSections();
			Variables.Instance.global.tutorial4 = Variables.Instance.global.tutorial5 = true;
			MainResource.Scene("menu_button", MainResource.Views("help menu record"));
			Field = new GameObject("Field").AddComponent<UIScreen>();
			UIApplication.Add(Field);
			TestSetup.Frames(2);
		}

		/// <summary>
		/// Opens a menu screen from the field, with its scene built as the editor scene would hold it.
		/// </summary>
		public static UIPanel Open(UIScreen screen, string scene, string views) {
			// Registered before ConnectLevel so the screen finds these views as it loads. The 40
			// frames cover its opening.
			MainResource.Scene(scene, MainResource.Views(views));
			Field.ConnectLevel(screen);
			TestSetup.Frames(40);
			return (UIPanel)screen[scene];
		}

		/// <summary>
		/// Answers the next dialog (scene "dialog") with yes or no, once it has popped in; returns its question.
		/// </summary>
		public static string Answer(bool yes) {
			// views[0] is the question label, views[1] is yes and views[2] is no. The 30 frames
			// let the dialog pop in before the click.
			UIView[] views = MainResource.Views("#label button_yes button_no bg");
			MainResource.Scene("dialog", views);
			TestSetup.Frames(30);
			string question = ((UILabel)views[0]).Text;
			MainResource.Click(views[yes ? 1 : 2]);
			TestSetup.Frames(30);
			return question;
		}

		public static void SaveAndRead() {
			SaveData.Write(false);
			SaveData.Read();
		}
	}

	public class MenuGrowthTests {
		public MenuGrowthTests() {
			Menu.Start();
		}

		const string Grow = "status{chara{face name}} =num_growpoint tab{equip technic enter reset back} " +
			"grow_defence{=num_now =num_cost button_up button_up_no button} grow_power{=num_now =num_cost button_up button_up_no button} " +
			"grow_speed{=num_now =num_cost button_up button_up_no button} grow_technic{=num_now =num_cost button_up button_up_no button}";

		static Status Kuririn(int points) {
			Party.Add(StatusName.Kuririn);
			// GrowPoint is the party total. A member's Point is what remains after its own growth
			// costs, as the tests below show.
			Party.GrowPoint = points;
			return Party.Get(StatusName.Kuririn);
		}

		[Fact]
		public void RaisingCostsTheRequestWhileBelowParamMaxAndLearnsSkills() {
			// Kuririn's requests: power 3, speed 1; speed 40 + 959 reaches parammax 999.
			Status kuririn = Kuririn(975);
			// At speed's request of 1, a growth of 959 costs 959, leaving 975 - 959 = 16 and
			// putting speed at its 999 cap, so its up button is off.
			kuririn.Growth.Speed = 959;
			UIPanel grow = Menu.Open(GrowScreen.CreateScreen(kuririn), "menu_grow", Grow);
			Assert.Equal(16, kuririn.Point);
			Assert.False(grow["grow_speed"]["button_up"].Active);

			UIView powerUp = grow["grow_power"]["button_up"];
			// Five raises at 3 each spend 15 of the 16, leaving 1, which is too few for another.
			// Power becomes 40 + 5 = 45.
			for (int i = 0; i < 5; i++) {
				MainResource.Click(powerUp);
			}
			Assert.Equal(1, kuririn.Point);
			Assert.Equal(45, kuririn.Power);
			Assert.False(powerUp.Active);
			Assert.True(grow["grow_power"]["button_up_no"].Active);
			// Kamehameha needs power 45.
			Assert.Contains(kuririn.GetSkills(), s => s.Data.SkillName == SkillName.Kuririn_kamehameha);

			// Enter keeps the raises, and after the round trip growth and Point read back
			// unchanged.
			MainResource.Click(grow["tab"]["enter"]);
			TestSetup.Frames(40);
			Menu.SaveAndRead();
			kuririn = Party.Get(StatusName.Kuririn);
			Assert.Equal(new[] { 1, 5, 959 }, new[] { kuririn.Point, kuririn.Growth.Power, kuririn.Growth.Speed });
			Assert.Contains(kuririn.GetSkills(), s => s.Data.SkillName == SkillName.Kuririn_kamehameha);
		}

		[Fact]
		public void CancelAfterAResetRestoresTheStatsAndTheBalance() {
			Status kuririn = Kuririn(15);
			// Power growth 5 at 3 each spends all 15, so Point starts at 0.
			kuririn.Growth.Power = 5;
			UIPanel grow = Menu.Open(GrowScreen.CreateScreen(kuririn), "menu_grow", Grow);
			// A confirmed reset refunds all growth: Point 15, power growth 0.
			MainResource.Click(grow["tab"]["reset"]);
			Menu.Answer(true);
			Assert.Equal(new[] { 15, 0 }, new[] { kuririn.Point, kuririn.Growth.Power });

			// Defence costs 2, so seven raises spend 14 of 15.
			for (int i = 0; i < 7; i++) {
				MainResource.Click(grow["grow_defence"]["button_up"]);
			}
			Assert.Equal(1, kuririn.Point);
			// Escape asks to cancel. Yes undoes both the reset and the raises, restoring the state
			// the screen opened with.
			StandIn.Key(KeyCode.Escape);
			TestSetup.Frames(1);
			Menu.Answer(true);
			Assert.Equal(new[] { 0, 5, 0 }, new[] { kuririn.Point, kuririn.Growth.Power, kuririn.Growth.Defence });
		}
	}

	public class MenuPartyTests {
		public MenuPartyTests() {
			Menu.Start();
			foreach (StatusName name in new[] { StatusName.Goku, StatusName.Kuririn, StatusName.Yamcha, StatusName.Tenshinhan }) {
				Party.Add(name);
			}
		}

		static StatusName[] Lineup() {
			return Enumerable.Range(0, Party.ActiveCount).Select(i => Party.GetActive(i).Data.StatusName).ToArray();
		}

		// Drops a roster panel (indexed by the member's sort) on a party slot or a roster place.
		static void Drop(UIPanel party, int sort, string target) {
			// Roster panels are named by sort. In these tests that is Goku 0, Kuririn 1, Yamcha 2
			// and Tenshinhan 3.
			UIView panel = party[sort.ToString()];
			panel.Position = party[target].Position;
			// Moving the panel onto the target first means the Up event ends the drag there. The
			// 20 frames let the lineup update.
			MainResource.Click(panel, "Up");
			TestSetup.Frames(20);
		}

		[Fact]
		public void LineupHoldsOneToThreeDistinctMembersAndAFullOneSwaps() {
			Party.AddActive(StatusName.Goku);
			Party.AddActive(StatusName.Kuririn);
			Party.AddActive(StatusName.Goku);
			Party.AddActive(StatusName.Yamcha);
			Party.AddActive(StatusName.Tenshinhan);
			// The second Goku is ignored, and Tenshinhan does not fit a lineup already holding
			// three.
			Assert.Equal(new[] { StatusName.Goku, StatusName.Kuririn, StatusName.Yamcha }, Lineup());
			// Kuririn keeps his place in the lineup, but his roster panel turns non-interactive.
			Party.Get(StatusName.Kuririn).CanJoin = false;

			UIView[] views = MainResource.Views(string.Join(" ", Enumerable.Range(0, 8).Select(i => i + "{chara{face name}} charapanel_" + i)) + " partypanel_0 partypanel_1 partypanel_2");
			for (int i = 0; i < views.Length; i++) {
				// Spread 100 apart by list index, with party slots at y 100 and the rest at y 600,
				// so each drop lands on one target only.
				views[i].Position = new Vector3(100 * i, views[i].name.StartsWith("party") ? 100 : 600, 0);
			}
			MainResource.Scene("menu_party", views);
			PartyScreen screen = PartyScreen.CreateScreen();
			Menu.Field.ConnectLevel(screen);
			TestSetup.Frames(40);
			UIPanel party = (UIPanel)screen["menu_party"];
			Assert.False(party["1"].UserInteraction);

			// Tenshinhan dropped on slot 1 of a full lineup takes Kuririn's place.
			Drop(party, 3, "partypanel_1");
			Assert.Equal(new[] { StatusName.Goku, StatusName.Tenshinhan, StatusName.Yamcha }, Lineup());
			// Dropping on roster places takes Yamcha and then Tenshinhan out of the lineup.
			Drop(party, 2, "charapanel_2");
			Drop(party, 3, "charapanel_3");
			Assert.Equal(new[] { StatusName.Goku }, Lineup());
			// The last member has no way back to the roster.
			Drop(party, 0, "charapanel_0");
			Assert.Equal(new[] { StatusName.Goku }, Lineup());

			Party.AddActive(StatusName.Yamcha);
			// The round trip keeps both the lineup and Kuririn's CanJoin flag.
			Menu.SaveAndRead();
			Assert.Equal(new[] { StatusName.Goku, StatusName.Yamcha }, Lineup());
			Assert.False(Party.Get(StatusName.Kuririn).CanJoin);
		}

		[Fact]
		public void GrowPointsReachEveryMemberAndReadingASaveRestoresTheTotal() {
			Party.GrowPoint = 10;
			SaveData.Write(false);
			// While no growth is spent, every member's Point follows the total.
			Party.GrowPoint = 20;
			Assert.Equal(20, Party.Get(StatusName.Yamcha).Point);
			// Read brings back the 10 that was written.
			SaveData.Read();
			Assert.Equal(10, Party.GrowPoint);
			Party.GrowPoint = 15;
			Assert.Equal(new[] { 15, 15 }, new[] { Party.Get(StatusName.Goku).Point, Party.Get(StatusName.Yamcha).Point });
			// The total and each member's Point are both capped at 99999.
			Party.GrowPoint = 150000;
			Assert.Equal(new[] { 99999, 99999 }, new[] { Party.GrowPoint, Party.Get(StatusName.Goku).Point });
		}
	}
}
