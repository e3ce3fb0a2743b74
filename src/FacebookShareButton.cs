/*
 * Shown at start only when the character's score-share check passes; a click logs in through
 * FacebookHelper, then opens the feed dialog with the current high score and logs the result.
 */
using UnityEngine;

public class FacebookShareButton : MonoBehaviour
{
    public void Start()
    {
        this.gameObject.SetActive(ThisObvador.Instance.LoggedInUser.UserData.Character.ScoreShareCheck());
    }

    public void OnClick()
    {
        FacebookHelper.Instance.RunAfterLogin(() =>
        {
            FacebookHelper.Instance.ShowShareDialog(GameManager.Instance.Attributes.CurrentHighScore, (result) =>
                                                {
                                                    Debug.Log("Completed share: " + result.Text);
                                                });
        });
       
    }
}
