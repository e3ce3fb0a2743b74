// Stand-in for the Spine runtime (spine-unity): the component that builds a skeleton from its asset at Awake and animates it each frame.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public Skeleton skeleton;
        public AnimationState state;
        public float timeScale = 1;

        /// <summary>Whether the animation named in the inspector (AnimationName) loops.</summary>
        public bool loop;

        [SerializeField]
        private string _animationName;

        /// <summary>The animation playing on track 0; setting it plays that animation.</summary>
        public string AnimationName
        {
            get
            {
                if (this.state == null)
                {
                    return this._animationName;
                }

                TrackEntry entry = this.state.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
            set
            {
                this._animationName = value;
                if (this.state != null && !string.IsNullOrEmpty(value))
                {
                    this.state.SetAnimation(0, value, this.loop);
                }
            }
        }

        private void Awake()
        {
            if (this.skeletonDataAsset == null)
            {
                return;
            }

            SkeletonData data = this.skeletonDataAsset.GetSkeletonData(false);
            this.skeleton = new Skeleton(data);
            this.state = new AnimationState(data);
            if (!string.IsNullOrEmpty(this._animationName))
            {
                this.state.SetAnimation(0, this._animationName, this.loop);
                this.Update(0);
            }
        }

        private void Update()
        {
            this.Update(Time.deltaTime);
        }

        /// <summary>Advances the animations by deltaTime times timeScale and poses the skeleton.</summary>
        public void Update(float deltaTime)
        {
            if (this.state == null)
            {
                return;
            }

            this.state.Update(deltaTime * this.timeScale);
            this.state.Apply(this.skeleton);
        }
    }
}
