// Stand-in for the Spine runtime (Spine): a skeleton and animation state that keep the skin and
// animations set on them; nothing is animated or drawn.
using System.Collections.Generic;

namespace Spine
{
    public class Skin
    {
        public Skin(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class Skeleton
    {
        public Skin Skin { get; private set; }

        public void SetSkin(string skinName)
        {
            // Any name gives a new Skin; the Spine runtime looks the name up in the skeleton data
            // and throws when it finds no such skin.
            Skin = new Skin(skinName);
        }

        public void SetSlotsToSetupPose()
        {
        }
    }

    public class TrackEntry
    {
        internal string animationName;

        public int TrackIndex { get; internal set; }

        public bool Loop { get; set; }

        public override string ToString()
        {
            return animationName;
        }
    }

    public class AnimationState
    {
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { animationName = animationName, TrackIndex = trackIndex, Loop = loop };
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            tracks[trackIndex] = entry;
            return entry;
        }

        public bool Apply(Skeleton skeleton)
        {
            return true;
        }
    }
}
