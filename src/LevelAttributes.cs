/*
 * Holds one fight's mutable state, including timer, score, gold, the multiplier and time factors
 * and the special-in-progress flag, and runs the specials the player invokes. Awake registers the
 * instance as GameManager.Instance.Attributes, which this class also uses inside the slow-clock
 * callback. Specials are dispatched to GameManager, the stone or the local slow-clock routine, and
 * one unit is then consumed from the logged-in character.
 */
using ValdaRix.Databinding;
using ValdaRix.Extensions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



public class LevelAttributes : MonoBehaviour
{
    public float Timer = 999;
    public int OptimalHitCounter;
    public int CurrentHighScore;
    public int CurrentGold;
    public float CurrentGoldMultiplierFactor = 1;
    /// <summary>
    /// This is 1 at normal speed and is set to the slow-clock factor while slow motion runs.
    /// </summary>
    public float CurrentTimeFactor = 1;
    public bool IsInComboTime;
    public bool isFightInitiated;
    public int skipStonesCounter;
    public float RevivePriceTimes = Consts.REVIVE_PRICE;
    /// <summary>
    /// Static, so one value is shared by all instances.
    /// </summary>
    public static float reviveCount=1f;
    public bool isSpecialAlreadyRunning;
    public bool isSlowMotion;
    // Use this for initialization
    protected void Awake()
    {
        // Registering in Awake makes the instance reachable before any Start runs; the last
        // instance to awake replaces earlier ones.
        GameManager.Instance.Attributes = this;

    }

    protected void Start(){
        UpdateGoldMultUI();
    }

    /// <summary>
    /// A special starts only when none is running, time remains and hitting is allowed; the running
    /// flag is set before the ownership check and cleared again when the special is not owned.
    /// </summary>
    public void InvokeSpecial(SpecialType specialType, SpecialButton buttonToTurnOn){
        if(!isSpecialAlreadyRunning && Timer > 0 && GameManager.Instance.CanHit){
        	isSpecialAlreadyRunning = true;
            bool isGotSpecial = ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.Specials.IsGotSpecial(specialType);
            if(isGotSpecial == false){
                Debug.Log("Cannot use " +specialType +" - should buy first.");
                isSpecialAlreadyRunning = false;
                return;
            }
            // The button is locked and the fight buttons are turned off before dispatch; the
            // slow-clock routine turns the fight buttons back on when its jump ends.
            buttonToTurnOn.Lock(this);
            GameManager.Instance.ChangeFightButtonsState(false);
            switch (specialType)
            {
                case SpecialType.GoldMultiplier:
                    GameManager.Instance.SpecialAnimateGoldMult(this, buttonToTurnOn);
                    break;

                case SpecialType.SuperHit:
                    GameManager.Instance.SpecialHitStoneSpecial(this, buttonToTurnOn);
                    break;

                case SpecialType.SlowTheClock:
                    SpecialSlowTheClock(this, buttonToTurnOn);
                    break;

                case SpecialType.SkipStones:
                	// The first 49 uses, with the counter at 0 to 48, pass true. After that false
                	// is passed and the early return skips UseSpecial, so no unit is consumed.
                	if(skipStonesCounter> 48){
                		GameManager.Instance.Stone.SpecialSkipStones(this, buttonToTurnOn,false);
                        return;
                	}
                	else{
                		skipStonesCounter++;
	                    GameManager.Instance.Stone.SpecialSkipStones(this, buttonToTurnOn,true);
	                }
	                
                    break;
            }
            ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.Specials.UseSpecial(specialType);
        }
    }

    private void SpecialSlowTheClock(MonoBehaviour sender, SpecialButton buttonToTurnOn)
    {
        // State changes wait for the jump animation; clearing isSpecialAlreadyRunning there lets
        // another special start while slow motion lasts.
        GameManager.Instance.Player.AnimateSlowTimeJump(()=>{
                isSlowMotion = true;
                CurrentTimeFactor = Consts.SLOW_CLOCK_FACTOR;
                GameManager.Instance.StateMachine.SetTrigger(StateMachineTriggers.Fight);
                GameManager.Instance.ChangeFightButtonsState(true);
                 GameManager.Instance.Attributes.isSpecialAlreadyRunning = false;
                 this.WaitAndDo(Consts.SLOW_CLOCK_DELAY_SEC*Time.timeScale, () =>
            {
                // A destroyed or disabled sender skips the reset, leaving isSlowMotion true and
                // the time factor slowed.
                if(sender != null && sender.enabled){
                    
                    isSlowMotion = false;
                    CurrentTimeFactor = 1;

                    GameManager.Instance.FightGui.CloakEffect.SetBool("AnimateBreak", false);                    

                    buttonToTurnOn.Unlock(sender);
                    if(GameManager.Instance.FightGui.Bot.enabled){
                        GameManager.Instance.FightGui.Spec4.MyButton.interactable = false;
                    }
                }
            });
        });
    }

    public void UpdateGoldMultUI(Button buttonToTurnOn = null)
    {
        // The label shows the factor minus one, and only when the factor exceeds 1; a factor of 3
        // shows X 2.
        GameManager.Instance.FightGui.GoldMultilayerUI.gameObject.SetActive(CurrentGoldMultiplierFactor > 1);
        GameManager.Instance.FightGui.GoldMultilayerUI.text = "X " + (CurrentGoldMultiplierFactor - 1);
        if (buttonToTurnOn != null)
            buttonToTurnOn.interactable = true;
    }
}
