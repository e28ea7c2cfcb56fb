/*
 * Runs battles end to end and checks their parts. BattleWorld resets the shared tables and save
 * sections, loads a small set of battle tables, skills and one item, and builds the field, the
 * battle and the scene views that are looked up by name. BattleRunTests let auto battles run to a
 * win, a loss and an escape. BattleTurnTests stop at the first command to check targets,
 * conditions and the enemy AI through BattleAIProbe. BattleCalcTests reseed the random source so
 * the draw a calculation makes can be computed in advance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cydetec;
using Tests.Framework;
using UnityEngine;
using Xunit;

namespace Tests.Game {
	/// <summary>
	/// The battle's world: a fresh party (Goku), the main_resource scene's battle tables, skills and
	/// items as that scene would hold them (a few rows), and the views of the battle's scenes.
	/// </summary>
	static class BattleWorld {
		/// <summary>
		/// Rows and tables are given as field name and value pairs.
		/// </summary>
		static T Row<T>(params object[] f) where T : new() { return MainResource.Row<T>(f); }

		static object Table<T>(params object[] rows) where T : ScriptableObject {
			// The element type comes from the asset's datas field, so every row must be of that
			// type. Array.Copy from an object array throws InvalidCastException otherwise.
			Type row = typeof(T).GetField("datas").FieldType.GetElementType();
			Array datas = Array.CreateInstance(row, rows.Length);
			Array.Copy(rows, datas, rows.Length);
			return MainResource.Asset<T>("datas", datas);
		}

		static EncountData Encount(string id, string type, string group, string condition = "none") {
			// Every encounter shares the normal script, the position set "one" and the test
			// background, and allows skills, items and escape. Only the id, enemy type, group and
			// condition differ.
			return Row<EncountData>("id", id, "enemy_group_id", group, "enemy_type", type, "script_name", "BattleSceneScriptNormal",
				"battle_position_id", "one", "bg_name", "bg_test", "encount_condition_id", condition, "use_skill", true, "use_item", true, "use_escape", true);
		}

		/// <summary>
		/// Each action row points at one sprite named after its type.
		/// </summary>
		static BattleActionData Action(string id, string type, string script, int count = 1) {
			return Row<BattleActionData>("id", id, "type", type, "scriptName", script, "spriteCount", count, "spriteName1", "sprites/battle/" + type);
		}

		/// <summary>
		/// These conditions deal direct damage, have no recovery condition and take the wait
		/// action; they differ only in power.
		/// </summary>
		static BattleConditionData Condition(string id, int power) {
			return Row<BattleConditionData>("id", id, "damage_type", "direct", "recovery_condition", "none", "action_type", "wait", "power", power);
		}

		static ItemData Skill(string name, int mp, float damage, ConditionParamData[] conditions = null, ConditionParamData[] forBoss = null) {
			// The boss fields are always filled. Without forBoss, separateForBoss is false and
			// both boss lists are empty.
			return Row<ItemData>("unique", name, "displayName", name.ToLower(), "actionType", "Skill", "target", "Enemy", "useMp", mp,
				"attackData", Row<AttackData>("attributeType", "Energy", "damageType", "Normal", "damage", damage, "hitRate", 100),
				"conditions", conditions ?? new ConditionParamData[0], "separateForBoss", forBoss != null, "conditionsForBoss", forBoss ?? new ConditionParamData[0],
				"attackDataForBoss", Row<AttackData>("damageType", "Normal", "hitRate", 100));
		}

		/// <summary>
		/// The tables, party and bag as a fresh start finds them (the main_resource scene's tables
		/// are read once and kept).
		/// </summary>
		public static void End() {
			// Start calls this before installing its own tables, so each test begins from the same
			// state whether or not the previous one disposed.
			MainResource.Reread(typeof(EncountData), typeof(EnemyGroupData), typeof(BattlePositionData), typeof(EncountConditionData),
				typeof(BattleConditionData), typeof(BattleActionData), typeof(BattleActionPatternData), typeof(StrongPointRate));
			MainResource.EmptySaveSections();
		}

		public static void Start() {
			TestSetup.Start();
			// Seed 7 fixes the rolls, so the auto-battle outcomes repeat.
			AppInfo.Debug = false;
			Cydetec.Random.Seed = 7;
			MainResource.Data();
			End();
			// "win" fights group one with the start condition, which gives the player power_up at
			// rate 1 for 3 turns. "lose" fights the boss group, and "escape" is typed LastBoss.
			// Group one has two rows, the second with continuous_id 1. A lone player stands at x
			// 400, a pair at 400 and 500, and group one's enemies at 120.
			MainResource.Tagged<BattleRef>("battle_res",
				"encountData", Table<SerializeEncountData>(Encount("win", "normal", "one", "start"), Encount("lose", "normal", "boss"), Encount("escape", "LastBoss", "one")),
				"enemyGroupData", Table<SerializeEnemyGroupData>(Row<EnemyGroupData>("id", "one", "battle_character_id", "mohikan", "active", true),
					Row<EnemyGroupData>("id", "one", "battle_character_id", "mohikan", "active", true, "continuous_id", 1),
					Row<EnemyGroupData>("id", "boss", "battle_character_id", "taopaipai", "active", true)),
				"battlePositionData", Table<SerializeBattlePositionData>(Row<BattlePositionData>("id", "Player", "count", 1, "_x", 400),
					Row<BattlePositionData>("id", "Player", "count", 2, "_x", 400), Row<BattlePositionData>("id", "Player", "count", 2, "_x", 500),
					Row<BattlePositionData>("id", "one", "count", 1, "_x", 120)),
				"encountConditionData", Table<SerializeEncountConditionData>(Row<EncountConditionData>("id", "none", "condition_id", "none", "target", "player"),
					Row<EncountConditionData>("id", "start", "displayName", "start", "condition_id", "power_up", "target", "player", "rate", 1, "turn", 3)),
				"battleConditionData", Table<SerializeBattleConditionData>(Condition("power_up", 10), Condition("anger", 5), Condition("sleep", 0),
					Row<BattleConditionData>("id", "zanzouken", "damage_type", "normal", "recovery_condition", "none", "action_type", "wait", "avoid_rate", 100)),
				"battleActionData", Table<SerializeBattleActionData>(Action("common", "wait", "None", 0), Action("common", "attack", "Attack"),
					Action("common", "damage", "Damage"), Action("common", "dead", "Dead"), Action("common", "avoid", "Avoid"),
					Action("common", "counter", "Counter"), Action("common", "skill", "Skill"), Action("common", "kamehameha", "Skill"), Action("goku", "wait", "None", 0), Action("kuririn", "wait", "None", 0),
					Action("mohikan", "dead", "EnemyDead"), Action("taopaipai", "dead", "EnemyDead")),
				"battleActionPatternData", Table<SerializeBattleActionPatternData>(
					Row<BattleActionPatternData>("id", "taopaipai", "actionId", "0", "pattern", "fixed", "battle_action_type", "skill", "skill_id", "kamehameha"),
					Row<BattleActionPatternData>("id", "taopaipai", "actionId", "0", "pattern", "fixed", "battle_action_type", "attack")),
				"strongPointRate", Table<SerializeStrongPointRate>(Row<StrongPointRate>("attack_id", "random", "defence_id", "random", "rate", 100),
					Row<StrongPointRate>("attack_id", "speed", "defence_id", "random", "rate", 150)));
			// A skill whose sleep lands on bosses only: its own list for them, rate 0 for the others.
			MainResource.Items("skill", Skill("Kamehameha", 5, 30), Skill("Rr_murasaki_03_sleep", 0, 0, new[] { new ConditionParamData(ConditionId.Sleep, false, 0, 2) },
				new[] { new ConditionParamData(ConditionId.Sleep, false, 100, 2) }));
			// The battle item stacks to 9 and targets friends.
			MainResource.Items("item", Row<ItemData>("unique", "Hp_simple_0", "isItem", true, "displayName", "hp_simple_0", "stack", 9, "canStack", true, "itemCategory", "Battle",
				"actionType", "Item", "target", "Friend"));
			// Goku joins the party and becomes its first active member.
			Party.Add(StatusName.Goku);
			Party.AddActive(StatusName.Goku);
		}

		public static UIPanel Panel(string name, params UIView[] children) {
			UIPanel panel = UIPanel.CreateUIPanel(name);
			foreach (UIView child in children) {
				// Reparenting places each child under the panel, where the tests reach it by name.
				child.transform.parent = panel.transform;
			}
			return panel;
		}

		public static UIView Box(string name, float x = 0, float y = 0) {
			// An 80 x 80 touchable box, so a tap at its world position lands on it.
			UIView view = UICollider.CreateBoxCollierView(x, y, 0, 80, 80);
			view.name = name;
			view.UserInteraction = true;
			return view;
		}

		public static UIView Label(string name) {
			UIView view = UILabel.CreateLabelView("", 0, 0, 0);
			view.name = name;
			return view;
		}

		/// <summary>
		/// The field the battle is connected from, the battle, and its battle_tab scene (command tabs,
		/// party status, auto mark, black cover, notice window) as that scene holds them.
		/// </summary>
		public static BattleScreen Open(string encount, out UIScreen field) {
			field = new GameObject("Field").AddComponent<UIScreen>();
			UIApplication.Add(field);
			// Two frames let the field come up before the battle is connected to it.
			TestSetup.Frames(2);
			// Each encounter id here has a single row.
			BattleScreen battle = BattleScreen.CreateScreen(EncountData.GetRandom(encount));
			field.ConnectLevel(battle);
			// The tests reach these views by name, such as
			// battle["battle_tab"]["select"]["button_04"].
			MainResource.Scene("battle_tab",
				Panel("select", Box("button_01"), Box("button_03"), Box("button_04", 100, 850), Box("button_05")), Panel("no_select"),
				Panel("status", Panel("0", Panel("chara", Box("face"), Box("name"))), Panel("1", Panel("chara", Box("face"), Box("name"))), Panel("2")),
				Box("auto"), Box("black"), Panel("win_1", Label("label")));
			return battle;
		}

		/// <summary>
		/// A fighter as BattleCalc sees one, without a screen.
		/// </summary>
		public static BattleCharacter Fighter(StatusName name, BattleCharacterKind kind) {
			BattleCharacter c = new GameObject(name.ToString()).AddComponent<BattleCharacter>();
			c.Kind = kind;
			c.StatusData = new BattleCharacterStatus(Status.CreateNewStatus(name));
			// At -1 CalcDamage works from the stats, while the tests that set 7 get exactly 7.
			c.FixedDamage = -1;
			// The manager is made for this character, and AddCondition and the hit tests use it.
			c.ConditionManager = BattleConditionManager.Create(c);
			return c;
		}

		/// <summary>
		/// A tap on the view a frame after it came up, as a player's finger can land at the soonest.
		/// </summary>
		public static void Tap(UIView view) {
			TestSetup.Frames(1);
			Ui.Tap(view.WorldPosition.x, view.WorldPosition.y);
		}
	}

	public class BattleRunTests : IDisposable {
		public BattleRunTests() {
			BattleWorld.Start();
		}

		public void Dispose() {
			BattleWorld.End();
		}

		static UIView Named(UIView view, string name) {
			view.name = name;
			return view;
		}

		static UIView Num(string name) {
			// Number views cut from a 320 x 24 strip, with digits 22 apart and centred.
			return Named(UINumber.CreateNumberView(Image.CreateImage("images/battle/battle_sys00", 0, 0, 320, 24), 0, 0, 0, 22, 5, Anchor.Center), name);
		}

		static UIView Img(string name) {
			return Named(UIImage.CreateImageView(Image.CreateImage("images/battle/battle_sys00", 0, 0, 100, 10), 0, 0), name);
		}

		static UIPanel Slot(string name, params UIView[] views) {
			// Every result slot holds bg_red and bg_red1 before its own views.
			return BattleWorld.Panel(name, new[] { BattleWorld.Box("bg_red"), BattleWorld.Box("bg_red1") }.Concat(views).ToArray());
		}

		[Fact]
		public void AnAutoBattleRunsTurnByTurnToAWinAndItsRewards() {
			// Auto battle lets the turns run without taps.
			BattleScreenData.AutoBattled = true;
			Status goku = Party.GetActive(0);
			BattleScreen battle = BattleWorld.Open("win", out _);
			// The result scene as it holds the member slots, money and exp counters.
			MainResource.Scene("result", Slot("0", BattleWorld.Box("button_grow"), BattleWorld.Box("image_etc"), Num("num_exp"), Num("num_lv"),
				Img("gauge_exp_bg"), Img("gauge_exp0"), Named(UISprite.CreateSpriteView("sprites/levelup", 0, 0, 0), "levelup"), BattleWorld.Panel("chara", BattleWorld.Box("face"), BattleWorld.Box("name"))),
				Slot("1"), Slot("2"), BattleWorld.Panel("stock_money", Num("num")), BattleWorld.Box("get"), Num("num_money"), Num("num_exp"), BattleWorld.Box("bg"));

			// Up to 3000 frames are allowed for the battle to reach its first turn.
			TestSetup.Until(() => battle.Data.Turn == 1, 3000);
			BattleCharacter enemy = battle.Script.EnemyCharaList[0];
			// The lone player stands at 400 and the group-one enemy at 120, from the position
			// rows.
			Assert.Equal(new[] { 400f, 120f }, new[] { battle.Script.PlayerCharaList[0].X, enemy.X });
			// The "start" encounter condition gave power_up before the first turn.
			Assert.True(battle.Script.PlayerCharaList[0].ConditionManager.Exist(ConditionId.Power_up));

			TestSetup.Until(() => UnityEngine.Object.FindObjectOfType(typeof(ResultScreen)) != null, 3000);
			Assert.False(enemy.IsLive());
			Assert.True(battle.Data.Turn > 2);
			Assert.True(goku.Hp < goku.HpMax);
			Assert.Equal(2, ItemBag.Number(ItemData.Get(ItemName.Hp_simple_0)));
			// The exp counter runs on the result screen, so the test waits for it to reach 24.
			TestSetup.Until(() => goku.Exp == 24, 3000);
			Assert.Equal(1, goku.Level);
			Assert.Equal(100, Party.Zenny);
		}
	
		[Fact]
		public void ALostBattleReachesTheRetryChoice() {
			BattleScreenData.AutoBattled = true;
			// At 1 HP the player falls to the boss.
			Party.GetActive(0).Hp = 1;
			BattleScreen battle = BattleWorld.Open("lose", out _);
			// The dialog_result scene: its text, background and the two choices, taking touches.
			UIView label = BattleWorld.Label("label"), bg = BattleWorld.Box("bg"), chapter = BattleWorld.Box("button_chapter", 420, 500);
			// The dialog panel takes touches itself so its buttons can be pressed.
			MainResource.Scene("dialog_result", label, bg, BattleWorld.Box("button_retrial", 220, 500), chapter).UserInteraction = true;

			// The wait ends once the prompt text is set, the background is shown and input is back
			// on.
			TestSetup.Until(() => ((UILabel)label).Text == "やりなおしますか？" && bg.Active && InputDevice.Enabled, 3000);
			Assert.False(battle.Script.PlayerCharaList[0].IsLive());
			BattleWorld.Tap(chapter);
			// battle == null becomes true once the battle's object is destroyed, through
			// UnityEngine.Object's equality.
			TestSetup.Until(() => battle == null && UIApplication.Get("ChapterScreen") != null, 3000);
		}

		[Fact]
		public void EscapeEndsTheBattleWithNoReward() {
			BattleScreenData.AutoBattled = true;
			BattleScreen battle = BattleWorld.Open("escape", out UIScreen field);
			// A last boss turns auto off, so the player's turn waits on the command tabs.
			TestSetup.Until(() => battle.Script != null && battle.Script.NowChara != null && battle["battle_tab"]["select"]["button_04"].Active, 3000);
			Assert.False(BattleScreenData.AutoBattled);
			BattleCharacter enemy = battle.Script.EnemyCharaList[0];
			// button_04, placed at (100, 850), came up active on the player's turn because the
			// last boss turned auto off.
			BattleWorld.Tap(battle["battle_tab"]["select"]["button_04"]);

			// The escape returns to the field, shown and updating again.
			TestSetup.Until(() => battle == null && field.Active && field.Status == UIScreen.ScreenStatus.Update, 3000);
			Assert.Equal(enemy.HpMax, enemy.Hp);
			// No exp, money or item was given.
			Assert.Equal(new[] { 0, 0, 0 }, new[] { Party.GetActive(0).Exp, Party.Zenny, ItemBag.Number(ItemData.Get(ItemName.Hp_simple_0)) });
		}
	}

	/// <summary>
	/// What the turn loop rests on, in a battle waiting for the player's command.
	/// </summary>
	public class BattleTurnTests : IDisposable {
		readonly BattleScreen battle;
		readonly BattleCharacter goku, kuririn, enemy;

		public BattleTurnTests() {
			BattleWorld.Start();
			// With auto off, the battle waits at the first player command.
			BattleScreenData.AutoBattled = false;
			// A party of Goku and Kuririn, each fighting from his own status data.
			Party.Add(StatusName.Kuririn);
			Party.AddActive(StatusName.Kuririn);
			battle = BattleWorld.Open("lose", out _);
			// Turn 1 with a NowChara set means the character lists are filled, and the fields
			// below read from them.
			TestSetup.Until(() => battle.Data.Turn == 1 && battle.Script.NowChara != null, 3000);
			goku = battle.Script.PlayerCharaList[0];
			kuririn = battle.Script.PlayerCharaList[1];
			enemy = battle.Script.EnemyCharaList[0];
		}

		public void Dispose() {
			BattleWorld.End();
		}

		[Fact]
		public void TargetsAreTheOtherSide() {
			// With no item, each side targets the other.
			Assert.Equal(new[] { enemy }, BattleTarget.GetTargetList(battle, goku, null));
			Assert.Equal(new[] { enemy }, BattleTarget.GetTargetList(battle, kuririn, null));
			Assert.Equal(new[] { goku, kuririn }, BattleTarget.GetTargetList(battle, enemy, null));
			ItemData skill = ItemData.Get(SkillName.Kamehameha), potion = ItemData.Get(ItemName.Hp_simple_0);
			Assert.Equal(new[] { enemy }, BattleTarget.GetTargetList(battle, goku, skill));
			Assert.Equal(new[] { goku, kuririn }, BattleTarget.GetTargetList(battle, enemy, skill));
			// The potion targets friends, so Goku's list is his own party.
			Assert.Equal(new[] { goku, kuririn }, BattleTarget.GetTargetList(battle, goku, potion));
			Assert.Equal(new[] { "Goku", "Kuririn" }, new[] { goku.DisplayName, kuririn.DisplayName });
		}

		[Fact]
		public void AConditionCountsDownAndEndsAPermanentOneStays() {
			int power = goku.StatusData.Power;
			goku.AddCondition(battle, ConditionId.Power_up, 1);
			goku.AddCondition(battle, ConditionId.Anger);
			// power_up adds 10 and anger adds 5, 15 in all over the base.
			Assert.Equal(power + 15, goku.StatusData.Power);
			goku.EndAction(battle);
			// After two action ends, the power_up given a count of 1 is gone, while anger, given
			// no count, stays.
			goku.EndAction(battle);
			Assert.False(goku.ConditionManager.Exist(ConditionId.Power_up));
			Assert.True(goku.ConditionManager.Exist(ConditionId.Anger));
			Assert.Equal(power + 5, goku.StatusData.Power);
		}

		[Fact]
		public void ABossOnlyConditionRollsItsOwnRate() {
			// As the skill menu's target choice starts it.
			battle.Script.StartAction(goku, BattleActionType.Skill, new List<BattleCharacter> { enemy }, ItemData.Get(SkillName.Rr_murasaki_03_sleep));
			// Sleep rolls the boss list's rate of 100, where the other list's rate of 0 would
			// never land.
			TestSetup.Until(() => enemy.ConditionManager.Exist(ConditionId.Sleep), 600);
		}

		[Fact]
		public void AFixedPatternKeepsCyclingWhenASkillBecomesUnaffordable() {
			BattleAIProbe ai = new GameObject("ai").AddComponent<BattleAIProbe>();
			ai.Set(battle, enemy);
			// The boss's fixed pattern opens with the Kamehameha skill.
			List<BattleActionType> picks = new List<BattleActionType> { ai.Next() };
			enemy.StatusData.Mp = 0;
			// At 0 MP the 5-MP skill row is dropped, and the attack row is picked.
			picks.Add(ai.Next());
			picks.Add(ai.Next());
			enemy.StatusData.Mp = 5;
			// Restoring 5 MP brings the skill row back.
			picks.Add(ai.Next());
			Assert.Equal(new[] { BattleActionType.Skill, BattleActionType.Attack, BattleActionType.Attack, BattleActionType.Skill }, picks);
		}
	}

	/// <summary>
	/// An AI that shows which pattern row it would act on next.
	/// </summary>
	public class BattleAIProbe : BattleAIScript {
		public void Set(BattleScreen screen, BattleCharacter chara) {
			// The AI gets every character of the running battle as its list.
			Init(screen, chara, screen.Script.CharaList);
		}

		public BattleActionType Next() {
			// Dropping rows by the character's current HP and MP first lets a change in MP show in
			// the very next pick.
			RemovePatternFromHpMp();
			return GetPattern().Type;
		}
	}

	public class BattleCalcTests : IDisposable {
		readonly BattleCharacter goku, mohikan;

		public BattleCalcTests() {
			BattleWorld.Start();
			// Standalone fighters, with no battle screen.
			goku = BattleWorld.Fighter(StatusName.Goku, BattleCharacterKind.Player);
			mohikan = BattleWorld.Fighter(StatusName.Mohikan, BattleCharacterKind.Enemy);
		}

		public void Dispose() {
			BattleWorld.End();
		}

		// The draw the next roll makes with this seed.
		static float Draw(int seed, float max) {
			// Reseeding after the draw makes the next roll inside BattleCalc produce the same
			// draw.
			Cydetec.Random.Seed = seed;
			float draw = Cydetec.Random.GetAbs(max);
			Cydetec.Random.Seed = seed;
			return draw;
		}

		[Fact]
		public void AnAttackHitsBySpeedAndAvoidAndDamagesByPowerTechnicAndDefence() {
			Assert.True(BattleCalc.CalcHitRate(goku, mohikan, 0));
			// Zanzouken has an avoid rate of 100.
			goku.ConditionManager.Add(ConditionId.Zanzouken, 0);
			// With zanzouken, Goku avoids the enemy's attack.
			Assert.False(BattleCalc.CalcHitRate(mohikan, goku, 0));
			mohikan.AttackHit = true;
			// AttackHit overrides the avoidance.
			Assert.True(BattleCalc.CalcHitRate(mohikan, goku, 0));
			goku.NotAttackHit = true;
			// NotAttackHit makes the attacker miss.
			Assert.False(BattleCalc.CalcHitRate(goku, mohikan, 0));
			// ((60 + 40 / 2) x 1.0 - (10 + 30 / 4) x 100%) x 0.8 to 1.2
			float spread = Draw(3, 0.4f) + 0.8f;
			// The damage is 63 scaled by the drawn spread of 0.8 to 1.2, then truncated.
			Assert.Equal((int)(63f * spread), BattleCalc.CalcDamage(goku, mohikan, false));
			goku.FixedDamage = 7;
			Assert.Equal(7, BattleCalc.CalcDamage(goku, mohikan, false));
		}

		[Fact]
		public void ASkillHitsByItsRateAndDamagesByItsPowerAndTechnic() {
			ItemData skill = ItemData.Get(SkillName.Kamehameha);
			Assert.True(BattleCalc.CalcHitRate(goku, mohikan, skill, 0));
			// ((30 + 40) x 1.0 - (10 + 30 / 4) x 100% energy defence) x 0.8 to 1.2
			float spread = Draw(4, 0.4f) + 0.8f;
			// The skill's damage is 53 scaled by the drawn spread, then truncated.
			Assert.Equal((int)(53f * spread), BattleCalc.CalcDamage(goku, mohikan, skill, false));
			// A percent skill takes its share of the target's HP, never all of it, whatever HP its user has.
			BattleCharacter boss = BattleWorld.Fighter(StatusName.Taopaipai, BattleCharacterKind.Enemy);
			Func<float, ItemData> percent = p => MainResource.Row<ItemData>("attackData", MainResource.Row<AttackData>("damageType", "Percent", "damage", p));
			mohikan.StatusData.Hp = 30;
			// 50 percent of the boss's HP gives 150, so that HP is 300. 100 percent stops at 299,
			// leaving 1.
			Assert.Equal(new[] { 150, 299 }, new[] { BattleCalc.CalcDamage(mohikan, boss, percent(50), false), BattleCalc.CalcDamage(mohikan, boss, percent(100), false) });
		}

		[Fact]
		public void APlayerCritsBySpeedAndTechnicAnEnemyByItsRateForHalfAsMuchAgain() {
			// (50 - 30 speed + (40 - 10 technic) / 2) % x 1.0; the enemy's rate is 0.
			for (int seed = 1; seed < 30; seed++) {
				// A draw up to 0.35 is the player's 35 percent critical, and the enemy's rate of 0
				// never crits.
				Assert.Equal(Draw(seed, 1f) <= 0.35f, BattleCalc.CalcCritical(goku, mohikan));
				Assert.False(BattleCalc.CalcCritical(mohikan, goku));
			}
			float spread = Draw(6, 0.4f) + 0.8f;
			// A critical multiplies the damage by 1.5.
			Assert.Equal((int)(63f * 1.5f * spread), BattleCalc.CalcDamage(goku, mohikan, true));
		}

		[Fact]
		public void TheStrongPointRateScalesAttackDamage() {
			goku.StatusData.Base.StrongPointType = StrongPointType.Speed;
			float spread = Draw(8, 0.4f) + 0.8f;
			// A speed attack against a random defence uses the row with rate 150, 1.5 times the
			// 100 of random against random.
			Assert.Equal((int)(63f * spread * 1.5f), BattleCalc.CalcDamage(goku, mohikan, false));
		}
	}
}
