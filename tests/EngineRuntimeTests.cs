/*
 * Exercises the game's runtime helpers by building bare GameObjects, calling a helper, advancing
 * frames or seconds with EngineHost and checking the outcome. The tests share global engine state
 * such as Time.timeScale and the ObjectPooler and AppManAPI singletons, so each one sets up what
 * it relies on, such as the time scale, a prefab or the scenes.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using ValdaRix.AppMan;
using ValdaRix.Extensions;
using Xunit;

/// <summary>
/// The game's own components on the engine stand-in: waits in scaled time, pooling, listeners,
/// animation events and singletons across a scene load.
/// </summary>
public class EngineRuntimeTests : EngineTest
{
	/// <summary>
	/// Empty component that serves only as an owner or a sender for the helpers under test.
	/// </summary>
	class Owner : MonoBehaviour
	{
	}

	[Fact]
	public void WaitAndDoRunsAfterScaledTimeAndSkipsADisabledOwner()
	{
		var owner = new GameObject("owner").AddComponent<Owner>();
		var ran = 0;
		// At half speed the one-second wait needs twice the real time, so 110 steps fall short and
		// 130 in all reach it.
		Time.timeScale = 0.5f;
		owner.WaitAndDo(1f, () => ran++);
		EngineHost.Step(110);
		Assert.Equal(0, ran);
		EngineHost.Step(20);
		Assert.Equal(1, ran);

		owner.WaitAndDo(1f, () => ran++);
		// The owner is still at half speed, so 200 steps would have been enough had it stayed
		// enabled; the unchanged count shows that a disabled owner skips the action.
		owner.enabled = false;
		EngineHost.Step(200);
		Assert.Equal(1, ran);
	}

	[Fact]
	public void ObjectPoolerReusesAPooledObjectAndMakesANewOneWhenAllAreInUse()
	{
		EngineHost.RegisterPrefab("Coin", () => new GameObject("Coin"));
		var pooler = ObjectPooler.Instance;

		var first = pooler.InstantiateOrGetPooledObject("Coin");
		Assert.Equal("Coin", first.name);
		// Pooling deactivates the object and parents it under a container named after it.
		pooler.PoolObject(first);
		Assert.False(first.activeSelf);
		Assert.Equal("Coin_Container", first.transform.parent.name);

		// Handing the object out again reactivates it, detaches it from the container and moves it
		// to the given position; a second request while it is out makes a new object.
		Assert.Same(first, pooler.InstantiateOrGetPooledObject("Coin", Vector3.one));
		Assert.True(first.activeSelf);
		Assert.Null(first.transform.parent);
		Assert.Equal(Vector3.one, first.transform.position);
		Assert.NotSame(first, pooler.InstantiateOrGetPooledObject("Coin"));
	}

	[Fact]
	public void ListenersOfADestroyedSenderAreDropped()
	{
		var listeners = new EventListenersWithSenders();
		var alive = new GameObject("alive").AddComponent<Owner>();
		var gone = new GameObject("gone").AddComponent<Owner>();
		int aliveCalls = 0, goneCalls = 0;
		listeners.AddListenerWithSender(alive, () => aliveCalls++, false);
		listeners.AddListenerWithSender(gone, () => goneCalls++, false);

		UnityEngine.Object.Destroy(gone.gameObject);
		// Unity destroys objects only at the end of the frame, so one step must pass before the
		// sender counts as gone.
		EngineHost.Step();
		listeners.NotifyListeners();
		listeners.NotifyListeners();

		Assert.Equal(2, aliveCalls);
		Assert.Equal(0, goneCalls);
	}

	[Fact]
	public void AListenerMayAddASenderAndASenderRegisteredAgainIsCalledOnce()
	{
		var listeners = new EventListenersWithSenders();
		var first = new GameObject("first").AddComponent<Owner>();
		var second = new GameObject("second").AddComponent<Owner>();
		int firstCalls = 0, secondCalls = 0;
		// This registration uses the default last argument and registers second when notified; the
		// expected counts show second running once and first's newer action running once.
		listeners.AddListenerWithSender(first, () => listeners.AddListenerWithSender(second, () => secondCalls++, false));
		listeners.NotifyListeners();
		listeners.AddListenerWithSender(first, () => firstCalls++, false);
		listeners.NotifyListeners();

		Assert.Equal(1, firstCalls);
		Assert.Equal(1, secondCalls);
	}

	[Fact]
	public void RemovingAPointerListenerRemovesEveryOneOfItsType()
	{
		var owner = new GameObject("owner").AddComponent<Owner>();
		owner.AddListener(EventTriggerType.PointerClick, data => { });
		owner.AddListener(EventTriggerType.PointerClick, data => { });
		owner.AddListener(EventTriggerType.Scroll, data => { });
		owner.RemoveListener(EventTriggerType.PointerClick);

		// Only the Scroll entry is left on the EventTrigger, so removal by type drops both click
		// entries.
		Assert.Equal(new[] { EventTriggerType.Scroll }, owner.GetComponent<EventTrigger>().triggers.Select(entry => entry.eventID));
	}

	[Fact]
	public void CountdownRunsItsActionOnceOnTheAnimationsLastFrame()
	{
		var panel = new GameObject("Countdown");
		panel.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
			.AddState("Idle", 0).AddState("Countdown", 3)
			.AddTransition(null, "Play", "Countdown")
			.AddExitTransition("Countdown", "Idle")
			.AddEvent("Countdown", 3, "EndOfAnimation");
		var countdown = panel.AddComponent<CountdownPanelController>();
		// One frame lets the new components start before the countdown is played.
		EngineHost.Step();

		var done = 0;
		countdown.PlayCountdown(() => done++);
		EngineHost.RunSeconds(2.5f);
		Assert.Equal(0, done);
		EngineHost.RunSeconds(1);
		Assert.Equal(1, done);
		// A second call to the animation event leaves the count at one, so the action runs only
		// once per play.
		countdown.EndOfAnimation();
		Assert.Equal(1, done);
	}

	[Fact]
	public void ASingletonIsMadeOnceAndAKeptOneOutlivesASceneLoad()
	{
		EngineHost.RegisterScene("First", () => { });
		EngineHost.RegisterScene("Second", () => { });
		EngineHost.LoadScene(0);

		var analytics = AppManAPI.Instance;
		var pooler = ObjectPooler.Instance;
		Assert.Same(analytics, AppManAPI.Instance);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<AppManAPI>());

		Application.LoadLevel("Second");
		EngineHost.Step(2);

		Assert.Equal("Second", Application.loadedLevelName);
		// Unity's bool conversion is false for a destroyed object: AppManAPI survives the load,
		// the pooler does not, and ObjectPooler.Instance then returns a new object.
		Assert.True(analytics);
		Assert.Same(analytics, AppManAPI.Instance);
		Assert.False(pooler);
		Assert.NotSame(pooler, ObjectPooler.Instance);
	}
}
