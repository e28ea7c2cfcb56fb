using System;
using System.IO;
using System.Linq;
using Cydetec;
using UnityEngine;
using Xunit;
using static Tests.Game.MainResource;

namespace Tests.Game {
	public class SaveTests {
		public SaveTests() {
			TestSetup.Start();
			// The objects only the main_resource scene makes, with the rows these tests need: two stages and an
			// achievement counting zenny (tag "data"), one piece of equipment (tag "item"), no skills (tag "skill").
			Data(Row<StageData>("chapter", 1, "index", "1", "isAppear", true), Row<StageData>("chapter", 1, "index", "2"),
				Row<Achievement>("index", "1", "tags", new[] { "zenny" }.ToList(), "require", 1000));
			Items("item", Row<ItemData>("unique", "Sleepring", "isItem", true, "itemCategory", "Equip", "stack", 1));
			Items("skill");
			EmptySaveSections();
			SaveData.ClearFieldBuffer();
		}

		[Fact]
		public void FirstStartWritesASaveAndSaveThenReadRestoresEverySection() {
			// No save yet: Read writes one from the current state, with no field data.
			Assert.False(SaveData.Exists);
			SaveData.Read();
			Assert.True(SaveData.Exists);
			Assert.False(SaveData.ExistsField);

			Party.Add(StatusName.Goku);
			Party.AddActive(StatusName.Goku);
			Party.Zenny = 500;
			ItemBag.Add(ItemName.Sleepring);
			Status goku = Party.Get(StatusName.Goku);
			goku.EquipItem = ItemBag.FindAll(ItemCategory.Equip).Single();
			goku.Hp = 7;
			StageData.Get(1).IsClear = true;
			StageData.Appear(2);
			Variables.Activate(1);
			Variables.ActiveData.OpenTreasure(2);
			Variables.Instance.global.tutorial0 = true;
			GameFunction.Unlock(Function.Invention);
			// A field buffer as FieldScreen.GetScreenBuffer gives it (no field screen here); Write(false) keeps it.
			byte[] field = { 1, 2, 3 };
			typeof(SaveData).GetProperty("FieldBuffer").SetValue(null, field);
			SaveData.Write(false);

			EmptySaveSections();
			Achievement.LockAll();
			StageData.Get(1).IsClear = StageData.Get(2).IsAppear = false;
			Variables.Activate(1);
			Variables.Instance.global.tutorial0 = false;
			GameFunction.Lock(Function.Invention);
			SaveData.ClearFieldBuffer();

			SaveData.Read();
			Assert.Equal(500, Party.Zenny);
			Assert.Equal(500, Achievement.ToArray().Single().Number);
			goku = Party.GetActive(0);
			Assert.Equal(StatusName.Goku, goku.Data.StatusName);
			Assert.Equal(7, goku.Hp);
			Assert.Same(ItemBag.FindAll(ItemCategory.Equip).Single(), goku.EquipItem);
			Assert.Equal(ItemName.Sleepring, goku.EquipItem.Data.ItemName);
			Assert.True(StageData.Get(1).IsClear && StageData.Get(2).IsAppear);
			Assert.False(Variables.ActiveData.ExistsTreasure(2));
			Assert.True(Variables.Instance.global.tutorial0);
			Assert.True(GameFunction.IsUnlocked(Function.Invention));
			Assert.Equal(field, SaveData.FieldBuffer);
			Assert.True(SaveData.ExistsField);

			// Data without the saved achievement: its entry is skipped and the rest still loads.
			Set(Achievement.ToArray().Single(), "index", "2");
			Party.Zenny = 0;
			SaveData.Read();
			Assert.Equal(500, Party.Zenny);
		}

		[Fact]
		public void ADamagedSaveIsRefusedAndReplacedByTheCurrentState() {
			Party.Zenny = 300;
			SaveData.Write(false);
			string path = Path.Combine(CydetecFile.GetDataPath(), "data.bin");
			byte[] good = File.ReadAllBytes(path);
			// A byte of the "MiT" header, then one of the CRC.
			foreach (int at in new[] { 1, good.Length - 1 }) {
				byte[] bad = (byte[])good.Clone();
				bad[at] ^= 1;
				File.WriteAllBytes(path, bad);
				Party.Zenny = 900;
				SaveData.Read();
				Assert.Equal(900, Party.Zenny);
				byte[] written;
				Assert.True(CydetecFile.Read("data.bin", out written));
			}
		}

		static void WriteTime(long seconds) {
			CydetecFile.Write(BonusPointTimer.SaveFile, BitConverter.GetBytes(seconds));
		}

		[Fact]
		public void SleepBonusComesOncePerPeriodAndMovesTheBaseTime() {
			Party.Add(StatusName.Goku);
			Status goku = Party.Get(StatusName.Goku);
			int point = goku.Point, raised = 0;
			Action count = () => raised++;
			BonusPointTimer.PointUpdated += count;
			ScheduleNotification.Enable = true;
			ScheduleNotification.CancelAllNotifications();
			try {
				// The first start only sets the base time and schedules the reminder.
				BonusPointTimer.StartBonusTimer();
				TestSetup.Frames(2);
				Assert.Equal(point, goku.Point);
				Assert.True(CydetecFile.Exists(BonusPointTimer.SaveFile));
				Assert.Equal("ポイントがたまりました！", AndroidNotification.Scheduled["sleep"].Value);

				// A base time two and a half periods ago, as a later start finds it: one grant, then none
				// until a full period has passed again.
				UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType(typeof(BonusPointTimer)));
				TestSetup.Frames(1);
				long period = GameSettings.SleepHours * 3600L;
				WriteTime(UnixTime.UnixTimeSeconds - period * 5 / 2);
				SaveData.Write(false);
				BonusPointTimer.StartBonusTimer();
				BonusPointTimer.StartBonusTimer();
				TestSetup.Frames(150);
				Assert.Equal(1, raised);
				Assert.Equal(point + GameSettings.SleepPoint, goku.Point);
				byte[] time;
				Assert.True(CydetecFile.Read(BonusPointTimer.SaveFile, out time));
				Assert.InRange(BitConverter.ToInt64(time, 0), UnixTime.UnixTimeSeconds - 5, UnixTime.UnixTimeSeconds);
				Assert.InRange((AndroidNotification.Scheduled["sleep"].Key - DateTime.Now).TotalSeconds, period - 10, period);
				// The grant is saved with its time: loading the save (as Continue does) keeps it.
				SaveData.Read();
				Assert.Equal(point + GameSettings.SleepPoint, Party.Get(StatusName.Goku).Point);
			} finally {
				BonusPointTimer.PointUpdated -= count;
			}
		}
	}
}
