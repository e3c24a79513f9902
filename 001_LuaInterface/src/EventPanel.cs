/*
 * Gives subclasses a helper that replaces a GameObject's click delegate and ignores null
 * delegates.
 */
using UnityEngine;

public class EventPanel : LGClass {

    protected void BingClick(GameObject go, UIEventListener.VoidDelegate onClick)
    {

        if (onClick == null) return;
        UIEventListener.Get(go).onClick = onClick;
    }
}
