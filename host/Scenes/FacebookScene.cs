// The host: the Facebook invites scene: the friends-joined count, Facebook login and logout, the
// first-time message, invite, the invite link, the Facebook page, the gold label and the back button.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class FacebookScene
	{
		public static void Build()
		{
			// The manager sits on its own node under the canvas, and the friends-joined label is
			// placed under the manager rather than directly under the canvas.
			var canvas = Ui.Canvas("FacebookInvites").transform;
			var manager = Ui.Node("FacebookManager", canvas).AddComponent<ObvadorFacebookManager>();
			Ui.Label("FriendsJoined", manager.transform);

			// Both buttons use the same component type, and isLoginButton is the only thing that
			// tells them apart; LoginButton sets it before any listener is wired.
			LoginButton("LoginButton", canvas, "Log in with Facebook", true);
			LoginButton("LogoutButton", canvas, "Log out of Facebook", false);
			// The FacebookDetailsMessage is added to the label itself, and the label is flagged as
			// the first-time message in the same expression.
			Ui.Label("FirstTimeMessage", canvas, "Log in with Facebook for a special prize!")
				.gameObject.AddComponent<FacebookDetailsMessage>().isFirstTimeMessage = true;

			var invite = Ui.Button("InviteButton", canvas, "Invite friends").gameObject.AddComponent<FacebookInviteButton>();
			// Clicks reach these components only through the AddListener calls here; the page
			// button gets no listener in this method.
			invite.GetComponent<Button>().onClick.AddListener(invite.OnClick);
			var link = Ui.Button("InviteLinkButton", canvas, "Send an invite link").gameObject.AddComponent<InviteFriendLinkMaker>();
			link.GetComponent<Button>().onClick.AddListener(link.CreateLink);
			Ui.Button("FacebookPageButton", canvas, "Visit our page").gameObject.AddComponent<FacebookPageButton>();

			var gold = Ui.Node("Gold", canvas);
			Ui.Label("Text", gold.transform);
			// The gold label has the same shape as MainScene's Resource: the ResourceLabel is on
			// the node, and the child label is named Text.
			gold.AddComponent<ResourceLabel>().MyResourceLabelType = ResourceLabel.ResourceLabelType.Gold;

			var back = Ui.Button("BackButton", canvas, "Back").gameObject.AddComponent<BackButton>();
			back.GetComponent<Button>().onClick.AddListener(back.OnClick);
		}

		/// <summary>
		/// This scene registers no prefabs.
		/// </summary>
		public static void RegisterPrefabs()
		{
		}

		private static void LoginButton(string name, Transform parent, string label, bool isLoginButton)
		{
			var button = Ui.Button(name, parent, label).gameObject.AddComponent<FacebookLoginButton>();
			button.isLoginButton = isLoginButton;
			button.GetComponent<Button>().onClick.AddListener(button.OnClick);
		}
	}
}
