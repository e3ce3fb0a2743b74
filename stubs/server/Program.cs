// Stand-in for the game server and the analytics server: starts them on 127.0.0.1 and serves until stopped.
using System;
using System.Threading;

namespace StandInServer
{
	public static class Program
	{
		/// <summary>
		/// Usage: Server [port] [dataFolder]. Port 0 or none takes a free one; the base address is printed.
		/// </summary>
		public static void Main(string[] args)
		{
			var port = args.Length > 0 ? int.Parse(args[0]) : 0;
			using (var server = new GameServer(args.Length > 1 ? args[1] : GameServer.FindDataFolder()))
			{
				Console.WriteLine("game server at " + server.Start(port));
				Console.WriteLine("analytics server at " + server.AnalyticsUrl);
				var stop = new ManualResetEvent(false);
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
				stop.WaitOne();
			}
		}
	}
}
