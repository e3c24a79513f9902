/*
 * Runs camera input each frame. A fresh press (a single touch beginning on Android or iPhone, or a
 * left click elsewhere) stamps the time and calls TouchControler.Init. On desktop, camera scaling
 * then runs once that press is over 0.1 seconds old, and CameraManager.UpdataCamera applies the
 * result. The whole frame is skipped while an object is being dragged.
 */
using UnityEngine;


public class DropCarema : LGClass 
{
	private float startTime = 0;
	// Use this for initialization
	void Start () 
	{
		CameraManager.UpdateLookAtPos();
		// Seeds the zoom distance from the camera's current offset to the freshly updated look-at
		// point, so Distance matches where the camera already stands.
		CameraManager.GetInstance().Distance = (transform.position-CameraManager.GetInstance().LookAtPosition).magnitude;
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (CameraManager.GetInstance().IsDragObject)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    startTime = Time.time;

                    TouchControler.Init();
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                startTime = Time.time;

                TouchControler.Init();
            }
        }
        // startTime starts at 0, so on desktop scaling is already active before the first click.
        if (Time.time - startTime > 0.1f)
        {
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
            {
                TouchControler.ScaleCamera();
            }
        }
        CameraManager.UpdataCamera();
	}
}
