// The host: the Facebook invites scene (not built yet: an empty scene keeps the build order).
namespace Host
{
	public static class FacebookScene
	{
		public static void Build()
		{
		}

		public static void RegisterPrefabs()
		{
		}
	}
}
