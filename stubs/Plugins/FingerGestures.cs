// Stand-in for FingerGestures 2.x (touch gesture plug-in): the global drag/tap events, the finger list,
// the pinch and rotation recognizers and the samples' base class SampleBase. There is no touch
// screen here: the host reports taps (Tap); no finger is held down, so drags are never raised.
using System;
using UnityEngine;

#pragma warning disable 0067 // no finger is held down, so the drag events are never raised

public class FingerGestures : MonoBehaviour
{
    public interface IFingerList
    {
        int Count { get; }
    }

    sealed class FingerList : IFingerList
    {
        public int Count { get { return 0; } }
    }

    static readonly IFingerList s_touches = new FingerList();

    /// <summary>A finger dragged: its position and the move since the last frame.</summary>
    public static event Action<Vector2, Vector2> OnDragMove;
    /// <summary>A finger tapped: finger index, position, tap count.</summary>
    public static event Action<int, Vector2, int> OnFingerTap;

    /// <summary>The host's report of a tap at a screen position.</summary>
    public static void Tap(Vector2 position)
    {
        if (OnFingerTap != null) OnFingerTap(0, position, 1);
    }

    /// <summary>The fingers touching the screen.</summary>
    public static IFingerList Touches { get { return s_touches; } }
}

public class GestureRecognizer : MonoBehaviour
{
    Func<GestureRecognizer, FingerGestures.IFingerList, bool> m_canBegin;

    public event Action<GestureRecognizer> OnStateChanged;

    /// <summary>True while the gesture is going on.</summary>
    public bool IsActive { get { return false; } }

    /// <summary>Sets the test asked before the gesture may begin.</summary>
    public void SetCanBeginDelegate(Func<GestureRecognizer, FingerGestures.IFingerList, bool> canBegin) { m_canBegin = canBegin; }
}

public class PinchGestureRecognizer : GestureRecognizer
{
    public event Action<PinchGestureRecognizer> OnPinchMove;
}

public class RotationGestureRecognizer : GestureRecognizer
{
    public event Action<RotationGestureRecognizer> OnRotationMove;

    /// <summary>Degrees turned since the last frame.</summary>
    public float RotationDelta { get { return 0f; } }
}

public class SampleBase : MonoBehaviour
{
    protected virtual void Start() { }
}
