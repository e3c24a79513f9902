/*
 * Keeps the attached camera's viewport equal to MyCamera.cameraRect, reapplying it on enable and
 * before every render, and sets orthographic transparency sorting when it wakes.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class MyThreeDCamera : MonoBehaviour {
	private bool  isOpenGL;           //设备标识
	private bool  needClear ;				//是否需要强制刷新
    private bool isClearNow;
	
	void Reset()
	{
	}
	
	void OnDestroy()
	{
	}

    void Awake()
    {
        camera.transparencySortMode = TransparencySortMode.Orthographic;
    }
    void resetCamera()
    {
        camera.pixelRect = MyCamera.cameraRect;
    }
    void OnPreRender()
    {
        resetCamera();
    }
	void OnEnable()
	{
		isOpenGL = SystemInfo.graphicsDeviceName.ToUpper().IndexOf("OPENGL") >=0; 
        resetCamera();
	}


}
