/*
 * Four string ids, one per provider, as held by ObvadorUser.providerIds.
 */
namespace ValdaRix.Models
{
	public class ProviderIds
	{
		public string google;
		public string apple;
		public string facebook;
		public string device;
	}
}
