// Stand-in for the Spine runtime (spine-csharp): a named animation of a given length made of timelines.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        private readonly string name;
        private readonly List<Timeline> timelines;
        internal float duration;

        public Animation(string name, List<Timeline> timelines, float duration)
        {
            this.name = name;
            this.timelines = timelines;
            this.duration = duration;
        }

        public string Name
        {
            get { return this.name; }
        }

        public List<Timeline> Timelines
        {
            get { return this.timelines; }
        }

        public float Duration
        {
            get { return this.duration; }
        }

        /// <summary>Poses the skeleton at time; a looping animation wraps the times by its duration.</summary>
        public void Apply(Skeleton skeleton, float lastTime, float time, bool loop, List<Event> events)
        {
            if (loop && this.duration != 0)
            {
                time %= this.duration;
                lastTime %= this.duration;
            }

            foreach (Timeline timeline in this.timelines)
            {
                timeline.Apply(skeleton, lastTime, time, events, 1);
            }
        }

        /// <summary>
        /// Frames hold step values a keyframe, the keyframe's time first. Gives the index of the time of the
        /// first keyframe after target; the caller makes sure target lies before the last keyframe.
        /// </summary>
        internal static int binarySearch(float[] values, float target, int step)
        {
            int low = 1;
            int high = values.Length / step - 1;
            while (low < high)
            {
                int middle = (low + high) / 2;
                if (values[middle * step] <= target)
                {
                    low = middle + 1;
                }
                else
                {
                    high = middle;
                }
            }

            return low * step;
        }
    }
}
