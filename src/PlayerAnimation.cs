/*
 * Holds the animation state names the player's character is played with, as static strings. Most
 * moves come as sets of in, loop and out clips, so a caller plays the in clip, repeats the loop
 * and ends with the out clip. The fields are not readonly, so any code can reassign them at
 * runtime.
 */
using UnityEngine;


public class PlayerAnimation  {
    /// <summary>
    /// Resting pose.
    /// </summary>
    public static string  Idle= "Basic Stand";

    /// <summary>
    /// Each attack is split into an in and an out clip.
    /// </summary>
    public static string Hit_in = "Punch2In";
    public static string Hit_out = "Punch2Out";

    public static string Hit2_in = "HeadButt_udi_in";
    public static string Hit2_out = "HeadButt_udi_out";

    public static string Hit3_in = "Kick_udi_in";
    public static string Hit3_out = "Kick_udi_out";

    public static string Walk = "Walking";

    /// <summary>
    /// Three-phase stun: enter, repeat, recover.
    /// </summary>
    public static string StunIn = "Stunned_in_udi";
    public static string StunLoop = "Stunned_loop_udi";
    public static string StunOut = "Stunned_out";

    public static string Dance_1_loop = "Dance2";

    public static string Dance_2_in= "DanceIn";
    public static string Dance_2_loop = "DanceLoop";
    public static string Dance_2_out = "DanceOut";


    public static string SuperHit = "GutlinGun2";

    /// <summary>
    /// Either one complete clip or a staged sequence of wind-up, ready loop, jump, jump loop and
    /// landing.
    /// </summary>
    public static string UppercutComplete = "UpperCut2";
    public static string UppercutIn = "UpperCutIn";
    public static string UppercutReadyLoop = "UpperCutInReadJumpLoop";
    public static string UppercutJump = "UpperCutJump";
    public static string UppercutJumpLoop = "UpperCutJumpLoop";
    public static string UppercutJumpOut = "UpperCutOut";

    /// <summary>
    /// Follows the same in, loop and out pattern.
    /// </summary>
    public static string Floating = "Floating";
    public static string FloatLoop = "FloatingLoop";
    public static string FloatOut = "FloatingOut";


}
