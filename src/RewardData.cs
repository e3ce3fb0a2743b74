/*
 * Describes one reward by id, amount, icon name and reward type. The constructor copies its four
 * arguments into public fields.
 */
using UnityEngine;

public class RewardData 
{

	public enum RewardType : int
	{
		gold,
		specialHit,
		specialBulletTime,
		specialGoldMulti,
		specialSkipStones,
	}

	public int id;
	public int rewardAmount;
	public string icon;
	public RewardType rewardType;

	// constructor
	public RewardData(int id, int rewardAmount, string icon, RewardType rewardType)
	{
		this.id = id;
		this.rewardAmount = rewardAmount;
		this.icon = icon;
		this.rewardType = rewardType;
	}
}
