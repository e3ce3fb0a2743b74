// Stand-in for the Spine runtime (spine-unity): the asset that holds a skeleton's data, here given in code by the host.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        private readonly SkeletonData skeletonData;

        public SkeletonDataAsset(SkeletonData skeletonData)
        {
            this.skeletonData = skeletonData;
        }

        public SkeletonData GetSkeletonData(bool quiet)
        {
            return this.skeletonData;
        }
    }
}
