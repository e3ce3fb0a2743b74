/*
 * Shows a revive offer with a five-second countdown that runs the cancel action when time runs
 * out. Show opens the base popup, wires its buttons, fills the price and stores the popup and
 * cancel action in static fields. The Countdown coroutine reads those fields each frame. Dismiss
 * clears them, so the countdown stops without cancelling.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RevivePopUpMessage : PopUpMessage
{
    public UnityEngine.UI.Text CountdownLabel;

    public UnityEngine.UI.Text PriceLabel;

    /// <summary>
    /// Only one revive popup is tracked at a time; a later Show replaces both fields.
    /// </summary>
    static RevivePopUpMessage instance;
    static UnityEngine.Events.UnityAction action;

    public RevivePopUpMessage()
        : base()
    { }

    public static RevivePopUpMessage Show(string title, string okMessage, float currentGold, UnityEngine.Events.UnityAction onOK, UnityEngine.Events.UnityAction onCancel)
    {
        // The float gold amount widens to double for the generic overload.
        return RevivePopUpMessage.Show<RevivePopUpMessage>(title, okMessage, currentGold, onOK, onCancel);
    }

    public static Pu Show<Pu>(string title, string okMessage, double gold, UnityEngine.Events.UnityAction onOK, UnityEngine.Events.UnityAction onCancel) where Pu : RevivePopUpMessage
    {
        Pu result = PopUpMessage.Show<Pu>(title, string.Empty, okMessage, string.Empty, string.Empty, onOK, onCancel, onCancel, default(Vector3?)).AddDismissActionCancelNoButton<Pu>().AddDismissActionToNoButton<Pu>().AddDismissActionToYesButton<Pu>();
        result.YesButton.onClick.AddListener(() => {
                AudioManager.PlayEffect(HardcodedStrings.GuiClickSound);
            });
        // The price text comes from the game attributes, not from the gold argument.
        result.PriceLabel.text = GameManager.Instance.Attributes.RevivePriceTimes.ToString();
        instance = result;
        action = onCancel;
        // Runs on the popup itself, so the coroutine stops if the popup object is destroyed.
        result.StartCoroutine(Countdown());
        return result;
    }

    static IEnumerator Countdown()
    {
        float secondsLeft = 5;
        // Stops on timeout or once Dismiss has nulled the instance.
        while(secondsLeft>0 && instance != null)
        {
            secondsLeft -= Time.deltaTime;
            if (instance != null)
            {
                // After a frame of 0.016 s the label reads 4.984; a final negative value shows as
                // "0".
                instance.CountdownLabel.text = secondsLeft < 0 ? "0" : secondsLeft.ToString();
            }
            yield return null;
        }

        // Still set only if nothing dismissed the popup during the countdown.
        if (instance != null)
        {
            action();
            instance.Dismiss();
        }        
    }

    /// <summary>
    /// Opts out of closing by the back button.
    /// </summary>
    protected override bool HideByBackButton
    {
        get
        {
            return false;
        }
    }

    public void OnAnimationEdge()
    {
        base.OnAnimationEdge();
    }

    public override void Dismiss()
    {
        // Clearing the statics first makes a running countdown exit without calling the cancel
        // action.
        instance = null;
        action = null;
        base.Dismiss();
    }
}
