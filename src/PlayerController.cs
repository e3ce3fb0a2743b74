/*
 * Registers itself as GameManager's player and turns fight events into animation queues on the
 * sibling ObvadorPlayerAnimation. Equipment is applied by mapping each attachment of the equipped
 * gloves, headgear and suit to that item's Spine directory. Several methods take an Action and run
 * it from an animation or effect callback, so the caller's next fight step waits for the
 * animation. Walk-in and super hit also change GameManager state and the punch buttons around
 * their animations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// Drives the player's Spine character through equipping, walking in, attacks, stun and idle,
/// mostly by queueing animations on ObvadorPlayerAnimation.
/// </summary>
public class PlayerController : CharController
{
    private ObvadorPlayerAnimation _playerAnimationController;

    private Coroutine slowTimeJumpCoroutine;

    void Awake()
    {
        // A plain assignment, so whichever PlayerController awakes last becomes
        // GameManager.Instance.Player.
        GameManager.Instance.Player = this;
    }

    /// <summary>
    /// Looks up the sibling ObvadorPlayerAnimation on first access and reuses it afterwards.
    /// </summary>
    public ObvadorPlayerAnimation PlayerAnimationController
    {
        get
        {
            {
                if(_playerAnimationController == null)
                {
                    _playerAnimationController = GetComponent<ObvadorPlayerAnimation>();
                }
            }
            return _playerAnimationController;
        }
    }

    public void PutEquip()
    {
        // Each equipped item id is turned into a string key for ObvadorVirtualStore.Items, so ids
        // must match the store's keys.
        var glovesAssetItem = ObvadorVirtualStore.Items[ThisObvador.Instance.LoggedInUser.UserData.Character.Equipment[ItemType.Gloves].ToString()];
        var headAssetItem = ObvadorVirtualStore.Items[ThisObvador.Instance.LoggedInUser.UserData.Character.Equipment[ItemType.Headgear].ToString()];
        var suitAssetItem = ObvadorVirtualStore.Items[ThisObvador.Instance.LoggedInUser.UserData.Character.Equipment[ItemType.Suit].ToString()];

        // Keys are attachment slot names and values are the Spine directory each comes from.
        // Dictionary.Add throws ArgumentException if two equipped items list the same slot.
        Dictionary<string, string> slotDict = new Dictionary<string, string>();

        foreach (var inSlot in glovesAssetItem.SpineAttachments)
        {
            slotDict.Add(inSlot, glovesAssetItem.SpineDirectory);
        }

        foreach (var inSlot in headAssetItem.SpineAttachments)
        {
            slotDict.Add(inSlot, headAssetItem.SpineDirectory);
        }

        foreach (var inSlot in suitAssetItem.SpineAttachments)
        {
            slotDict.Add(inSlot, suitAssetItem.SpineDirectory);
        }
        
        
        ObvadorSpineHelper.ReplaceAttachmentsInSkeletonAnimations(gameObject.GetComponent<SkeletonAnimation>().skeleton, slotDict);
    }

    /// <summary>
    /// Queues StunIn then StunLoop; AnimateDead reuses this sequence.
    /// </summary>
    public void StunPlayer()
    {
        PlayerAnimationController.Animate(new List<ObvadorSingleAnimation>
                {
                new ObvadorSingleAnimation(PlayerAnimation.StunIn),
                new ObvadorSingleAnimation(PlayerAnimation.StunLoop)
            },
            true);
    }

    public void EquipAndMovePlayer()
    {
        PutEquip();
        // While the player walks in, isSpecialAlreadyRunning is set and both punch buttons refuse
        // hits. The completion callback below undoes all three.
        GameManager.Instance.Attributes.isSpecialAlreadyRunning = true;
        GameManager.Instance.FightGui.PunchButtonL.SetCanHit(false);
        GameManager.Instance.FightGui.PunchButtonR.SetCanHit(false);
        PlayerAnimationController.Animate(PlayerAnimation.Idle, true);
        PlayerAnimationController.Animate(PlayerAnimation.Walk, true);
        PlayerAnimationController.Animate(PlayerAnimation.Idle, true);
        PlayerAnimationController.Animate(PlayerAnimation.Walk, true);

        // Once CharacterMoveToDestination reaches the fighting position, the callback first calls
        // PlayerGotToStartPoint and then restores the flag and both punch buttons.
        StartCoroutine(CharacterMoveToDestination(Consts.PLAYER_FIGHTING_POSITION, 2f,
            () =>
            {
                GameManager.Instance.PlayerGotToStartPoint();
                GameManager.Instance.Attributes.isSpecialAlreadyRunning = false;
                GameManager.Instance.FightGui.PunchButtonR.SetCanHit(true);
                GameManager.Instance.FightGui.PunchButtonL.SetCanHit(true);
            }));
    }

    public void AnimateHit(FightSingleHitModel hitModel, Action afterHitAction)
    {
        // An AttackType not listed here plays nothing and never calls afterHitAction.
        switch (hitModel.AttackType)
        {
            case AttackType.Punch:
                // Each attack type plays its own in/out pair and then Idle. afterHitAction is
                // attached to the in animation with afterAnimationTimeCorrection -0.2f, not to the
                // end of the whole sequence.
                PlayerAnimationController.Animate(new List<ObvadorSingleAnimation>
                {
                    new ObvadorSingleAnimation(PlayerAnimation.Hit_in, actionAfterAnimation: afterHitAction, afterAnimationTimeCorrection: -0.2f),
                    new ObvadorSingleAnimation(PlayerAnimation.Hit_out),
                    new ObvadorSingleAnimation(PlayerAnimation.Idle)
                },
                    true);

                break;

            case AttackType.Head:
                PlayerAnimationController.Animate(new List<ObvadorSingleAnimation>
                {
                    new ObvadorSingleAnimation(PlayerAnimation.Hit2_in, actionAfterAnimation: afterHitAction, afterAnimationTimeCorrection: -0.2f),
                    new ObvadorSingleAnimation(PlayerAnimation.Hit2_out),
                    new ObvadorSingleAnimation(PlayerAnimation.Idle)
                },
                    true);
                break;

            case AttackType.Kick:
                PlayerAnimationController.Animate(new List<ObvadorSingleAnimation>
                {
                    new ObvadorSingleAnimation(PlayerAnimation.Hit3_in, actionAfterAnimation: afterHitAction, afterAnimationTimeCorrection: -0.2f),
                    new ObvadorSingleAnimation(PlayerAnimation.Hit3_out),
                    new ObvadorSingleAnimation(PlayerAnimation.Idle)
                },
                    true);
                break;
        }
    }

    public void AnimateDead()
    {
        StunPlayer();
    }

    public void AnimateSuperHit(Action afterHitAction)
    {
        // Floating is queued with false as the second argument, then the lightning effect runs
        // with 2. Its callback stops PlayerEffect, returns to Idle and only then calls
        // afterHitAction; a null afterHitAction throws there.
        PlayerAnimationController.Animate(PlayerAnimation.Floating, false);
        GameManager.Instance.FightGui.LightningEffect.DoLightning(2,
            () =>
            {
                GameManager.Instance.FightGui.PlayerEffect.Stop();
                PlayerAnimationController.Animate(PlayerAnimation.Idle, true);
                afterHitAction();
            });
    }

    public void AnimateIdle()
    {
        string idleAnimation = PlayerAnimation.Idle;
        SkeletonAnimation anim = PlayerAnimationController.skeletonAnimation;
        // Skips when the Spine state isn't built yet or Idle is already current, so repeated calls
        // don't queue Idle again.
        if(anim.state != null && anim.AnimationName != idleAnimation)
        {
            PlayerAnimationController.Animate(idleAnimation, true);
        }
    }

    public void AnimateDance()
    {
        // The int overload of Random.Range excludes its upper bound, so danceId is 1 or 2 with
        // even chance.
        int danceId = UnityEngine.Random.Range(1, 3);
        switch (danceId)
        {
            case 1:
                PlayerAnimationController.Animate(PlayerAnimation.Dance_1_loop, true);
                break;

            case 2:
                PlayerAnimationController.Animate(PlayerAnimation.Dance_2_loop, true);
                break;
        }
    }

    /// <summary>
    /// Player's animation have a stand still point before hitting the stone,
    /// This method speed up or slow down Player's animation according to the speed of the stone
    /// </summary>
    public void UpdateTimeScale(float currentTimeFactor)
    {
        // Scales only this skeleton's playback: 0.5 plays at half speed and 1 restores normal
        // speed. Time.timeScale is untouched.
        PlayerAnimationController.skeletonAnimation.timeScale = currentTimeFactor;
    }

    public void AnimateSlowTimeJump(Action afterAnimation)
    {
        // Idle is queued from UppercutComplete's completion callback just before afterAnimation
        // runs, so the caller continues only after the uppercut.
        PlayerAnimationController.Animate(new ObvadorSingleAnimation(PlayerAnimation.UppercutComplete,
                                              actionAfterAnimation: () =>
                                              {
                                                  PlayerAnimationController.Animate(PlayerAnimation.Idle, true);
                                                  afterAnimation();
                                              }), true);
    }
}
