/*
 * Holds one Transform for the main UI in a static field, shared by all callers, whose setter
 * assigns only when the new value differs.
 */
using UnityEngine;

/// <summary>
/// common unityui
/// </summary>
public class CommonUIUnity
{
    #region

    //主界面transform
    private static Transform m_mainUITransform;
    #endregion

    #region

    public static Transform MainUITransform
    {
        get { return CommonUIUnity.m_mainUITransform; }
        set
        {
            if (m_mainUITransform != value)
            {
                m_mainUITransform = value;
            }
        }
    }

    #endregion
}
