/*
 * Persistent scene singleton that drives the door Animator. CloseDoors and OpenDoors set triggers
 * and store one pending action, and AnimationFinished runs that action. After each level load it
 * points its Canvas at the new main camera, opens the doors and registers itself with GameManager.
 */
using System;
using UnityEngine;
using ValdaRix.Singletons;

public class ScreenTransitionScript : SceneSingleton
{
    private System.Action doAfterTransition;

    private Canvas myCanvas;

    protected override bool DontDestroySingleton
    {
        get
        {
            return true;
        }
    }

    protected override void InitAfterRegisteringAsSingleInstance()
    {
        base.InitAfterRegisteringAsSingleInstance();
        myCanvas = GetComponent<Canvas>();
    }

    public void OnEnable()
    {
    }

    public void OnLevelWasLoaded(int level)
    {
        myCanvas.worldCamera = Camera.main;
        OpenDoors();
        GameManager.Instance.TransitionScript = this;
    }

    void Update()
    {
    }

    public void HideDoors()
    {
        GetComponent<Animator>().SetTrigger("TriggerDoorsHide");
    }

    public void CloseDoors(Action actionAfterTransition = null)
    {
        GetComponent<Animator>().SetTrigger("TriggerDoorsClose");
        // Only one action is pending at a time, so a second call before AnimationFinished replaces
        // the first.
        this.doAfterTransition = actionAfterTransition;
    }

    public void OpenDoors(Action actionAfterTransition = null)
    {
        // The open trigger and its action are set only once CheckForInternet calls back.
        BackEndConnectionController.CheckForInternet(()=>
                      {
                          GetComponent<Animator>().SetTrigger("TriggerDoorsOpen");
                          this.doAfterTransition = actionAfterTransition;
                      }, true, true);
    }

    #region Doors Callbacks

    public void AnimationFinished()
    {
        if(doAfterTransition != null)
        {
            doAfterTransition();
            // The field is cleared after the call, so an action stored during the call is cleared
            // too.
            doAfterTransition = null;
        }
    }

    #endregion
}
