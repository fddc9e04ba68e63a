// Stand-in for the Spine runtime: no skeletons are read or drawn. An animation lasts its placeholder
// data's length, raises the events that the data lists for it, evenly spaced, and then Complete (each
// loop, for a looping one). An event that names a method of the object's scripts calls that method, as
// a Unity animation event does; any other is raised as state.Event.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public delegate void TrackEntryDelegate(AnimationState state, int trackIndex, int loopCount);
    public delegate void TrackEntryEventDelegate(AnimationState state, int trackIndex, Event e);

    public class Skeleton
    {
        public bool FlipX;
        public void SetToSetupPose() { }
    }

    public class Event
    {
        readonly string _name;
        public Event(string name) { _name = name; }
        public override string ToString() { return _name; }
    }

    public class TrackEntry
    {
        internal string name;
        internal bool loop, done;
        internal float time;
        internal int loops, nextEvent;
        public event TrackEntryDelegate Complete;
        internal void RaiseComplete(AnimationState state) { if (Complete != null) Complete(state, 0, loops); }
    }

    public class AnimationState
    {
        readonly Unity.SkeletonAnimation _owner;
        TrackEntry _current;
        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        internal AnimationState(Unity.SkeletonAnimation owner) { _owner = owner; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            _current = new TrackEntry { name = animationName, loop = loop };
            return _current;
        }

        public void ClearTracks() { _current = null; }

        // The current animation's name.
        public override string ToString() { return _current == null ? "<none>" : _current.name; }

        internal void Update(float dt)
        {
            TrackEntry e = _current;
            if (e == null || e.done) return;
            e.time += dt;
            float length = _owner.skeletonDataAsset.length;
            string[] events;
            if (!_owner.skeletonDataAsset.events.TryGetValue(e.name, out events)) events = new string[0];
            while (_current == e && !e.done)
            {
                float start = e.loops * length;
                if (e.nextEvent < events.Length && e.time >= start + (e.nextEvent + 1) * length / (events.Length + 1))
                {
                    Fire(events[e.nextEvent++]);
                }
                else if (e.time >= start + length)
                {
                    e.loops++;
                    e.nextEvent = 0;
                    e.done = !e.loop || length <= 0;
                    Engine.Run(() => e.RaiseComplete(this));
                    Engine.Run(() => { if (Complete != null) Complete(this, 0, e.loops); });
                }
                else break;
            }
        }

        void Fire(string name)
        {
            foreach (Component c in _owner.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && Engine.Call(mb, name)) return;
            Engine.Run(() => { if (Event != null) Event(this, 0, new Event(name)); });
        }
    }
}

namespace Spine.Unity
{
    // Placeholder skeleton data: how long each animation lasts and the events each one raises.
    public class SkeletonDataAsset
    {
        public float length = 1f;
        public Dictionary<string, string[]> events = new Dictionary<string, string[]>();
        public void Reset() { }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();
        // The inspector's starting animation.
        public string AnimationName;
        public bool loop;
        public Skeleton skeleton;
        public AnimationState state;
        bool _initialized;

        public SkeletonAnimation() { Fresh(); }

        void Fresh()
        {
            skeleton = new Skeleton();
            state = new AnimationState(this);
        }

        internal override void OnCloned()
        {
            Fresh();
            _initialized = false;
        }

        void Awake() { Initialize(false); }

        public void Initialize(bool overwrite)
        {
            if (_initialized && !overwrite) return;
            if (_initialized) Fresh();
            _initialized = true;
            if (!string.IsNullOrEmpty(AnimationName)) state.SetAnimation(0, AnimationName, loop);
        }

        void Update() { state.Update(Time.deltaTime); }
    }
}
