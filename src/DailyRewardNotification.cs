/*
 * In Start, reads how many rewards the logged-in character can collect. It shows the badge image
 * and child text only when that count is above zero, and writes the count into the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardNotification : MonoBehaviour {


    public void Start()
    {
        ThisObvador.Instance.LoggedInUser.UserData.Character.DaysOfLoginManager.GetCurrentSeq();
        int notifications = ThisObvador.Instance.LoggedInUser.UserData.Character.RewardsManager.RewardsToCollectCount();
        
        bool showNotification = notifications > 0;
        GetComponent<Image>().enabled = showNotification;
        GetComponentInChildren<Text>().enabled = showNotification;

        GetComponentInChildren<Text>().text = notifications.ToString();
    }
}
