/*
 * A button for one special power that shows how many the character has and is clickable only when
 * that count is above zero. Any MonoBehaviour can lock it; while it is locked it stays
 * non-interactable and Refresh does nothing. Only the same locker, or a null unlocker, can unlock
 * it, and unlocking refreshes the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialButton : MonoBehaviour
{
    public SpecialType MyType;
    public Button MyButton;

    private Text myText;
    private Specials specials;
    private bool Locked;
    private MonoBehaviour lastLocker;

    private void Awake()
    {
        MyButton = GetComponent<Button>();
        // The character's specials are cached on wake, so a user who logs in later is not picked
        // up by this button.
        specials = ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.Specials;
        myText = GetComponentInChildren<Text>();
    }

    public void Lock(MonoBehaviour locker)
    {
        // A lock request from a different object is ignored while another object holds the lock;
        // the current holder may lock again.
        if (lastLocker == null || locker == lastLocker)
        {
            lastLocker = locker;
            Locked = true;
            MyButton.interactable = false;
        }
    }

    public void Unlock(MonoBehaviour unLocker)
    {
        if (unLocker == lastLocker || unLocker == null)
        {
            Locked = false;
            lastLocker = null;
            Refresh();
        }
    }

    public void OnClick()
    {
        // Passes itself along with its type so the special handling knows which button invoked it.
        GameManager.Instance.Attributes.InvokeSpecial(MyType, this);
    }

    public void Refresh()
    {
        if (!Locked)
        {
            int specialAmount = specials.GetSpecialAmount(MyType);
            // A count of 0 disables the button but still shows "0".
            MyButton.interactable = specialAmount > 0;
            myText.text = specialAmount.ToString();
        }
    }
}
