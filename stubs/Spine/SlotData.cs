// Stand-in for the Spine runtime (spine-csharp): a slot's name and the attachment it shows in the setup pose.
namespace Spine
{
    public class SlotData
    {
        private readonly string name;

        public SlotData(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return this.name; }
        }

        /// <summary>The attachment shown in the setup pose; null shows none.</summary>
        public string AttachmentName { get; set; }
    }
}
