/*
 * Holds one animation request: the animation name, how long to keep it looping in seconds, an
 * action for afterwards and a time correction for that action, with 0 or null when not given.
 */
using System;
using UnityEngine;

public class ObvadorSingleAnimation
{
    public string AnimationName;
    public float KeepAnimationLoop_sec;
    public System.Action ActionAfterAnimation;
    public float AfterAnimationTimeCorrection;

    public ObvadorSingleAnimation(string animationName, float keepAnimationLoopSec = 0, System.Action actionAfterAnimation = null, float afterAnimationTimeCorrection = 0)
    {
        this.AnimationName = animationName;
        this.KeepAnimationLoop_sec = keepAnimationLoopSec;
        this.ActionAfterAnimation = actionAfterAnimation;
        this.AfterAnimationTimeCorrection = afterAnimationTimeCorrection;
    }
}
