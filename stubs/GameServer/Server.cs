// Stands in for the game's server: the download folder, the SMAP API and the banner lists, on 127.0.0.1.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
	/// <summary>
	/// GET answers the folder's file at the path (download list, bundles, banner lists, images).
	/// A POST is a SMAP request (JSON): "list" answers every bundle download/&lt;attribute&gt;/&lt;id&gt;.&lt;revision&gt;.unity3d
	/// of the folder; "resource" answers the URL of the bundle with params[0].product_id. While the
	/// folder holds a file "maintenance", every POST answers the error "Maintenance".
	/// </summary>
	public class Server
	{
		readonly HttpListener listener = new HttpListener();
		readonly string folder;

		public Server(string folder, int port)
		{
			this.folder = Path.GetFullPath(folder);
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			listener.Start();
			Task.Run(Loop);
		}

		public void Stop()
		{
			listener.Close();
		}

		async Task Loop()
		{
			while (true)
			{
				HttpListenerContext c;
				try { c = await listener.GetContextAsync(); }
				catch (Exception) { return; }	// closed
				try { Answer(c); }
				catch (Exception e)
				{
					Console.WriteLine(e);
					c.Response.StatusCode = 500;
				}
				c.Response.Close();
			}
		}

		void Answer(HttpListenerContext c)
		{
			byte[] body;
			Console.WriteLine(c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath);
			if (c.Request.HttpMethod == "POST")
			{
				using (var r = new StreamReader(c.Request.InputStream, Encoding.UTF8))
					body = Encoding.UTF8.GetBytes(Smap(JsonNode.Parse(r.ReadToEnd()), "http://" + c.Request.Url.Authority + "/"));
			}
			else
			{
				var file = Path.Combine(folder, Uri.UnescapeDataString(c.Request.Url.AbsolutePath).TrimStart('/'));
				if (!File.Exists(file))
				{
					c.Response.StatusCode = 404;
					return;
				}
				body = File.ReadAllBytes(file);
			}
			c.Response.ContentLength64 = body.Length;
			c.Response.OutputStream.Write(body, 0, body.Length);
		}

		string Smap(JsonNode request, string root)
		{
			var answer = new JsonObject { ["error"] = "" };
			var command = (string)request["command"];
			var bundles = Bundles();
			if (File.Exists(Path.Combine(folder, "maintenance")))
				answer["error"] = "Maintenance";
			else if (command == "list")
				answer["result"] = new JsonArray(bundles.Select(b => (JsonNode)new JsonObject {
					["product_id"] = b.Id, ["resource_id"] = b.Id, ["resource_rev"] = b.Rev, ["resource_name"] = b.Id,
					["file_size"] = new FileInfo(b.File).Length, ["icon"] = false, ["attribute"] = b.Attribute }).ToArray());
			else if (command == "resource")
			{
				var param = request["params"][0];
				var id = (string)param["product_id"];
				var bundle = bundles.FirstOrDefault(b => b.Id == id);
				if (bundle == null)
					answer["error"] = "no resource " + id;
				else
					answer["result"] = new JsonObject {
						["url"] = root + Path.GetRelativePath(folder, bundle.File).Replace('\\', '/'),
						["sign"] = "",
						["meta_data"] = new JsonObject {
							["checksum"] = Convert.ToHexString(MD5.HashData(File.ReadAllBytes(bundle.File))).ToLowerInvariant(),
							["size"] = new FileInfo(bundle.File).Length, ["uiid"] = (string)param["uiid"] } };
			}
			else
				answer["error"] = "unknown command " + command;
			return answer.ToJsonString();
		}

		class Bundle { public string File, Attribute, Id, Rev; }

		// download/<attribute>/<id>.<revision>.unity3d
		Bundle[] Bundles()
		{
			var dir = Path.Combine(folder, "download");
			if (!Directory.Exists(dir)) return new Bundle[0];
			return Directory.GetFiles(dir, "*.unity3d", SearchOption.AllDirectories).Select(f =>
			{
				var name = Path.GetFileNameWithoutExtension(f);
				int dot = name.LastIndexOf('.'), rev;
				if (dot < 0 || !int.TryParse(name.Substring(dot + 1), out rev)) return null;
				return new Bundle { File = f, Attribute = Path.GetFileName(Path.GetDirectoryName(f)), Id = name.Substring(0, dot), Rev = rev.ToString() };
			}).Where(b => b != null).OrderBy(b => b.File, StringComparer.Ordinal).ToArray();
		}
	}
}
