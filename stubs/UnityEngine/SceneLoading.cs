// Stand-in for the Unity engine: scene loading (build order, a builder per scene, loads at the end of the frame).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class SceneLoading
	{
		private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		private static int pendingIndex = -1;
		private static AsyncOperation pendingOperation;
		internal static bool building;
		internal static int loadedLevel = -1;

		internal static void Clear()
		{
			scenes.Clear();
			pendingIndex = -1;
			pendingOperation = null;
			building = false;
			loadedLevel = -1;
		}

		internal static void Register(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		internal static string NameOf(int index) { return index >= 0 && index < scenes.Count ? scenes[index].Key : ""; }

		internal static int IndexOf(string name)
		{
			int i = scenes.FindIndex(s => s.Key == name);
			if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return i;
		}

		/// <summary>Asks for a load at the end of the current frame (the last request wins).</summary>
		internal static AsyncOperation Request(int index)
		{
			if (index < 0 || index >= scenes.Count)
			{
				if (index >= scenes.Count) Debug.LogError("Scene with build index " + index + " couldn't be loaded: not in the build settings.");
				return null;
			}
			pendingIndex = index;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		internal static void ProcessPending()
		{
			if (pendingIndex < 0) return;
			int index = pendingIndex;
			var operation = pendingOperation;
			pendingIndex = -1;
			pendingOperation = null;
			Load(index, true);
			operation.done = true;
		}

		/// <summary>
		/// Destroys the scene (DontDestroyOnLoad roots stay), runs the builder with messages held back,
		/// then Awake/OnEnable on the new objects, then OnLevelWasLoaded(index) everywhere when the game asked
		/// for the load (not when the player starts a scene); Start follows next frame.
		/// </summary>
		internal static void Load(int index, bool levelWasLoaded)
		{
			World.DestroyScene();
			loadedLevel = index;
			building = true;
			World.Suspend();
			try
			{
				scenes[index].Value();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				World.Resume();
				building = false;
			}
			World.WakeAll();
			if (levelWasLoaded) World.Broadcast("OnLevelWasLoaded", index);
		}
	}
}
