/*
 * Animated guide hand. It repeatedly slides from vec_StartPos to vec_EndPos until
 * BeginnersGuideController calls the registered hasHero callback during key step 1. From then on
 * it bobs 50 units sideways at vec_ButtonPos. Update animates only while the guide's key step is 1
 * or 2, and m_StartTime is the clock shared by both motions.
 */
using UnityEngine;

public class HandGuideController : MonoBehaviour {
	public Vector3 vec_StartPos;
	public Vector3 vec_EndPos;
	public Vector3 vec_EndPos2;
	public Vector3 vec_ButtonPos;

	public GameObject go_Target;
	public UILabel lab_Des;

	public bool m_IsBattleGuide;

	private float m_StartTime = 0;
	private bool m_IsMoveHand;
	private bool m_IsFloating;
	private bool m_IsLeft;

	private Vector3 m_MinPos;
	private Vector3 m_MaxPos;

	void Start () 
		{
		m_StartTime = Time.time;
		m_IsMoveHand = true;
		m_IsFloating = false;
		m_MinPos = vec_ButtonPos;
		m_MaxPos = vec_ButtonPos + new Vector3(50.0f,0,0);
		if (BeginnersGuideController.GetInstance() != null)
			{
			// Registering HeroInBattleField here is what later switches the hand from sliding to
			// floating.
			BeginnersGuideController.GetInstance().hasHero=HeroInBattleField;
			}
		if (m_IsBattleGuide)
			{
			lab_Des.text = LanguageManager.GetInstance().Get(2000486);
			}
		}

	void Update()
		{
		// Update calls GetInstance directly, so a BeginnersGuideController instance must exist
		// while this component updates.
		if (((BeginnersGuideController.GetInstance().CurrentKeyGuideStep==1||BeginnersGuideController.GetInstance().CurrentKeyGuideStep==2)))
			{
			if (m_IsMoveHand)
				{
				// The slide takes 2 seconds. Lerp's clamping then holds the hand at vec_EndPos
				// until 2.5 seconds, when the clock resets and the slide restarts.
				go_Target.transform.localPosition = Vector3.Lerp(vec_StartPos,vec_EndPos,(Time.time-m_StartTime)/2.0f);
				if (Time.time-m_StartTime>=2.5f)
					{
					m_StartTime = Time.time;
					}
				}
			if (m_IsFloating)
				{
				if (m_IsLeft)
					{
					// Each half of the float lasts 0.5 seconds: the factor of 2 takes t from 0 to
					// 1 over that time, then the direction flips and the clock resets.
					go_Target.transform.localPosition = Vector3.Lerp(m_MinPos,m_MaxPos,(Time.time-m_StartTime)*2.0f);
					if ((Time.time-m_StartTime)>0.5f)
						{
						m_IsLeft=false;
						m_StartTime = Time.time;
						}
					}
				else
					{
					go_Target.transform.localPosition = Vector3.Lerp(m_MaxPos,m_MinPos,(Time.time-m_StartTime)*2.0f);
					if ((Time.time-m_StartTime)>0.5f)
						{
						m_IsLeft=true;
						m_StartTime = Time.time;
						}
					}
				}
			}
		}

	void HeroInBattleField ()
		{
		if (BeginnersGuideController.GetInstance().CurrentKeyGuideStep==1)
			{
			NGUITools.SetActive(go_Target,true);
			m_IsMoveHand = false;
			m_IsFloating = true;
			m_StartTime = Time.time;
			go_Target.transform.localPosition = vec_ButtonPos;
			go_Target.transform.localRotation = Quaternion.Euler(new Vector3(180.0f,0,-90));
			if (m_IsBattleGuide)
				{
				lab_Des.text = LanguageManager.GetInstance().Get(2000487);
				}
			}
		else
			{
			// At any step other than 1, the hand is hidden and only the description text changes.
			NGUITools.SetActive(go_Target,false);
			lab_Des.text=LanguageManager.GetInstance().Get(2000522);
			}
		}

	public void ChangeEndPos ()
		{
		// Update reads vec_EndPos every frame, so the second end point takes effect on the next
		// slide frame.
		vec_EndPos = vec_EndPos2;
		}
	}
