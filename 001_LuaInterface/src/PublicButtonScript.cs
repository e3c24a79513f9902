/*
 * Holds a type index and a background sprite; UpdateData sets both and resizes the sprite to its
 * image with MakePixelPerfect.
 */
using UnityEngine;

public class PublicButtonScript : LGClass
{
    public UISprite m_bg;

    public int index;

    private void Awake()
    {
    }

    public void UpdateData(string name, int type)
    {
        index = type;
        m_bg.spriteName = name;
        m_bg.MakePixelPerfect();
    }
}
