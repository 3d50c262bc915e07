// Stand-in for the Spine runtime (Spine, Spine.Unity): keeps the current animation, skin and attachments.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public int TrackIndex;
        public string AnimationName;
        public bool Loop;
        public float Delay;
        public TrackEntry Next;
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            tracks.TryGetValue(trackIndex, out entry);
            return entry;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // Any name is accepted; the Spine runtime throws when the skeleton data has no such
            // animation.
            TrackEntry entry = new TrackEntry { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        // Queued after the track's last entry (no clock here, so it waits in Next until replaced).
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                TrackEntry first = SetAnimation(trackIndex, animationName, loop);
                first.Delay = delay;
                return first;
            }
            while (last.Next != null)
            {
                last = last.Next;
            }
            last.Next = new TrackEntry { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop, Delay = delay };
            return last.Next;
        }
    }

    public class Skeleton
    {
        public string SkinName;
        public Dictionary<string, string> Attachments = new Dictionary<string, string>();

        public void SetSkin(string skinName)
        {
            // Any name is stored; the runtime throws when the skin is not found.
            SkinName = skinName;
        }

        public void SetSlotsToSetupPose()
        {
            // Clears every attachment rather than restoring each slot's setup-pose attachment as
            // the runtime does.
            Attachments.Clear();
        }

        public void SetAttachment(string slotName, string attachmentName)
        {
            Attachments[slotName] = attachmentName;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        AnimationState state;
        Skeleton skeleton;

        public AnimationState AnimationState
        {
            get
            {
                if (state == null)
                {
                    state = new AnimationState();
                }
                return state;
            }
        }

        public Skeleton Skeleton
        {
            get
            {
                if (skeleton == null)
                {
                    skeleton = new Skeleton();
                }
                return skeleton;
            }
        }

        // Nothing is drawn here, so there is no mesh to refresh.
        public void LateUpdate()
        {
        }
    }

    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
    }
}
