/*
 * Button click handler that passes an invite call to FacebookHelper.RunAfterLogin.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookInviteButton : MonoBehaviour {

    public void OnClick() {
        FacebookHelper.Instance.RunAfterLogin(() => FacebookHelper.Instance.Invite());
    }

}
