// The host: the Fight scene (not built yet: an empty scene keeps the build order).
namespace Host
{
	public static class FightScene
	{
		public static void Build()
		{
		}

		public static void RegisterPrefabs()
		{
		}
	}
}
