// Stand-in for Spine's runtime (namespace Spine): animation state, track entries, events, skeleton and bones.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
        }

        /// <summary>
        /// Unlike Spine, which throws for an animation name the skeleton lacks, this gives an
        /// unknown name a 0.5 s animation with no events; replacing an entry raises no interrupt or
        /// end event.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { TrackIndex = trackIndex, Animation = PlaceholderSkeletonData.FindAnimation(animationName), Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>Advances every track; fires the events passed and Complete at each end of the animation.</summary>
        public void Update(float delta)
        {
            foreach (var entry in tracks.Values.ToList())
                Advance(entry, delta);
        }

        void Advance(TrackEntry entry, float delta)
        {
            float from = entry.TrackTime, to = from + delta, duration = entry.Animation.Duration;
            entry.TrackTime = to;
            while (entry.Loop || entry.completions == 0)
            {
                float cycleStart = entry.completions * duration;
                foreach (var e in entry.Animation.events)
                {
                    float at = cycleStart + e.Time;
                    if (at >= from && at < to && at < cycleStart + duration)
                    {
                        Event?.Invoke(entry, e);
                        if (GetCurrent(entry.TrackIndex) != entry) return;
                    }
                }
                if (to < cycleStart + duration) return;
                entry.completions++;
                Complete?.Invoke(entry);
                if (GetCurrent(entry.TrackIndex) != entry) return;
            }
        }
    }

    public class TrackEntry
    {
        internal int completions;
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        /// <summary>Seconds since the entry started; set it to start part way through.</summary>
        public float TrackTime { get; set; }
    }

    public class Animation
    {
        internal Event[] events;
        public string Name { get; internal set; }
        public float Duration { get; internal set; }
    }

    public class EventData
    {
        public EventData(string name) { Name = name; }
        public string Name { get; }
    }

    public class Event
    {
        public Event(float time, EventData data) { Time = time; Data = data; }
        public float Time { get; }
        public EventData Data { get; }
    }

    public class Skeleton
    {
        readonly Dictionary<string, Bone> bones = PlaceholderSkeletonData.BoneNames.ToDictionary(n => n, n => new Bone());

        public bool FlipX { get; set; }

        /// <summary>The bone of that name, or null.</summary>
        public Bone FindBone(string boneName)
        {
            // A null name gives null here; Spine's FindBone throws ArgumentNullException.
            Bone bone;
            return boneName != null && bones.TryGetValue(boneName, out bone) ? bone : null;
        }
    }

    public class Bone
    {
        /// <summary>Local position in the skeleton.</summary>
        public float X { get; set; }
        public float Y { get; set; }

        public void SetPosition(Vector3 position)
        {
            X = position.x;
            Y = position.y;
        }
    }
}
