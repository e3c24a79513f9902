using UnityEngine;

/// <summary>
/// Screen area that MyThreeDCamera renders into; the whole screen.
/// </summary>
public class MyCamera
{
    public static Rect cameraRect = new Rect(0, 0, Screen.width, Screen.height);
}
