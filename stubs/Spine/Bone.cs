// Stand-in for the Spine runtime (spine-csharp): a bone's current pose, starting at its setup pose.
namespace Spine
{
    public class Bone
    {
        internal BoneData data;
        internal float x, y, rotation, scaleX, scaleY;

        public Bone(BoneData data)
        {
            this.data = data;
            this.x = data.x;
            this.y = data.y;
            this.rotation = data.rotation;
            this.scaleX = data.scaleX;
            this.scaleY = data.scaleY;
        }

        public BoneData Data
        {
            get { return this.data; }
        }

        public override string ToString()
        {
            return this.data.Name;
        }
    }
}
