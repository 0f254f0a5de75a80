// Stand-in for the Unity engine (UnityEngine): legacy Animation (clips exist by name, play 0.5 s; Loop/PingPong keep playing)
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

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }

    public sealed class AnimationClip : Object
    {
        internal const float DefaultLength = 0.5f;
        private WrapMode m_wrapMode = WrapMode.Default;

        public float length
        {
            get { return DefaultLength; }
        }

        public WrapMode wrapMode
        {
            get { return m_wrapMode; }
            set { m_wrapMode = value; }
        }
    }

    public sealed class AnimationState
    {
        internal bool m_playing;
        internal AnimationClip m_clip;
        internal Animation m_owner;
        internal WrapMode m_wrapMode = WrapMode.Default;
        private float m_time;

        public string name { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public int layer { get; set; }
        public AnimationClip clip { get { return m_clip; } }
        public float length { get { return m_clip.length; } }

        public bool enabled
        {
            get { return m_playing; }
            set { m_playing = value; }
        }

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

        public WrapMode wrapMode
        {
            get { return m_wrapMode; }
            set { m_wrapMode = value; }
        }

        internal WrapMode EffectiveWrap
        {
            get
            {
                if (m_wrapMode != WrapMode.Default)
                {
                    return m_wrapMode;
                }
                return m_clip.wrapMode != WrapMode.Default ? m_clip.wrapMode : m_owner.wrapMode;
            }
        }

        internal void Advance(float deltaTime)
        {
            m_time += deltaTime * speed;
            switch (EffectiveWrap)
            {
                case WrapMode.Loop:
                    m_time = Mathf.Repeat(m_time, length);
                    break;
                case WrapMode.PingPong:
                    m_time = Mathf.Repeat(m_time, length * 2f);
                    break;
                case WrapMode.ClampForever:
                    m_time = Mathf.Min(m_time, length);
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

    public sealed class Animation : Behaviour, IEnumerable
    {
        private Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        private List<AnimationState> m_queue = new List<AnimationState>();
        private AnimationClip m_clip;
        private WrapMode m_wrapMode = WrapMode.Default;

        public bool playAutomatically { get; set; }

        public AnimationClip clip
        {
            get
            {
                if ((object)m_clip == null)
                {
                    m_clip = GetState("Default").clip;
                }
                return m_clip;
            }
            set { m_clip = value; }
        }

        public WrapMode wrapMode
        {
            get { return m_wrapMode; }
            set
            {
                m_wrapMode = value;
                foreach (AnimationState state in m_states.Values)
                {
                    state.wrapMode = value;
                }
            }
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
            return Play(clip.name, PlayMode.StopSameLayer);
        }

        public bool Play(PlayMode mode)
        {
            return Play(clip.name, mode);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        public bool Play(string animation, PlayMode mode)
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
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            Play(animation, mode);
        }

        public AnimationState PlayQueued(string animation)
        {
            return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
        }

        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            return PlayQueued(animation, queue, PlayMode.StopSameLayer);
        }

        public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
        {
            AnimationState state = GetState(animation);
            if (queue == QueueMode.PlayNow || !isPlaying)
            {
                Play(animation, mode);
            }
            else
            {
                m_queue.Add(state);
            }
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

        public void Stop(string name)
        {
            AnimationState state;
            if (m_states.TryGetValue(name, out state))
            {
                state.m_playing = false;
                state.time = 0f;
            }
        }

        public void Rewind()
        {
            foreach (AnimationState state in m_states.Values)
            {
                state.time = 0f;
            }
        }

        public void Rewind(string name)
        {
            GetState(name).time = 0f;
        }

        public void Sample()
        {
        }

        public AnimationClip GetClip(string name)
        {
            return GetState(name).clip;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState state = GetState(newName);
            state.m_clip = clip;
        }

        public int GetClipCount()
        {
            return m_states.Count;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(m_states.Values).GetEnumerator();
        }

        private AnimationState GetState(string name)
        {
            AnimationState state;
            if (!m_states.TryGetValue(name, out state))
            {
                AnimationClip clip = new AnimationClip();
                clip.name = name;
                state = new AnimationState();
                state.name = name;
                state.m_clip = clip;
                state.m_owner = this;
                state.m_wrapMode = m_wrapMode;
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

        internal override void OnCloned(Dictionary<Object, Object> map)
        {
            Dictionary<string, AnimationState> states = m_states;
            m_states = new Dictionary<string, AnimationState>();
            foreach (KeyValuePair<string, AnimationState> pair in states)
            {
                AnimationState state = GetState(pair.Key);
                state.m_clip = pair.Value.m_clip;
                state.m_wrapMode = pair.Value.m_wrapMode;
                state.m_playing = pair.Value.m_playing;
                state.time = pair.Value.time;
                state.speed = pair.Value.speed;
            }
            m_queue = new List<AnimationState>();
        }
    }
}
