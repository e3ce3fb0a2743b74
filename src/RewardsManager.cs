/*
 * Tracks and grants daily login rewards. A reward is collected if its id is in UnlockedRewards,
 * locked if its numeric id is greater than the login-sequence day, and open otherwise. Only open
 * rewards can be collected; collecting records the id and adds the amount to gold or to one
 * special. Ids are used both as keys of RewardsData.Rewards and as each entry's id in text form,
 * so the two must match.
 */
using System.Collections.Generic;
using System.Linq;

public class RewardsManager
{
    public List<string> UnlockedRewards;

    public RewardState GetRewardState(string rewardId)
    {
        // UnlockedRewards must be set before any call, because Contains on a null list throws.
        if (UnlockedRewards.Contains(rewardId))
        {
            return RewardState.collected;
        }
        // Example: with the current sequence day at 3, reward "5" (not collected) gives 5 > 3, so
        // it is locked; reward "3" gives 3 > 3 false, so it is open.
        return GetRewardInt(rewardId) > ThisObvador.Instance.LoggedInUser.UserData.Character.DaysOfLoginManager.GetCurrentSeq()
                   ? RewardState.locked
                   : RewardState.open;
    }

    /// <summary>
    /// Emptying the list reopens every reward up to the current day. The change is then synced.
    /// </summary>
    public void ResetRewards()
    {
        UnlockedRewards = new List<string>();
        ThisObvador.Instance.SyncData(true);
    }

    public int RewardsToCollectCount()
    {
        // Counts entries that are open right now, so collected and future-day rewards are left
        // out.
        return RewardsData.Rewards.Count(
            reward => GetRewardState(reward.Value.id.ToString()) == RewardState.open);
    }

    public void CollectReward(string rewardId)
    {
        if (GetRewardState(rewardId) == RewardState.open)
        {
            ConsumeReward(rewardId);
        }
    }

    /// <summary>
    /// Records the id before granting and does not sync. A reward type without a case here is
    /// marked collected but adds nothing.
    /// </summary>
    private void ConsumeReward(string rewardId)
    {
        UnlockedRewards.Add(rewardId);
        switch (RewardsData.Rewards[rewardId].rewardType)
        {
            case RewardData.RewardType.gold:
                ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.Gold += RewardsData.Rewards[rewardId].rewardAmount;
                break;
            case RewardData.RewardType.specialGoldMulti:
                ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.Specials.GoldMultiplier += RewardsData.Rewards[rewardId].rewardAmount;
                break;
            case RewardData.RewardType.specialHit:
                ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.Specials.SuperHit += RewardsData.Rewards[rewardId].rewardAmount;
                break;
            case RewardData.RewardType.specialSkipStones:
                ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.Specials.SkipStones += RewardsData.Rewards[rewardId].rewardAmount;
                break;
            case RewardData.RewardType.specialBulletTime:
                ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.Specials.SlowTheClock += RewardsData.Rewards[rewardId].rewardAmount;
                break;
        }
    }

    /// <summary>
    /// An unknown id throws KeyNotFoundException from the dictionary lookup.
    /// </summary>
    private int GetRewardInt(string rewardId)
    {
        return RewardsData.Rewards[rewardId].id;
    }
}
