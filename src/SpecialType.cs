/// <summary>
/// The four specials; in the fight, each SpecialButton holds one of them as MyType.
/// </summary>
public enum SpecialType
{
    GoldMultiplier,
    SuperHit,
    SlowTheClock,
    SkipStones
}
