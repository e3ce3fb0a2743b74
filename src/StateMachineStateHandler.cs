/*
 * Persistent scene singleton whose methods are tied, through StateEnterMethod attributes, to
 * entering Base-layer states of an Animator state machine. Each handler resets the trigger named
 * after its state on GameManager.Instance.StateMachine and then calls the matching GameManager
 * method. Game flow therefore advances by setting triggers on that animator.
 */
using UnityEngine;
using CommonUtilsUnity;
using Obvador.APIs.ValdaRix.Analytics;
using Obvador.DataStructures;
using ValdaRix.Singletons;

public class StateMachineStateHandler : SceneSingleton
{ 
    [SerializeField]
    public Animator Animator;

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

        // When the singleton registers, it caches the Animator on this object and starts Facebook
        // initialization.
        this.Animator = GetComponent<Animator>();

        FacebookHelper.Instance.CallFBInit();
    }

    #region States

    [AnimatorStateMachineUtil.StateEnterMethod("Base.Fight")]
    public void Fight()
    {
        // Clearing the trigger on entry drops any extra set of it, so it cannot fire this
        // transition again later.
        GameManager.Instance.StateMachine.ResetTrigger(StateMachineTriggers.Fight);
        GameManager.Instance.HandleStartFight();
    }

    /// <summary>
    /// Entering either SwitchStone or PlayerStunned runs this handler, and both only clear the
    /// PlayerStunned trigger and log.
    /// </summary>
    [AnimatorStateMachineUtil.StateEnterMethod("Base.SwitchStone")]
    [AnimatorStateMachineUtil.StateEnterMethod("Base.PlayerStunned")]
    public void PlayerStunned()
    {
        GameManager.Instance.StateMachine.ResetTrigger(StateMachineTriggers.PlayerStunned);
        Debug.Log("PlayerStunned");
    }

    [AnimatorStateMachineUtil.StateEnterMethod("Base.StopGame")]
    public void StopGame()
    {
        GameManager.Instance.StateMachine.ResetTrigger(StateMachineTriggers.StopGame);
        Debug.Log("StopGame");
    }

    [AnimatorStateMachineUtil.StateEnterMethod("Base.InitFight")]
    public void InitFight()
    {
        Debug.Log("Start here!");
        // The InitFight trigger is cleared only in the callback given to isDataLoaded, so it stays
        // set until the data is reported loaded. The last log line runs as soon as isDataLoaded
        // returns.
        ThisObvador.Instance.Data.isDataLoaded(() =>
        {
            Debug.Log("Starting GameManager");
            GameManager.Instance.StateMachine.ResetTrigger(StateMachineTriggers.InitFight);
            Debug.Log("GameMager Initialized");
        });

        Debug.Log("InitFight");
    }

    [AnimatorStateMachineUtil.StateEnterMethod("Base.TimeOver")]
    public void TimeOver()
    {
        GameManager.Instance.StateMachine.ResetTrigger(StateMachineTriggers.TimeOver);
        GameManager.Instance.HandleTimeOver();
    }

    [AnimatorStateMachineUtil.StateEnterMethod("Base.GameOver")]
    public void GameOver()
    {
        GameManager.Instance.StateMachine.ResetTrigger(StateMachineTriggers.GameOver);
        GameManager.Instance.HandleGameOver();
    }

    [AnimatorStateMachineUtil.StateEnterMethod("Base.TakeBreak")]
    public void TakeBreak()
    {
        GameManager.Instance.StateMachine.ResetTrigger(StateMachineTriggers.TakeBreak);
        GameManager.Instance.TakeBreak();
    }

    [AnimatorStateMachineUtil.StateEnterMethod("Base.Revived")]
    public void Revived()
    {
        GameManager.Instance.StateMachine.ResetTrigger(StateMachineTriggers.Revived);
        GameManager.Instance.HandleRevived();
    }

    /// <summary>
    /// Entering HitStone runs this empty handler, so nothing happens on that state.
    /// </summary>
    [AnimatorStateMachineUtil.StateEnterMethod("Base.HitStone")]
    public void HitStone()
    {

    }

    #endregion
}
