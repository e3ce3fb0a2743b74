/*
 * Records the sender id, a reward type, an integer amount and whether it is an invite reward. The
 * constructor assigns all four fields directly from its arguments.
 */
namespace ValdaRix.Models
{
    public class FriendInviteReward
    {
        public string fromId;
        public string rewardType;
        public int amount;
        public bool isInviteReward;

        public FriendInviteReward(string fromId, string rewardType, int amount, bool isInviteReward)
        {
            this.fromId = fromId;
            this.rewardType = rewardType;
            this.amount = amount;
            this.isInviteReward = isInviteReward;
        }
    }
}
