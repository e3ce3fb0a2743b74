// The host: the PreFight scene (not built yet: an empty scene keeps the build order).
namespace Host
{
	public static class PreFightScene
	{
		public static void Build()
		{
		}

		public static void RegisterPrefabs()
		{
		}
	}
}
