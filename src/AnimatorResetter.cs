/*
 * Each time the object is enabled, clears TriggerToReset and sets ResetTriggerToSet on the
 * required Animator, so no stale trigger is left and the reset transition is requested.
 * Separately, it switches navigation on every listed button between Automatic and None.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Animator))]
public class AnimatorResetter : MonoBehaviour
{
    public Button[] Buttons;

    private Animator thisAnimator;

    private Animator Animator { get { return thisAnimator ?? (thisAnimator = GetComponent<Animator>()); } }

    public string TriggerToReset = "Normal";
    public string ResetTriggerToSet = "Reset";

    protected void OnEnable()
    {
        Animator.ResetTrigger(TriggerToReset);
        Animator.SetTrigger(ResetTriggerToSet);
    }

    private void SetButtonsNavigation(bool isAvailable)
    {
        foreach (Button b in Buttons)
        {
            // Navigation is a struct, so it has to be copied, changed and assigned back.
            Navigation nav = b.navigation;
            nav.mode = isAvailable ? Navigation.Mode.Automatic : Navigation.Mode.None;
            b.navigation = nav;
        }
    }

    public void EnableButtonNavigation()
    {
        SetButtonsNavigation(true);
    }

    public void DisableButtonNavigation()
    {
        SetButtonsNavigation(false);
    }
}
