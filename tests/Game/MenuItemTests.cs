/*
 * Checks the item bag, equipment and skill order, and buying from the shop, from the rows and
 * empty save that Menu.Start sets up. Each test checks its state again after a save-and-read round
 * trip. Items are added straight to ItemBag or bought through ShopScreen. The Buy helper registers
 * the confirmation scene before tapping a row, so the window that the tap opens finds those views.
 */
using System.Linq;
using Cydetec;
using UnityEngine;
using Xunit;

namespace Tests.Game {
	public class MenuItemTests {
		public MenuItemTests() {
			Menu.Start();
		}

		[Fact]
		public void StackablesMergeUpToTheirLimitAndACategoryHoldsItemMaxEntries() {
			ItemBag.Add(ItemName.Hp_simple_0, 5);
			// Hp_simple_0 stacks to 9, so 5 + 7 fills one entry of 9 and the 3 over it are not
			// kept. Bomb (sort 1) lists before Hp_simple_0 (sort 2), giving 2 then 9.
			ItemBag.Add(ItemName.Hp_simple_0, 7);
			ItemBag.Add(ItemName.Bomb, 2);
			Assert.Equal(new[] { 2, 9 }, ItemBag.FindAll(ItemCategory.Battle).Select(i => i.Number));

			// Katana does not stack, so its 2 take two entries. The 17 dresses then make 19 of the
			// 20, and Add still returns an entry.
			ItemBag.Add(ItemName.Katana, 2);
			Assert.NotNull(ItemBag.Add(ItemName.Dress1, 17));
			// At 19 of 20 entries IsEmpty(Equip) is still true. It turns false only once the
			// category is full.
			Assert.True(ItemBag.IsEmpty(ItemCategory.Equip));
			// Only one of these 5 fits, bringing Equip to 20, after which Add returns null for any
			// further equipment.
			ItemBag.Add(ItemName.Dress1, 5);
			Assert.Equal(20, ItemBag.FindAll(ItemCategory.Equip).Count);
			Assert.False(ItemBag.IsEmpty(ItemCategory.Equip));
			Assert.Null(ItemBag.Add(ItemName.Katana, 1));

			// Brings the bombs (entry 0) to 0, so after the round trip only the potion entry
			// remains.
			ItemBag.FindAll(ItemCategory.Battle)[0].Number -= 2;
			Menu.SaveAndRead();
			Assert.Equal(new[] { 9 }, ItemBag.FindAll(ItemCategory.Battle).Select(i => i.Number));
			Assert.Equal(ItemName.Hp_simple_0, ItemBag.FindAll(ItemCategory.Battle)[0].Data.ItemName);
			Assert.Equal(20, ItemBag.FindAll(ItemCategory.Equip).Count);
		}

		[Fact]
		public void EquippingAddsTheItemsStatsAndTakingItOffCutsHp() {
			Party.Add(StatusName.Goku);
			Party.Add(StatusName.Kuririn);
			Status goku = Party.Get(StatusName.Goku);
			ItemBag.Add(ItemName.Katana, 2);
			ItemBag.Add(ItemName.Dress1, 1);
			// Kuririn wears the first katana, so the second is the only one Goku's board can
			// offer.
			Party.Get(StatusName.Kuririn).EquipItem = ItemBag.FindAll(ItemCategory.Equip)[0];
			string slot = "{on{equip bg symbol{katana dress1} #label_title #label_detail} none}";
			EquipScreen screen = EquipScreen.CreateScreen(goku);
			Menu.Open(screen, "menu_equip", "status{chara{face name}} tab panelpage{on off button_next button_back} board{0" + slot + " 1" + slot + "}");
			UIView board = screen.OfType<ItemPageView>().Single().OfType<EquipBoard>().Single();
			// Only the katana nobody wears: the worn one is Kuririn's and the dress is his alone.
			Assert.True(board["0"]["on"].Active);
			Assert.False(board["1"]["on"].Active);

			// Equipping adds Stats(10, 20) to Goku's 60 power and 100 max HP.
			MainResource.Click(board["0"]["on"]["bg"]);
			Assert.Same(ItemBag.FindAll(ItemCategory.Equip)[1], goku.EquipItem);
			Assert.Equal(new[] { 70, 120 }, new[] { goku.Power, goku.HpMax });
			// Recovery fills Hp to the raised max, so the save carries 120.
			goku.Recovery();
			Menu.SaveAndRead();
			goku = Party.Get(StatusName.Goku);
			Assert.Equal(new[] { 70, 120 }, new[] { goku.Power, goku.Hp });
			Assert.NotNull(Party.Get(StatusName.Kuririn).EquipItem);

			// Taking the katana off drops the max back to 100, and Hp, which was 120, is cut down
			// to it.
			goku.EquipItem = null;
			Assert.Equal(new[] { 60, 100 }, new[] { goku.Power, goku.Hp });
		}

		[Fact]
		public void SkillsSortByMpCostThenSortOrder() {
			Party.Add(StatusName.Kuririn);
			Status kuririn = Party.Get(StatusName.Kuririn);
			// Growth.Power 5 brings Kuririn to the power 45 that kamehameha needs, so SetNewSkills
			// learns exactly that one.
			kuririn.Point = 15;
			kuririn.Growth.Power = 5;
			Assert.Equal(SkillName.Kuririn_kamehameha, kuririn.SetNewSkills().Single().SkillName);
			Assert.Equal(new[] { SkillName.Kuririn_zanzouken, SkillName.Kuririn_kick, SkillName.Kuririn_kamehameha }, kuririn.GetSkills().Select(s => s.Data.SkillName));

			// Orders by mp first: kamehameha (3), then the two at 5, with zanzouken (sort 1)
			// before kick (sort 2). The order survives the round trip.
			kuririn.SortSkills();
			Menu.SaveAndRead();
			Assert.Equal(new[] { SkillName.Kuririn_kamehameha, SkillName.Kuririn_zanzouken, SkillName.Kuririn_kick }, Party.Get(StatusName.Kuririn).GetSkills().Select(s => s.Data.SkillName));
		}
	}

	public class MenuShopTests {
		public MenuShopTests() {
			Menu.Start();
		}

		const string Row = "{on{bg symbol{hp_simple_0 bomb} blackpanel #label_title #label_detail =num_money} none}";

		// Taps a row, picks the quantity with "next" in the confirmation window and answers.
		static void Buy(UIView row, int nexts, bool yes) {
			// At the top level, views[5] is confirmation_item, views[8] is button_yes and views[9]
			// is button_no.
			UIView[] views = MainResource.Views("#label #label_title #label_detail symbol{hp_simple_0 bomb} stock_money{=num} " +
				"confirmation_item{=num_itemlimit =num_ok button_back button_next} confirmation_equip{chara} =num_money button_yes button_no bg");
			MainResource.Scene(UIPath.Scene.menu_shop_confirmation, views);
			MainResource.Click(row["on"]["bg"]);
			TestSetup.Frames(30);
			for (int i = 0; i < nexts; i++) {
				MainResource.Click(views[5]["button_next"]);
			}
			MainResource.Click(views[yes ? 8 : 9]);
			TestSetup.Frames(2);
		}

		[Fact]
		public void BuyingTakesPriceTimesQuantityOnlyWhenTheBagHasRoom() {
			Party.Zenny = 1000;
			ItemBag.Add(ItemName.Hp_simple_0, 7);
			// Grenade does not stack, so 19 grenades plus the potion stack fill all 20 battle
			// entries.
			ItemBag.Add(ItemName.Grenade, 19);
			ShopList.RemoveAll();
			ShopList.Add(ItemName.Hp_simple_0);
			ShopList.Add(ItemName.Bomb);
			ShopScreen screen = ShopScreen.CreateScreen();
			Menu.Open(screen, "menu_shop", "tab panelpage{on off button_next button_back} board{0" + Row + " 1" + Row + "} shopbg stock_money{=num}");
			UIView board = screen.OfType<ItemPageView>().Single().OfType<ShopBoard>().Single();
			// The battle items fill all 20 entries: more potions fit their stack, a first bomb fits nowhere.
			Assert.True(board["0"]["on"].UserInteraction);
			Assert.False(board["1"]["on"].UserInteraction);

			// Row 1 is not interactive, so tapping it buys nothing and takes no money.
			Buy(board["1"], 0, true);
			Assert.Equal(1000, Party.Zenny);
			Assert.Equal(0, ItemBag.Number(ItemData.Get(ItemName.Bomb)));

			// At most the 2 the stack still takes, at 50 each.
			Buy(board["0"], 3, true);
			// Three nexts ask for more than fits. Only 2 potions come, at 50 each, for 100, and
			// the now-full stack turns row 0 off.
			Assert.Equal(900, Party.Zenny);
			Assert.False(board["0"]["on"].UserInteraction);
			Menu.SaveAndRead();
			Assert.Equal(900, Party.Zenny);
			Assert.Equal(9, ItemBag.Number(ItemData.Get(ItemName.Hp_simple_0)));
		}
	}
}
