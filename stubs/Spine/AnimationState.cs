// Stand-in for spine-csharp's Spine.AnimationState and TrackEntry (2.x API): a track plays its animation through time,
// raising Start on its first update, each Event at its time, Complete at the end of each loop (once when not looping)
// and End when it is replaced. A finished non-looping track holds its last frame, as the runtime does.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);

        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        private readonly List<TrackEntry> _tracks = new List<TrackEntry>();

        public AnimationState(AnimationStateData data)
        {
            Data = data;
        }

        public AnimationStateData Data { get; private set; }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // There is no check on the lookup here: spine-csharp throws ArgumentException for a
            // name it cannot find, while this passes on whatever FindAnimation returns.
            return SetAnimation(trackIndex, Data.SkeletonData.FindAnimation(animationName), loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            while (_tracks.Count <= trackIndex)
            {
                _tracks.Add(null);
            }
            var current = _tracks[trackIndex];
            if (current != null)
            {
                current.OnEnd(this, trackIndex);
            }
            var entry = new TrackEntry(animation, loop);
            _tracks[trackIndex] = entry;
            return entry;
        }

        public void Update(float delta)
        {
            for (var i = 0; i < _tracks.Count; i++)
            {
                var entry = _tracks[i];
                if (entry == null)
                {
                    continue;
                }
                var from = entry.Time;
                if (!entry.Started)
                {
                    entry.Started = true;
                    from = -1;
                    entry.OnStart(this, i);
                    if (_tracks[i] != entry)
                    {
                        continue;
                    }
                }
                entry.Time += delta;
                var time = entry.Time;
                var end = entry.animation.Duration;

                var fired = new List<KeyValuePair<float, Event>>();
                foreach (var e in entry.animation.Events)
                {
                    var t = e.Key;
                    if (entry.Loop && end > 0 && from > 0)
                    {
                        t += (float)Math.Floor(from / end) * end;
                    }
                    for (; t <= time; t += end)
                    {
                        if (t > from)
                        {
                            fired.Add(new KeyValuePair<float, Event>(t, new Event(new EventData(e.Value))));
                        }
                        if (!entry.Loop || end <= 0)
                        {
                            break;
                        }
                    }
                }
                fired.Sort((a, b) => a.Key.CompareTo(b.Key));
                foreach (var e in fired)
                {
                    entry.OnEvent(this, i, e.Value);
                }

                var complete = entry.Loop
                    ? end > 0 && Math.Floor(Math.Max(from, 0) / end) < Math.Floor(time / end)
                    : from < end && time >= end;
                if (complete)
                {
                    entry.OnComplete(this, i, end > 0 ? (int)(time / end) : 1);
                }
            }
        }
    }

    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData)
        {
            SkeletonData = skeletonData;
        }

        public SkeletonData SkeletonData { get; private set; }
    }

    public class TrackEntry
    {
        public Animation animation;

        internal bool Loop;
        internal float Time;
        internal bool Started;

        internal TrackEntry(Animation animation, bool loop)
        {
            this.animation = animation;
            Loop = loop;
        }

        public event AnimationState.StartEndDelegate Start;
        public event AnimationState.StartEndDelegate End;
        public event AnimationState.EventDelegate Event;
        public event AnimationState.CompleteDelegate Complete;

        public Animation Animation
        {
            get { return animation; }
        }

        internal void OnStart(AnimationState state, int index)
        {
            if (Start != null) Start(state, index);
        }

        internal void OnEnd(AnimationState state, int index)
        {
            if (End != null) End(state, index);
        }

        internal void OnEvent(AnimationState state, int index, Spine.Event e)
        {
            if (Event != null) Event(state, index, e);
        }

        internal void OnComplete(AnimationState state, int index, int loopCount)
        {
            if (Complete != null) Complete(state, index, loopCount);
        }
    }
}
