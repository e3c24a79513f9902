using UnityEngine;

/// <summary>
/// City camera: the camera looks at LookAtPosition from Distance away. The normal view uses
/// NormalDistance and NormalHeight, build mode MaxDistance and MaxHeight (see MoveCarema).
/// </summary>
public class CameraManager : LGClass
{
    // Set at run time by SceneGameController and ClickControler.
    [HideInInspector]
    public Camera camera;
    [HideInInspector]
    public Camera MyUICamera;
    [HideInInspector]
    public GridStorage Storage;
    [HideInInspector]
    public GameObject LookAtGameObject;

    public Vector3 LookAtPosition;
    /// <summary>
    /// Camera position, refreshed every frame by MoveCarema before ClickControler moves it.
    /// </summary>
    public Vector3 CameraPosition;
    public float Distance;
    public float NormalDistance = 60f;
    public float MaxDistance = 90f;
    public float NormalHeight = 40f;
    public float MaxHeight = 70f;
    /// <summary>
    /// True while a building is dragged, so touches do not move the camera.
    /// </summary>
    public bool IsDragObject;

    static CameraManager instance;

    public static CameraManager GetInstance()
    {
        if (instance == null)
        {
            instance = (CameraManager)FindObjectOfType(typeof(CameraManager));
        }
        return instance;
    }

    public override void LGAwake()
    {
        instance = this;
        Distance = NormalDistance;
    }

    /// <summary>
    /// The camera position at the given height that keeps the look-at point, the horizontal
    /// direction and Distance.
    /// </summary>
    public static Vector3 ChangeCameraPositionByHeight(float height)
    {
        CameraManager cm = GetInstance();
        Vector3 flat = cm.camera.transform.position - cm.LookAtPosition;
        flat.y = 0;
        float rise = height - cm.LookAtPosition.y;
        float across = Mathf.Sqrt(Mathf.Max(cm.Distance * cm.Distance - rise * rise, 0));
        return cm.LookAtPosition + flat.normalized * across + Vector3.up * rise;
    }

    /// <summary>
    /// Looks at the given point from the current direction and Distance.
    /// </summary>
    public static void ChangeCameraPositionByLookAtPos(Vector3 lookAtPos)
    {
        GetInstance().LookAtPosition = lookAtPos;
        UpdataCamera();
    }

    /// <summary>
    /// Puts the camera Distance back from LookAtPosition along its view direction.
    /// </summary>
    public static void UpdataCamera()
    {
        CameraManager cm = GetInstance();
        Transform t = cm.camera.transform;
        t.position = cm.LookAtPosition - t.forward * cm.Distance;
    }

    /// <summary>
    /// Takes the look-at point from where the camera's view meets the ground (the look-at height).
    /// </summary>
    public static void UpdateLookAtPos()
    {
        CameraManager cm = GetInstance();
        Transform t = cm.camera.transform;
        Vector3 forward = t.forward;
        if (forward.y < -0.001f)
        {
            cm.LookAtPosition = t.position + forward * ((cm.LookAtPosition.y - t.position.y) / forward.y);
        }
        else
        {
            cm.LookAtPosition = t.position + forward * cm.Distance;
        }
    }
}
