// Stand-in for the Spine runtime (spine-csharp): keyframes (time, x, y) that move a bone from its setup position.
using System.Collections.Generic;

namespace Spine
{
    public class TranslateTimeline : CurveTimeline
    {
        internal int boneIndex;
        internal float[] frames;

        public TranslateTimeline(int frameCount)
            : base(frameCount)
        {
            this.frames = new float[frameCount * 3];
        }

        public int BoneIndex
        {
            get { return this.boneIndex; }
            set { this.boneIndex = value; }
        }

        public void SetFrame(int frameIndex, float time, float x, float y)
        {
            frameIndex *= 3;
            this.frames[frameIndex] = time;
            this.frames[frameIndex + 1] = x;
            this.frames[frameIndex + 2] = y;
        }

        public override void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha)
        {
            float[] frames = this.frames;
            if (time < frames[0])
            {
                return;
            }

            Bone bone = skeleton.bones[this.boneIndex];
            float x, y;
            if (time >= frames[frames.Length - 3])
            {
                x = frames[frames.Length - 2];
                y = frames[frames.Length - 1];
            }
            else
            {
                int next = Animation.binarySearch(frames, time, 3);
                float prevTime = frames[next - 3];
                float percent = this.GetCurvePercent(next / 3 - 1, (time - prevTime) / (frames[next] - prevTime));
                x = frames[next - 2] + (frames[next + 1] - frames[next - 2]) * percent;
                y = frames[next - 1] + (frames[next + 2] - frames[next - 1]) * percent;
            }

            bone.x += (bone.data.x + x - bone.x) * alpha;
            bone.y += (bone.data.y + y - bone.y) * alpha;
        }
    }
}
