// The host: the commands a person types, one a line, played on the engine stand-in.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// tap NAME, down NAME, up NAME (pointer on the active object of that name), slide NAME VALUE (drag
	/// a slider's handle to that value), key NAME (a key for one frame), wait SECONDS (run frames),
	/// show (the active objects), quit. The end of the input is quit, and so is the game's own Application.Quit:
	/// the game gets OnApplicationQuit and the run ends once the requests it sent are answered.
	/// </summary>
	public class Commands
	{
		private readonly TextWriter output;
		private readonly bool realTime;

		/// <param name="realTime">Frames at the device's pace (1/60 s each); false runs them at once.</param>
		public Commands(TextWriter output, bool realTime)
		{
			this.output = output;
			this.realTime = realTime;
		}

		public void Run(TextReader input)
		{
			string line;
			while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
			{
				if (!this.Execute(line)) break;
			}
			EngineHost.ApplicationQuit();
			// the requests the game sent on quitting (its sync) are answered on the next frames: 5 s at most
			for (var clock = Stopwatch.StartNew(); HTTP.HttpRequest.Pending > 0 && clock.ElapsedMilliseconds < 5000; Thread.Sleep(1)) EngineHost.Step();
		}

		/// <summary>Plays one command; false for quit.</summary>
		public bool Execute(string line)
		{
			var parts = line.Trim().Split(new[] { ' ' }, 2);
			var argument = parts.Length > 1 ? parts[1].Trim() : string.Empty;
			switch (parts[0])
			{
				case "":
					return true;
				case "quit":
					return false;
				case "show":
					foreach (var shown in EngineHost.Show()) this.output.WriteLine(shown);
					return true;
				case "wait":
					this.Frames((int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) * 60));
					return true;
				case "key":
					KeyCode key;
					if (!Enum.TryParse(argument, true, out key)) break;
					EngineHost.PressKey(key);
					this.Frames(1);
					return true;
				case "slide":
					var slideParts = argument.Split(' ');
					var found = slideParts.Length == 2 ? GameObject.Find(slideParts[0]) : null;
					var slider = found != null ? found.GetComponent<UnityEngine.UI.Slider>() : null;
					if (slider == null) break;
					// a drag of the handle: only on an interactable slider, and onValueChanged runs
					if (slider.interactable) slider.value = float.Parse(slideParts[1], CultureInfo.InvariantCulture);
					this.Frames(1);
					return true;
				case "tap":
				case "down":
				case "up":
					if (!(parts[0] == "up" ? EngineHost.PointerUp(argument) : EngineHost.PointerDown(argument)))
					{
						this.output.WriteLine("[host] no active object named " + argument);
						return true;
					}
					this.Frames(1);
					if (parts[0] == "tap")
					{
						EngineHost.PointerUp(argument);
						this.Frames(1);
					}
					return true;
			}
			this.output.WriteLine("[host] commands: tap NAME, down NAME, up NAME, slide NAME VALUE, key NAME, wait SECONDS, show, quit");
			return true;
		}

		private void Frames(int count)
		{
			var clock = Stopwatch.StartNew();
			for (var frame = 1; frame <= count && !EngineHost.QuitRequested; frame++)
			{
				EngineHost.Step();
				var ahead = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
				if (this.realTime && ahead > 0) Thread.Sleep(ahead);
				else if (!this.realTime) Thread.Sleep(1);
			}
		}
	}
}
