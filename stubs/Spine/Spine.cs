// Stand-in for the skeleton animation runtime (namespaces Spine and Spine.Unity). Nothing is drawn:
// every animation lasts one fixed length, after which its track reports Complete.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(AnimationState state, int trackIndex, int loopCount);

        /// <summary>
        /// The length of every animation, in seconds.
        /// </summary>
        public static float AnimationLength = 0.5f;

        class Track
        {
            public string name;
            public bool loop;
            public float time;
            public int loopCount;
            public bool completed;
        }

        readonly Dictionary<int, Track> _tracks = new Dictionary<int, Track>();

        public event TrackEntryDelegate Complete;

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            _tracks[trackIndex] = new Track { name = animationName, loop = loop };
        }

        public void ClearTracks()
        {
            _tracks.Clear();
        }

        /// <summary>
        /// Stand-in only: the animation playing on a track, or null.
        /// </summary>
        public string GetCurrentName(int trackIndex)
        {
            return _tracks.TryGetValue(trackIndex, out Track tTrack) ? tTrack.name : null;
        }

        public void Update(float delta)
        {
            foreach (KeyValuePair<int, Track> tPair in new List<KeyValuePair<int, Track>>(_tracks))
            {
                Track tTrack = tPair.Value;
                if (tTrack.completed) continue;
                tTrack.time += delta;
                if (tTrack.time < AnimationLength) continue;
                if (tTrack.loop) tTrack.time -= AnimationLength;
                else tTrack.completed = true;
                // A handler may have replaced or cleared the track: only the same entry fires.
                if (_tracks.TryGetValue(tPair.Key, out Track tNow) && tNow == tTrack && Complete != null)
                {
                    Complete(this, tPair.Key, ++tTrack.loopCount);
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : Object
    {
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState state { get; } = new Spine.AnimationState();

        void Update()
        {
            state.Update(Time.deltaTime);
        }
    }
}
