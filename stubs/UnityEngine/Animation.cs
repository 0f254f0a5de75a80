// Stand-in for the Unity engine (UnityEngine): legacy Animation (clips exist by name, play 0.5 s; PingPong keeps playing)
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        PingPong = 4
    }

    public enum PlayMode
    {
        StopAll = 4
    }

    public sealed class AnimationClip : Object
    {
        internal const float DefaultLength = 0.5f;

        public float length
        {
            get { return DefaultLength; }
        }
    }

    public sealed class AnimationState
    {
        internal bool m_playing;
        internal AnimationClip m_clip;
        internal Animation m_owner;
        private float m_time;

        public AnimationClip clip { get { return m_clip; } }
        public float length { get { return m_clip.length; } }

        public float time
        {
            get { return m_time; }
            set { m_time = value; }
        }

        public float normalizedTime
        {
            get { return m_time / length; }
            set { m_time = value * length; }
        }

        internal void Advance(float deltaTime)
        {
            m_time += deltaTime;
            switch (m_owner.wrapMode)
            {
                case WrapMode.PingPong:
                    m_time = Mathf.Repeat(m_time, length * 2f);
                    break;
                default:
                    if (m_time >= length)
                    {
                        m_playing = false;
                        m_time = 0f;
                    }
                    break;
            }
        }
    }

    public sealed class Animation : Behaviour
    {
        private Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        private List<AnimationState> m_queue = new List<AnimationState>();
        private AnimationClip m_clip;
        private WrapMode m_wrapMode = WrapMode.Default;

        public AnimationClip clip
        {
            get
            {
                // With no clip assigned, this makes and keeps a state named Default and returns
                // its clip, so Play() plays that name; in Unity, clip is null then.
                if ((object)m_clip == null)
                {
                    m_clip = GetState("Default").clip;
                }
                return m_clip;
            }
        }

        public WrapMode wrapMode
        {
            get { return m_wrapMode; }
            set { m_wrapMode = value; }
        }

        public AnimationState this[string name]
        {
            get { return GetState(name); }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in m_states.Values)
                {
                    if (state.m_playing)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state;
            return m_states.TryGetValue(name, out state) && state.m_playing;
        }

        public bool Play()
        {
            return Play(clip.name);
        }

        public bool Play(string animation, PlayMode mode)
        {
            return Play(animation);
        }

        public bool Play(string animation)
        {
            AnimationState played = GetState(animation);
            foreach (AnimationState state in m_states.Values)
            {
                if (!ReferenceEquals(state, played))
                {
                    state.m_playing = false;
                    state.time = 0f;
                }
            }
            m_queue.Clear();
            if (!played.m_playing)
            {
                played.time = 0f;
                played.m_playing = true;
            }
            // Gives true for any name, because GetState makes missing states; Unity's Play returns
            // false when no clip of that name exists.
            return true;
        }

        public AnimationState PlayQueued(string animation)
        {
            AnimationState state = GetState(animation);
            if (!isPlaying)
            {
                Play(animation);
            }
            else
            {
                m_queue.Add(state);
            }
            // Returns the named state itself, whereas Unity's PlayQueued returns a new copy of
            // that state made for the queued play.
            return state;
        }

        public void Stop()
        {
            foreach (AnimationState state in m_states.Values)
            {
                state.m_playing = false;
                state.time = 0f;
            }
            m_queue.Clear();
        }

        /// <summary>
        /// The body is empty here; Unity's Sample applies the current state of all animations to
        /// the object at once.
        /// </summary>
        public void Sample()
        {
        }

        private AnimationState GetState(string name)
        {
            AnimationState state;
            if (!m_states.TryGetValue(name, out state))
            {
                AnimationClip clip = new AnimationClip();
                clip.name = name;
                state = new AnimationState();
                state.m_clip = clip;
                state.m_owner = this;
                m_states[name] = state;
            }
            return state;
        }

        private void Advance(float deltaTime)
        {
            foreach (AnimationState state in new List<AnimationState>(m_states.Values))
            {
                if (state.m_playing)
                {
                    state.Advance(deltaTime);
                }
            }
            if (m_queue.Count > 0 && !isPlaying)
            {
                AnimationState next = m_queue[0];
                m_queue.RemoveAt(0);
                next.time = 0f;
                next.m_playing = true;
            }
        }

        internal static void AdvanceAll(GameObject[] objects, float deltaTime)
        {
            foreach (GameObject go in objects)
            {
                if (!go.m_active)
                {
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    Animation animation = c as Animation;
                    if ((object)animation != null && animation.m_enabled)
                    {
                        animation.Advance(deltaTime);
                    }
                }
            }
        }

        internal override void OnCloned()
        {
            Dictionary<string, AnimationState> states = m_states;
            m_states = new Dictionary<string, AnimationState>();
            foreach (KeyValuePair<string, AnimationState> pair in states)
            {
                AnimationState state = GetState(pair.Key);
                state.m_clip = pair.Value.m_clip;
                state.m_playing = pair.Value.m_playing;
                state.time = pair.Value.time;
            }
            m_queue = new List<AnimationState>();
        }
    }
}
