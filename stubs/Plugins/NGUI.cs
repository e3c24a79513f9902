// Stand-in for NGUI 2.x (the UI plug-in, global namespace), including the members this project
// added to its copy (UIEventListener.onClickBeforeDelegate/onCommonDelegate/onDragPos,
// UIDraggablePanel.onDragHandler, NGUITools.PlayLoopSound, ByteReader.ReadIntDictionary, the public
// UICamera.mList, TypewriterEffect's protected fields). Called members only, done plainly: widgets
// hold their values, tweens move them over time, input arrives as messages (OnClick, OnPress ...)
// that the host sends the way NGUI's camera would. Art (atlases, fonts) is not written: a widget
// without one gets a blank one.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Keeps NGUI's widgets, panels and tweens as plain holders of state. Widgets store colour, text or
/// sprite names. Tweens are started by their static Begin methods and stepped in each Update by the
/// frame's time step. Input reaches listeners as OnClick, OnPress and OnDrag messages that the host
/// sends, and UIDragPanelContents passes its messages on to a draggable panel. Text is measured
/// with fixed widths per character, and nothing is drawn.
/// </summary>
public static class NGUITools
{
    static AudioSource s_oneShot;
    static GameObject s_soundObject;

    public static float soundVolume = 1f;

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        Attach(parent, go);
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null) return;
        Transform t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    /// <summary>Activating also activates the children when none of them is active (and so on down), so
    /// a child hidden on purpose stays hidden; deactivating hides the object (and with it its children).</summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null) return;
        if (state)
        {
            go.SetActive(true);
            foreach (Transform child in go.transform) if (child.gameObject.activeSelf) return;
            foreach (Transform child in go.transform) SetActive(child.gameObject, true);
        }
        else go.SetActive(false);
    }

    static GameObject SoundObject()
    {
        if (s_soundObject == null)
        {
            AudioListener listener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
            if (listener != null) s_soundObject = listener.gameObject;
            else if (Camera.main != null) s_soundObject = Camera.main.gameObject;
            else
            {
                s_soundObject = new GameObject("NGUI Sound");
                Object.DontDestroyOnLoad(s_soundObject);
            }
        }
        return s_soundObject;
    }

    public static AudioSource PlaySound(AudioClip clip)
    {
        if (clip == null) return null;
        if (s_oneShot == null || s_oneShot.gameObject != SoundObject()) s_oneShot = SoundObject().AddComponent<AudioSource>();
        s_oneShot.PlayOneShot(clip, soundVolume);
        return s_oneShot;
    }

    /// <summary>Plays a clip on a looping source of its own, which the caller stops.</summary>
    public static AudioSource PlayLoopSound(AudioClip clip)
    {
        if (clip == null) return null;
        AudioSource source = SoundObject().AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = true;
        source.volume = soundVolume;
        source.Play();
        return source;
    }
}

public class IgnoreTimeScale : MonoBehaviour
{
    public bool ignoreTimeScale = true;

    /// <summary>The frame's time step: real time when the time scale is ignored.</summary>
    protected float frameDelta { get { return ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime; } }
}

/// <summary>
/// This only keeps the list of cameras. NGUI's UICamera also raycasts the pointer and sends
/// OnPress, OnClick, OnDrag and the other messages itself; here nothing sends them but the host.
/// </summary>
public class UICamera : MonoBehaviour
{
    public static List<UICamera> mList = new List<UICamera>();

    void Awake() { mList.Add(this); }
    void OnDestroy() { mList.Remove(this); }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void StringDelegate(GameObject go, string text);

    /// <summary>Called with the clicked object before its own click handler (any listener).</summary>
    public static Action<GameObject> onClickBeforeDelegate;
    /// <summary>Called on every click of any listener.</summary>
    public static Action onCommonDelegate;

    [NonSerialized] public VoidDelegate onClick;
    [NonSerialized] public VoidDelegate onDoubleClick;
    [NonSerialized] public VoidDelegate onSubmit;
    [NonSerialized] public BoolDelegate onPress;
    [NonSerialized] public VectorDelegate onDrag;
    [NonSerialized] public StringDelegate onInput;
    /// <summary>Called on drag with the pointer's screen position.</summary>
    [NonSerialized] public Action<GameObject, Vector2> onDragPos;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    void OnClick()
    {
        if (onClickBeforeDelegate != null) onClickBeforeDelegate(gameObject);
        if (onCommonDelegate != null) onCommonDelegate();
        if (onClick != null) onClick(gameObject);
    }

    void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
    void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnInput(string text) { if (onInput != null) onInput(gameObject, text); }

    void OnDrag(Vector2 delta)
    {
        if (onDrag != null) onDrag(gameObject, delta);
        if (onDragPos != null) onDragPos(gameObject, Input.mousePosition);
    }
}

public abstract class UIWidget : MonoBehaviour
{
    [SerializeField] Color mColor = Color.white;
    Transform mTrans;

    public Color color { get { return mColor; } set { mColor = value; } }

    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    /// <summary>Size of the widget relative to its scale.</summary>
    public virtual Vector2 relativeSize { get { return Vector2.one; } }

    /// <summary>Sizes the widget to its art; the art is not written, so nothing changes.</summary>
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }

    [SerializeField] string mText = "";
    [SerializeField, HideInInspector] UIFont mFont;

    public int lineWidth;
    public int maxLineCount;
    public bool password;
    public Effect effectStyle = Effect.None;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public UIFont font
    {
        get { if (mFont == null) mFont = UIFont.Blank; return mFont; }
        set { mFont = value; }
    }

    /// <summary>The printed size of the text, wrapped to lineWidth, in units of the font size.</summary>
    public override Vector2 relativeSize
    {
        get
        {
            float scale = cachedTransform.localScale.x;
            float width = lineWidth > 0 && scale > 0f ? lineWidth / scale : 0f;
            return font.CalculatePrintedSize(font.WrapText(mText, width, maxLineCount, true, UIFont.SymbolStyle.None), true, UIFont.SymbolStyle.None);
        }
    }
}

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName = "";
    [SerializeField, HideInInspector] UIAtlas mAtlas;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

    public UIAtlas atlas
    {
        get { if (mAtlas == null) mAtlas = UIAtlas.Blank; return mAtlas; }
        set { mAtlas = value; }
    }
}

public class UISlicedSprite : UISprite { }

public class UIAtlas : MonoBehaviour
{
    public class Sprite
    {
        public string name = "";
    }

    public List<Sprite> spriteList = new List<Sprite>();

    /// <summary>The atlas a sprite gets when none is set: the art is not written, so it holds no sprites.</summary>
    internal static UIAtlas Blank { get { return (UIAtlas)Resources.Load("NGUI/BlankAtlas", typeof(UIAtlas)); } }

    public Sprite GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (Sprite s in spriteList)
            if (s.name == name) return s;
        return null;
    }
}

public class UIFont : MonoBehaviour
{
    public enum SymbolStyle { None, Uncolored, Colored }

    internal static UIFont Blank { get { return (UIFont)Resources.Load("NGUI/BlankFont", typeof(UIFont)); } }

    // Sizes are in units of the font size: a wide (CJK) character is 1, others 0.5, a line is 1 high.
    static float CharWidth(char c) { return c > 0x2E80 ? 1f : 0.5f; }

    /// <summary>Drops [RRGGBB] and [-] colour codes.</summary>
    static string StripCodes(string text)
    {
        StringBuilder sb = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            int code = CodeLength(text, i);
            if (code > 0) { i += code - 1; continue; }
            sb.Append(text[i]);
        }
        return sb.ToString();
    }

    /// <summary>Length of the colour code at i, or 0.</summary>
    static int CodeLength(string text, int i)
    {
        if (text[i] != '[') return 0;
        if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') return 3;
        if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text, i + 1, 6)) return 8;
        return 0;
    }

    static bool IsHex(string s, int start, int count)
    {
        for (int i = start; i < start + count; i++)
            if (!Uri.IsHexDigit(s[i])) return false;
        return true;
    }

    /// <summary>
    /// symbolStyle is ignored, and each character takes the fixed width of CharWidth, where NGUI
    /// measures every glyph of the font. For example, "ab" followed by one wide character gives a
    /// width of 0.5 + 0.5 + 1 = 2 and a height of 1.
    /// </summary>
    public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        if (encoding) text = StripCodes(text);
        float width = 0f, line = 0f;
        int lines = 1;
        foreach (char c in text)
        {
            if (c == '\n') { lines++; line = 0f; continue; }
            line += CharWidth(c);
            if (line > width) width = line;
        }
        return new Vector2(width, lines);
    }

    /// <summary>Breaks the text into lines no wider than maxWidth (0: no limit), at most maxLineCount lines (0: no limit).</summary>
    public string WrapText(string text, float maxWidth, int maxLineCount, bool encoding, SymbolStyle symbolStyle)
    {
        if (string.IsNullOrEmpty(text)) return "";
        StringBuilder sb = new StringBuilder(text.Length + 8);
        float line = 0f;
        int lines = 1;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            int code = encoding ? CodeLength(text, i) : 0;
            if (code > 0)
            {
                sb.Append(text, i, code);
                i += code - 1;
                continue;
            }
            if (c == '\n')
            {
                if (maxLineCount > 0 && lines >= maxLineCount) break;
                lines++;
                line = 0f;
                sb.Append(c);
                continue;
            }
            float w = CharWidth(c);
            // Breaks before whichever character would overflow, even in the middle of a word,
            // where NGUI breaks at the last space when there is one. symbolStyle is ignored here
            // as well.
            if (maxWidth > 0f && line > 0f && line + w > maxWidth)
            {
                if (maxLineCount > 0 && lines >= maxLineCount) break;
                sb.Append('\n');
                lines++;
                line = 0f;
            }
            sb.Append(c);
            line += w;
        }
        return sb.ToString();
    }
}

/// <summary>
/// No keystrokes are read here, so the text changes only through the text property. NGUI's UIInput
/// adds typed characters while it is selected.
/// </summary>
public class UIInput : MonoBehaviour
{
    [SerializeField] string mText = "";
    [SerializeField, HideInInspector] UILabel mLabel;
    bool mSelected;

    public int maxChars;
    public string caratChar = "|";

    /// <summary>The label that shows the text: the one set, or a label below the input if it has one.</summary>
    public UILabel label
    {
        get
        {
            if (mLabel == null)
            {
                UILabel[] labels = GetComponentsInChildren<UILabel>(true);
                if (labels.Length > 0) mLabel = labels[0];
            }
            return mLabel;
        }
        set { mLabel = value; }
    }

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            if (maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);
            UpdateLabel();
        }
    }

    /// <summary>While selected, the label shows the caret after the text.</summary>
    public bool selected
    {
        get { return mSelected; }
        set { mSelected = value; UpdateLabel(); }
    }

    void UpdateLabel()
    {
        UILabel l = label;
        if (l != null) l.text = mSelected ? mText + caratChar : mText;
    }
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}

public class UIPanel : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;

    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector4 clipRange;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}

public class UIGrid : MonoBehaviour
{
    public int maxPerLine;
    public float cellWidth;
    public float cellHeight;
    public bool hideInactive = true;
    public bool repositionNow;

    void Start() { Reposition(); }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>Lays the children out in rows of maxPerLine (0: one row), cellWidth apart, rows cellHeight down.</summary>
    public void Reposition()
    {
        if (cellWidth == 0f && cellHeight == 0f) return;
        int x = 0, y = 0;
        foreach (Transform t in transform)
        {
            if (hideInactive && !t.gameObject.activeSelf) continue;
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; y++; }
        }
    }
}

public class UIDraggablePanel : IgnoreTimeScale
{
    public delegate void OnDragFinished();

    [NonSerialized] public OnDragFinished onDragFinished;
    /// <summary>Called on every drag of the panel's contents.</summary>
    [NonSerialized] public Action onDragHandler;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    /// <summary>
    /// Moves nothing in this stub: NGUI sets the contents to the given relative scroll position.
    /// Only the call to UpdateScrollbars, which is itself empty, is kept.
    /// </summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (updateScrollbars) UpdateScrollbars(false);
    }

    /// <summary>
    /// Empty here, while NGUI sets any attached scrollbars from the bounds of the contents.
    /// </summary>
    public void UpdateScrollbars(bool recalculateBounds) { }

    /// <summary>Forwarded by UIDragPanelContents.</summary>
    public void Press(bool pressed)
    {
        if (!pressed && onDragFinished != null) onDragFinished();
    }

    /// <summary>
    /// Only notifies here, and the delta is ignored. NGUI's panel also moves its contents by the
    /// drag.
    /// </summary>
    public void Drag(Vector2 delta)
    {
        if (onDragHandler != null) onDragHandler();
    }
}

public class UIDragPanelContents : MonoBehaviour
{
    [SerializeField, HideInInspector] UIDraggablePanel mPanel;

    public UIDraggablePanel draggablePanel { get { return mPanel; } set { mPanel = value; } }

    /// <summary>
    /// With no panel set, presses and drags go nowhere. NGUI's component looks up a draggable panel
    /// among its parents when it starts.
    /// </summary>
    void OnPress(bool pressed) { if (mPanel != null) mPanel.Press(pressed); }
    void OnDrag(Vector2 delta) { if (mPanel != null) mPanel.Drag(delta); }
}

public class UIScrollBar : MonoBehaviour
{
    public delegate void OnScrollBarChange(UIScrollBar sb);

    [SerializeField] float mScroll;

    [NonSerialized] public OnScrollBarChange onChange;

    public float scrollValue
    {
        get { return mScroll; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mScroll == v) return;
            mScroll = v;
            if (onChange != null) onChange(this);
        }
    }
}

public class UISlider : IgnoreTimeScale
{
    [SerializeField] float mValue = 1f;

    /// <summary>
    /// Only stores the clamped value. NGUI's slider also resizes its foreground and tells its
    /// listeners of the change.
    /// </summary>
    public float sliderValue
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

public abstract class UITweener : IgnoreTimeScale
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

    public delegate void OnFinished(UITweener tween);

    public Method method = Method.Linear;
    public float duration = 1f;
    [NonSerialized] public OnFinished onFinished;

    float mFactor;

    protected abstract void OnUpdate(float factor);

    /// <summary>Restarts the tween on obj's tweener of type T (added if missing) over duration seconds.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.enabled = true;
        return comp;
    }

    /// <summary>Called after the target is set: a tween of no duration ends at once.</summary>
    protected void Started()
    {
        if (duration <= 0f)
        {
            mFactor = 1f;
            OnUpdate(1f);
            enabled = false;
        }
    }

    void Update()
    {
        mFactor = duration > 0f ? Mathf.Clamp01(mFactor + frameDelta / duration) : 1f;
        OnUpdate(Ease(mFactor));
        if (mFactor >= 1f)
        {
            enabled = false;
            if (onFinished != null) onFinished(this);
        }
    }

    float Ease(float f)
    {
        switch (method)
        {
            case Method.EaseIn: return 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
            case Method.EaseOut: return Mathf.Sin(0.5f * Mathf.PI * f);
            case Method.EaseInOut: return f - Mathf.Sin(f * 2f * Mathf.PI) / (2f * Mathf.PI);
            default: return f;
        }
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float f) { transform.localPosition = f >= 1f ? to : from + (to - from) * f; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        comp.Started();
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void OnUpdate(float f) { transform.localScale = f >= 1f ? to : from + (to - from) * f; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        comp.Started();
        return comp;
    }
}

public class TweenRotation : UITweener
{
    public Quaternion from = Quaternion.identity, to = Quaternion.identity;

    protected override void OnUpdate(float f) { transform.localRotation = f >= 1f ? to : Blend(from, to, f); }

    /// <summary>Normalised blend along the shorter way round.</summary>
    static Quaternion Blend(Quaternion a, Quaternion b, float f)
    {
        if (a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
        // A straight blend of the components, normalised below, so the turn does not run at an
        // even speed. NGUI's TweenRotation uses Quaternion.Slerp instead.
        Quaternion q = new Quaternion(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f, a.w + (b.w - a.w) * f);
        float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
        return m > 0f ? new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m) : b;
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = go.transform.localRotation;
        comp.to = rot;
        comp.Started();
        return comp;
    }
}

/// <summary>Fades the object's widget, or else its panel.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    float value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) return w.alpha;
            UIPanel p = GetComponent<UIPanel>();
            return p != null ? p.alpha : 1f;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) { w.alpha = value; return; }
            UIPanel p = GetComponent<UIPanel>();
            if (p != null) p.alpha = value;
        }
    }

    protected override void OnUpdate(float f) { value = f >= 1f ? to : Mathf.Lerp(from, to, f); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.Started();
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    protected override void OnUpdate(float f)
    {
        // Only widgets take the colour here. NGUI's TweenColor also colours a Light or a
        // renderer's material.
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = f >= 1f ? to : Color.Lerp(from, to, f);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        UIWidget w = go.GetComponent<UIWidget>();
        comp.from = w != null ? w.color : Color.white;
        comp.to = color;
        comp.Started();
        return comp;
    }
}

/// <summary>Moves a panel's object to a target position, fast at first and slowing down (strength: how fast).</summary>
public class SpringPanel : IgnoreTimeScale
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    void Update()
    {
        Vector3 before = transform.localPosition;
        float t = 1f - Mathf.Pow(2.718282f, -strength * frameDelta);
        Vector3 after = Vector3.Lerp(before, target, t);
        if ((target - after).magnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
        // A clipped panel keeps its clip area where it was, so its contents scroll through it.
        UIPanel p = GetComponent<UIPanel>();
        if (p != null && p.clipping != UIDrawCall.Clipping.None)
        {
            Vector3 d = after - before;
            p.clipRange = new Vector4(p.clipRange.x - d.x, p.clipRange.y - d.y, p.clipRange.z, p.clipRange.w);
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}

/// <summary>Shows a label's text one character after another.</summary>
[RequireComponent(typeof(UILabel))]
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 40;

    protected UILabel mLabel;
    protected string mText;
    protected int mOffset;
    protected float mNextChar;

    void Update()
    {
        if (mLabel == null)
        {
            mLabel = GetComponent<UILabel>();
            if (mLabel == null) mLabel = gameObject.AddComponent<UILabel>();
            mOffset = 0;
            mNextChar = Time.time;
            mText = mLabel.font.WrapText(mLabel.text, mLabel.lineWidth / mLabel.cachedTransform.localScale.x, mLabel.maxLineCount, false, UIFont.SymbolStyle.None);
        }
        // Once all the text is shown, the component stays and does nothing more, whereas NGUI's
        // TypewriterEffect destroys itself at that point.
        if (mText == null || mOffset >= mText.Length) return;
        // Every character takes the same time here. NGUI's waits four times as long after '.',
        // '!', '?' and a line break.
        float step = 1f / Mathf.Max(1, charsPerSecond);
        // Several characters can appear in one frame to catch up with Time.time, while NGUI's
        // shows at most one character per frame.
        while (mOffset < mText.Length && mNextChar <= Time.time)
        {
            mOffset++;
            mNextChar += step;
        }
        mLabel.text = mText.Substring(0, Mathf.Min(mOffset, mText.Length));
    }
}

/// <summary>Reads "key = value" text lines, skipping blank lines and lines starting with //.</summary>
public class ByteReader
{
    readonly string[] mLines;

    public ByteReader(byte[] bytes)
    {
        string text = bytes == null ? "" : Encoding.UTF8.GetString(bytes);
        if (text.Length > 0 && text[0] == '\uFEFF') text = text.Substring(1);
        mLines = text.Split('\n');
    }

    IEnumerable<KeyValuePair<string, string>> Pairs()
    {
        foreach (string raw in mLines)
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("//")) continue;
            int eq = line.IndexOf('=');
            if (eq < 0) continue;
            yield return new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
        }
    }

    public Dictionary<string, string> ReadDictionary()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        foreach (KeyValuePair<string, string> kv in Pairs()) dict[kv.Key] = kv.Value;
        return dict;
    }

    /// <summary>As ReadDictionary, for integer keys; lines whose key is not an integer are skipped.</summary>
    public Dictionary<int, string> ReadIntDictionary()
    {
        Dictionary<int, string> dict = new Dictionary<int, string>();
        int key;
        foreach (KeyValuePair<string, string> kv in Pairs())
            if (int.TryParse(kv.Key, out key)) dict[key] = kv.Value;
        return dict;
    }
}
