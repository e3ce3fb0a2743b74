/*
 * Carries a single status string inside the ValdaRix namespace.
 */
namespace ValdaRix
{
    public class InviteFriendRedeemResult
    {
        public string status;
    }
}
