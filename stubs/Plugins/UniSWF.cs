// Stand-in for UniSWF (Flash movie player plug-in): pumpkin.display.MovieClip and the component
// MovieClipBehaviour, plus the namespaces the scripts name in using directives (pumpkin.swf,
// pumpkin.events, UniSWF, LibUniSWF.IO), which they take nothing from. Movies are art and are not
// written: a movie clip plays as a blank clip of a short length and then stops.
using UnityEngine;
using pumpkin.display;

namespace pumpkin.display
{
    public class MovieClip
    {
        /// <summary>Length of a blank movie, in seconds.</summary>
        public const float BlankLength = 0.5f;

        bool m_playing;
        float m_start;

        public bool isPlaying
        {
            get
            {
                if (m_playing && Time.time - m_start >= BlankLength) m_playing = false;
                return m_playing;
            }
        }

        public void play() { m_playing = true; m_start = Time.time; }

        public void gotoAndPlay(int frame) { play(); }

        /// <summary>Stops this clip and the clips inside it.</summary>
        public void stopAll() { m_playing = false; }
    }
}

namespace pumpkin.swf { internal static class Anchor { } }
namespace pumpkin.events { internal static class Anchor { } }
namespace UniSWF { internal static class Anchor { } }
namespace LibUniSWF.IO { internal static class Anchor { } }

/// <summary>Shows a movie clip: OnUpdate (from Update) renders a frame every updateInterval seconds.</summary>
public class MovieClipBehaviour : MonoBehaviour
{
    MovieClip m_movieClip;
    [SerializeField, HideInInspector] Camera m_billboardCamera;

    public bool billboard;
    public bool staticRemoveOnStart;
    public float updateInterval = 1f / 30f;
    public float lastInterval;

    public MovieClip movieClip
    {
        get { if (m_movieClip == null) m_movieClip = new MovieClip(); return m_movieClip; }
        set { m_movieClip = value; }
    }

    public Camera billboardCamera { get { return m_billboardCamera; } set { m_billboardCamera = value; } }

    void Update() { OnUpdate(); }

    public virtual void OnUpdate()
    {
        if (movieClip != null && Time.time > lastInterval + updateInterval)
        {
            renderFrame();
            lastInterval = Time.time;
            if (Application.isPlaying) handleUserInput();
        }
        if (billboard)
        {
            Transform cam = billboardCamera == null ? findMainCamera().transform : billboardCamera.transform;
            transform.eulerAngles = cam.eulerAngles;
        }
        if (Application.isPlaying && staticRemoveOnStart) Destroy(this);
    }

    public Camera findMainCamera()
    {
        return Camera.main ?? (Camera)FindObjectOfType(typeof(Camera));
    }

    /// <summary>Draws the clip's current frame; movies are not drawn here.</summary>
    public void renderFrame() { }

    /// <summary>Passes touches to the clip; the clip has no buttons here.</summary>
    public void handleUserInput() { }
}
