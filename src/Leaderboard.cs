/*
 * Reports a score to a Google Play Games leaderboard and logs the outcome from the asynchronous
 * callback; when the report fails, a popup asks the player to try again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Leaderboard
{
    public static void PostScore(int score)
    {
        Debug.Log("Sosting Score: " + score);

        GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(
            score,
            "LEADERBOARD_ID_PLACEHOLDER",
            (bool isSuccess) =>
            {
                string message = isSuccess ? "was Successful" : "have failed";
                Debug.Log("Score report " + message);
                
                // did not post
                if(!isSuccess){
                    ObvadorPopUpMessage.Show("Faild to open Leaderboard. please try again.");
                }
            });
    }
}
