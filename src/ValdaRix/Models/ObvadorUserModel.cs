/*
 * Data model of a user record: ids, invite counters, request and reward lists, provider ids, and
 * game-specific data whose type PUD must derive from ObvadorUserData.
 */
using System.Collections.Generic;

namespace ValdaRix.Models
{
	public class ObvadorUserData
	{
	}

	public class ObvadorUser<PUD>
		where PUD : ObvadorUserData
	{
		public string _id;
		protected string email;
		public List<FriendInviteReward> friendInviteRewardList;
		public int facebookInvitesAccepted;
		public int facebookInvitesRewarded;
		public List<FacebookRequests> facebookRequests;
		public ProviderIds providerIds;
		public PUD UserData;
	}
}
