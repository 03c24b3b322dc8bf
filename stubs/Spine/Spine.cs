// Stand-in for the Spine runtime (Spine, Spine.Unity): an animation state that plays and queues
// tracks by time and raises Start, Event, Complete and End. Animation lengths and events come from
// the skeleton data asset: a Spine-style JSON text in Resources ("animations": name ->
// {"events": [{"time", "name"}]}, plus a "duration" key here); a missing asset is a blank
// placeholder whose animations last DefaultDuration seconds and carry no events. Own code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Spine
{
    public class EventData { public string Name; public EventData(string name) { Name = name; } }

    public class Event
    {
        public EventData Data;
        public float Time;
        public int Int;
        public float Float;
        public string String;
        public Event(float time, EventData data) { Time = time; Data = data; }
        public override string ToString() { return Data.Name; }
    }

    public class Animation
    {
        public string Name;
        public float Duration;
        public List<Event> Events = new List<Event>();
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public override string ToString() { return Name; }
    }

    public class SkeletonData
    {
        public readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        public static float DefaultDuration = 1f;

        public Animation FindAnimation(string name)
        {
            // An unknown name adds and returns a blank animation of DefaultDuration seconds in
            // this stub, unlike Spine, whose FindAnimation returns null.
            if (!animations.TryGetValue(name, out var a)) animations[name] = a = new Animation(name, DefaultDuration);
            return a;
        }

        public static SkeletonData Parse(string json)
        {
            var data = new SkeletonData();
            using var doc = JsonDocument.Parse(json);
            if (!doc.RootElement.TryGetProperty("animations", out var anims)) return data;
            foreach (var p in anims.EnumerateObject())
            {
                float duration = p.Value.TryGetProperty("duration", out var d) ? d.GetSingle() : DefaultDuration;
                var a = new Animation(p.Name, duration);
                if (p.Value.TryGetProperty("events", out var evs))
                    foreach (var e in evs.EnumerateArray())
                    {
                        float t = e.TryGetProperty("time", out var te) ? te.GetSingle() : 0f;
                        a.Events.Add(new Event(t, new EventData(e.GetProperty("name").GetString())));
                        a.Duration = Math.Max(a.Duration, t);
                    }
                data.animations[p.Name] = a;
            }
            return data;
        }
    }

    public class TrackEntry
    {
        public Animation Animation;
        public int TrackIndex;
        public bool Loop;
        public float Delay, TrackTime, TimeScale = 1f;
        internal TrackEntry next;
        internal int lastLoop;
        internal float lastTime;
        public event AnimationState.TrackEntryDelegate Start, End, Complete;
        public event AnimationState.TrackEntryEventDelegate Event;
        internal void OnStart() { Start?.Invoke(this); }
        internal void OnEnd() { End?.Invoke(this); }
        internal void OnComplete() { Complete?.Invoke(this); }
        internal void OnEvent(Event e) { Event?.Invoke(this, e); }
        public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
    }

    public class Bone
    {
        public string Name;
        public float X, Y, WorldX, WorldY, Rotation, ScaleX = 1, ScaleY = 1;
        public float worldX { get { return WorldX; } }
        public Bone(string name) { Name = name; }
    }

    public class Skin { public string Name; public Skin(string name) { Name = name; } }

    public class Skeleton
    {
        readonly Dictionary<string, Bone> m_bones = new Dictionary<string, Bone>();
        public Skin Skin;
        public float R = 1, G = 1, B = 1, A = 1;
        public bool FlipX, FlipY;
        public float ScaleX = 1, ScaleY = 1;
        public Bone FindBone(string name)
        {
            // An unknown name adds a new bone at the origin in this stub, unlike Spine, whose
            // FindBone returns null.
            if (!m_bones.TryGetValue(name, out var b)) m_bones[name] = b = new Bone(name);
            return b;
        }
        /// <summary>
        /// Any name becomes a new skin in this stub, unlike Spine, which throws when the skeleton
        /// data holds no skin of that name.
        /// </summary>
        public void SetSkin(string name) { Skin = new Skin(name); }
        public void SetColor(Color c) { R = c.r; G = c.g; B = c.b; A = c.a; }
        /// <summary>
        /// These three setup-pose calls do nothing in this stub, unlike Spine, which puts bones and
        /// slots back to their setup pose.
        /// </summary>
        public void SetToSetupPose() { }
        public void SetSlotsToSetupPose() { }
        public void SetBonesToSetupPose() { }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);
        public event TrackEntryDelegate Start, End, Complete;
        public event TrackEntryEventDelegate Event;
        public float TimeScale = 1f;
        readonly List<TrackEntry> m_tracks = new List<TrackEntry>();
        readonly Func<SkeletonData> m_data;

        public AnimationState(Func<SkeletonData> data) { m_data = data; }

        public TrackEntry GetCurrent(int track) { return track < m_tracks.Count ? m_tracks[track] : null; }

        public TrackEntry SetAnimation(int track, string name, bool loop)
        {
            while (m_tracks.Count <= track) m_tracks.Add(null);
            var old = m_tracks[track];
            if (old != null) { old.next = null; old.OnEnd(); End?.Invoke(old); }
            // Because FindAnimation here makes up any unknown name, setting an unknown animation
            // never fails in this stub, unlike Spine, which throws.
            var entry = new TrackEntry { Animation = m_data().FindAnimation(name), TrackIndex = track, Loop = loop };
            m_tracks[track] = entry;
            entry.OnStart(); Start?.Invoke(entry);
            return entry;
        }

        public TrackEntry AddAnimation(int track, string name, bool loop, float delay)
        {
            var last = GetCurrent(track);
            if (last == null) { var e = SetAnimation(track, name, loop); e.Delay = delay; return e; }
            while (last.next != null) last = last.next;
            var entry = new TrackEntry { Animation = m_data().FindAnimation(name), TrackIndex = track, Loop = loop, Delay = delay };
            last.next = entry;
            return entry;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < m_tracks.Count; i++) ClearTrack(i);
        }
        public void ClearTrack(int track)
        {
            var e = GetCurrent(track);
            if (e == null) return;
            m_tracks[track] = null;
            e.OnEnd(); End?.Invoke(e);
        }

        /// <summary>Advances every track: events past their time fire, a finished pass completes,
        /// and a queued entry follows a completed one.</summary>
        public void Update(float dt)
        {
            for (int i = 0; i < m_tracks.Count; i++)
            {
                var e = m_tracks[i];
                if (e == null) continue;
                if (e.Delay > 0) { e.Delay -= dt; continue; }
                e.TrackTime += dt * e.TimeScale * TimeScale;
                float dur = e.Animation.Duration;
                float before = e.lastTime, now = e.TrackTime;
                foreach (var ev in e.Animation.Events)
                {
                    // A clip that does not loop raises each event once, in its one pass.
                    float loops = e.Loop && dur > 0 ? Mathf.Floor(before / dur) : 0;
                    for (float t = ev.Time + loops * dur; t <= now && dur > 0; t += dur)
                    {
                        if (t > before || (before == 0 && t == 0)) { e.OnEvent(ev); Event?.Invoke(e, ev); }
                        if (!e.Loop) break;
                    }
                }
                e.lastTime = now;
                int passes = dur > 0 ? (int)(now / dur) : 1;
                if (passes > e.lastLoop && (e.Loop || e.lastLoop == 0))
                {
                    e.lastLoop = e.Loop ? passes : 1;
                    e.OnComplete(); Complete?.Invoke(e);
                    if (m_tracks[i] != e) continue;
                    if (e.next != null)
                    {
                        var n = e.next;
                        m_tracks[i] = n;
                        e.OnEnd(); End?.Invoke(e);
                        n.OnStart(); Start?.Invoke(n);
                    }
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public interface ISkeletonAnimation
    {
        Skeleton Skeleton { get; }
    }

    public class SkeletonDataAsset : UnityEngine.Object
    {
        SkeletonData m_data;
        public TextAsset skeletonJSON;
        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (m_data == null) m_data = skeletonJSON != null && !string.IsNullOrEmpty(skeletonJSON.text) ? SkeletonData.Parse(skeletonJSON.text) : new SkeletonData();
            return m_data;
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "default";
        Skeleton m_skeleton;
        public Skeleton skeleton { get { return m_skeleton ?? (m_skeleton = new Skeleton()); } }
        public Skeleton Skeleton { get { return skeleton; } }
        public bool valid { get { return true; } }
        public virtual void Initialize(bool overwrite) { if (overwrite) m_skeleton = null; }
        internal SkeletonData Data()
        {
            return (skeletonDataAsset ?? (skeletonDataAsset = new SkeletonDataAsset())).GetSkeletonData(true);
        }
    }

    public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation
    {
        public string AnimationName
        {
            get { var e = state.GetCurrent(0); return e == null ? null : e.Animation.Name; }
            set { if (!string.IsNullOrEmpty(value)) state.SetAnimation(0, value, loop); }
        }
        public bool loop;
        public float timeScale = 1f;
        Spine.AnimationState m_state;
        public Spine.AnimationState state { get { return m_state ?? (m_state = new Spine.AnimationState(Data)); } }
        public Spine.AnimationState AnimationState { get { return state; } }
        public override void Initialize(bool overwrite)
        {
            base.Initialize(overwrite);
            if (overwrite) m_state = null;
        }
        /// <summary>Runs after each frame's animation step, before bones are read.</summary>
        public event System.Action<ISkeletonAnimation> UpdateLocal;
        void Update()
        {
            state.Update(Time.deltaTime * timeScale);
            if (UpdateLocal != null) UpdateLocal(this);
        }
    }

    public class SkeletonUtilityBone : MonoBehaviour { public string boneName; }
}

namespace Spine.Unity.Modules
{
    /// <summary>Attaches a sprite to a slot; nothing is drawn here, so it only keeps them.</summary>
    public class SpriteAttacher : MonoBehaviour
    {
        public string slot;
        public Sprite sprite;
        public bool attached { get; private set; }
        public void Initialize(bool overwrite) { attached = false; }
        public void Attach() { attached = sprite != null; }
    }
}
