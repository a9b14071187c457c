// Stand-in for the Unity engine: animation, sound, particles, renderers and materials keep their state and record what they are told.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    static class Rec
    {
        internal static void Do(string kind, Component c, string detail)
        {
            Host.Record(kind + " " + (c.gameObject != null ? c.gameObject.name : "?") + ": " + detail);
        }
        internal static string Of(Object o) { return o == null ? "none" : o.name; }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object { }

    // Its time runs from the moment it starts, at its speed; Default and Once stop at the end (and rewind), the others go on.
    public class AnimationState
    {
        float t0, start, spd = 1f, len = 1f;
        WrapMode mode;
        internal bool on;

        internal AnimationState(string name, WrapMode mode) { this.name = name; this.mode = mode; }
        internal AnimationState Copy() { return new AnimationState(name, mode) { spd = spd, len = len }; }

        public string name { get; private set; }
        static float Now { get { return Time.time; } }
        internal bool Loops { get { return mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || spd == 0f; } }
        internal float End { get { return spd > 0f ? start + (len - t0) / spd : start + t0 / -spd; } }

        internal void Sync() { if (on && !Loops && Now > End) { on = false; t0 = 0f; } }
        float T { get { Sync(); return on ? t0 + (Now - start) * spd : t0; } }
        void Rebase() { t0 = T; start = Now; }
        internal void Begin(float at) { start = at; on = true; }
        internal void Halt() { on = false; t0 = 0f; }

        public WrapMode wrapMode { get { return mode; } set { Rebase(); mode = value; } }
        public float speed { get { return spd; } set { Rebase(); spd = value; } }
        /// <summary>
        /// Unity's AnimationState.length is read-only; here it can be set, and a value of zero or
        /// less is ignored.
        /// </summary>
        public float length { get { return len; } set { Rebase(); if (value > 0f) len = value; } }
        public float normalizedTime { get { return T / len; } set { Sync(); t0 = value * len; start = Now; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        // Held with its owner, so that a copy made by Instantiate gets states of its own.
        sealed class Set
        {
            internal object owner;
            internal readonly List<AnimationState> states = new List<AnimationState>();
            internal readonly Queue<string> queue = new Queue<string>();
        }
        Set set;
        WrapMode mode;

        public AnimationClip clip { get; set; }
        // Plays the default clip whenever the object becomes active (Unity's default is on; here the host turns it on where a model idles on its own).
        public bool playAutomatically { get; set; }

        Set S
        {
            get
            {
                if (set == null || !ReferenceEquals(set.owner, this))
                {
                    var n = new Set { owner = this };
                    if (set != null) n.states.AddRange(set.states.Select(s => s.Copy()));
                    set = n;
                }
                return set;
            }
        }

        AnimationState Get(string name)
        {
            AnimationState s = S.states.FirstOrDefault(x => x.name == name);
            if (s == null) S.states.Add(s = new AnimationState(name, mode));
            return s;
        }
        /// <summary>
        /// Any name gets a state, made on first use with the current wrap mode, so this lookup and
        /// Play never fail here; Unity gives null from the indexer and false from Play for a name
        /// with no clip.
        /// </summary>
        public AnimationState this[string name] { get { Pump(); return Get(name); } }

        public WrapMode wrapMode
        {
            get { return mode; }
            set { Pump(); mode = value; foreach (AnimationState s in S.states) s.wrapMode = value; }
        }

        // Starts queued clips at the moment the playing ones ended, and stops clips that have run out.
        void Pump()
        {
            Set s = S;
            while (s.queue.Count > 0)
            {
                var playing = s.states.Where(x => x.on).ToList();
                if (playing.Any(x => x.Loops)) break;
                float end = playing.Count > 0 ? playing.Max(x => x.End) : Time.time;
                if (end >= Time.time && playing.Count > 0) break;
                string next = s.queue.Dequeue();
                foreach (AnimationState x in s.states) x.Halt();
                Get(next).Begin(end);
            }
            foreach (AnimationState x in s.states) x.Sync();
        }

        bool Start(string name, string how)
        {
            Pump();
            S.queue.Clear();
            AnimationState st = Get(name);
            // A cross-fade to the one clip already playing changes nothing (and records nothing).
            bool same = how == "CrossFade" && st.on && S.states.Count(x => x.on) == 1;
            foreach (AnimationState x in S.states) if (x != st) x.Halt();
            if (!st.on) st.Begin(Time.time);
            if (!same) Rec.Do("animation", this, how + " " + name);
            return true;
        }

        AnimationState Queued(string name, string how)
        {
            Pump();
            Rec.Do("animation", this, how + " " + name);
            AnimationState st = Get(name);
            if (S.states.Any(x => x.on)) S.queue.Enqueue(name);
            else { st.Halt(); st.Begin(Time.time); }
            return st;
        }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation) { return Start(animation, "Play"); }
        /// <summary>
        /// Switches at once: the other clips are halted straight away, where Unity fades them out,
        /// over 0.3 seconds by default.
        /// </summary>
        public void CrossFade(string animation) { Start(animation, "CrossFade"); }
        public AnimationState CrossFadeQueued(string animation) { return Queued(animation, "CrossFadeQueued"); }
        public AnimationState PlayQueued(string animation) { return Queued(animation, "PlayQueued"); }

        public void Stop()
        {
            Pump();
            S.queue.Clear();
            foreach (AnimationState x in S.states) x.Halt();
            Rec.Do("animation", this, "Stop");
        }
        public void Stop(string name)
        {
            Pump();
            AnimationState st = Get(name);
            if (st.on) Rec.Do("animation", this, "Stop " + name);   // stopping a clip that isn't playing does nothing
            st.Halt();
        }

        public bool IsPlaying(string name) { Pump(); return Get(name).on; }
        public bool isPlaying { get { Pump(); return S.states.Any(x => x.on); } }
        public IEnumerator GetEnumerator() { Pump(); return S.states.ToList().GetEnumerator(); }
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        /// <summary>
        /// Only records the call; no parameter is stored, unlike Unity, where the controller reads
        /// it.
        /// </summary>
        public void SetBool(string name, bool value) { Rec.Do("animator", this, "SetBool " + name + " " + (value ? "true" : "false")); }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Settable here; Unity's AudioClip.length is read-only and comes from the loaded sound.
        /// </summary>
        public float length { get; set; } = 1f;
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    // Sound runs in real time, unaffected by Time.timeScale, as Unity's does.
    public class AudioSource : Behaviour
    {
        AudioClip clipValue;
        bool playing;
        float start;

        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public AudioClip clip
        {
            get { return clipValue; }
            set { if (value != clipValue) playing = false; clipValue = value; }
        }
        public bool isPlaying { get { return playing && clipValue != null && (loop || Time.realtimeSinceStartup <= start + clipValue.length); } }

        public void Play() { Play(0UL); }
        // The delay is counted in samples at 44.1 kHz.
        public void Play(ulong delay)
        {
            playing = clipValue != null;
            start = Time.realtimeSinceStartup + delay / 44100f;
            Rec.Do("sound", this, "play " + Rec.Of(clipValue) + (delay > 0 ? " after " + delay / 44100f + "s" : ""));
        }
        public void Stop() { playing = false; Rec.Do("sound", this, "stop"); }
        public void Pause() { playing = false; Rec.Do("sound", this, "pause"); }
        /// <summary>
        /// Only records the clip: volumeScale is ignored and the source's playing state is
        /// untouched.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Rec.Do("sound", this, "one-shot " + Rec.Of(clip)); }
    }

    public class ParticleSystem : Component
    {
        bool playing, paused;
        public bool loop { get; set; } = true;
        public float startDelay { get; set; }
        public bool isPlaying { get { return playing; } }
        public bool isPaused { get { return paused; } }

        void Each(bool withChildren, Action<ParticleSystem> f)
        {
            f(this);
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) f(p);
        }
        // Play on a playing system and Pause on a paused one change nothing (and record nothing).
        public void Play(bool withChildren = true) { Each(withChildren, p => { if (!p.playing) Rec.Do("particles", p, "play"); p.playing = true; p.paused = false; }); }
        public void Stop(bool withChildren = true) { Each(withChildren, p => { p.playing = p.paused = false; Rec.Do("particles", p, "stop"); }); }
        public void Pause(bool withChildren = true) { Each(withChildren, p => { if (!p.paused) Rec.Do("particles", p, "pause"); if (p.playing) p.paused = true; p.playing = false; }); }
        // Fast-forwards (nothing to draw here) and leaves the system paused.
        public void Simulate(float t, bool withChildren = true, bool restart = true) { Each(withChildren, p => { p.playing = false; p.paused = true; }); }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// The stored array itself is returned; Unity's getter returns a copy, with materials
        /// instanced for this renderer.
        /// </summary>
        public Material[] materials { get; set; } = new Material[0];
    }

    public class SpriteRenderer : Renderer
    {
        Sprite spriteValue;
        public Sprite sprite
        {
            get { return spriteValue; }
            set { spriteValue = value; Host.Record("sprite " + gameObject.name + ": " + (value ? value.name : "none")); }
        }
    }

    // Textures are kept by property name, e.g. "_MainTex".
    public class Material : Object
    {
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Color colorValue = Color.white;

        /// <summary>
        /// Unity's Material has no constructor without a shader or a source material.
        /// </summary>
        public Material() { }
        internal Material Copy()
        {
            var m = (Material)MemberwiseClone();
            m.textures = new Dictionary<string, Texture>(textures);
            return m;
        }

        public Color color
        {
            get { return colorValue; }
            set { colorValue = value; Host.Record("color " + name + ": " + value); }
        }
        public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
        public void SetTexture(string name, Texture texture)
        {
            textures[name] = texture;
            string what = texture == null ? "none" : string.IsNullOrEmpty(texture.name) ? texture.width + "x" + texture.height : texture.name;
            Host.Record("texture " + this.name + "." + name + ": " + what);
        }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture { get; set; }
        public Rect pixelInset { get; set; }
    }

    public class PhysicMaterial : Object
    {
        public float bounciness { get; set; }
    }
}
