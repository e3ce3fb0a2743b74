// Stand-in for the Spine runtime (spine-csharp): base of the keyframed timelines; every curve is linear here.
using System.Collections.Generic;

namespace Spine
{
    public abstract class CurveTimeline : Timeline
    {
        private readonly int frameCount;

        public CurveTimeline(int frameCount)
        {
            this.frameCount = frameCount;
        }

        public int FrameCount
        {
            get { return this.frameCount; }
        }

        /// <summary>Eases the linear percent between keyframe frameIndex and the next one.</summary>
        public float GetCurvePercent(int frameIndex, float percent)
        {
            return percent;
        }

        public abstract void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);
    }
}
