/*
 * Focuses the camera on a tapped building by sliding the look-at point. FocusAtBuilding saves the
 * start and target look-at points and the start time, then raises IsMoving. After that, each call
 * to UpdataCameraPosition moves the look-at point toward the target. The camera is shifted by the
 * same amount. When the time is up, the building's option box opens.
 */
using UnityEngine;

/// <summary>
/// Focus on a tapped building: the camera slides to it in MoveTime seconds, then the building's
/// option box opens. MoveCarema drives the slide every frame through UpdataCameraPosition.
/// </summary>
public class ClickControler
{
    public static bool IsMoving;

    private const float MoveTime = 0.5f;
    private static int m_houseId;
    private static int m_id;
    private static Vector3 m_startLookAt;
    private static Vector3 m_targetLookAt;
    private static float m_startTime;

    public static void FocusAtBuilding(int houseId, int id)
    {
        DragObject db = DataManager.GetBuildingByID(id);
        if (db == null)
        {
            return;
        }
        CameraManager cm = CameraManager.GetInstance();
        cm.LookAtGameObject = db.gameObject;
        m_houseId = houseId;
        m_id = id;
        m_startLookAt = cm.LookAtPosition;
        // Only x and z come from the building; the look-at height stays the same, so the slide is
        // flat.
        m_targetLookAt = new Vector3(db.transform.position.x, cm.LookAtPosition.y, db.transform.position.z);
        m_startTime = Time.time;
        IsMoving = true;
    }

    public static void UpdataCameraPosition()
    {
        if (!IsMoving)
        {
            return;
        }
        CameraManager cm = CameraManager.GetInstance();
        // Lerp clamps t to 0..1. For example, 0.25 s after the start t is 0.5 and the look-at
        // point is halfway.
        float t = (Time.time - m_startTime) / MoveTime;
        Vector3 offset = Vector3.Lerp(m_startLookAt, m_targetLookAt, t) - cm.LookAtPosition;
        cm.LookAtPosition += offset;
        // The shift is added to CameraPosition, not to the camera's current position.
        cm.camera.transform.position = cm.CameraPosition + offset;
        if (t >= 1f)
        {
            IsMoving = false;
            MainControll.GetInstance().showBuildOptionBox(m_id, m_houseId);
        }
    }
}
