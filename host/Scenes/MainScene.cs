// The host: the main menu scene: the menu's buttons wired to MainMenuSwitcher, the play button, the
// gold and high-score labels, the rewards badge, music, quit and the player's avatar.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class MainScene
	{
		public static void Build()
		{
			var canvas = Ui.Canvas("MainMenu").transform;
			// The switcher is on the canvas itself and keeps a field for each menu button set
			// below.
			var menu = canvas.gameObject.AddComponent<MainMenuSwitcher>();

			menu.FightBTN = MenuButton("FightBTN", canvas, "Fight");
			// The fight button gets no listener here; MainMenuPlayButton is the only thing added
			// to it.
			menu.FightBTN.gameObject.AddComponent<MainMenuPlayButton>();
			menu.SettingsBTN = MenuButton("SettingsBTN", canvas, "Settings");
			menu.SettingsBTN.onClick.AddListener(menu.StartSettingsScreen);
			menu.FacebookBTN = MenuButton("FacebookBTN", canvas, "Facebook");
			menu.FacebookBTN.onClick.AddListener(menu.StartFacebookScreen);
			menu.RewardsBTN = MenuButton("RewardsBTN", canvas, "Rewards");
			menu.RewardsBTN.onClick.AddListener(menu.StartRewardsScreen);
			menu.LeaderBoardBTN = MenuButton("LeaderBoardBTN", canvas, "Leaderboard");
			menu.LeaderBoardBTN.onClick.AddListener(menu.ShowLeaderboard);
			menu.InviteBTN = MenuButton("InviteBTN", canvas, "Invite friends");
			// The invite button opens the same Facebook screen as the Facebook button.
			menu.InviteBTN.onClick.AddListener(menu.StartFacebookScreen);
			menu.FacebookVisitBTN = MenuButton("FacebookVisitBTN", canvas, "Visit us");
			// Like the page button in FacebookScene, the visit button gets only a
			// FacebookPageButton and no listener.
			menu.FacebookVisitBTN.gameObject.AddComponent<FacebookPageButton>();

			// The badge is a child of the rewards button, so it is placed on that button and hides
			// with it.
			var badge = Ui.Image("RewardsBadge", menu.RewardsBTN.transform);
			Ui.Label("Text", badge.transform);
			badge.gameObject.AddComponent<DailyRewardNotification>();

			Resource("Gold", canvas, ResourceLabel.ResourceLabelType.Gold);
			Resource("HighScore", canvas, ResourceLabel.ResourceLabelType.Score);

			var quit = Ui.Button("QuitButton", canvas, "Quit").gameObject.AddComponent<QuitGameButton>();
			quit.GetComponent<Button>().onClick.AddListener(quit.OnClick);
			Ui.Image("UserAvatar", canvas).gameObject.AddComponent<UserAvatar>();
			// The music object is a separate object outside the canvas and is given the named
			// track.
			new GameObject("Music").AddComponent<MusicControl>().music = HardcodedStrings.Music.WorldAsianLoop2_Faded;
		}

		/// <summary>A menu button with its own animator (the menu resets them to Normal).</summary>
		private static Button MenuButton(string name, Transform parent, string label)
		{
			var button = Ui.Button(name, parent, label);
			button.gameObject.AddComponent<Animator>().runtimeAnimatorController = Art.Button();
			return button;
		}

		private static void Resource(string name, Transform parent, ResourceLabel.ResourceLabelType type)
		{
			// The ResourceLabel sits on this node, and its child label is named Text, the same
			// shape as the gold label in FacebookScene.
			var label = Ui.Node(name, parent);
			Ui.Label("Text", label.transform);
			label.AddComponent<ResourceLabel>().MyResourceLabelType = type;
		}
	}
}
