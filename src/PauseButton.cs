/*
 * Pressing this button pauses the game through GameManager instead of going back.
 */
using UnityEngine;

public class PauseButton : BackButton
{
    public override void OnClick()
    {
        GameManager.Instance.PauseGame(true);
    }
}
