/*
 * A button with a normal state and a locked state, shown through its background sprite. Start
 * caches the background UISprite and, unless isUsedSelfClickHandler is set, sends clicks to the
 * OnClickHandler delegate. Lock sets state 1 and shows the locked sprite, and UnLock returns to
 * state 0 with the normal sprite. Because _bg is set in Start, Lock and UnLock need Start to have
 * run.
 */
using UnityEngine;

public class PublicButton1Script : LGClass
{
    private int _nowstate;

    private UISprite _bg;

    public GameObject Bg;

    public int m_index;

    /// <summary>
    /// When set, this script never installs its own click listener, so OnClickHandler is not called
    /// from clicks.
    /// </summary>
    public bool isUsedSelfClickHandler;

    public PublicButton1Script.OnClickDel OnClickHandler;

    public delegate void OnClickDel();

    private void Start()
    {
        _bg = Bg.GetComponent(typeof(UISprite)) as UISprite;
        if (!isUsedSelfClickHandler)
        {
            UIEventListener.Get(base.gameObject).onClick = OnClickBtn;
        }
    }

    private void OnHoverHandler(GameObject target, bool state)
    {
        // Hover swaps the sprite only while unlocked, so the locked sprite stays in place.
        if (_nowstate == 0)
        {
            if (state)
            {
                _bg.spriteName = "anniu dianjihou duan";
            }
            else
            {
                _bg.spriteName = "anniu changtai duan";
            }
        }
    }

    public void Lock()
    {
        _nowstate = 1;
        _bg.spriteName = "anniu bukedianji duan";
        // Lock removes the click listener. UnLock adds it back when this script wires its own
        // click.
        UIEventListener.Get(base.gameObject).onClick = null;
    }

    public void UnLock()
    {
        _nowstate = 0;
        _bg.spriteName = "anniu changtai duan";
        if (!isUsedSelfClickHandler)
        {
            UIEventListener.Get(base.gameObject).onClick = OnClickBtn;
        }
    }

    private void OnClickBtn(GameObject go)
    {
        // With a null handler the click does nothing.
        if (OnClickHandler != null)
        {
            OnClickHandler();
        }
    }
}
