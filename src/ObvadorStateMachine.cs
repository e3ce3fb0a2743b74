/*
 * Forwards trigger enum values, by their names, to an Animator that acts as a state machine, and
 * remembers the last trigger that was set. The Animator comes from an assignment or, on first
 * access, from the scene's StateMachineStateHandler. Trigger calls are skipped while no Animator
 * is available, but the remembered trigger is updated even then.
 */
using UnityEngine;
using System;

public class ObvadorStateMachine {

    /// <summary>
    /// Holds InitFight until SetTrigger is first called.
    /// </summary>
    StateMachineTriggers _currentMachineTrigger = StateMachineTriggers.InitFight;
    public StateMachineTriggers GetCurrentMachineTrigger
    {
        get
        {
            return _currentMachineTrigger;
        }
    }
    Animator stateMachineAnimator;
    public Animator StateMachineAnimator
    {
        get
        {
            // While the field stays null, every access repeats the scene search.
            if (stateMachineAnimator == null)
            {
                Animator newAnim = UnityEngine.Object.FindObjectOfType<StateMachineStateHandler>().Animator;
                if (newAnim == null)
                {
                    Debug.Log("No StateMachineStateHandler.Animator found");
                }
                    stateMachineAnimator = newAnim;

            }
            return stateMachineAnimator;
        }
        set
        {
            stateMachineAnimator = value;
        }
    }

    public void SetTrigger(StateMachineTriggers machineTrigger)
    {
        if (StateMachineAnimator != null)
        {
            StateMachineAnimator.SetTrigger(machineTrigger.ToString());
        }
        _currentMachineTrigger = machineTrigger;
    }  
    /// <summary>
    /// Leaves the remembered current trigger unchanged.
    /// </summary>
    public void ResetTrigger(StateMachineTriggers stateMachineTriggers)
    {
        if (StateMachineAnimator != null)
        {
            StateMachineAnimator.ResetTrigger(stateMachineTriggers.ToString());
        }
    }
}
