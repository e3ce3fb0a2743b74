using ValdaRix;
using UnityEngine;
using UnityEngine.Events;

public class QuitGameButton : PauseButton
{
    /// <summary>
    /// Display a message popup when clicked
    /// </summary>
    public override void OnClick()
    {
        // Confirming quits the application; cancelling only closes the pop-up.
        ObvadorPopUpMessage.Show("Are you sure you want to Quit?", new UnityAction(Application.Quit), (UnityAction)null);
    }
}
