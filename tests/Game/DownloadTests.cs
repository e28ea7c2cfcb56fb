/*
 * Runs the download screens and the banner against a local GameServer.Server that serves a copy of
 * the test www folder. The constructor picks a free loopback port and starts the server. It then
 * rewrites the game's setting URLs from port 8080 to that port, and Dispose rewrites them back.
 * Download() builds the views the download scene looks for and moves to the download screen. Most
 * tests then poll with TestSetup.Until until the strings/stage_names asset loads from a bundle, or
 * until a dialog appears, and then check the labels and the loaded data.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Cydetec;
using Tests.Framework;
using UnityEngine;
using Xunit;

namespace Tests.Game {
	/// <summary>
	/// The download screens and banners against the server stand-in, serving a copy of its own folder
	/// on a free loopback port.
	/// </summary>
	public class DownloadTests : IDisposable {
		/// <summary>
		/// A copy, so tests can add files such as maintenance, banner.csv or extra bundles without
		/// changing the source folder.
		/// </summary>
		readonly string folder;
		readonly int port;
		readonly GameServer.Server server;

		public DownloadTests() {
			TestSetup.Start();
			// Unloads any bundle an earlier test loaded, so Loaded() is false until this test
			// downloads again.
			CydetecResources.UnloadAssetsBundle();
			string www = Path.Combine(TestSetup.Root, "stubs/GameServer/www");
			folder = Path.Combine(StandIn.DataFolder, "www");
			foreach (string file in Directory.GetFiles(www, "*", SearchOption.AllDirectories)) {
				string to = Path.Combine(folder, Path.GetRelativePath(www, file));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(file, to);
			}
			// Binding port 0 makes the OS assign a free port; the listener is stopped so the
			// server can bind that same port.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			server = new GameServer.Server(folder, port);
			server.Start();
			Settings(8080, port, false);
		}

		public void Dispose() {
			server.Stop();
			// Puts the URLs back on 8080, because the next test's constructor looks for ":8080/"
			// to replace.
			Settings(port, 8080, false);
		}

		// The settings the game has read, with their URLs moved to another port.
		static void Settings(int from, int to, bool smap) {
			// platformData is a private static field, so it is read by reflection.
			object data = typeof(GameSettings).GetField("platformData", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			// Only string fields that are not null are rewritten; for example "…:8080/list"
			// becomes "…:51234/list" when the port is 51234.
			foreach (FieldInfo f in data.GetType().GetFields().Where(f => f.FieldType == typeof(string) && f.GetValue(data) != null)) {
				f.SetValue(data, ((string)f.GetValue(data)).Replace(":" + from + "/", ":" + to + "/"));
			}
			// Tests call Settings(port, port, true) to switch smap on only, since replacing a port
			// with itself changes no URL.
			data.GetType().GetField("smap_enable").SetValue(data, smap);
		}

		static bool Loaded() {
			// True once the downloaded bundle supplies the asset.
			return CydetecResources.LoadDownloads("strings/stage_names") != null;
		}

		// Goes from a screen to the download screen, as the logo does. The download scene is not
		// written: its views (connect, progress with now, max and rectload) are built as it holds them.
		static UIPanel Download() {
			// A plain screen that starts the transition, as the logo screen would.
			UIScreen logo = new GameObject("LogoScreen").AddComponent<UIScreen>();
			UIApplication.Add(logo);
			TestSetup.Frames(2);
			UIPanel progress = new GameObject("progress").AddComponent<UIPanel>();
			UIView[] views = { UILabel.CreateLabelView("0", 0, 0, 0), UILabel.CreateLabelView("0", 0, 0, 0), UIRect.CreateRectView(0, 0, 0, 400, 20, 1, 1, 1, 1) };
			string[] names = { "now", "max", "rectload" };
			for (int i = 0; i < views.Length; i++) {
				views[i].name = names[i];
				views[i].transform.parent = progress.transform;
			}
			UIView connect = UIRect.CreateRectView(0, 0, 0, 10, 10, 1, 1, 1, 1);
			connect.name = "connect";
			// Registers the built views as the download scene's connect view and progress panel.
			MainResource.Scene("download", connect, progress);
			logo.NextLevel(DownloadUtil.GetDownloadScreen());
			return progress;
		}

		[Fact]
		public void DownloadScreenReadsTheListAndLoadsEachBundle() {
			UIPanel progress = Download();
			TestSetup.Until(Loaded, 5000, 1);

			Assert.Equal(new[] { "base/text.1.unity3d" }, DownloadData.GetDownloads().Select(d => d.Name));
			Assert.Equal("1", (progress["now"] as UILabel).Text);
			// Resources.Load finds nothing, so the asset can only come from the bundle.
			Assert.Null(Resources.Load("strings/stage_names"));
			Assert.StartsWith("1:", (CydetecResources.Load("strings/stage_names") as TextAsset).text);

			// The same bundle again replaces the one held.
			string finished = null;
			DownloadData data = DownloadData.GetDownloads()[0];
			// The callback gets null on success; ?? "" turns that into "" so finished becomes
			// non-null either way, and "" means no error.
			CydetecResources.DownloadAssetBundle(data.Url, data.Version, e => finished = e ?? "", null);
			TestSetup.Until(() => finished != null, 5000, 1);
			Assert.Equal("", finished);
			Assert.True(Loaded());
		}

		[Fact]
		public void DownloadScreenWithTheServerDownRestoresTheLastList() {
			Download();
			TestSetup.Until(Loaded, 5000, 1);
			server.Stop();
			CydetecResources.UnloadAssetsBundle();
			// Empties the list in memory, so the second download must restore the earlier list
			// while the server is down.
			DownloadData.Read("<downloads/>", false);

			Download();
			TestSetup.Until(Loaded, 5000, 1);
			Assert.Equal(new[] { "base/text.1.unity3d" }, DownloadData.GetDownloads().Select(d => d.Name));
		}

		[Fact]
		public void DownloadSmapScreenLoadsTheBundlesOfTheDownloadAttribute() {
			Directory.CreateDirectory(Path.Combine(folder, "download/other"));
			// An extra bundle that the download attribute does not name; max stays 1, so it is not
			// counted.
			File.Copy(Path.Combine(folder, "download/base/text.1.unity3d"), Path.Combine(folder, "download/other/extra.2.unity3d"));
			Settings(port, port, true);
			UIPanel progress = Download();
			TestSetup.Until(Loaded, 5000, 1);

			Assert.Equal("1", (progress["max"] as UILabel).Text);
			Assert.StartsWith("1:", (CydetecResources.Load("strings/stage_names") as TextAsset).text);
		}

		[Fact]
		public void DownloadSmapScreenRetriesTheListAfterABundleFails() {
			// The second bundle's URL is cut at '#', so its GET answers 404 until that file exists.
			File.Copy(Path.Combine(folder, "download/base/text.1.unity3d"), Path.Combine(folder, "download/base/z#.2.unity3d"));
			Settings(port, port, true);
			UIPanel progress = Download();
			// The failed bundle leads to a retry prompt.
			TestSetup.Until(() => UIApplication.Get("YesNoWindow") != null, 5000, 1);
			// The cut URL now finds a file, so answering yes downloads both bundles and now
			// reaches 2.
			File.Copy(Path.Combine(folder, "download/base/text.1.unity3d"), Path.Combine(folder, "download/base/z"));
			Menu.Answer(true);
			TestSetup.Until(() => (progress["now"] as UILabel).Text == "2", 5000, 1);
		}

		[Fact]
		public void DownloadSmapScreenQuitsOnMaintenance() {
			File.WriteAllText(Path.Combine(folder, "maintenance"), "");
			Settings(port, port, true);
			Download();
			TestSetup.Until(() => UIApplication.Get("OKWindow") != null, 5000, 1);
			// Maintenance shows only the OK window and no retry prompt.
			Assert.Null(UIApplication.Get("YesNoWindow"));
		}

		[Fact]
		public void DownloadBannerShowsTheRowOfTodayAndOpensItsLink() {
			string root = "http://127.0.0.1:" + port + "/", image = root + "banner.png,";
			// Invariant culture keeps the yyyy/M/d form whatever the machine's locale.
			Func<int, string> day = d => DateTime.Now.AddDays(d).ToString("yyyy/M/d", CultureInfo.InvariantCulture);
			// The first row ended two days ago; the second runs from yesterday to tomorrow, so
			// only the second row is shown.
			File.WriteAllText(Path.Combine(folder, "banner.csv"),
				image + root + "old,320,300,0,top,2000/1/1," + day(-2) + "\n" +
				image + root + "today,320,600,0,top," + day(-1) + "," + day(1) + "\n");
			Banners.EnableBanner = true;
			TestSetup.Until(() => UIApplication.Get("BannerImage") != null, 5000, 1);

			// The tap lands on the shown banner, which opens its link.
			Ui.Tap(330, 610);
			Assert.Equal(root + "today", StandIn.OpenedURLs.Last());
		}
	}
}
