using UnityEngine;

/// <summary>
/// Wires FingerGestures input to the camera. Pinch and rotation exclude each other through their
/// CanBegin delegates. A pinch scales the camera through TouchControler. A rotation orbits the
/// camera about the look-at point, or about the selected building when the option box is open. A
/// one-finger drag pans the camera unless an object is being dragged.
/// </summary>
public class RotationAndScale : SampleBase {
	
	public PinchGestureRecognizer pinchGesture;
	public RotationGestureRecognizer rotationGesture;

	public float pinchScaleFactor = 0.02f;
	
	protected override void Start()
	{
		
		// The base start runs before the recognizers are hooked.
		base.Start();
		
        pinchGesture.OnStateChanged += Gesture_OnStateChanged;
        pinchGesture.OnPinchMove += OnPinchMove;
        pinchGesture.SetCanBeginDelegate(CanBeginPinch);
        
        rotationGesture.OnStateChanged += Gesture_OnStateChanged;
        rotationGesture.OnRotationMove += OnRotationMove;
        rotationGesture.SetCanBeginDelegate(CanBeginRotation);
        
        FingerGestures.OnDragMove += OnFingerMove;
        
	}
	
	 
	
	//Can begin a rotation only if there is no active pinch
    private bool CanBeginRotation(GestureRecognizer gr, FingerGestures.IFingerList touches)
    {
        // Neither gesture can begin while the other is active, so a two-finger move is never read
        // as both at once.
        return !pinchGesture.IsActive;
    }

    //Can begin a pinch only if there is no active rotation
    private bool CanBeginPinch(GestureRecognizer gr, FingerGestures.IFingerList touches)
    {
        return !rotationGesture.IsActive;
    }
	
	void Gesture_OnStateChanged(GestureRecognizer source)
	{
		
	}
	
	void OnPinchMove(PinchGestureRecognizer source)
	{
		TouchControler.ScaleCamera();
		
	}
	
	void OnRotationMove(RotationGestureRecognizer source)
	{
		if(TouchControler.isTouchAble)
		{
			if(StateManager.GetInstance().getState(StateType.BuildOptionBox))
			{
				Vector3 pos = CameraManager.GetInstance().LookAtGameObject.GetComponent<DragObject>().transform.position;
				Vector3 aroundCenter = new Vector3(pos.x,CameraManager.GetInstance().LookAtPosition.y,pos.z);
				// The rotation delta is doubled, so the camera turns twice as far as the fingers
				// do. Input is ignored while TouchControler.isTouchAble is off.
				CameraManager.GetInstance().camera.transform.RotateAround(aroundCenter, Vector3.up, source.RotationDelta*2);
			}else
			{
				CameraManager.GetInstance().camera.transform.RotateAround(CameraManager.GetInstance().LookAtPosition, Vector3.up, source.RotationDelta*2);
			}
		}
	}
	
	void OnFingerMove( Vector2 fingerPos, Vector2 delta )
	{
		// Only a single touch pans, which leaves two-finger input to pinch and rotation.
		if (FingerGestures.Touches.Count == 1 && !CameraManager.GetInstance().IsDragObject)
		{
			TouchControler.DropCarema();
				
		}
		
		
	}
	
}
