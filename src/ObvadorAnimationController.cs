/*
 * Plays Spine animations on track 0 of the SkeletonAnimation on the same GameObject, chaining a
 * list so that each one follows the previous one after that one's KeepAnimationLoop_sec delay.
 * Callbacks are timed by coroutines. One waits for the animation's duration, read from the
 * skeleton data. The other polls each frame until the fight GUI's cloak effect animator has
 * AnimateBreak set, or until a timeout passes. The overloads that take a callback first stop every
 * coroutine on this component, so only the newest callback stays pending.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using ValdaRix.Models;
using System;
using Spine;
using System.Linq;
using Random = UnityEngine.Random;
using System.Collections;

/// <summary>
/// to make it possible to animate over the animation gameObject, you must:
/// - get the component
/// - create an instance of the animation class (or extend it)
/// - insert the animation 
/// - play it!
/// </summary>
/// class should only handle the basic animate and nothing more
public class ObvadorAnimationController : MonoBehaviour {

    /// <summary>
    /// Fetches the SkeletonAnimation component on first use and reuses the cached reference
    /// afterwards.
    /// </summary>
    public SkeletonAnimation skeletonAnimation { get { return skAnim ?? (skAnim = GetComponent<SkeletonAnimation>()); } }
    SkeletonAnimation skAnim;

    public void Animate(string animationName, bool loop=true)
    {
        Animate(new ObvadorSingleAnimation(animationName),loop);
    }
    public void Animate(ObvadorSingleAnimation animation, bool loop = true)
    {
        Animate(new List<ObvadorSingleAnimation>() { animation }, loop);
    }
    
    /// <summary>
    /// Created lazily by the list overload. Each call empties it completely, so nothing stays
    /// queued between calls.
    /// </summary>
    Queue<ObvadorSingleAnimation> animationQueue;
    /// <summary>
    /// The first animation replaces whatever is playing on track 0. Each later one is appended with
    /// a delay equal to the previous animation's KeepAnimationLoop_sec, and loop applies to all of
    /// them. Example: A (keep 2), B (keep 1), C gives A now, B added with delay 2 and C added with
    /// delay 1.
    /// </summary>
    public void Animate(List<ObvadorSingleAnimation> animations, bool loop = true)
    {
        if(animationQueue == null)
        {
            animationQueue = new Queue<ObvadorSingleAnimation>();
        }

        animations.ForEach(anim => animationQueue.Enqueue(anim));
        if (animationQueue.Count > 0)
        {
            var animation = animationQueue.Dequeue();
            skeletonAnimation.state.SetAnimation(0, animation.AnimationName, loop);
            float delay = animation.KeepAnimationLoop_sec;
            // Only this first animation's ActionAfterAnimation gets scheduled; the animations
            // appended below have no handler registered.
            RegisterAfterAnimationHandler(animation);

            while (animationQueue.Count > 0)
            {
                animation = animationQueue.Dequeue();
                skeletonAnimation.state.AddAnimation(0, animation.AnimationName, loop, delay);
                delay = animation.KeepAnimationLoop_sec;
              
            }

            // Update(0) applies the new track state at once instead of waiting for the next frame.
            skeletonAnimation.Update(0);
        }

    }

    void RegisterAfterAnimationHandler(ObvadorSingleAnimation animation)
    {
        if (animation.ActionAfterAnimation != null)
        {
            // Single throws if no animation, or more than one, has this name. Example: a duration
            // of 1.2 with a correction of -0.2 runs the action after 1.0 second.
            var duration = skeletonAnimation.skeletonDataAsset.GetSkeletonData(true).Animations.Single(a => a.Name == animation.AnimationName).duration;
            StartCoroutine(waitForAnimation(duration + animation.AfterAnimationTimeCorrection, animation.ActionAfterAnimation));

        }
    }

	// The method calls back after simple animation and getting length
    public void Animate(string animationName, System.Action doAfterAnimation)
    {
        // Cancels any callback still pending from an earlier call, including handlers scheduled by
        // the list overload.
        StopAllCoroutines();
        Animate(animationName, false);
        // The wait is the full animation length because the animation was started without looping
        // just above.
        var duration = skeletonAnimation.skeletonDataAsset.GetSkeletonData(true).Animations.Single(
            a => a.Name == animationName
            ).duration;
        StartCoroutine(waitForAnimation(duration, doAfterAnimation));
    }

	// Same as above but waits for the break flag or a timeout before calling back
    public void Animate(string animationName, System.Action doAfterAnimation, bool broken)
    {
        StopAllCoroutines();
        Animate(animationName, false);
        var duration = skeletonAnimation.skeletonDataAsset.GetSkeletonData(true).Animations.Single(
            a => a.Name == animationName
            ).duration;
		StartCoroutine(waitForCollision(duration, doAfterAnimation));
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so while Time.timeScale is 0 (as PausePanel sets it) the
    /// callback is held back.
    /// </summary>
    IEnumerator waitForAnimation(float animationLength, System.Action doAfterAnimation)
    {
        yield return new WaitForSeconds(animationLength);
        doAfterAnimation();
    }

	/// <summary>
	/// The loop ends once AnimateBreak is true, which PlayerClockJumpHandler sets on a collision,
	/// or once the accumulated frame time reaches the length plus one second. Example: a length of
	/// 0.8 gives up after about 1.8 seconds. The callback runs in either case, and this method does
	/// not clear the bool.
	/// </summary>
	IEnumerator waitForCollision(float animationLength, System.Action doAfterAnimation)
	{
		float timeOut = 0;
		while(!GameManager.Instance.FightGui.CloakEffect.GetBool("AnimateBreak") && timeOut < animationLength + 1)
		{
			timeOut = timeOut + Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		doAfterAnimation();	
	}
}
