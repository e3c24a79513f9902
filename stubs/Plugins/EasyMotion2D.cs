// Stand-in for EasyMotion2D (2-D skeletal sprite animation plug-in): the components SpriteAnimation and
// SpriteRenderer and the asset classes whose parts SpriteUnity.cs walks. Clips are art and are not
// written: a clip asked for by a name the animation does not hold plays as a blank clip of a short
// length. A clip set to play once stops at its length; a looping clip plays until stopped.
using System.Collections.Generic;
using UnityEngine;

namespace EasyMotion2D
{
    public class Sprite : ScriptableObject
    {
        public SpriteGroup parent;
        public string spriteName = "";
    }

    public class SpriteGroup : ScriptableObject
    {
        public Sprite[] frames = new Sprite[0];
    }

    public class SpriteAnimationKeyFrame
    {
        public Sprite sprite;
    }

    public class SpriteAnimationComponent
    {
        public string name = "";
        public SpriteAnimationComponent[] childs = new SpriteAnimationComponent[0];
        public SpriteAnimationKeyFrame[] keyFrames = new SpriteAnimationKeyFrame[0];
    }

    public class SpriteAnimationClip : ScriptableObject
    {
        /// <summary>Length of a blank clip, in seconds.</summary>
        public const float BlankLength = 0.5f;

        public SpriteAnimationComponent root = new SpriteAnimationComponent();
        public float length = BlankLength;
        public WrapMode wrapMode = WrapMode.Default;
    }

    public class SpriteAnimationState
    {
        public readonly string name;
        public readonly SpriteAnimationClip clip;
        public float speed = 1f;
        public WrapMode wrapMode;
        public float time;

        internal SpriteAnimationState(string name, SpriteAnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
            wrapMode = clip.wrapMode;
        }

        public float length { get { return clip.length; } }
    }

    public class SpriteAnimation : MonoBehaviour
    {
        readonly Dictionary<string, SpriteAnimationState> m_states = new Dictionary<string, SpriteAnimationState>();
        SpriteAnimationState m_current;
        bool m_playing;
        SpriteAnimationClip m_blank;

        /// <summary>The clip playing or played last (a blank clip before any).</summary>
        public SpriteAnimationClip clip
        {
            get
            {
                if (m_current != null) return m_current.clip;
                if (m_blank == null) m_blank = ScriptableObject.CreateInstance<SpriteAnimationClip>();
                return m_blank;
            }
        }

        public bool isPlaying { get { return m_playing; } }

        /// <summary>The state of the clip of that name.</summary>
        public SpriteAnimationState this[string name]
        {
            get
            {
                SpriteAnimationState state;
                if (!m_states.TryGetValue(name, out state))
                {
                    SpriteAnimationClip c = ScriptableObject.CreateInstance<SpriteAnimationClip>();
                    c.name = name;
                    state = new SpriteAnimationState(name, c);
                    m_states[name] = state;
                }
                return state;
            }
        }

        internal IEnumerable<SpriteAnimationState> States { get { return m_states.Values; } }

        public void Play(string name)
        {
            m_current = this[name];
            m_current.time = 0f;
            m_playing = true;
        }

        public void StopAll()
        {
            m_playing = false;
            if (m_current != null) m_current.time = 0f;
        }

        void Update()
        {
            if (!m_playing) return;
            m_current.time += Time.deltaTime * m_current.speed;
            bool loops = m_current.wrapMode == WrapMode.Loop || m_current.wrapMode == WrapMode.PingPong;
            if (!loops && m_current.time >= m_current.length) m_playing = false;
        }
    }

    public class SpriteRenderer : MonoBehaviour
    {
        public int depth;
        public Color color = Color.white;
    }

    public static class SpriteAnimationUtility
    {
        /// <summary>The clips the animation holds.</summary>
        public static SpriteAnimationClip[] GetAnimationClips(SpriteAnimation animation)
        {
            List<SpriteAnimationClip> clips = new List<SpriteAnimationClip>();
            foreach (SpriteAnimationState s in animation.States) clips.Add(s.clip);
            return clips.ToArray();
        }
    }
}
