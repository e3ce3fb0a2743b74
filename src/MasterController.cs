/*
 * Drives the master character's animations: an idle talking sequence restarted on a timer, and two
 * special sequences that walk to the fighting position, play an action, call back and walk home.
 * In each special sequence afterAnimation fires at the fighting position when the action animation
 * ends, and buttonEnable fires only after the walk home, so the button stays off for the whole
 * round trip.
 */
using System;
using System.Collections.Generic;
using ValdaRix.Extensions;
using UnityEngine;

public class MasterController : CharController {
	
    public ObvadorMasterAnimation MasterAnimationController;

    public float WalkSpeed = 5f;

    /// <summary>
    /// Checked on every restart, so a change takes effect at the next 25-second tick.
    /// </summary>
    public bool LoopTalking = true;

    private string[][] animations;

    void Start () {
        animationLoop();
    }

	private void animationLoop(){
		if(LoopTalking)
			MasterAnimationController.Animate(new List<ObvadorSingleAnimation>(){
                new ObvadorSingleAnimation(MasterAnimation.Breath,2f),
                new ObvadorSingleAnimation(MasterAnimation.TalkIn),
                new ObvadorSingleAnimation(MasterAnimation.TalkLoop,2f),
                new ObvadorSingleAnimation(MasterAnimation.TalkOut),
                new ObvadorSingleAnimation(MasterAnimation.Breath,1f),
                new ObvadorSingleAnimation(MasterAnimation.TalkIn2),
                new ObvadorSingleAnimation(MasterAnimation.TalkLoop2,1f),
                new ObvadorSingleAnimation(MasterAnimation.TalkOut2),
                new ObvadorSingleAnimation(MasterAnimation.Breath,3f),
                new ObvadorSingleAnimation(MasterAnimation.CloseHandsIn),
                new ObvadorSingleAnimation(MasterAnimation.TalkingCloseHandsLoop,2f),
                new ObvadorSingleAnimation(MasterAnimation.CloseHandsOut),
                new ObvadorSingleAnimation(MasterAnimation.Breath,4f),
                new ObvadorSingleAnimation(MasterAnimation.TalkIn),
                new ObvadorSingleAnimation(MasterAnimation.TalkLoop,3f),
                new ObvadorSingleAnimation(MasterAnimation.TalkOut),
                new ObvadorSingleAnimation(MasterAnimation.Breath,2f),
                new ObvadorSingleAnimation(MasterAnimation.CloseHandsIn),
                new ObvadorSingleAnimation(MasterAnimation.TalkingCloseHandsLoop,1f),
                new ObvadorSingleAnimation(MasterAnimation.CloseHandsOut),
                new ObvadorSingleAnimation(MasterAnimation.Breath,5f),
                new ObvadorSingleAnimation(MasterAnimation.TalkIn2),
                new ObvadorSingleAnimation(MasterAnimation.TalkLoop2,3f),
                new ObvadorSingleAnimation(MasterAnimation.TalkOut2),
                new ObvadorSingleAnimation(MasterAnimation.Breath,3f)
            },loop:true);
        Debug.Log("Restart animations");
        // Keeps rescheduling itself every 25 seconds even while LoopTalking is false.
        this.WaitAndDo(25f, animationLoop);
	}

    public void AnimateSpecialStoneSkip(Action afterAnimation,Action buttonEnable)
    {
        // Walking loops until the arrival callback replaces it with the next animation.
        MasterAnimationController.Animate(MasterAnimation.Walking, loop: true);
        StartCoroutine(CharacterMoveToDestination(Consts.MASTER_FIGHTING_POSITION, WalkSpeed, () =>
        {
            MasterAnimationController.Animate(MasterAnimation.FingerTap, () =>
            {
                afterAnimation();
                // Flipping before the walk back and again on arrival restores the original facing.
                transform.FlipX();
                MasterAnimationController.Animate(MasterAnimation.Walking, loop: true);
                StartCoroutine(CharacterMoveToDestination(Consts.MASTER_INIT_POSITION, WalkSpeed, () =>
                {
                    transform.FlipX();
                    // Both callbacks are invoked without a null check, so callers must pass
                    // non-null actions.
                    buttonEnable();
                }));
            });
        }));
    }

    public void AnimateSpecialGoldMultiplier(Action afterAnimation, Action buttonEnable)
    {
        MasterAnimationController.Animate(MasterAnimation.Walking, loop: true);
        StartCoroutine(CharacterMoveToDestination(Consts.MASTER_FIGHTING_POSITION, WalkSpeed, () =>
        {
            // The coin-launch timer starts on arrival and runs alongside the Gold animation rather
            // than after it.
            this.WaitAndDo(1f, () => {
                // Coins start 1.2 units above the master's position.
                CoinLauncher.LaunchCoins(40, 50, gameObject.transform.position + new Vector3(0, 1.2f, 0));
            });
            MasterAnimationController.Animate(MasterAnimation.Gold, () =>
            {
                // The gong plays as the Gold animation ends, just before the multiplier callback.
                AudioManager.PlayEffect(HardcodedStrings.GongSound);
                afterAnimation();
                transform.FlipX();
                MasterAnimationController.Animate(MasterAnimation.Walking, loop: true);
                StartCoroutine(CharacterMoveToDestination(Consts.MASTER_INIT_POSITION, WalkSpeed, () =>
                {
                    transform.FlipX();
                    buttonEnable();
                }));
            });
        }));
    }
}
