/*
 * Active only when isFacebookUser differs from isFirstTimeMessage, so first-time messages show to
 * non-Facebook users.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookDetailsMessage : FacebookLoginButton
{

    public bool isFirstTimeMessage;
    
    protected override void UpdateVisibility()
    {
        gameObject.SetActive(ThisObvador.Instance.LoggedInUser.UserData.Character.isFacebookUser ^ isFirstTimeMessage);
    }

}
