// Stand-in for Spine's Unity runtime (Spine.Unity, Spine.Unity.Modules): SkeletonAnimation, utility bones, ragdoll, attribute.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public bool loop = true;
        public float timeScale = 1f;

        Spine.AnimationState state;
        Skeleton skeleton;

        /// <summary>Instantiate does not copy state and skeleton: each copy makes its own.</summary>
        void Own()
        {
            if (state != null)
                return;
            state = new Spine.AnimationState();
            skeleton = new Skeleton();
        }

        public Spine.AnimationState AnimationState { get { Own(); return state; } }

        public Skeleton Skeleton { get { Own(); return skeleton; } }

        /// <summary>The animation on track 0; setting another name starts it.</summary>
        public string AnimationName
        {
            get
            {
                var entry = AnimationState.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
            set
            {
                if (value != AnimationName)
                    AnimationState.SetAnimation(0, value, loop);
            }
        }

        void Update()
        {
            AnimationState.Update(Time.deltaTime * timeScale);
        }
    }

    public class SkeletonUtilityBone : MonoBehaviour
    {
        public enum Mode { Follow, Override }

        public Mode mode;
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SpineBoneAttribute : System.Attribute
    {
        public SpineBoneAttribute(string startsWith = "", string dataField = "", bool includeNone = true) { }
    }
}

namespace Spine.Unity.Modules
{
    public class SkeletonRagdoll2D : MonoBehaviour
    {
        /// <summary>
        /// Empty here: Spine's Apply turns the skeleton's bones into 2D rigidbodies with joints, so
        /// nothing falls.
        /// </summary>
        public void Apply()
        {
        }
    }
}
