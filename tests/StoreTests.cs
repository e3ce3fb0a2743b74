/*
 * Drives the pre-fight store through its taps. Each test first reaches the main menu, sets the
 * character as a finished fight tutorial leaves it and enters the store through the play button.
 * The tests then read labels by scene path, built by Row for item rows. Purchases, ads and
 * interstitials come from the host's store and ads objects, which the tests switch with flags such
 * as StoreInventory.PurchasesPaid and Advertisement.NextResult. BackAfterGames counts games by
 * calling GameManager's private SetupCrosspromotion.
 */
using System.Linq;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// The pre-fight store, reached by the main menu's play button once the fight tutorial is over:
/// items, coin packs, ads for gold and the cross-promotion every third game.
/// </summary>
public class StoreTests : HostTest
{
	private CharacterModel Character { get { return ThisObvador.Instance.LoggedInUser.UserData.Character; } }

	/// <summary>The main menu, with the character as the fight tutorial leaves it plus the given gold and high score.</summary>
	private void ReachMainMenuAfterTutorial(float gold = 0, double highScore = 0)
	{
		this.ReachMainMenu();
		// Clearing the tutorial flag routes the play button through the store scene.
		this.Character.InFightTutorial = false;
		this.Character.Resources.Gold = gold;
		this.Character.HighScore = highScore;
	}

	private void EnterStore()
	{
		Tap("FightBTN");
		StepUntil(() => Application.loadedLevelName == "ScenePreFight" && GameObject.Find("Store") != null);
		EngineHost.Step(2);
	}

	private static string Row(string id, string child)
	{
		// Gloves and hats are listed under Outfits and everything else under PowerUps; for
		// example, Row("hat1", "Price") gives "Store/Outfits/List/hat1/Price".
		return "Store/" + (id.StartsWith("gloves") || id.StartsWith("hat") ? "Outfits" : "PowerUps") + "/List/" + id + "/" + child;
	}

	private static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	[Fact]
	public void ItemsAreListedUnlockedBoughtAndEquippedByTaps()
	{
		this.ReachMainMenuAfterTutorial(gold: 100, highScore: 30);
		this.EnterStore();

		Assert.False(this.Character.InStoreTutorial);
		Assert.Equal("1", TextOf(Row("SlowClock", "Amount")));
		Tap(Row("SlowClock", "BuyButton"));
		Assert.Equal("2", TextOf(Row("SlowClock", "Amount")));
		// One more SlowClock charge costs 30, so 100 gold drops to 70.
		Assert.Equal("70", TextOf("Store/Gold"));

		Tap("OutfitsTab");
		Assert.False(Shown("Store/PowerUps"));
		Assert.True(Shown(Row("gloves0", "EquippedIcon")));
		Assert.Equal("50", TextOf(Row("gloves1", "Price")));
		// A high score of 30 unlocks gloves3, and it is marked as recently unlocked, while gloves4
		// still needs 40.
		Assert.True(Shown(Row("gloves3", "RecentlyUnlockedBadge")) && Shown(Row("gloves3", "BuyButton")));
		Tap(Row("gloves4", "LockedButton"));
		Assert.Equal("Gloves 4 is locked.\n\nYou need to reach an HighScore of 40 to unlock this item.", TextOf("Message"));
		Tap("CancelButton");
		Tap(Row("hat8", "LockedButton"));
		Assert.Contains("You need to invite 3 Facebook friends", TextOf("Message"));
		Tap("CancelButton");

		Tap(Row("gloves1", "BuyButton"));
		// gloves1 costs 50, so 70 drops to 20.
		Assert.Equal("20", TextOf("Store/Gold"));
		Tap(Row("gloves1", "EquipButton"));
		Assert.Equal(VirtualItemId.gloves1, this.Character.Equipment[ItemType.Gloves]);
		Assert.True(Shown(Row("gloves0", "EquipButton")) && Shown(Row("gloves1", "EquippedIcon")));
		Tap(Row("gloves0", "EquipButton"));
		Assert.True(Shown(Row("gloves1", "EquipButton")) && !Shown(Row("gloves1", "EquippedIcon")));

		Tap(Row("hat1", "BuyButton"));
		Assert.Equal("You don't have enough gold...", TextOf("Message"));
		Tap("YesButton");
		// Short of gold, the Yes on the message switches to the Coins tab and buys nothing.
		Assert.True(Shown("Store/Coins") && !Shown("Store/Outfits"));
		Assert.DoesNotContain(VirtualItemId.hat1, this.Character.BoughtStoreItems);
	}

	[Fact]
	public void ACoinPackIsPricedByTheStoreAndCreditsGoldOnlyWhenPaid()
	{
		this.ReachMainMenuAfterTutorial();
		this.EnterStore();
		Tap("CoinsTab");
		Assert.Equal("$1.00", TextOf("BuyGoldPackButton"));
		Assert.Equal("1000", TextOf("Store/Coins/GoldPack/GoldAmount"));

		Tap("BuyGoldPackButton");
		// An unpaid purchase credits nothing and shows no popup.
		Assert.Equal(0, this.Character.Resources.Gold);
		Assert.Empty(Live<PopUpMessage>());

		StoreInventory.PurchasesPaid = true;
		Tap("BuyGoldPackButton");
		Assert.Equal(1000, this.Character.Resources.Gold);
		Assert.Equal("Thank you! sccessfully bought a Gold pack", TextOf("Message"));
		StepUntil(() => this.Server.AnalyticsLog.Any(call => call.StartsWith("users/purchase") && call.Contains("gold_pack_1")));
	}

	[Fact]
	public void AFinishedAdGivesFiftyGoldAndASkippedOneNothing()
	{
		this.ReachMainMenuAfterTutorial();
		this.EnterStore();
		Tap("CoinsTab");

		Tap("EarnCoinsButton");
		// By default the ad finishes, which pays 50 gold.
		Assert.Equal(50, this.Character.Resources.Gold);
		Assert.Equal("Thank you, here is youre gold.", TextOf("Message"));
		Tap("CancelButton");

		Advertisement.NextResult = ShowResult.Skipped;
		Tap("EarnCoinsButton");
		Assert.Equal(50, this.Character.Resources.Gold);
		Assert.Equal("There was an error, or you didn't finish the ad, please try again.", TextOf("Message"));
	}

	[Fact]
	public void EveryThirdGameTheStoreShowsTheCrossPromotionOrAnInterstitial()
	{
		this.ReachMainMenuAfterTutorial();
		this.EnterStore();
		// No games have been counted yet, so the first visit shows no promotion.
		Assert.Empty(Live<BTSCrossPromotionPopUp>());

		this.BackAfterGames(3, crossPromotionChance: 100);
		this.EnterStore();
		Assert.Single(Live<BTSCrossPromotionPopUp>());
		StepUntil(() => GameObject.Find("OtherGame") != null);
		Assert.NotNull(GameObject.Find("OtherGame").GetComponentInChildren<UnityEngine.UI.Image>().sprite);
		Tap("OtherGame");
		Assert.Contains("market://details?id=other.game", this.Log.ToString());

		// The first interstitial is only requested; the next cycle's is shown.
		this.BackAfterGames(3, crossPromotionChance: 0);
		this.EnterStore();
		this.BackAfterGames(3, crossPromotionChance: 0);
		this.EnterStore();
		Assert.Contains("interstitial YOUR_AD_UNIT_ID shown", this.Log.ToString());
	}

	/// <summary>Back to the main menu, with that many games counted as StartGame counts them.</summary>
	private void BackAfterGames(int games, int crossPromotionChance)
	{
		Tap("BackButton");
		StepUntil(() => Application.loadedLevelName == "SceneMain" && GameObject.Find("FightBTN") != null);
		// The method is private, so it is called through reflection once for each game.
		var countGame = typeof(GameManager).GetMethod("SetupCrosspromotion", BindingFlags.Instance | BindingFlags.NonPublic);
		for (var i = 0; i < games; i++) countGame.Invoke(GameManager.Instance, null);
		// Set after counting, so the chance applies to the next store visit.
		GameManager.Instance.CrossPromotionsChancePercent = crossPromotionChance;
	}
}
