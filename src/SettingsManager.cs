/*
 * Button handler that signs out of Google Play Games, then shows a confirmation popup.
 */
using System.Linq;
using UnityEngine;
using GooglePlayGames;


public class SettingsManager : MonoBehaviour
{
    public void GPlusSignOutBtn()
    {
        PlayGamesPlatform.Instance.SignOut();
        ObvadorPopUpMessage.Show("Signed out from Google account");
    }
}
