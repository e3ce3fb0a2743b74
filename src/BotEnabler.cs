/*
 * Every third OnClock call resets the count and flips a stored flag, enabling or disabling the bot
 * to match. Because the flag starts false, the first flip enables the bot.
 */
using UnityEngine;

public class BotEnabler : MonoBehaviour
{
    public BotScript bot;
    private int clickCount;
    private bool lastState;

    public void OnClock()
    {
        clickCount++;
        if (clickCount > 2)
        {
            clickCount = 0;
            lastState = !lastState;
            bot.enabled = lastState;
        }
    }
}
