// The host: placeholder art and sounds (blank), and the animator controllers the scenes' animators run.
using System;
using UnityEngine;

namespace Host
{
	public static class Art
	{
		/// <summary>The blank sprite of every image that shows no named sprite (show lists no name for it).</summary>
		public static readonly Sprite Blank = new Sprite { name = string.Empty };

		/// <summary>Every sprite and sound the code loads from Resources, as blank placeholders.</summary>
		public static void Register()
		{
			foreach (var id in Enum.GetNames(typeof(VirtualItemId))) Sprite(Consts.ITEM_AVATARS_PATH + id);
			Sprite("Gui/SpecialIconGoldMultActive");
			Sprite("Gui/SaleContianer");
			foreach (var sound in new[] { HardcodedStrings.HitSound, HardcodedStrings.CoinSound, HardcodedStrings.PrirovelIntro,
				HardcodedStrings.VictorySound, HardcodedStrings.StoneBreakSound, HardcodedStrings.GongSound, HardcodedStrings.GuiClickSound })
				Sound(sound);
			foreach (var music in Enum.GetNames(typeof(HardcodedStrings.Music))) Sound(music);
		}

		public static void Sprite(string path)
		{
			EngineHost.RegisterAsset(path, new Sprite { name = path.Substring(path.LastIndexOf('/') + 1) });
		}

		private static void Sound(string name)
		{
			EngineHost.RegisterAsset(HardcodedStrings.ResourcesFolders.SoundEffects + "/" + name, AudioClip.Create(name, 44100, 1, 44100, false));
		}

		/// <summary>
		/// The screen doors: closing and opening each take half a second and then send AnimationFinished.
		/// </summary>
		public static RuntimeAnimatorController Doors()
		{
			return new RuntimeAnimatorController()
				.AddState("Closed", 0).AddState("Opening", 0.5f).AddState("Open", 0).AddState("Closing", 0.5f).AddState("Hidden", 0)
				.AddTransition(null, "TriggerDoorsOpen", "Opening").AddTransition(null, "TriggerDoorsClose", "Closing")
				.AddTransition(null, "TriggerDoorsHide", "Hidden")
				.AddExitTransition("Opening", "Open").AddExitTransition("Closing", "Closed")
				.AddEvent("Opening", 0.5f, "AnimationFinished").AddEvent("Closing", 0.5f, "AnimationFinished");
		}

		/// <summary>
		/// The fight's state machine: each trigger enters the state of its name, Dead enters GameOver,
		/// and a stun returns to Fight after a second. InitFight and StopGame apply from any state; the
		/// end states leave only by the end's own triggers (TimeOver by Revived or Dead) and take any
		/// other trigger by staying, first, as a transition into the current state would: a hit's late
		/// Fight trigger does not restart a fight whose time is over, and neither it nor the TimeOver
		/// that the game sets again after a revive tap (its timer is still out) is left set to fire later.
		/// </summary>
		public static RuntimeAnimatorController Fight()
		{
			const string initFight = nameof(StateMachineTriggers.InitFight), stopGame = nameof(StateMachineTriggers.StopGame);
			const string timeOver = nameof(StateMachineTriggers.TimeOver), gameOver = nameof(StateMachineTriggers.GameOver);
			const string revived = nameof(StateMachineTriggers.Revived);
			var states = Array.FindAll(Enum.GetNames(typeof(StateMachineTriggers)), s => s != nameof(StateMachineTriggers.Dead));
			var controller = new RuntimeAnimatorController().AddState("Idle", 0);
			foreach (var state in states) controller.AddState(state, state == nameof(StateMachineTriggers.PlayerStunned) ? 1 : 0);
			foreach (var trigger in states)
			{
				if (trigger == initFight || trigger == stopGame) controller.AddTransition(null, trigger, trigger);
				else foreach (var from in states)
					if (from != timeOver || trigger != revived) controller.AddTransition(from, trigger, from == timeOver || from == gameOver ? from : trigger);
			}
			return controller.AddTransition(timeOver, revived, revived)
				.AddTransition(timeOver, nameof(StateMachineTriggers.Dead), gameOver)
				.AddExitTransition(nameof(StateMachineTriggers.PlayerStunned), nameof(StateMachineTriggers.Fight));
		}

		/// <summary>A button's own animator: Normal, and Pressed on its trigger.</summary>
		public static RuntimeAnimatorController Button()
		{
			return new RuntimeAnimatorController().AddState("Normal", 0).AddState("Pressed", 0.2f)
				.AddTransition(null, "Pressed", "Pressed").AddExitTransition("Pressed", "Normal");
		}
	}
}
