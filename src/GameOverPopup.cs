/// <summary>
/// End-of-fight message with the run's score and gold; closing it leaves the fight for the screen
/// it came from.
/// </summary>
public class GameOverPopup : PopUpMessage
{
    public static void Show(int score, int gold)
    {
        Show<GameOverPopup>("Game Over", string.Format("Score: {0}\nGold: +{1}", score, gold), "OK", null, null,
            ScreenHistoryManager.Back, null, ScreenHistoryManager.Back)
            .AddDismissActionToYesButton();
    }
}
