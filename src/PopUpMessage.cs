/*
 * A popup with a title, a message and up to three buttons, shown through the inherited generic
 * Show with this type. SetButton wires one button: an empty label text hides it, and earlier
 * listeners are replaced by the given action or by Dismiss. The AddDismissActionTo methods add
 * Dismiss on top of what a button already does and return the popup for chaining. A Cancel press
 * closes only the popup with the highest sibling index, by invoking its background button.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class PopUpMessage : BasePopup
{
	public Text Title;
	public Text Message;
	public Text YesButtonText;
	public Text NoButtonText;
	public Text CancelButtonText;
	public Button YesButton;
	public Button NoButton;
	public Button CancelButton;

	new public static PopUpMessage Show(string title, string message, string yesText = null, string noText = null,
		string cancelText = null,
		UnityEngine.Events.UnityAction onYes = null, UnityEngine.Events.UnityAction onNo = null,
		UnityEngine.Events.UnityAction onCancel = null, Vector3? offsetOverride = null)
	{
		return Show<PopUpMessage>(title, message, yesText, noText, cancelText, onYes, onNo, onCancel, offsetOverride);
	}

	#region Public Properties/Methods
	/// <summary>
	/// The `as` cast returns null if this popup is not a Pu, so a chain that continues on the
	/// result would fail there.
	/// </summary>
	public Pu AddDismissActionTo<Pu>(Button button)
		where Pu : PopUpMessage
	{
		if (button)
			button.onClick.AddListener(Dismiss);

		return this as Pu;
	}

	public PopUpMessage AddDismissActionTo(Button button)
	{
		if (button)
			button.onClick.AddListener(Dismiss);

		return this;
	}

	public Pu AddDismissActionToYesButton<Pu>()
		where Pu : PopUpMessage
	{
		return AddDismissActionTo<Pu>(YesButton);
	}

	public PopUpMessage AddDismissActionToYesButton()
	{
		return AddDismissActionTo(YesButton);
	}

	public Pu AddDismissActionToNoButton<Pu>()
		where Pu : PopUpMessage
	{
		return AddDismissActionTo<Pu>(NoButton);
	}

	public PopUpMessage AddDismissActionToNoButton()
	{
		return AddDismissActionTo(NoButton);
	}

	public Pu AddDismissActionCancelNoButton<Pu>()
		where Pu : PopUpMessage
	{
		return AddDismissActionTo<Pu>(CancelButton);
	}

	public PopUpMessage AddDismissActionCancelNoButton()
	{
		return AddDismissActionTo(CancelButton);
	}
	#endregion

	#region Protected Methods
	protected void SetButton(Button button, Text buttonText, string text, UnityEngine.Events.UnityAction onClick)
	{
		if (button)
		{
			if (buttonText)
			{
				// The hide rule applies only when a label is assigned; a button without a label
				// stays visible whatever text is passed.
				if (!string.IsNullOrEmpty(text))
					buttonText.text = text;
				else
					button.gameObject.SetActive(false);
			}
			// Clearing first keeps a reused button from piling up handlers. A later
			// AddDismissActionTo call adds Dismiss next to the action set here.
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(onClick ?? Dismiss);
		}
	}
	#endregion

	/// <summary>
	/// Subclasses return false to make the popup ignore the Cancel button.
	/// </summary>
	protected virtual bool HideByBackButton { get { return true; } }

	new protected void Update()
	{
		if (HideByBackButton && (Input.GetButtonDown("Cancel")))
		{
			// Every open PopUpMessage sees the same press. Only one whose sibling index beats all
			// the others reacts. For popups at indexes 2 and 5, only the one at 5 closes.
			var messages = FindObjectsOfType<PopUpMessage>();
			var thisIndex = ThisTransform.GetSiblingIndex();
			if ((messages.Length == 0)
				|| (messages.All(p =>
				(p == this)
				|| (p.ThisTransform.GetSiblingIndex() < thisIndex))))
			{
				// Closing runs whatever listeners the background button has, rather than calling
				// Dismiss directly.
				BackgroundButton.onClick.Invoke();
			}
		}
	}

	/// <summary>
	/// Hides the inherited member with a public one that only forwards to it.
	/// </summary>
	new public void OnAnimationEdge()
	{
		base.OnAnimationEdge();
	}
}
