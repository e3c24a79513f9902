using UnityEngine;

/// <summary>
/// Touch and mouse input on the city. isTouchAble is off while windows, the guide or camera moves
/// hold the screen. Init marks a press, DropCarema pans the look-at point, ScaleCamera zooms.
/// </summary>
public class TouchControler
{
    public static bool isTouchAble = true;

    private static Vector2 m_lastPosition;

    public static void Init()
    {
        m_lastPosition = GetPointerPosition();
    }

    /// <summary>
    /// Moves the look-at point with the finger, inside the manor's borders.
    /// </summary>
    public static void DropCarema()
    {
        Vector2 position = GetPointerPosition();
        Vector2 delta = position - m_lastPosition;
        m_lastPosition = position;
        if (!isTouchAble)
        {
            return;
        }
        CameraManager cm = CameraManager.GetInstance();
        Transform t = cm.camera.transform;
        // World units per screen pixel at the look-at distance.
        float unit = 2f * cm.Distance * Mathf.Tan(cm.camera.fieldOfView * 0.5f * Mathf.Deg2Rad) / Screen.height;
        Vector3 right = t.right;
        right.y = 0;
        Vector3 forward = t.forward;
        forward.y = 0;
        Vector3 look = cm.LookAtPosition - (right.normalized * delta.x + forward.normalized * delta.y) * unit;
        look.x = Mathf.Clamp(look.x, DataManager.MinBorder.x, DataManager.MaxBorder.x);
        look.z = Mathf.Clamp(look.z, DataManager.MinBorder.y, DataManager.MaxBorder.y);
        cm.LookAtPosition = look;
    }

    /// <summary>
    /// Pinch (two touches) or mouse wheel changes Distance between NormalDistance and MaxDistance.
    /// </summary>
    public static void ScaleCamera()
    {
        if (!isTouchAble)
        {
            return;
        }
        CameraManager cm = CameraManager.GetInstance();
        float scale = 1f;
        if (Input.touchCount == 2)
        {
            Touch a = Input.GetTouch(0);
            Touch b = Input.GetTouch(1);
            float now = (a.position - b.position).magnitude;
            float before = ((a.position - a.deltaPosition) - (b.position - b.deltaPosition)).magnitude;
            if (now > 0)
            {
                scale = before / now;
            }
        }
        else
        {
            scale = 1f - Input.GetAxis("Mouse ScrollWheel");
        }
        cm.Distance = Mathf.Clamp(cm.Distance * scale, cm.NormalDistance, cm.MaxDistance);
    }

    private static Vector2 GetPointerPosition()
    {
        if (Input.touchCount > 0)
        {
            return Input.GetTouch(0).position;
        }
        return Input.mousePosition;
    }
}
