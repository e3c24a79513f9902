/*
 * Bobbing guide arrow driven by a looping ping-pong tween between m_MinPos and m_MaxPos, which are
 * f_Offset apart. Start runs the tween only while the beginner's guide is active, moving this
 * object upward from its own position. SetGuide instead moves the spr_mark child from its local
 * origin and turns it to match the given direction. Start always records the current position and
 * start time, even when no tween runs.
 */
using UnityEngine;

public class FloatingArrow : MonoBehaviour {
	public float f_Offset;
	public UILabel lab_description;
	public UISprite spr_mark;

	private bool m_isStart = false;

	private Vector3 m_MinPos;
	private Vector3 m_MaxPos;

	private float m_StartTime = 0;
	private bool  m_IsUp = false;

	void Start () 
		{
		m_MinPos = this.transform.localPosition;
		m_MaxPos = this.transform.localPosition;
		m_isStart = true;
		m_StartTime = Time.time;
		m_IsUp = true;
		if (BeginnersGuideController.GetInstance() != null && BeginnersGuideController.GetInstance().b_isGuide)
			{
			// The arrow bobs f_Offset up along y; for example, an offset of 20 moves it between y
			// and y+20.
			m_MaxPos = m_MinPos+new Vector3(0,1.0f,0.0f)*f_Offset;
			this.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
			Vector3[] path = new Vector3[2]{m_MinPos,m_MaxPos};
			iTween.MoveTo(this.gameObject,iTween.Hash("movetopath",false,"path",path,"islocal",true,"looptype",iTween.LoopType.pingPong,"easetype",iTween.EaseType.easeInOutSine));
			}
		}

	public void SetGuide (GuideDirection direction,bool needLabel)
		{
		NGUITools.SetActive(lab_description.gameObject,needLabel);
		// The mark bobs from its parent's origin, whatever its position was before.
		m_MinPos = Vector3.zero;
		switch (direction)
			{
			// Each case pairs a rotation with a bob direction: Down moves toward +y at 0 degrees,
			// Up toward -y at 180, Left toward +x at 270, and Right toward -x at 90.
			case GuideDirection.Down:
				m_MaxPos=m_MinPos+new Vector3(0.0f,1.0f,0.0f)*f_Offset;
				spr_mark.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
				break;
			case GuideDirection.Up:
				m_MaxPos=m_MinPos+new Vector3(0.0f,-1.0f,0.0f)*f_Offset;
				spr_mark.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
				break;
			case GuideDirection.Left:
				m_MaxPos=m_MinPos+new Vector3(1.0f,0.0f,0.0f)*f_Offset;
				spr_mark.transform.localRotation = Quaternion.Euler(new Vector3(0,0,270));
				break;
			case GuideDirection.Right:
				m_MaxPos=m_MinPos+new Vector3(-1.0f,0.0f,0.0f)*f_Offset;
				spr_mark.transform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
				break;
			}
		Vector3[] path = new Vector3[2]{m_MinPos,m_MaxPos};
		// With pingPong looping, the tween keeps running until it is stopped or the object is
		// destroyed.
		iTween.MoveTo(spr_mark.gameObject,iTween.Hash("movetopath",false,"path",path,"islocal",true,"looptype",iTween.LoopType.pingPong,"easetype",iTween.EaseType.easeInOutSine));
		}
}
