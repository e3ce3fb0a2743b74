// Stand-in for the Spine runtime (spine-csharp): a named set of attachments keyed by slot index and attachment name.
using System.Collections.Generic;

namespace Spine
{
    public class Skin
    {
        private readonly string name;
        internal Dictionary<KeyValuePair<int, string>, Attachment> attachments = new Dictionary<KeyValuePair<int, string>, Attachment>();

        public Skin(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return this.name; }
        }

        public void AddAttachment(int slotIndex, string name, Attachment attachment)
        {
            this.attachments[new KeyValuePair<int, string>(slotIndex, name)] = attachment;
        }

        /// <returns>null when this skin has no such attachment.</returns>
        public virtual Attachment GetAttachment(int slotIndex, string name)
        {
            Attachment attachment;
            this.attachments.TryGetValue(new KeyValuePair<int, string>(slotIndex, name), out attachment);
            return attachment;
        }

        /// <summary>Where a slot shows an attachment of oldSkin, shows this skin's attachment of that name instead.</summary>
        internal virtual void AttachAll(Skeleton skeleton, Skin oldSkin)
        {
            foreach (KeyValuePair<KeyValuePair<int, string>, Attachment> entry in oldSkin.attachments)
            {
                Slot slot = skeleton.slots[entry.Key.Key];
                if (slot.attachment == entry.Value)
                {
                    Attachment attachment = this.GetAttachment(entry.Key.Key, entry.Key.Value);
                    if (attachment != null)
                    {
                        slot.attachment = attachment;
                    }
                }
            }
        }

        public override string ToString()
        {
            return this.name;
        }
    }
}
