// Stand-in for the Spine runtime (spine-csharp): a slot of a skeleton and the attachment it shows now.
namespace Spine
{
    public class Slot
    {
        internal SlotData data;
        internal Attachment attachment;

        public Slot(SlotData data)
        {
            this.data = data;
        }

        public SlotData Data
        {
            get { return this.data; }
        }

        public Attachment Attachment
        {
            get { return this.attachment; }
            set { this.attachment = value; }
        }

        public override string ToString()
        {
            return this.data.Name;
        }
    }
}
