using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a countdown animation and calls the stored action when the final frame is reached.
/// </summary>
public class CountdownPanelController : MonoBehaviour
{
    public Text countDownText;

    private Animator anim;
    private System.Action afterAnimationAction;

    public void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void PlayCountdown(System.Action doAfterAnimation)
    {
        // A newer call replaces an action still waiting from an earlier countdown.
        afterAnimationAction = doAfterAnimation;

        anim.SetTrigger("Play");
    }

    /// <summary>
    /// this method being called on animation final frame
    /// </summary>
    public void EndOfAnimation()
    {
        
        // Clearing before the call makes each action run at most once, and keeps one that the call
        // itself stores for a chained countdown.
        var action = afterAnimationAction;
        afterAnimationAction = null;
        if(action != null)
        {
            action();
        }
    }

    public void ChangeLabelText(string newText)
    {
        countDownText.text = newText;
    }
}
