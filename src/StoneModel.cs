/*
 * Holds one stone's stats and its remaining strength during a fight, and derives image and
 * animation names from the fraction of strength left. InitStone refills the remainder to Strength,
 * and GetHit subtracts a hit's damage. The stone counts as dead once the remainder is zero or
 * less. The image name uses a damage level built from Id. The animation names use a material
 * prefix chosen by Skin.
 */
using UnityEngine;

public class StoneModel {
    
    public int Id;
    public string Title;
    public int Score;
    public int Gold;
    public float Strength;
    public float CurrentStrenght;
    public int TimeBonus;
    private int BarSpeed;
    public int Skin;

    public string GetImageName
    {
        get
        {
            // Level 1 applies above 0.66, level 2 from above 0.33 up to 0.66, level 3 from above 0
            // up to 0.33, and level 4 at 0 or below. Example: 45 of 100 left gives 0.45, which is
            // stone_7_2 for Id 7.
            float strengthLeft = CurrentStrenght / Strength;

            var dmgLevel = 1;
            if (strengthLeft <= 0) dmgLevel = 4;
            else if (strengthLeft > 0 && strengthLeft <= 0.33) dmgLevel = 3;
            else if (strengthLeft > 0.3 && strengthLeft <= 0.66) dmgLevel = 2;

            return string.Format("stone_{0}_{1}", Id, dmgLevel);
        }
    }

    public void InitStone()
    {
        CurrentStrenght = Strength;
    }

    public bool IsDead
    {
        get { return CurrentStrenght <= 0 ; }
    }

    public void GetHit(FightSingleHitModel hitModel)
    {
        // A null hit is ignored.
        if (hitModel != null)
        {
            // Nothing clamps the result, so the remainder can go below zero.
            CurrentStrenght -= hitModel.Damage;
        }
    }

    public string GetStoneNameForPrefix
    {
        get
        {
            string result = string.Empty;
            // Skin values 1 to 6 map to a prefix. Any other value leaves the empty string, so the
            // animation names become just Level1 or Break.
            switch (this.Skin)
            {
                case 1  :
                    result = "Wood";
                    break;
                case 2  :
                    result = "Stone";
                    break;
                case 3  :
                    result = "Iron";
                    break;
                case 4:
                    result = "Ice";
                    break;
                case 5  :
                    result = "Gold";
                    break;
                case 6  :
                    result = "Diamond";
                    break;
            }

            return result;
        }
    }

    public string StateAnimation
    {
        get
        {
            // Level3 applies at 0.3 or below (a dead stone included), Level2 from above 0.3 up to
            // 0.8, and Level1 above 0.8. Example: Skin 3 with 25 of 100 left gives IronLevel3.
            var strengthLeft = CurrentStrenght/Strength;

            var result = "Level1";
            if (strengthLeft <= 0.3) result = "Level3";
            else if (strengthLeft > 0.3 && strengthLeft <= 0.8) result = "Level2";

            return string.Format("{0}{1}", GetStoneNameForPrefix, result);
        }
    }

    public string BreakAnimation
    {
        get
        {
            return string.Format("{0}{1}", GetStoneNameForPrefix, "Break");
        }
    }

    /// <summary>
    /// Checks without changing any state; for example, 10 left and 10 damage gives true.
    /// </summary>
    public bool IsDeadAfterDamage(float damage)
    {
        return (CurrentStrenght -  damage <= 0);
    }
}
