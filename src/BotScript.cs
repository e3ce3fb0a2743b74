/*
 * Adds frame time each Update and asks the punch manager for a bot attack whenever the total
 * reaches the slider value, so the slider sets the seconds between attacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class BotScript : MonoBehaviour
{
    public Slider ClickSpeed;

    public PunchButton KickButton;

    public PunchButton PunchButton;

    public PunchManager PunchMan;

    private float elapsed;

    private void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= ClickSpeed.value)
        {
            // Resetting to zero drops any overshoot, so uneven frame times add a little extra
            // delay between attacks.
            elapsed = 0;
            PunchMan.BotAttack();
        }
    }
}
