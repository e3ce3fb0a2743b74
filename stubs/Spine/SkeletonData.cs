// Stand-in for the Spine runtime (spine-csharp): the shared setup of a skeleton (bones, slots, skins, animations), built in code.
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        private readonly List<BoneData> bones = new List<BoneData>();
        private readonly List<SlotData> slots = new List<SlotData>();
        private readonly List<Animation> animations = new List<Animation>();

        public List<BoneData> Bones
        {
            get { return this.bones; }
        }

        public List<SlotData> Slots
        {
            get { return this.slots; }
        }

        public List<Animation> Animations
        {
            get { return this.animations; }
        }

        /// <summary>The skin whose attachments every skeleton falls back to.</summary>
        public Skin DefaultSkin { get; set; }

        /// <returns>-1 when there is no such slot.</returns>
        public int FindSlotIndex(string slotName)
        {
            return this.slots.FindIndex(slot => slot.Name == slotName);
        }

        /// <returns>null when there is no such animation.</returns>
        public Animation FindAnimation(string animationName)
        {
            return this.animations.Find(animation => animation.Name == animationName);
        }
    }
}
