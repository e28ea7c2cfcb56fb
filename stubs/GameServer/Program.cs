// Stands in for the game's server: starts Server on 127.0.0.1 until the process is stopped.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	static class Program
	{
		// Arguments (optional): [port] [folder]; defaults: 8080 and the www folder shipped with it.
		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
			string folder = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "www");
			new Server(folder, port).Start();
			Console.WriteLine("Serving " + Path.GetFullPath(folder) + " at http://127.0.0.1:" + port + "/ (Ctrl+C stops)");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
