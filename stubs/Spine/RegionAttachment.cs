// Stand-in for the Spine runtime (spine-csharp): an image attachment (nothing is drawn here).
namespace Spine
{
    public class RegionAttachment : Attachment
    {
        public RegionAttachment(string name)
            : base(name)
        {
        }
    }
}
