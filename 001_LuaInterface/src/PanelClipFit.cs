/*
 * On Awake scales a soft-clipped UIPanel's clip width by screen aspect divided by 1.5, e.g.
 * 1920×1080 gives 1.185; the object needs a UIPanel.
 */
using UnityEngine;

internal class PanelClipFit : LGClass {
    private float fitePare;
    private void Awake()
    {
        float win_w = Screen.width;
        float win_h = Screen.height;
        fitePare = win_w / (win_h * 1.5f);
        UIPanel panel = gameObject.GetComponent<UIPanel>();
        if (panel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            Vector4 cliprange = panel.clipRange;
            cliprange.z *= fitePare;
            panel.clipRange = cliprange;
        }
    }
}
