// The host: the settings popup (SettingsPopupManager's two volume sliders and five buttons, the support
// mail and Google sign-out buttons, and a close button) and the EmptyScaledCanvas canvas it is shown on.
using UnityEngine;

namespace Host
{
	public static class SettingsPrefabs
	{
		public static void Register()
		{
			EngineHost.RegisterPrefab("EmptyScaledCanvas", () => Ui.Canvas("EmptyScaledCanvas"));
			EngineHost.RegisterPrefab("SettingsPopup", Popup);
		}

		/// <summary>
		/// The close button is the popup's cancel button without a label field, so it stays shown while
		/// the popup's empty texts hide the message buttons.
		/// </summary>
		private static GameObject Popup()
		{
			var popup = Popups.Popup<SettingsPopup>();
			var root = popup.transform;
			popup.CancelButton = Ui.Button("CloseButton", root, "X");

			var settings = popup.gameObject.AddComponent<SettingsPopupManager>();
			settings.MusicSlider = Ui.Slider("MusicSlider", root);
			settings.SoundSlider = Ui.Slider("SoundSlider", root);
			settings.OurWebsite = Ui.Button("WebsiteButton", root, "Our website");
			settings.OurFacebook = Ui.Button("OurFacebookButton", root, "Facebook page");
			settings.OurTwitter = Ui.Button("TwitterButton", root, "Twitter");
			settings.SignInPlatform = Ui.Button("SignInButton", root, "Sign in");
			settings.SignOutPlatform = Ui.Button("SignOutButton", root, "Sign out");
			Ui.Button("SupportButton", root, "Support", settings.SendSupportEmail);
			var google = popup.gameObject.AddComponent<SettingsManager>();
			Ui.Button("GoogleSignOutButton", root, "Sign out of Google", google.GPlusSignOutBtn);
			return popup.gameObject;
		}
	}
}
