// The host: starts the server stand-in (or uses the address given), registers the game's scenes and
// prefabs, loads the first scene and plays the commands read from standard input.
using System;
using System.IO;
using System.Linq;
using StandInServer;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		/// <summary>
		/// Usage: Host [example] [http://127.0.0.1:PORT/] [--prefs FILE] [--install-from USERID]. Without an
		/// address the server stand-in starts on a free loopback port; without --prefs the device storage is
		/// a new file; --install-from makes this install one from the invite link of that user (its
		/// attribution data carries the inviter's id), else it is an organic install.
		/// </summary>
		public static void Main(string[] args)
		{
			var prefs = Array.IndexOf(args, "--prefs");
			EngineHost.PlayerPrefsPath = prefs >= 0 ? args[prefs + 1] : Path.Combine(Path.GetTempPath(), "device-" + Guid.NewGuid().ToString("N") + ".json");
			var inviter = Array.IndexOf(args, "--install-from");
			if (inviter >= 0)
				AppsFlyer.ConversionData = "{\"af_status\":\"Non-organic\",\"media_source\":\"recommendToFriend\",\"af_sub1\":\"" + args[inviter + 1] + "\"}";

			GameServer server = null;
			var baseUrl = args.FirstOrDefault(a => a.StartsWith("http://"));
			if (baseUrl == null)
			{
				server = new GameServer(GameServer.FindDataFolder());
				baseUrl = server.Start();
				Console.WriteLine("[host] server stand-in at " + baseUrl);
			}

			if (args.Contains("example")) ExampleSetup.Register(baseUrl);
			else GameSetup.Register(baseUrl);
			EngineHost.LoadScene(0);

			new Commands(Console.Out, true).Run(Console.In);
			if (server != null) server.Dispose();
		}
	}
}
