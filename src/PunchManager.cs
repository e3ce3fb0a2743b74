/*
 * Turns taps on two on-screen buttons into attacks, checks each against the game manager's guided
 * attack, and plays the hits on the stone at a paced rate. Update groups presses inside a short
 * window into Head (both buttons), Kick (left only) or Punch (right only). RunAttack and InformHit
 * judge the attack and queue a hit action. FixedUpdate plays one queued action per HitSpeed
 * interval. A wrong attack turns input off; when it plays, the queue is cleared and input comes
 * back 0.06 seconds later.
 */
using UnityEngine;
using System.Collections;
using ValdaRix;
using System;
using System.Collections.Generic;
using ValdaRix.Extensions;

public class PunchManager : MonoBehaviour
{
    public PunchButton LeftPunchButton;
    public PunchButton RightPunchButton;

    AttackType CurrAttack;

    Queue<AttackPair> HitActions;
    private int AttackStarted = 4;

    [Range(0f, 2f)]
    public float ClickSpeed = 0.1f;
    public float HitSpeed = 0.02f;

    /// <summary>
    /// tapWindowTime counts time since the first press of the current window; hitTime counts time
    /// since the last played hit.
    /// </summary>
    float tapWindowTime, hitTime;
    /// <summary>
    /// Button state captured when the window opened, so a later press in the same window can be
    /// compared with it.
    /// </summary>
    bool LastLeft, LastRight;

    /// <summary>
    /// Cleared when a wrong attack is queued; set again only after queued hits have played.
    /// </summary>
    private bool AcceptAttacks = true;

    struct AttackPair
    {
        public bool isGood;
        public Action attackAction;
    }

    // Use this for initialization
    void Start()
    {
        HitActions = new Queue<AttackPair>();
    }

    // Update is called once per frame
    void Update()
    {
        if (AcceptAttacks)
        {
            if (LeftPunchButton.Clicked || RightPunchButton.Clicked || LastLeft || LastRight)
            {
                // Capturing only at the start of a window keeps the first press from being
                // overwritten by later frames.
                if (tapWindowTime == 0)
                {
                    LastLeft = LeftPunchButton.Clicked;
                    LastRight = RightPunchButton.Clicked;
                }


                tapWindowTime += Time.deltaTime;
                // The window closes after ClickSpeed seconds, when either button differs from its
                // captured state, or at once if both were pressed together. Example with
                // ClickSpeed 0.1: left at 0s, right at 0.05s; right now differs from LastRight, so
                // the window closes and both count, giving Head.
                if (tapWindowTime >= ClickSpeed || LastLeft != LeftPunchButton.Clicked || LastRight != RightPunchButton.Clicked || (LastLeft == true && LastRight == true))
                {
                    tapWindowTime = 0;
                    if ((LeftPunchButton.Clicked || LastLeft) && (RightPunchButton.Clicked || LastRight))
                    {
                        CurrAttack = AttackType.Head;
                        RunAttack();
                    }
                    else if ((LeftPunchButton.Clicked || LastLeft) && (!RightPunchButton.Clicked && !LastRight))
                    {
                        CurrAttack = AttackType.Kick;
                        RunAttack();
                    }
                    else if ((!LeftPunchButton.Clicked && !LastLeft) && (RightPunchButton.Clicked || LastRight))
                    {
                        CurrAttack = AttackType.Punch;
                        RunAttack();
                    }

                    // Consumes the presses so the next frame opens a fresh window.
                    LastLeft = false;
                    LastRight = false;
                    LeftPunchButton.Clicked = false;
                    RightPunchButton.Clicked = false;
                }

            }
        }


    }

    private void FixedUpdate()
    {
        if (HitActions.Count > 0)
        {
            hitTime += Time.deltaTime;
            if (hitTime >= HitSpeed)
            {
				// Playback waits while a stone kill is being handled; hitTime is not reset, so the hit
				// plays as soon as handling ends.
				if (!GameManager.Instance.iskillStoneHandling) {
            	hitTime = 0;
            	AttackPair action = HitActions.Dequeue();

            	if (action.isGood == false)
            	{
					HitActions.Clear();
            	    action.attackAction.Invoke();
            	    this.WaitAndDo(0.06f, () =>
            	        {
            	            GameManager.Instance.FlipNextAttack();
            	            // Random.Range on ints excludes the upper bound, so only Punch, Kick
            	            // or Head can be picked.
            	            GameManager.Instance.CurrentGuidedAttack = (AttackType)UnityEngine.Random.Range(0, (int)AttackType.NumOfTypes);
            	            AcceptAttacks = true;
            	        });
					
            	}
            	else
            	{
            	    action.attackAction.Invoke();
            	    GameManager.Instance.CurrentGuidedAttack = (AttackType)UnityEngine.Random.Range(0, (int)AttackType.NumOfTypes);
            	    // A miss still queued behind this hit keeps input off until it is played.
            	    if (HitActions.Count == 0)
            	        AcceptAttacks = true;
            	}

				}

			}
        }
    }

    public void BotAttack()
    {
        // A bot attack copies the guided attack, so it is always judged good.
        CurrAttack = GameManager.Instance.CurrentGuidedAttack;
        RunAttack();
    }

    /// <summary>
    /// Serch for the punch type 
    /// </summary>
    void RunAttack()
    {
        AttackType currentGuided = GameManager.Instance.CurrentGuidedAttack;

        bool isGoodAttack = (CurrAttack == currentGuided);

        InformHit(isGoodAttack, CurrAttack);

    }


    void InformHit(bool isGoodHit, AttackType attackType)
    {
		if (GameManager.Instance.Attributes.IsInComboTime == false)
		{
			Debug.Log("informHit hit settrigger HitIconTrigger");
			GameManager.Instance.FightGui.hitIconAnimator.SetTrigger("HitIconTrigger");
		}

        Debug.Log("informHit hit stone");
        
        if (isGoodHit)
        {
			HitActions.Enqueue(new AttackPair
				{
					isGood = isGoodHit,
					attackAction = () =>
					{
						// A good hit deals 100 to the stone; a wrong one deals 0.
						GameManager.Instance.HitStone(100 , attackType);
					}
				});
			// Good hits advance the guided attack when queued; for a wrong hit this happens only
			// after it plays.
			GameManager.Instance.FlipNextAttack();
        }
        else
        {
            AcceptAttacks = false;
            HitActions.Enqueue(new AttackPair
            {
                isGood = isGoodHit,
                attackAction = () =>
                {
                     GameManager.Instance.HitStone(0 , attackType);
                }
            });
        }

    }

}


[System.Serializable]
public enum AttackType
{
    /// <summary>
    /// NumOfTypes counts the real attack types and serves as the exclusive upper bound for random
    /// picks.
    /// </summary>
    Punch, Kick, Head, NumOfTypes
};
