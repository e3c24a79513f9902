using UnityEngine;

/// <summary>
/// Rotation object.
/// </summary>
public class RotationObject : LGClass 
{
	//原来的Rotation
	private Quaternion m_OrigRotation;
	
	//是否开始旋转
	private bool m_IsRotation;

	/// <summary>
	/// Captures the starting rotation so the building can return to it on landing.
	/// </summary>
	public override void LGAwake(){
		m_IsRotation = true;
		m_OrigRotation = gameObject.transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		if(m_IsRotation)
		{
			//转动时高度大于3则旋转
			if(gameObject.transform.position.y > 3f)
			{
				// Lifted buildings above height 3 spin 20 degrees per second about world up; below
				// it they snap back.
				gameObject.transform.Rotate(Vector3.up * Time.deltaTime * 20, Space.World);
			}else
			{
				gameObject.transform.rotation = m_OrigRotation;
			}
		}
	}
	
	/// <summary>
	/// Reset the rotation
	/// </summary>
	public void ResetRotation()
	{
		// Stops spinning for good; later lifts no longer rotate.
		m_IsRotation = false;
		gameObject.transform.rotation = m_OrigRotation;
	}
}
