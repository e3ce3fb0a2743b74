using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ValdaRix.Extensions;

/// <summary>
/// Base of every pop-up: a copy of the Resources prefab named like the pop-up type, put on a
/// canvas. A tap on the background runs the close action and dismisses it.
/// </summary>
public class BasePopup : MonoBehaviour
{
	private const string DISMISS_TRIGGER = "Dismiss";

	public Button BackgroundButton;

	private Transform thisTransform;
	private bool isDismissing;

	public Transform ThisTransform { get { return thisTransform ?? (thisTransform = transform); } }

	/// <summary>
	/// Texts and buttons are filled only on a PopUpMessage: an empty button text hides a labelled
	/// button, and a button without an action dismisses the pop-up.
	/// </summary>
	public static Pu Show<Pu>(string title, string message = null, string yesText = null, string noText = null,
		string closeButtonText = null, UnityAction onYes = null, UnityAction onNo = null, UnityAction onClose = null,
		Vector3? offsetOverride = null) where Pu : BasePopup
	{
		var popup = CreatePopup<Pu>();

		var messagePopup = popup as PopUpMessage;
		if (messagePopup)
		{
			if (messagePopup.Title) messagePopup.Title.text = title;
			if (messagePopup.Message) messagePopup.Message.text = message;
			popup.SetButton(messagePopup.YesButton, messagePopup.YesButtonText, yesText, onYes);
			popup.SetButton(messagePopup.NoButton, messagePopup.NoButtonText, noText, onNo);
			popup.SetButton(messagePopup.CancelButton, messagePopup.CancelButtonText, closeButtonText, onClose);
		}

		if (popup.BackgroundButton)
		{
			popup.BackgroundButton.onClick.RemoveAllListeners();
			if (onClose != null) popup.BackgroundButton.onClick.AddListener(onClose);
			popup.BackgroundButton.onClick.AddListener(popup.Dismiss);
		}

		if (offsetOverride.HasValue)
			popup.ThisTransform.localPosition = offsetOverride.Value;

		return popup;
	}

	public static G CreatePopup<G>() where G : BasePopup
	{
		var prefab = Resources.Load<GameObject>(typeof(G).Name);
		var popup = Instantiate(prefab).GetComponent<G>();
		popup.AddToCanvas();
		return popup;
	}

	/// <summary>
	/// The last child of the canvas is drawn on top, so a new pop-up covers the older ones.
	/// </summary>
	protected virtual void AddToCanvas()
	{
		gameObject.AddToCanvas();
	}

	protected virtual void OnEnable()
	{
		isDismissing = false;
	}

	/// <summary>
	/// With an Animator the close animation plays and its edge event destroys the pop-up;
	/// without one it is destroyed at once.
	/// </summary>
	public virtual void Dismiss()
	{
		isDismissing = true;
		var animator = GetComponent<Animator>();
		if (animator)
			animator.SetTrigger(DISMISS_TRIGGER);
		else
			Destroy(gameObject);
	}

	/// <summary>
	/// Animation event at the end of the open and close animations.
	/// </summary>
	public void OnAnimationEdge()
	{
		if (isDismissing)
			Destroy(gameObject);
	}

	private void SetButton(Button button, Text buttonText, string text, UnityAction onClick)
	{
		if (button)
		{
			if (buttonText)
			{
				if (!string.IsNullOrEmpty(text))
					buttonText.text = text;
				else
					button.gameObject.SetActive(false);
			}
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(onClick ?? Dismiss);
		}
	}
}
