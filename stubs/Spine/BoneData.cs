// Stand-in for the Spine runtime (spine-csharp): a bone's name and setup pose.
namespace Spine
{
    public class BoneData
    {
        private readonly string name;
        internal float x, y, rotation;
        internal float scaleX = 1, scaleY = 1;

        public BoneData(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return this.name; }
        }
    }
}
