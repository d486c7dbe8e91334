// Stand-ins for Unity's Animation, AnimationState, AnimationClip and WrapMode: clip states by name whose time advances each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public class AnimationClip : Object
    {
        /// <summary>
        /// Here length is a settable field that is 1 second unless set. In Unity,
        /// AnimationClip.length is read-only and comes from the clip's own animation data.
        /// </summary>
        public float length = 1f;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public bool enabled;
        public float weight;
        public int layer;
        public float speed = 1f;
        public float time;
        public WrapMode wrapMode;

        public float length => clip.length;

        public float normalizedTime
        {
            get => length > 0f ? time / length : 0f;
            set => time = value * length;
        }
    }

    public class Animation : Behaviour
    {
        // Clips and their names are copied by Instantiate; states are each instance's own.
        List<AnimationClip> clips = new List<AnimationClip>();
        List<string> clipNames = new List<string>();
        [NonSerialized] Dictionary<string, AnimationState> states;

        /// <summary>The state of the named clip, or null.</summary>
        public AnimationState this[string name]
        {
            get
            {
                if (states == null)
                {
                    states = new Dictionary<string, AnimationState>();
                }
                if (!states.TryGetValue(name, out AnimationState s))
                {
                    int i = clipNames.IndexOf(name);
                    if (i < 0)
                    {
                        return null;
                    }
                    s = new AnimationState { name = name, clip = clips[i], wrapMode = clips[i].wrapMode };
                    states[name] = s;
                }
                return s;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            clips.Add(clip);
            clipNames.Add(newName);
        }

        public bool isPlaying => clipNames.Exists(IsPlaying);

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.enabled;
        }

        /// <summary>Stops the other states of its layer and plays it from the start unless it plays already.</summary>
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                return false;
            }
            foreach (string other in clipNames)
            {
                AnimationState o = this[other];
                if (o != s && o.layer == s.layer)
                {
                    o.enabled = false;
                    o.time = 0f;
                }
            }
            if (!s.enabled)
            {
                s.enabled = true;
                s.time = 0f;
            }
            s.weight = 1f;
            return true;
        }

        /// <summary>Like Play, with no fade.</summary>
        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            Play(animation);
        }

        /// <summary>Plays the state at the weight, leaving the others as they are.</summary>
        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
        {
            AnimationState s = this[animation];
            if (s != null)
            {
                // fadeLength is ignored, so the weight jumps to targetWeight at once. Unity moves
                // the weight toward targetWeight over fadeLength seconds.
                s.enabled = true;
                s.weight = targetWeight;
            }
        }

        public void Stop()
        {
            foreach (string name in clipNames)
            {
                Stop(name);
            }
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        // Once/Default stop at the end, ClampForever holds the last frame, Loop/PingPong go on.
        internal void Advance(float dt)
        {
            foreach (string name in clipNames)
            {
                AnimationState s = this[name];
                if (!s.enabled)
                {
                    continue;
                }
                s.time += dt * s.speed;
                if (s.time < s.length)
                {
                    continue;
                }
                if (s.wrapMode == WrapMode.ClampForever)
                {
                    s.time = s.length;
                }
                else if (s.wrapMode == WrapMode.Default || s.wrapMode == WrapMode.Once)
                {
                    s.enabled = false;
                    s.time = 0f;
                }
            }
        }
    }
}
