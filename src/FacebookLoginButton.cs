/*
 * A button that shows only in the login state it can change and refreshes when FacebookHelper
 * reports a login or logout; a login button asks FacebookHelper to log in, and a logout button
 * logs out and confirms with a popup.
 */
using UnityEngine;
using Facebook;

public class FacebookLoginButton : MonoBehaviour
{
    public bool isLoginButton;
    protected void Start()
    {
        this.UpdateVisibility();
        FacebookHelper.Instance.FacebookLoginStateChange+= UpdateVisibility;
    }

    protected void OnDestroy()
    {
        FacebookHelper.Instance.FacebookLoginStateChange -= UpdateVisibility;
    }

    protected virtual void UpdateVisibility()
    {
        // XOR: a login button shows while logged out, a logout button while logged in.
        this.gameObject.SetActive(FB.IsLoggedIn ^ isLoginButton);
    }

    public void OnClick()
    {
        if(isLoginButton)
        {
            FacebookHelper.Instance.RunAfterLogin(UpdateVisibility);
            this.UpdateVisibility();
        }
        else
        {
            FacebookHelper.Instance.RunAfterLogout(()=>
            {
                ObvadorPopUpMessage.Show("You successfully logged out. we are sad to see you go!");
                this.UpdateVisibility(); 
            });
        }
    }
}
