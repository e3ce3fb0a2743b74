/*
 * Counts owned units of each of four specials and changes them, notifying the specials listeners
 * and firing a named event on each change. Reads and UseSpecial go by SpecialType, while
 * AddSpecial and one amount lookup go by VirtualItemId, where SlowClock maps to the SlowTheClock
 * counter.
 */
using System;

public class Specials
{
    public int GoldMultiplier;
    public int SuperHit;
    public int SlowTheClock;
    public int SkipStones;

    public Specials()
    {
        GoldMultiplier = 0;
        SuperHit = 0;
        SlowTheClock = 0;
        SkipStones = 0;
    }

    /// <summary>
    /// A SpecialType outside the four cases counts as not owned.
    /// </summary>
    public bool IsGotSpecial(SpecialType specialType)
    {
        switch (specialType)
        {
            case SpecialType.GoldMultiplier:
                return GoldMultiplier > 0;
            case SpecialType.SuperHit:
                return SuperHit > 0;
            case SpecialType.SlowTheClock:
                return SlowTheClock > 0;
            case SpecialType.SkipStones:
                return SkipStones > 0;
        }
        return false;
    }

    /// <summary>
    /// Unlike GetSpecialAmount, an unknown id throws instead of returning 0.
    /// </summary>
    public int GetSpecialAmountByVirtualItemId(VirtualItemId specialType)
    {
        switch (specialType)
        {
            case VirtualItemId.SlowClock:
                return SlowTheClock;
            case VirtualItemId.SuperHit:
                return SuperHit;
            case VirtualItemId.SkipStones:
                return SkipStones;
            case VirtualItemId.GoldMultiplier:
                return GoldMultiplier;
            default:
                throw new ArgumentOutOfRangeException("specialType");
        }
    }

    public int GetSpecialAmount(SpecialType specialType)
    {
        switch (specialType)
        {
            case SpecialType.GoldMultiplier:
                return GoldMultiplier;
            case SpecialType.SuperHit:
                return SuperHit;
            case SpecialType.SlowTheClock:
                return SlowTheClock;
            case SpecialType.SkipStones:
                return SkipStones;
        }
        return 0;
    }

    /// <summary>
    /// No count check is made here; callers test IsGotSpecial first, as
    /// LevelAttributes.InvokeSpecial does.
    /// </summary>
    public void UseSpecial(SpecialType specialType)
    {
        switch (specialType)
        {
            case SpecialType.GoldMultiplier:
                GoldMultiplier--;
                break;
            case SpecialType.SuperHit:
                SuperHit--;
                break;
            case SpecialType.SlowTheClock:
                SlowTheClock--;
                break;
            case SpecialType.SkipStones:
                SkipStones--;
                break;            
        }
        // Listeners are notified even when the type matched no case.
        ThisObvador.Instance.SpecialsChangedListener.NotifyListeners();
        // The event name uses the enum member name, for example UseSpecial_SlowTheClock.
        ThisObvador.Instance.TriggerEvent("UseSpecial_" + specialType);
    }

    public void AddSpecial(VirtualItemId specialType, int amount)
    {
        switch (specialType)
        {
            case VirtualItemId.SlowClock:
                SlowTheClock+= amount;
                break;
            case VirtualItemId.SuperHit:
                SuperHit += amount;
                break;
            case VirtualItemId.SkipStones:
                SkipStones += amount;
                break;
            case VirtualItemId.GoldMultiplier:
                GoldMultiplier += amount;
                break;
            default:
                throw new ArgumentOutOfRangeException("specialType");
        }
        ThisObvador.Instance.SpecialsChangedListener.NotifyListeners();
        // Here the name comes from VirtualItemId, so the same special fires AddSpecial_SlowClock
        // but UseSpecial_SlowTheClock.
        ThisObvador.Instance.TriggerEvent("AddSpecial_" + specialType);
    }
}
