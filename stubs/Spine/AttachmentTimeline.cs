// Stand-in for the Spine runtime (spine-csharp): keyframes that show an attachment (by name, null hides) in one slot.
using System.Collections.Generic;

namespace Spine
{
    public class AttachmentTimeline : Timeline
    {
        internal int slotIndex;
        internal float[] frames;
        private readonly string[] attachmentNames;

        public AttachmentTimeline(int frameCount)
        {
            this.frames = new float[frameCount];
            this.attachmentNames = new string[frameCount];
        }

        public int SlotIndex
        {
            get { return this.slotIndex; }
            set { this.slotIndex = value; }
        }

        public string[] AttachmentNames
        {
            get { return this.attachmentNames; }
        }

        public void SetFrame(int frameIndex, float time, string attachmentName)
        {
            this.frames[frameIndex] = time;
            this.attachmentNames[frameIndex] = attachmentName;
        }

        public void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha)
        {
            float[] frames = this.frames;
            if (time < frames[0])
            {
                return;
            }

            int frameIndex = time >= frames[frames.Length - 1] ? frames.Length - 1 : Animation.binarySearch(frames, time, 1) - 1;
            string attachmentName = this.attachmentNames[frameIndex];
            skeleton.slots[this.slotIndex].Attachment = attachmentName == null ? null : skeleton.GetAttachment(this.slotIndex, attachmentName);
        }
    }
}
