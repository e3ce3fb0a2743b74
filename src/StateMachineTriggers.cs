/// <summary>
/// The names are the fight Animator's trigger names (set through ToString()).
/// </summary>
public enum StateMachineTriggers
{
    InitFight,
    Fight,
    HitStone,
    PlayerStunned,
    StopGame,
    TimeOver,
    GameOver,
    Dead,
    TakeBreak,
    Revived
}
