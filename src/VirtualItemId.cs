/// <summary>
/// Store item ids. The names are the store-item JSON keys and the store SKUs, so they must not change.
/// </summary>
public enum VirtualItemId
{
    gloves0, gloves1, gloves2, gloves3, gloves4, gloves5, gloves6, gloves7, gloves8,
    hat0, hat1, hat2, hat3, hat4, hat5, hat6, hat7, hat8,
    suit0, suit1, suit2, suit3, suit4, suit5, suit6,
    SlowClock,
    SuperHit,
    SkipStones,
    GoldMultiplier,
    gold_pack_1
}
