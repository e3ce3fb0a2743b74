using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the tests that play the host's own scenes: the server stand-in in-process, the game
/// registered as the start registers it, the splash loaded, and the main menu reached.
/// </summary>
public abstract class HostTest : BackEndTest
{
	protected HostTest()
	{
		GameSetup.Register(this.Server.BaseUrl);
		EngineHost.LoadScene(0);
	}

	protected void ReachMainMenu()
	{
		StepUntil(() => Application.loadedLevelName == "SceneMain" && GameObject.Find("Gold") != null);
		EngineHost.Step(2);
	}

	/// <summary>The text of the active object of that name, or of its first Text child.</summary>
	protected static string TextOf(string name)
	{
		return GameObject.Find(name).GetComponentInChildren<Text>().text;
	}

	/// <summary>Taps the active object of that name and runs a few frames after it.</summary>
	protected static void Tap(string name, int framesAfter = 2)
	{
		Xunit.Assert.True(EngineHost.Tap(name), "no active " + name);
		EngineHost.Step(framesAfter);
	}

	protected static T[] Live<T>() where T : Object
	{
		return Object.FindObjectsOfType<T>().ToArray();
	}
}
