// Stand-in for the Spine runtime (spine-csharp): one posed instance of a SkeletonData, its slots starting in the setup pose.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        private readonly SkeletonData data;
        internal List<Bone> bones = new List<Bone>();
        internal List<Slot> slots = new List<Slot>();
        private Skin skin;

        public Skeleton(SkeletonData data)
        {
            this.data = data;
            foreach (BoneData boneData in data.Bones)
            {
                this.bones.Add(new Bone(boneData));
            }

            for (int i = 0; i < data.Slots.Count; i++)
            {
                var slot = new Slot(data.Slots[i]);
                this.slots.Add(slot);
                if (slot.data.AttachmentName != null)
                {
                    slot.attachment = this.GetAttachment(i, slot.data.AttachmentName);
                }
            }
        }

        public SkeletonData Data
        {
            get { return this.data; }
        }

        public List<Bone> Bones
        {
            get { return this.bones; }
        }

        public List<Slot> Slots
        {
            get { return this.slots; }
        }

        public Skin Skin
        {
            get { return this.skin; }
        }

        /// <returns>null when there is no such slot.</returns>
        public Slot FindSlot(string slotName)
        {
            return this.slots.Find(slot => slot.data.Name == slotName);
        }

        /// <summary>The attachment from the skeleton's skin, else from the default skin; null when neither has it.</summary>
        public Attachment GetAttachment(int slotIndex, string attachmentName)
        {
            Attachment attachment = this.skin == null ? null : this.skin.GetAttachment(slotIndex, attachmentName);
            if (attachment == null && this.data.DefaultSkin != null)
            {
                attachment = this.data.DefaultSkin.GetAttachment(slotIndex, attachmentName);
            }

            return attachment;
        }

        /// <summary>Shows the named attachment in the named slot; a null name shows none.</summary>
        public void SetAttachment(string slotName, string attachmentName)
        {
            int slotIndex = this.data.FindSlotIndex(slotName);
            if (slotIndex < 0)
            {
                throw new ArgumentException("Slot not found: " + slotName);
            }

            Attachment attachment = null;
            if (attachmentName != null)
            {
                attachment = this.GetAttachment(slotIndex, attachmentName);
                if (attachment == null)
                {
                    throw new ArgumentException("Attachment not found: " + attachmentName + ", for slot: " + slotName);
                }
            }

            this.slots[slotIndex].attachment = attachment;
        }

        /// <summary>
        /// Switches to newSkin: slots showing an attachment of the old skin show newSkin's attachment of that name;
        /// with no old skin, slots show newSkin's attachment of their setup name.
        /// </summary>
        public void SetSkin(Skin newSkin)
        {
            if (newSkin != null)
            {
                if (this.skin != null)
                {
                    newSkin.AttachAll(this, this.skin);
                }
                else
                {
                    for (int i = 0; i < this.slots.Count; i++)
                    {
                        string name = this.slots[i].data.AttachmentName;
                        Attachment attachment = name == null ? null : newSkin.GetAttachment(i, name);
                        if (attachment != null)
                        {
                            this.slots[i].attachment = attachment;
                        }
                    }
                }
            }

            this.skin = newSkin;
        }
    }
}
