// Stand-in for the engine's animation types (Animator, Animation, AnimationState, AnimationClip, AnimationCurve, Keyframe): state and curve maths only, nothing is animated.
using System.Collections;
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

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        private readonly List<Keyframe> m_keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            if (keys != null)
                foreach (Keyframe k in keys)
                    AddKey(k);
        }

        public Keyframe[] keys
        {
            get { return m_keys.ToArray(); }
            set
            {
                m_keys.Clear();
                if (value != null)
                    foreach (Keyframe k in value)
                        AddKey(k);
            }
        }

        public int length { get { return m_keys.Count; } }

        /// <summary>Inserts the key in time order; a key at a time already taken is refused (-1).</summary>
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < m_keys.Count && m_keys[i].time < key.time)
                i++;
            if (i < m_keys.Count && m_keys[i].time == key.time)
                return -1;
            m_keys.Insert(i, key);
            return i;
        }

        public int AddKey(float time, float value)
        {
            return AddKey(new Keyframe(time, value));
        }

        /// <summary>The value at a time: cubic Hermite between the two keys around it, from their
        /// tangents; held at the first and last key outside the keyed range.</summary>
        public float Evaluate(float time)
        {
            int n = m_keys.Count;
            if (n == 0)
                return 0f;
            if (time <= m_keys[0].time)
                return m_keys[0].value;
            if (time >= m_keys[n - 1].time)
                return m_keys[n - 1].value;
            int i = 0;
            while (m_keys[i + 1].time < time)
                i++;
            Keyframe a = m_keys[i];
            Keyframe b = m_keys[i + 1];
            float dt = b.time - a.time;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
                return a.value;
            float s = (time - a.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
        }
    }

    public class AnimationClip : Object
    {
        /// <summary>Length in seconds; a placeholder clip has none.</summary>
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public float speed { get; set; } = 1f;
        public bool enabled { get; set; }
        public float time { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    /// <summary>Keeps its states; Play and CrossFade mark which state plays.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> m_states = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in m_states)
                    if (s.name == name)
                        return s;
                return null;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_states.ToArray().GetEnumerator();
        }

        private AnimationState State(string name)
        {
            AnimationState s = this[name];
            if (s == null)
            {
                s = new AnimationState();
                s.name = name;
                s.wrapMode = wrapMode;
                m_states.Add(s);
            }
            return s;
        }

        /// <summary>
        /// Any name gets a state, made on first use, and the call always returns true; Unity's
        /// Animation.Play returns false when no clip of that name exists.
        /// </summary>
        public bool Play(string animation)
        {
            foreach (AnimationState s in m_states)
                s.enabled = false;
            AnimationState st = State(animation);
            st.enabled = true;
            st.time = 0f;
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        /// <summary>
        /// fadeLength is ignored and the state switches at once, where Unity blends over fadeLength
        /// seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState s in m_states)
            {
                s.enabled = false;
                s.time = 0f;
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
    }

    /// <summary>Keeps its controller and speed; Play and CrossFade record the current state.</summary>
    public class Animator : Behaviour
    {
        private string m_state;

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, 0f);
        }

        /// <summary>
        /// Only the state name is kept, and layer and normalizedTime are ignored; nothing plays,
        /// unlike Unity's Animator, which moves the layer to that state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_state = stateName;
        }

        /// <summary>
        /// transitionDuration is ignored and the state is set at once, with none of the blending
        /// Unity does.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration)
        {
            Play(stateName, -1, 0f);
        }

        public void CrossFade(string stateName, float transitionDuration, int layer)
        {
            Play(stateName, layer, 0f);
        }
    }
}
