// Stand-in for the Spine runtime (spine-csharp): plays animations on tracks, each track a current entry and a queue after it.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        private readonly SkeletonData data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();
        private readonly List<Event> events = new List<Event>();

        public AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        /// <returns>null when nothing plays on the track.</returns>
        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < this.tracks.Count ? this.tracks[trackIndex] : null;
        }

        /// <summary>Plays the animation on the track at once, dropping what played and was queued there.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(this.FindAnimation(animationName), loop);
            while (this.tracks.Count <= trackIndex)
            {
                this.tracks.Add(null);
            }

            this.tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>
        /// Queues the animation after the last one of the track, to start delay seconds after that one started;
        /// a delay of 0 or less counts from that one's end instead. On an empty track it plays at once.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = this.GetCurrent(trackIndex);
            if (last == null)
            {
                return this.SetAnimation(trackIndex, animationName, loop);
            }

            while (last.next != null)
            {
                last = last.next;
            }

            var entry = new TrackEntry(this.FindAnimation(animationName), loop);
            entry.delay = delay <= 0 ? delay + last.Animation.duration : delay;
            last.next = entry;
            return entry;
        }

        /// <summary>Advances every track; an entry whose start time has come replaces the one before it.</summary>
        public void Update(float delta)
        {
            for (int i = 0; i < this.tracks.Count; i++)
            {
                TrackEntry current = this.tracks[i];
                if (current == null)
                {
                    continue;
                }

                current.Time += delta;
                while (current.next != null && current.Time >= current.next.delay)
                {
                    TrackEntry next = current.next;
                    next.Time = current.Time - next.delay;
                    next.lastTime = 0;
                    current = next;
                }

                this.tracks[i] = current;
            }
        }

        /// <summary>Poses the skeleton with each track's current entry; a finished entry that does not loop holds its last pose.</summary>
        public void Apply(Skeleton skeleton)
        {
            foreach (TrackEntry current in this.tracks)
            {
                if (current == null)
                {
                    continue;
                }

                this.events.Clear();
                current.Animation.Apply(skeleton, current.lastTime, current.Time, current.Loop, this.events);
                current.lastTime = current.Time;
            }
        }

        private Animation FindAnimation(string animationName)
        {
            Animation animation = this.data.FindAnimation(animationName);
            if (animation == null)
            {
                throw new ArgumentException("Animation not found: " + animationName);
            }

            return animation;
        }
    }
}
