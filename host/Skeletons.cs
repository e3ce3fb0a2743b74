// The host: placeholder Spine skeleton data for the fight's player, master and stone: every animation
// name the code plays, each with a length (no bones, slots or timelines: nothing is drawn).
using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;

namespace Host
{
	public static class Skeletons
	{
		/// <summary>Every name of PlayerAnimation; a hit lands 0.2 s before its "in" clip ends.</summary>
		public static SkeletonDataAsset Player()
		{
			return Asset(0.4f, Names(typeof(PlayerAnimation)));
		}

		/// <summary>Every name of MasterAnimation.</summary>
		public static SkeletonDataAsset Master()
		{
			return Asset(0.5f, Names(typeof(MasterAnimation)));
		}

		/// <summary>The state (Level1 to Level3) and break animations of every stone skin, and of an unknown skin (no prefix).</summary>
		public static SkeletonDataAsset Stone()
		{
			var names = from prefix in new[] { "", "Wood", "Stone", "Iron", "Ice", "Gold", "Diamond" }
						from state in new[] { "Level1", "Level2", "Level3", "Break" }
						select prefix + state;
			return Asset(0.5f, names);
		}

		private static IEnumerable<string> Names(System.Type animationNames)
		{
			return animationNames.GetFields().Select(field => (string)field.GetValue(null)).Distinct();
		}

		private static SkeletonDataAsset Asset(float length, IEnumerable<string> names)
		{
			var data = new SkeletonData();
			foreach (var name in names) data.Animations.Add(new Animation(name, new List<Timeline>(), length));
			return new SkeletonDataAsset(data);
		}
	}
}
