/*
 * Plays whole fights through the host's scenes. The tests go in through the main menu's play
 * button and then press the on-screen buttons, step time and read the labels and popups.
 * StartFight and EnterFight wait until the player stands at the fighting point with no special
 * running, so that each test's first attack lands in a settled fight. Attack and RightAttack press
 * the buttons and then let the hit land. InState reads the fight state machine's animator. Game
 * and Character always read the current GameManager and logged-in character, so they stay valid
 * across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The fight from the main menu's play button: guided attacks, the end with revive and mini shop,
/// the specials, pause, the tutorial and the bot, through the host's own fight scene.
/// </summary>
public class FightTests : HostTest
{
	private static GameManager Game { get { return GameManager.Instance; } }

	private static CharacterModel Character { get { return ThisObvador.Instance.LoggedInUser.UserData.Character; } }

	/// <summary>
	/// From the main menu's play button into the fight, until the player stands at the fighting point: a new
	/// player's goes straight to the fight, the others' through the store scene and its fight button.
	/// </summary>
	private void StartFight(bool tutorial = false, System.Action<CharacterModel> before = null)
	{
		this.ReachMainMenu();
		// The tutorial flag and the before callback are applied before the tap, which lets a test
		// seed gold or specials that the fight will read.
		Character.InFightTutorial = tutorial;
		if (before != null) before(Character);
		Tap("FightBTN");
		// A tutorial fight skips the store scene, so EnterFight does not wait for its fight
		// button.
		this.EnterFight(!tutorial);
	}

	/// <summary>Through the store scene and its fight button when shown, until the player stands at the fighting point.</summary>
	private void EnterFight(bool throughStore = true)
	{
		if (throughStore)
		{
			StepUntil(() => Application.loadedLevelName == "ScenePreFight" && GameObject.Find("FightButton") != null);
			EngineHost.Step(2);
			Tap("FightButton");
		}
		// Waiting for the fighting position and for no running special ensures that the first
		// attack counts as a guided one and is not dropped.
		StepUntil(() => Application.loadedLevelName == "SceneFight" && Game.Player != null
			&& Game.Player.transform.position == Consts.PLAYER_FIGHTING_POSITION && !Game.Attributes.isSpecialAlreadyRunning);
	}

	/// <summary>Right punches, left kicks, both at once headbutt; then the hit has time to land.</summary>
	private static void Attack(AttackType attack)
	{
		if (attack == AttackType.Head)
		{
			// A headbutt needs both buttons held at once: left goes down, a frame passes, right
			// goes down, another frame passes, and only then are both released.
			EngineHost.PointerDown("PunchButtonL");
			EngineHost.Step();
			EngineHost.PointerDown("PunchButtonR");
			EngineHost.Step();
			EngineHost.PointerUp("PunchButtonL");
			EngineHost.PointerUp("PunchButtonR");
		}
		else Tap(attack == AttackType.Punch ? "PunchButtonR" : "PunchButtonL", 0);
		// A hit takes time to reach the stone, so the asserts that follow read its result.
		EngineHost.RunSeconds(0.3f);
	}

	private static void RightAttack()
	{
		Attack(Game.CurrentGuidedAttack);
	}

	private static bool InState(StateMachineTriggers state)
	{
		// The state enum's name must match the animator state's name on layer 0.
		return Game.StateMachine.StateMachineAnimator.GetCurrentAnimatorStateInfo(0).IsName(state.ToString());
	}

	[Fact]
	public void RightAttacksBreakStonesAndAWrongOneStunsAndTwentyFiveInARowStartTheCombo()
	{
		this.StartFight();
		var timer = Game.Attributes.Timer;

		RightAttack();
		// The first stone starts at strength 3, as the health bar's 2/3 after one hit shows, and
		// its animation moves to level 2.
		Assert.Equal(2, Game.Stone.CurrentStone.CurrentStrenght);
		Assert.Equal(2 / 3f, Object.FindObjectOfType<FightGuiManager>().StoneHealthBar.value, 3);
		Assert.Equal("WoodLevel2", Game.Stone.StoneAnimationController.skeletonAnimation.AnimationName);
		EngineHost.RunSeconds(1);
		Assert.NotEqual(timer.ToString("0.0"), TextOf("Timer"));

		// The first of Punch, Kick and Head, by their values 0 to 2, that differs from the guided
		// attack.
		var wrong = Enumerable.Range(0, 3).Select(a => (AttackType)a).First(a => a != Game.CurrentGuidedAttack);
		Attack(wrong);
		Assert.True(InState(StateMachineTriggers.PlayerStunned));
		Assert.Equal(PlayerAnimation.StunIn, Game.Player.PlayerAnimationController.skeletonAnimation.AnimationName);
		// While the player is stunned the attack buttons are hidden and the stone keeps its
		// strength.
		Assert.Null(GameObject.Find("PunchButtonR"));
		Assert.Equal(2, Game.Stone.CurrentStone.CurrentStrenght);
		StepUntil(() => GameObject.Find("PunchButtonR") != null, 2);

		RightAttack();
		RightAttack();
		EngineHost.RunSeconds(0.5f);
		// Two more right hits break stone 1, which gives a high score of 1 and 2 gold.
		Assert.Equal("2", TextOf("StoneID"));
		Assert.Equal(1, Game.Attributes.CurrentHighScore);
		Assert.Equal(2, Game.Attributes.CurrentGold);

		// The wrong hit reset the streak, and the two hits after the stun plus this loop's
		// OPTIMALS_TO_FINAL_COMBO minus 3 leave the streak one short, so the bar appears only on
		// the next hit.
		for (var hit = 2; hit < Consts.OPTIMALS_TO_FINAL_COMBO - 1; hit++) RightAttack();
		Assert.Null(GameObject.Find("ComboBar"));
		RightAttack();
		Assert.NotNull(GameObject.Find("ComboBar"));
		Assert.True(Game.Attributes.IsInComboTime);
	}

	[Fact]
	public void TimeOverOffersARevivePaidInGoldOrInTheMiniShopAndLettingItRunOutEndsTheFightAndTheNextStartsAfresh()
	{
		this.StartFight(before: character => character.Resources.Gold = 100);
		for (var hit = 0; hit < 3; hit++) RightAttack();

		StepUntil(() => Game.Attributes.Timer < 0.2f, 25);
		RightAttack();
		// The attack made just before time ran out still resolves, and the revive popup shows
		// after it.
		EngineHost.RunSeconds(1.5f);
		Assert.Single(Live<RevivePopUpMessage>());
		Assert.Equal("TIME'S UP!", TextOf("Title"));
		Assert.Equal("100", TextOf("PriceLabel"));
		var shown = new List<string> { TextOf("CountdownText") };
		// Records each new countdown label. It runs on the countdown panel's own controller, so it
		// keeps running through the revive flow.
		IEnumerator Watch() { while (true) { if (TextOf("CountdownText") != shown.Last()) shown.Add(TextOf("CountdownText")); yield return null; } }
		Game.FightGui.CountDownPanelController.StartCoroutine(Watch());
		Tap("YesButton");
		StepUntil(() => Character.Resources.Gold == 0, 1);
		// Paying the revive takes all 100 gold and resets the timer to REVIVE_TIME.
		Assert.Equal(Consts.REVIVE_TIME, Game.Attributes.Timer, 0);
		StepUntil(() => InState(StateMachineTriggers.Fight), 4);
		StepUntil(() => GameObject.Find("PunchButtonR") != null, 1);
		var strength = Game.Stone.CurrentStone.CurrentStrenght;
		RightAttack();
		Assert.Equal(strength - 1, Game.Stone.CurrentStone.CurrentStrenght);
		Assert.Empty(Live<RevivePopUpMessage>());
		Assert.InRange(Game.Attributes.Timer, 5, 9.9f);

		StepUntil(() => Live<RevivePopUpMessage>().Length == 1, 12);
		// The second revive costs 200, twice the first.
		Assert.Equal("200", TextOf("PriceLabel"));
		Tap("YesButton");
		// Short of gold, the revive's Yes opens the mini shop on the gold pack.
		Assert.Equal("Gold pack", TextOf("NameLabel"));
		Assert.Equal("1000", TextOf("GoldAmount"));
		Soomla.Store.StoreInventory.PurchasesPaid = true;
		Tap("BuyButton");
		Assert.Equal(1000, Character.Resources.Gold);
		Tap("YesButton");
		Assert.Empty(Live<MiniShopPopUpMessage>());
		// The revive price is then taken from the 1000 bought, which leaves 800.
		StepUntil(() => Character.Resources.Gold == 800, 1);
		Tap("YesButton");
		StepUntil(() => InState(StateMachineTriggers.Fight), 4);

		StepUntil(() => Game.Attributes.Timer < 0.2f, 12);
		RightAttack();
		StepUntil(() => Live<RevivePopUpMessage>().Length == 1, 2);
		// This time the popup is left alone, its countdown runs out and the fight ends without a
		// revive.
		StepUntil(() => Live<GameOverPopup>().Length == 1, 6);
		Assert.Empty(Live<RevivePopUpMessage>());
		Assert.StartsWith(" 3 2 1", string.Join(" ", shown));
		// The 800 plus the 2 gold earned from the stone broken in this fight.
		Assert.Equal(802, Character.Resources.Gold);
		Assert.Equal(1, Character.HighScore);
		Assert.Equal(new[] { 1L }, GooglePlayGames.PlayGamesPlatform.Instance.Scores["LEADERBOARD_ID_PLACEHOLDER"]);
		Assert.Contains("new High Score: 1!", TextOf("Message"));
		Tap("YesButton");
		Assert.Equal("Score: 1\nGold: +2", TextOf("Message"));
		Tap("YesButton");

		this.EnterFight();
		// The timer returns to DEFAULT_TIMER, so nothing from the revived fight carries over into
		// the next one.
		Assert.Equal(Consts.DEFAULT_TIMER, Game.Attributes.Timer);
		RightAttack();
		EngineHost.RunSeconds(1);
		Assert.True(InState(StateMachineTriggers.Fight));
		Assert.InRange(Game.Attributes.Timer, 18, 19.5f);
	}

	[Fact]
	public void EachSpecialUsesOneChargeAndDoesItsEffectAndTheGameOverSharesTheScore()
	{
		this.StartFight(before: character =>
		{
			foreach (var special in new[] { VirtualItemId.GoldMultiplier, VirtualItemId.SkipStones, VirtualItemId.SlowClock, VirtualItemId.SuperHit })
				character.Resources.Specials.AddSpecial(special, 1);
		});
		var specials = Character.Resources.Specials;
		var charges = new[] { specials.GoldMultiplier, specials.SkipStones, specials.SlowTheClock, specials.SuperHit };
		var gold = Character.Resources.Gold;

		Tap("SpecialGoldMultiplier");
		Assert.Equal(charges[0] - 1, specials.GoldMultiplier);
		StepUntil(() => !Game.Attributes.isSpecialAlreadyRunning, 6);
		// The button's label shows the charges left once the special has finished.
		Assert.Equal((charges[0] - 1).ToString(), TextOf("SpecialGoldMultiplier"));
		Assert.Equal(2, Game.Attributes.CurrentGoldMultiplierFactor);
		Assert.Equal("X 1", TextOf("GoldMultiplier"));

		Tap("SpecialSkipStones");
		Assert.Equal(charges[1] - 1, specials.SkipStones);
		StepUntil(() => !Game.Attributes.isSpecialAlreadyRunning, 6);
		// Skipping stones takes the fight from stone 1 to stone 11.
		Assert.Equal(11, Game.Stone.CurrentStone.Id);

		Tap("SpecialSlowClock");
		Assert.Equal(charges[2] - 1, specials.SlowTheClock);
		StepUntil(() => Game.Attributes.isSlowMotion, 2);
		Assert.Equal(Consts.SLOW_CLOCK_FACTOR, Game.Attributes.CurrentTimeFactor);
		StepUntil(() => !Game.Attributes.isSlowMotion, 11);
		Assert.Equal(1, Game.Attributes.CurrentTimeFactor);

		var timer = Game.Attributes.Timer;
		Tap("SpecialSuperHit");
		Assert.Equal(charges[3] - 1, specials.SuperHit);
		// A super hit adds SPECIAL_HIT_TIME to the timer at once, and then the bot plays on its
		// own until stone 12.
		Assert.Equal(timer + Consts.SPECIAL_HIT_TIME, Game.Attributes.Timer, 0);
		StepUntil(() => Game.FightGui.Bot.enabled, 2);
		StepUntil(() => !Game.FightGui.Bot.enabled, 6);
		Assert.Equal(12, Game.Stone.CurrentStone.Id);
		// With no charge left, a special starts nothing and leaves the next special free to start.
		specials.GoldMultiplier = 0;
		GameObject.Find("SpecialGoldMultiplier").GetComponent<SpecialButton>().OnClick();
		Assert.Contains("Cannot use GoldMultiplier - should buy first.", this.Log.ToString());
		Assert.False(Game.Attributes.isSpecialAlreadyRunning);

		StepUntil(() => Live<RevivePopUpMessage>().Length == 1, 20);
		StepUntil(() => Live<GameOverPopup>().Length == 1, 6);
		// The 9 gold earned over the fight, with the multiplier active.
		Assert.Equal(gold + 9, Character.Resources.Gold);
		Tap("ShareButton");
		Assert.Contains("': Broke another Score! - Iv'e destroyed 11 stones", this.Log.ToString());
		Assert.Contains("Completed share: {\"post_id\":", this.Log.ToString());
	}

	[Fact]
	public void ThePauseButtonAsksToQuitAndLosingFocusPausesUntilContinue()
	{
		this.StartFight();
		RightAttack();

		Tap("PauseButton");
		Assert.Equal("Are you sure you want to quit?", TextOf("Message"));
		// The quit prompt stops time until it is answered.
		Assert.Equal(0, Time.timeScale);
		Tap("CancelButton");
		Assert.Equal(1, Time.timeScale);
		ObvadorPauseGamePopUp.Show(1);
		// Two Show calls still need only one Yes to restore the time scale.
		ObvadorPauseGamePopUp.Show(1);
		Assert.Equal(0, Time.timeScale);
		EngineHost.Step();
		Tap("YesButton");
		Assert.Equal(1, Time.timeScale);

		EngineHost.ApplicationPause(true);
		EngineHost.ApplicationPause(false);
		Assert.NotNull(GameObject.Find("PausePanel"));
		var timer = Game.Attributes.Timer;
		EngineHost.RunSeconds(1);
		// While the pause panel is up the timer stays frozen; it runs again only after Continue.
		Assert.Equal(timer, Game.Attributes.Timer);
		Tap("ContinueButton");
		Assert.Null(GameObject.Find("PausePanel"));
		EngineHost.RunSeconds(1);
		Assert.True(Game.Attributes.Timer < timer - 0.9f);

		Tap("PauseButton");
		Tap("YesButton");
		StepUntil(() => Application.loadedLevelName == "ScenePreFight", 3);
	}

	[Fact]
	public void ANewPlayersFirstFightIsTheTutorialAndEndsWithNoReviveOffer()
	{
		this.StartFight(tutorial: true);
		Assert.Equal("Tap left to kick", TextOf("TutorialPanel1"));

		// The 30 given to each skip tap is the second argument of the host's Tap helper.
		Tap("SkipButton", 30);
		Assert.Equal("Tap right to punch", TextOf("TutorialPanel2"));
		Tap("SkipButton", 30);
		Assert.NotNull(GameObject.Find("TutorialPanel3"));
		EngineHost.PointerDown("TutorialHeadLeft");
		EngineHost.Step();
		EngineHost.PointerDown("TutorialHeadRight");
		EngineHost.RunSeconds(1);
		Assert.Null(GameObject.Find("TutorialPanel3"));
		Assert.Equal("Headbutt!", TextOf("ComboText"));
		// The tutorial's headbutt breaks the first stone.
		Assert.Equal(2, Game.Stone.CurrentStone.Id);

		StepUntil(() => Live<GameOverPopup>().Length == 1, 25);
		// A tutorial fight ends with no revive offer and clears the flag, so the next fight goes
		// through the store.
		Assert.Empty(Live<RevivePopUpMessage>());
		Assert.False(Character.InFightTutorial);
		Tap("YesButton");
		Tap("YesButton");
		StepUntil(() => Application.loadedLevelName == "ScenePreFight", 3);
		StepUntil(() => this.Server.AnalyticsLog.Any(l => l.StartsWith("users/report/Tutorial_Fight_Finished")));
	}

	[Fact]
	public void TheBotPlaysByItselfOnceEnabled()
	{
		this.StartFight();
		Tap("Clock");
		Tap("Clock");
		Assert.False(Game.FightGui.Bot.enabled);
		Tap("Clock");
		// Only the third tap on the clock enables the bot.
		Assert.True(Game.FightGui.Bot.enabled);

		StepUntil(() => Game.Stone.CurrentStone.Id == 3, 5);
		Assert.Equal(2, Game.Attributes.CurrentHighScore);

		// Stones go on past 24, and breaking stone 30 ends the fight with a high score of 30 and its unlock.
		Game.Stone.CurrentStone = ThisObvador.Instance.Data.Stones.GetStoneById(24);
		StepUntil(() => Game.Stone.CurrentStone.Id == 25, 15);
		Game.Stone.CurrentStone = ThisObvador.Instance.Data.Stones.GetStoneById(30);
		StepUntil(() => Game.Attributes.CurrentHighScore == 30, 15);
		Tap("Clock");
		Tap("Clock");
		Tap("Clock");
		StepUntil(() => Live<GameOverPopup>().Length == 1, 60);
		Assert.Equal("Gloves 3", Live<ObvadorUnlockPopUp>().Single().Title.text);
	}
}
