// The host: the Rewards scene (not built yet: an empty scene keeps the build order).
namespace Host
{
	public static class RewardsScene
	{
		public static void Build()
		{
		}

		public static void RegisterPrefabs()
		{
		}
	}
}
