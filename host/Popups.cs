// The host: the popup prefabs that BasePopup.CreatePopup loads by type name: one shared layout plus each type's own fields.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class Popups
	{
		public static void Register()
		{
			EngineHost.RegisterPrefab("PopUpMessage", () => Message<PopUpMessage>().gameObject);
			EngineHost.RegisterPrefab("ObvadorPopUpMessage", () => Message<ObvadorPopUpMessage>().gameObject);
			EngineHost.RegisterPrefab("RateUsPopupMessage", () => RateUs().gameObject);
			EngineHost.RegisterPrefab("ObvadorSpecialOfferPopUp", () =>
			{
				var popup = Message<ObvadorSpecialOfferPopUp>();
				popup.ItemImage = Ui.Image("ItemImage", popup.transform);
				popup.Label1 = Ui.Label("Label1", popup.transform);
				popup.Label2 = Ui.Label("Label2", popup.transform);
				return popup.gameObject;
			});
			EngineHost.RegisterPrefab("ObvadorUnlockPopUp", () =>
			{
				var popup = Message<ObvadorUnlockPopUp>();
				popup.ItemImage = Ui.Image("ItemImage", popup.transform);
				return popup.gameObject;
			});
			EngineHost.RegisterPrefab("ObvadorPauseGamePopUp", () =>
			{
				var popup = Message<ObvadorPauseGamePopUp>();
				popup.ResumeButton = popup.YesButton;
				return popup.gameObject;
			});
			EngineHost.RegisterPrefab("InsufficientFundsPopUp", () => Popup<InsufficientFundsPopUp>().gameObject);
			EngineHost.RegisterPrefab("ObvadorGameStopMenu", () =>
			{
				var menu = Popup<ObvadorGameStopMenu>();
				menu.GetComponent<LoadLevel>().LevelToLoad = HardcodedStrings.Scenes.SceneMain.ToString();
				menu.GetComponent<LoadLevel>().AutoAttachToButtonClick = false;
				menu.Title = Ui.Label("Title", menu.transform);
				Ui.Button("ResumeButton", menu.transform, "Resume", menu.Resume);
				Ui.Button("RetryButton", menu.transform, "Retry", menu.Retry);
				Ui.Button("QuitButton", menu.transform, "Quit", menu.QuitToMenu);
				return menu.gameObject;
			});
		}

		/// <summary>A popup: its root and the full-screen background button behind its content.</summary>
		public static T Popup<T>() where T : BasePopup
		{
			var popup = Ui.Node(typeof(T).Name, null).AddComponent<T>();
			popup.BackgroundButton = Ui.Button("Background", popup.transform);
			return popup;
		}

		/// <summary>The message layout: title, message, and the yes, no and cancel buttons with their labels.</summary>
		public static T Message<T>() where T : PopUpMessage
		{
			var popup = Popup<T>();
			popup.Title = Ui.Label("Title", popup.transform);
			popup.Message = Ui.Label("Message", popup.transform);
			popup.YesButton = Ui.Button("YesButton", popup.transform, string.Empty);
			popup.YesButtonText = popup.YesButton.GetComponentInChildren<Text>();
			popup.NoButton = Ui.Button("NoButton", popup.transform, string.Empty);
			popup.NoButtonText = popup.NoButton.GetComponentInChildren<Text>();
			popup.CancelButton = Ui.Button("CancelButton", popup.transform, string.Empty);
			popup.CancelButtonText = popup.CancelButton.GetComponentInChildren<Text>();
			return popup;
		}

		/// <summary>The rating popup: five stars, each a button that rates with its index.</summary>
		private static RateUsPopupMessage RateUs()
		{
			var popup = Message<RateUsPopupMessage>();
			var gui = Ui.Node("Stars", popup.transform).AddComponent<StarRatingGui>();
			gui.StarImages = new StarRatingButton[5];
			for (var i = 0; i < gui.StarImages.Length; i++)
			{
				var stars = gui; // captured in the loop body's own closure, which a prefab copy points at the copy's gui
				var star = Ui.Button("Star" + (i + 1), gui.transform).gameObject.AddComponent<StarRatingButton>();
				star.index = i + 1;
				star.CheckedSprite = new Sprite { name = "StarOn" };
				star.UncheckedSprite = new Sprite { name = "StarOff" };
				star.GetComponent<Button>().onClick.AddListener(() => stars.StarClick(star));
				gui.StarImages[i] = star;
			}
			return popup;
		}
	}
}
