/// <summary>
/// Holds shared names for sounds, scenes, tags, resource folders and effects. Other classes call
/// ToString on the enum members to get text, so Scenes.SceneFight.ToString() yields "SceneFight".
/// </summary>
public class HardcodedStrings
{
    public static string HitSound = "punch";
    public static string CoinSound = "GoldDing";
    public static string PrirovelIntro = "PrirovelIntro";
    public static string VictorySound = "AsianVictory";
    public static string StoneBreakSound = "BreakingStones";
    public static string GongSound = "gong1";
    public static string GuiClickSound = "WoodyPopClick";

    public enum AnimatorParams
    {
        Fade
    }

    public enum Effects
    {
        dust
    }

    public enum Music
    {
        WorldAsianLoop2_Faded,
        FightMusic
    }

    public enum ResourcesFolders
    {
        Stones,
        SoundEffects,
        Particles
    }

    /// <summary>
    /// Each member's name is loaded as a scene name through ToString, so it must match that scene's
    /// name exactly; renaming a member changes which scene is requested.
    /// </summary>
    public enum Scenes
    {
        SceneFight,
        ScenePreFight,
        SceneMain,
        SceneRewards,
        SceneSettings,
        SceneSplash,
        SceneFacebookInvites,
        ScenePreGame
    }

    public enum Tags
    {
        Stone,
        root
    }
}
