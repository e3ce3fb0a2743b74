// Stand-in for the Spine runtime (spine-csharp): a timeline poses a skeleton at a time of an animation.
using System.Collections.Generic;

namespace Spine
{
    public interface Timeline
    {
        void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);
    }
}
