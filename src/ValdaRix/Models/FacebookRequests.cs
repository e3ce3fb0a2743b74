/*
 * Groups a request id, a reward id and an integer amount, all set by one constructor that copies
 * each argument into its field.
 */
namespace ValdaRix.Models
{
    public class FacebookRequests
    {
        public string requestId;
        public string rewardId;
        public int amount;

        public FacebookRequests(string requestId, string rewardId, int amount)
        {
            this.requestId = requestId;
            this.rewardId = rewardId;
            this.amount = amount;
        }
    }
}
