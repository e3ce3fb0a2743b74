/// <summary>
/// The kinds of item: three pieces of gear, specials and market items.
/// </summary>
public enum ItemType
{
    Gloves,
    Headgear,
    Suit,
    Special,
    MarketItem
}
