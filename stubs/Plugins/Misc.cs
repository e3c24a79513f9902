// Stand-ins for small third-party scripts the game names: HUDFPS (frames-per-second counter),
// HighlightableObject (outline highlighting of a 3-D object) and the HOTween namespace
// Holoville.HOTween.Plugins (named in a using directive only).
using UnityEngine;

/// <summary>Counts frames and gives the rate each updateInterval seconds.</summary>
public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;
    float m_elapsed;
    int m_frames;

    /// <summary>Frames per second over the last interval.</summary>
    public float fps { get; private set; }

    void Update()
    {
        m_elapsed += Time.unscaledDeltaTime;
        m_frames++;
        if (m_elapsed >= updateInterval)
        {
            fps = m_elapsed > 0f ? m_frames / m_elapsed : 0f;
            m_elapsed = 0f;
            m_frames = 0;
        }
    }
}

/// <summary>Marks an object as highlighted; there is no rendering here.</summary>
public class HighlightableObject : MonoBehaviour { }

namespace Holoville.HOTween.Plugins { internal static class Anchor { } }
