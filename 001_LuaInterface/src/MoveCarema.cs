using UnityEngine;

/// <summary>
/// Moves the main camera through scripted motions: smooth orbits about a point, timed moves between
/// the normal and maximum heights, and a guided zoom-in followed by a full orbit. Update applies
/// whichever motion is active and ends each frame by aiming the camera at
/// CameraManager.LookAtPosition. isRotation, isMove and isZoomIn are separate flags. Rotation
/// requests are ignored while a move is running. TouchControler.isTouchAble is turned off for the
/// length of a move.
/// </summary>
public class MoveCarema : LGClass 
{
	private Vector3 curScreenPoint;
	
	public delegate void MoveEnd();
	
	public RaycastHit[] hits;
	
	/// <summary>
	/// Invoked when a downward move finishes while the beginners' guide is active.
	/// </summary>
	public MoveEnd moveEnd;
	//绕点旋转角度
	private float angle;
	
	private float targetAngle;
	
	private float currentVelocity;
	
	/// <summary>
	/// Degrees turned so far in the current orbit.
	/// </summary>
	private float angleCount;
	//是否正在旋转  在旋转时将不响应任何用户输入
	private bool isRotation = false;
	//是否正在移动
	private bool isMove = false;
	//移动目标点
	private Vector3 targetPos;
	//世界开始点
	private Vector3 oldPos;
	
	private float startTime; 
	
	/// <summary>
	/// Orbit pivot, taken from the look-at point or the selected building.
	/// </summary>
	private Vector3 aroundCenter;
	//判断是否是移动高度至最大值 还是移动高度至常规值
	private bool isMoveUp;
	
	/// <summary>
	/// Duration in seconds, shared by the orbit damping and the zoom-in lerp.
	/// </summary>
	private float smoothTime;
	
	private bool isZoomIn = false;
	
	private static MoveCarema instance;
	
	/// <summary>
	/// Lazily finds the scene instance. It logs an error and returns null when none exists.
	/// </summary>
	public static MoveCarema GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(MoveCarema)) as MoveCarema;
            if (instance == null)
            {
                Debug.LogError("can not find MoveCarema");
            }
        }
        return instance;
    }
		
	// Use this for initialization
	void Start () 
	{
		angle = 0;
		targetAngle = 0;
		currentVelocity = 0;
		angleCount = 0;
		isMove = false;
		isRotation = false;
	}
	 
	// Update is called once per frame
	void Update () 
	{
		//更新摄像机位置
		CameraManager.GetInstance().CameraPosition = transform.position;
		ClickControler.UpdataCameraPosition();
		if(isRotation)
		{
			// Each frame's step is damped from 0 toward the full target while the velocity carries
			// over. The step is then added to angleCount.
			angle = Mathf.SmoothDamp(0, targetAngle, ref currentVelocity, smoothTime);
			if(angle != 0)
			{
				angleCount += angle;
				
				//角度最大值
				if(angleCount >= targetAngle)
				{
					// Clips the last step so the total turn is exactly targetAngle. For a target
					// of 60 with 55 already turned, a step of 7 becomes 5.
					angle = targetAngle - (angleCount - angle);
					angleCount = 0;
					isRotation = false;
					if(BeginnersGuideController.GetInstance() != null && BeginnersGuideController.GetInstance().b_isGuide)
					{
						BeginnersGuideController.GetInstance().HideMarsk(false);
					}
				}
				transform.RotateAround(aroundCenter, Vector3.up,angle);
				CameraManager.UpdateLookAtPos();
			}
		}
		//放大
		if(isZoomIn)
		{
			// Pulls Distance from MaxDistance to NormalDistance over smoothTime seconds, then
			// starts an 8-second full orbit and shows the guide's second text.
			CameraManager.GetInstance().Distance = Mathf.Lerp(CameraManager.GetInstance().MaxDistance, CameraManager.GetInstance().NormalDistance, (Time.time - startTime) / smoothTime);
		   	
			if(Time.time - startTime >= smoothTime)
		   {
		   		//摄像机拉近最大值之后旋转360度
		   		targetAngle = 360;
		   		isRotation = true;
		   		smoothTime = 8;
		   		
		   		aroundCenter = CameraManager.GetInstance().LookAtPosition;
		   		BeginnersGuideController.GetInstance().ShowWordTwo();
		   		
		   		isZoomIn = false;
		   }
		   
		}
		
		if(isMove)
		{ 
			// A factor of 2 makes the move finish in 0.5 seconds, and the 0.5 check below ends it.
			transform.position = Vector3.Lerp(oldPos,targetPos, (Time.time - startTime) * 2);
			
			if(Time.time - startTime >= 0.5f)
			{
				isMove = false;
				// Touch stays off after a move during the guide. moveEnd fires only after
				// cameraDown, not cameraUp.
				if(BeginnersGuideController.GetInstance() != null && BeginnersGuideController.GetInstance().b_isGuide)
				{
					TouchControler.isTouchAble = false;
					
				   	if(moveEnd != null && isMoveUp == false)
				   	{
				   		moveEnd();
				   	}
				}else
				{
					TouchControler.isTouchAble = true;
				}
				
			}
		}
		transform.LookAt(CameraManager.GetInstance().LookAtPosition);
		
		if(Input.GetKeyDown(KeyCode.Space))
		{
			rotationCamera();
		}
	}
	
	//设置摄像机位置
	public void cameraDown()
	{
		CameraManager.GetInstance().Distance = CameraManager.GetInstance().NormalDistance;
		
		// The move target comes from CameraManager for the normal height and is lerped to by
		// Update.
		Vector3 posnew = CameraManager.ChangeCameraPositionByHeight(CameraManager.GetInstance().NormalHeight);
		
		oldPos = transform.position;
		targetPos = posnew;
		startTime = Time.time;
		
		TouchControler.isTouchAble = false;
		isMove = true;
		isMoveUp = false;
	}
	
	public void cameraUp()
	{
		CameraManager.GetInstance().Distance = CameraManager.GetInstance().MaxDistance;
		
		Vector3 posnew = CameraManager.ChangeCameraPositionByHeight(CameraManager.GetInstance().MaxHeight);
		
		oldPos = transform.position;
		targetPos = posnew;
		startTime = Time.time;
		
		TouchControler.isTouchAble = false;
		isMove = true;
		isMoveUp = true;
	}
	
	
	
	//设置摄像机绕点旋转
	public void rotationCamera()
	{
		// Starts a 60-degree orbit over 0.5 seconds. With the building option box open, the pivot
		// is the selected DragObject's x/z at the look-at height.
		if(!isMove)
		{ 
			targetAngle = 60;
			isRotation = true;
			smoothTime = 0.5f;
			
			if(StateManager.GetInstance().getState(StateType.BuildOptionBox))
			{
				Vector3 pos = CameraManager.GetInstance().LookAtGameObject.GetComponent<DragObject>().transform.position;
				aroundCenter = new Vector3(pos.x,CameraManager.GetInstance().LookAtPosition.y,pos.z);
				
			}else
			{
				aroundCenter = CameraManager.GetInstance().LookAtPosition;
			}
		}
	}
	
	/// <summary>
	/// Same as rotationCamera, but a full 360-degree orbit over 6 seconds at maximum distance.
	/// </summary>
	public void RotationCameraAllAngle()
	{
		if(!isMove)
		{ 
			targetAngle = 360;
			isRotation = true;
			smoothTime = 6;
			
			CameraManager.GetInstance().Distance = CameraManager.GetInstance().MaxDistance;
			
			if(StateManager.GetInstance().getState(StateType.BuildOptionBox))
			{
				Vector3 pos = CameraManager.GetInstance().LookAtGameObject.GetComponent<DragObject>().transform.position;
				aroundCenter = new Vector3(pos.x,CameraManager.GetInstance().LookAtPosition.y,pos.z);
				
			}else
			{
				aroundCenter = CameraManager.GetInstance().LookAtPosition;
			}
		}
	}
	
	/// <summary>
	/// 返回摄像机旋转状态
	/// </summary>
	/// <returns>
	/// true:正在旋转.fasle：不用旋转
	/// </returns>
	public bool IsRotation()
	{
		return isRotation;
	}
	/// <summary>
	/// 设置摄像机旋转状态
	/// </summary>
	/// <param name='rotation'>
	///恢复原来angle的角度
	/// </param>
	public void SetIsRotation(bool rotation)
	{
		// Also undoes the part of the orbit already turned and clears the counter, so the camera
		// returns to where the orbit began.
		isRotation = rotation;
		transform.RotateAround(aroundCenter, Vector3.up,-angleCount);
		angleCount = 0;
	}
	
	public bool IsZoomIn()
	{
		return isZoomIn;
	}
	
	//开始拉近摄像机
	public void ZoomInAndRotation()
	{
		smoothTime = 4;
		isZoomIn = true;
		startTime = Time.time;
		BeginnersGuideController.GetInstance().ShowWordOne();
	}
}
