/*
 * Drives a floating scene button. It faces the camera each frame and bobs its background and the
 * visible icon up and down. m_posCount tracks the background's offset and reverses direction at
 * plus or minus m_MaxValue. The background moves 7 units per second and the icon 3, so the icon
 * drifts less. Which icon moves depends on whether buttonIcon is active, which SetSoldierIcon and
 * SetNormalIcon switch.
 */
using UnityEngine;

public class SceneGainButtonScript : LGClass 
{
	public UISprite buttonBG;
	
	public UISprite buttonIcon;
	
	public UISprite soldierIcon;
	
	private float m_posCount;
	
	/// <summary>
	/// Starts false, so the first swing goes down from 0 to -10. Later swings cover the full 20
	/// between the limits.
	/// </summary>
	private bool m_isUp;
	
	private float m_MaxValue = 10;
	
	public int BuildingID;
	
	// Use this for initialization
	void Start () 
	{
		m_posCount = 0;
		// The button starts hidden and must be activated elsewhere.
		NGUITools.SetActive(gameObject,false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.LookAt(CameraManager.GetInstance().camera.transform);
		
		// The branch follows whichever icon the setters left active. Only that icon is moved,
		// together with the background.
		if(buttonIcon.gameObject.activeSelf)
		{
			if(m_isUp)
			{
				Vector3 BGTemp = buttonBG.transform.localPosition;
				
				Vector3 iconTemp = buttonIcon.transform.localPosition;
				
				BGTemp.y += 7 * Time.deltaTime;
				
				iconTemp.y += 3 * Time.deltaTime;
				
				m_posCount += 7 * Time.deltaTime;
				
				buttonBG.transform.localPosition = BGTemp;
				
				buttonIcon.transform.localPosition = iconTemp;
				
				if(m_posCount >= m_MaxValue)
				{
					m_isUp = false;
				}
			}else
			{	
				Vector3 BGTemp = buttonBG.transform.localPosition;
				
				Vector3 iconTemp = buttonIcon.transform.localPosition;
				
				BGTemp.y -= 7 * Time.deltaTime;
				
				iconTemp.y -= 3 * Time.deltaTime;
				
				m_posCount -= 7 * Time.deltaTime;
				
				buttonBG.transform.localPosition = BGTemp;
				
				buttonIcon.transform.localPosition = iconTemp;
				
				// Below -m_MaxValue the direction flips back up. The overshoot from the last
				// frame's step is kept, not clamped.
				if(m_posCount <= -m_MaxValue)
				{
					m_isUp = true;
				}
			}
				
		}else
		{
			if(m_isUp)
			{
					Vector3 BGTemp = buttonBG.transform.localPosition;
					
					Vector3 iconTemp = soldierIcon.transform.localPosition;
					
					BGTemp.y += 7 * Time.deltaTime;
					
					iconTemp.y += 3 * Time.deltaTime;
					
					m_posCount += 7 * Time.deltaTime;
					
					buttonBG.transform.localPosition = BGTemp;
					
					soldierIcon.transform.localPosition = iconTemp;
					
					if(m_posCount >= m_MaxValue)
					{
						m_isUp = false;
					}
			}else
			{
				Vector3 BGTemp = buttonBG.transform.localPosition;
				
				Vector3 iconTemp = soldierIcon.transform.localPosition;
				
				BGTemp.y -= 7 * Time.deltaTime;
				
				iconTemp.y -= 3 * Time.deltaTime;
				
				m_posCount -= 7 * Time.deltaTime;
				
				buttonBG.transform.localPosition = BGTemp;
				
				soldierIcon.transform.localPosition = iconTemp;
				
				if(m_posCount <= -m_MaxValue)
				{
					m_isUp = true;
				}
			}
			  
		}
        
	}
	
	public void SetSoldierIcon(int soldierID)
	{
		NGUITools.SetActive(soldierIcon.gameObject, true);
		NGUITools.SetActive(buttonIcon.gameObject,false);
		// The sprite name comes from IconHelper for the soldier id.
		soldierIcon.spriteName = IconHelper.GetSoldierIconByID(soldierID);
	}
	
	public void SetNormalIcon(GainIconType type)
	{
		NGUITools.SetActive(soldierIcon.gameObject, false);
		NGUITools.SetActive(buttonIcon.gameObject,true);
		// The enum value is used directly as an index into GameBaseConfig.Scene_GainIcon.
		buttonIcon.spriteName = GameBaseConfig.Scene_GainIcon[(int)type];
	}
	
	
}
