// Stand-in for the Unity engine: the host's handle on the engine (registrations, the frame loop, input, taps, what is on screen).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	/// <summary>
	/// Drives the engine stand-in. Every frame is one Step: pending Starts, FixedUpdate, Update, coroutines
	/// (null / WaitForSeconds / nested / WWW / async loads), Animator updates, LateUpdate, WaitForEndOfFrame
	/// coroutines, destroys, then a requested scene load; then game time moves on by 1/60 s * Time.timeScale.
	/// Application.LoadLevel loads at the end of the current frame; LoadScene here loads at once.
	/// </summary>
	public static class EngineHost
	{
		/// <summary>Where every Debug and device line goes.</summary>
		public static TextWriter Output = Console.Out;

		/// <summary>Set by Application.Quit (and ApplicationQuit); the host then ends the run.</summary>
		public static bool QuitRequested;

		/// <summary>Names of the audio clips played (Play and PlayOneShot), in order.</summary>
		public static readonly List<string> Played = new List<string>();

		/// <summary>The device storage file of PlayerPrefs.</summary>
		public static string PlayerPrefsPath
		{
			get { return PlayerPrefs.FilePath; }
			set { PlayerPrefs.FilePath = value; }
		}

		/// <summary>
		/// A fresh world: everything goes without messages, registrations are cleared, time 0, no input; the test
		/// settings (Social.Active, Advertisement.NextResult, Application.internetReachability) are back to default.
		/// </summary>
		public static void Reset()
		{
			World.Clear();
			SceneLoading.Clear();
			Resources.Clear();
			Array.Clear(LayerMask.names, 8, 24);
			Time.Reset();
			Input.Clear();
			Pointer.Clear();
			Played.Clear();
			Social.Active = null;
			Advertisements.Advertisement.NextResult = Advertisements.ShowResult.Finished;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.isEditor = false;
			QuitRequested = false;
			quitSent = false;
		}

		/// <summary>Adds a scene at the next build index; build runs (with no message sent) each time it loads.</summary>
		public static void RegisterScene(string name, Action build) { SceneLoading.Register(name, build); }

		/// <summary>A prefab for Resources.Load(path): built once, on first load, as a template that never runs.</summary>
		public static void RegisterPrefab(string resourcesPath, Func<GameObject> build) { Resources.RegisterPrefab(resourcesPath, build); }

		/// <summary>Names one of the game's own layers (8 to 31, as the project's layer settings do) for LayerMask.</summary>
		public static void RegisterLayer(int layer, string name) { LayerMask.names[layer] = name; }

		/// <summary>A plain asset (sprite, clip, texture, material, animator controller...) for Resources.Load(path).</summary>
		public static void RegisterAsset(string resourcesPath, Object asset) { Resources.RegisterAsset(resourcesPath, asset); }

		/// <summary>
		/// Loads a scene at once, as the player starts its first scene: like Application.LoadLevel but without
		/// OnLevelWasLoaded (Unity sends that only for the loads the game asks for).
		/// </summary>
		public static void LoadScene(int index) { SceneLoading.Load(index, false); }

		public static void LoadScene(string name)
		{
			int index = SceneLoading.IndexOf(name);
			if (index >= 0) SceneLoading.Load(index, false);
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				World.Frame();
				if (QuitRequested) ApplicationQuit();
			}
		}

		/// <summary>Runs gameSeconds * 60 frames.</summary>
		public static void RunSeconds(float gameSeconds) { Step((int)Math.Round(gameSeconds * 60f)); }

		/// <summary>Escape, letters... held down for the next frame only.</summary>
		public static void PressKey(KeyCode key) { Input.Press(key); }

		/// <summary>Where the mouse (or the touch) is, in screen pixels.</summary>
		public static Vector3 MousePosition
		{
			get { return Input.mousePosition; }
			set { Input.mousePosition = value; }
		}

		/// <summary>Pointer down on the active object of that name; false if there is none.</summary>
		public static bool PointerDown(string objectName)
		{
			var go = GameObject.Find(objectName);
			if (go == null) return false;
			Pointer.Down(go);
			return true;
		}

		/// <summary>Pointer up on the active object of that name; a click too when it was the one pressed.</summary>
		public static bool PointerUp(string objectName)
		{
			var go = GameObject.Find(objectName);
			if (go == null) return false;
			Pointer.Up(go);
			return true;
		}

		/// <summary>Pointer down, one frame, pointer up and click.</summary>
		public static bool Tap(string objectName)
		{
			if (!PointerDown(objectName)) return false;
			Step();
			return PointerUp(objectName);
		}

		/// <summary>OnApplicationPause(paused) and OnApplicationFocus(!paused) to every active behaviour.</summary>
		public static void ApplicationPause(bool paused)
		{
			World.Broadcast("OnApplicationPause", paused);
			World.Broadcast("OnApplicationFocus", !paused);
		}

		private static bool quitSent;

		/// <summary>The application ends: OnApplicationQuit once to every active behaviour; QuitRequested is set.</summary>
		public static void ApplicationQuit()
		{
			QuitRequested = true;
			if (quitSent) return;
			quitSent = true;
			World.Broadcast("OnApplicationQuit");
		}

		/// <summary>
		/// The active objects, one a line, indented by depth: the name, then what a player sees of it:
		/// "text", [button] or [button, not interactable], [slider v (min..max)], [image SPRITE] for an
		/// image showing a named sprite, [image off] for a hidden one.
		/// </summary>
		public static List<string> Show()
		{
			var lines = new List<string>();
			foreach (var go in World.ActiveObjects())
			{
				int depth = 0;
				for (var t = go.transform.parent; t != null; t = t.parent) depth++;
				var line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
				foreach (var c in go.components)
				{
					var b = c as Behaviour;
					if (c is Image && !b.enabled) line.Append(" [image off]");
					if (b != null && !b.enabled) continue;
					if (c is Image && ((Image)c).sprite != null && !string.IsNullOrEmpty(((Image)c).sprite.name))
						line.Append(" [image ").Append(((Image)c).sprite.name).Append(']');
					else if (c is Text) line.Append(" \"").Append(((Text)c).text).Append('"');
					else if (c is Button) line.Append(((Button)c).interactable ? " [button]" : " [button, not interactable]");
					else if (c is Slider)
					{
						var s = (Slider)c;
						line.Append(" [slider ").Append(s.value).Append(" (").Append(s.minValue).Append("..").Append(s.maxValue).Append(")]");
					}
				}
				lines.Add(line.ToString());
			}
			return lines;
		}
	}
}
