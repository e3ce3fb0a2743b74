using UnityEngine;
using System.Collections.Generic;

public class RewardsData : MonoBehaviour {

    /// <summary>
    /// Static reward table keyed by id as a string; the key matches each entry's id.
    /// </summary>
    public static Dictionary<string, RewardData> Rewards = new Dictionary<string, RewardData>()
    {
        
        //===============================================================
        // A list of all the rewards in the game
        //===============================================================

        // gold at the daily bonus wheel
        {"1",new RewardData(1,20,"CoinPrize", RewardData.RewardType.gold)},
        {"2",new RewardData(2,40,"CoinPrize", RewardData.RewardType.gold)},
        {"3",new RewardData(3,65,"CoinPrize", RewardData.RewardType.gold)},
        {"4",new RewardData(4, 98,"CoinPrize", RewardData.RewardType.gold)},
        {"5",new RewardData(5, 125,"CoinPrize", RewardData.RewardType.gold)},
        {"6",new RewardData(6, 244,"CoinPrize", RewardData.RewardType.gold)},

        //Special win at the last reward
        {"7",new RewardData(7,1,"specialIconSpecialHit",RewardData.RewardType.specialHit)},
    };

}
