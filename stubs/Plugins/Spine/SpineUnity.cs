// Stand-in for the Spine Unity runtime (Spine.Unity): skeleton components that keep their skeleton,
// skin and animation names; nothing draws.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    // A ScriptableObject in Spine; a plain asset object here (the stand-in has no ScriptableObject).
    public class SkeletonDataAsset : UnityEngine.Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : Attribute
    {
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public string initialSkinName;
        // Made per component (also on prefab assets, which get no Awake); Awake rebuilds it from initialSkinName as Spine does.
        public Skeleton skeleton = new Skeleton();

        public Skeleton Skeleton
        {
            get { return skeleton; }
        }

        protected virtual void Awake()
        {
            skeleton = new Skeleton();
            if (!string.IsNullOrEmpty(initialSkinName))
            {
                skeleton.SetSkin(initialSkinName);
            }
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public AnimationState state = new AnimationState();
        public bool loop;
        [SerializeField]
        protected string _animationName;

        public AnimationState AnimationState
        {
            get { return state; }
        }

        // Setting a new name starts it on track 0 with the current loop flag.
        public string AnimationName
        {
            get { return _animationName; }
            set
            {
                if (_animationName == value)
                {
                    return;
                }
                _animationName = value;
                if (!string.IsNullOrEmpty(value))
                {
                    state.SetAnimation(0, value, loop);
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            state = new AnimationState();
            if (!string.IsNullOrEmpty(_animationName))
            {
                state.SetAnimation(0, _animationName, loop);
            }
        }
    }

    public class SkeletonGraphic : Graphic
    {
        AnimationState state = new AnimationState();

        public AnimationState AnimationState
        {
            get { return state; }
        }

        void Awake()
        {
            state = new AnimationState();
        }
    }
}
