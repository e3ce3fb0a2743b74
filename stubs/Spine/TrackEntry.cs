// Stand-in for the Spine runtime (spine-csharp): an animation playing, or queued, on a track of an AnimationState.
namespace Spine
{
    public class TrackEntry
    {
        private readonly Animation animation;
        internal float lastTime, delay;
        internal TrackEntry next;

        internal TrackEntry(Animation animation, bool loop)
        {
            this.animation = animation;
            this.Loop = loop;
        }

        public Animation Animation
        {
            get { return this.animation; }
        }

        public bool Loop { get; set; }

        /// <summary>Seconds since the entry started playing.</summary>
        public float Time { get; set; }

        public override string ToString()
        {
            return this.animation.Name;
        }
    }
}
