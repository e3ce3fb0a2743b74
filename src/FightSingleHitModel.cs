/*
 * Records one fight hit: its id, damage and attack type, plus optimal, worst, combo and special
 * flags, all set by the constructor, where combo and special default to false.
 */
using System;

public class FightSingleHitModel
{
    public Guid HitId;
    public float Damage;
    public bool IsOptimal;
    public bool IsWorst;
    public AttackType AttackType;
    public bool IsComboApplied;
    public bool IsSpecialHit;

    public FightSingleHitModel(Guid hitId, float damage, bool isOptimal, bool isWorst, AttackType attackType, bool isComboApplied = false, bool isSpecialHit = false)
    {
        this.HitId = hitId;
        this.Damage = damage;
        this.IsOptimal = isOptimal;
        this.IsWorst = isWorst;
        this.AttackType = attackType;
        this.IsComboApplied = isComboApplied;
        this.IsSpecialHit = isSpecialHit;
    }
}
