/// <summary>
/// The master's Spine animation names, kept as strings like PlayerAnimation.
/// </summary>
public class MasterAnimation
{
    /// <summary>
    /// Each value is a name of an animation in the master's Spine data and has to match it exactly.
    /// </summary>
    public static string Breath = "Breath";

    /// <summary>
    /// Each talking pose has an In, a Loop and an Out name; the names ending in 2 form a second set
    /// of the same three.
    /// </summary>
    public static string TalkIn = "TalkIn";
    public static string TalkLoop = "TalkLoop";
    public static string TalkOut = "TalkOut";

    public static string TalkIn2 = "TalkIn2";
    public static string TalkLoop2 = "TalkLoop2";
    public static string TalkOut2 = "TalkOut2";

    public static string CloseHandsIn = "CloseHandsIn";
    public static string TalkingCloseHandsLoop = "TalkingCloseHandsLoop";
    public static string CloseHandsOut = "CloseHandsOut";

    public static string Walking = "Walking";
    public static string FingerTap = "FingerTap";
    public static string Gold = "Gold";
}
