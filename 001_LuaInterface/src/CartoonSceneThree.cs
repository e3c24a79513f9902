/*
 * Final cartoon scene: it shows the shared description panel with its text placed at a fixed spot,
 * then after one second asks the parent CartoonController to load the main scene.
 */
using UnityEngine;

public class CartoonSceneThree : MonoBehaviour 
	{
	public UILabel lab_description;

	private CartoonController m_cartoonController;


	// Use this for initialization
	void Start ()
		{
		m_cartoonController = transform.parent.GetComponent<CartoonController>();
		}
	
	public void Play()
		{
		// The controller is fetched again here because Play runs right after the object is first
		// activated, before this object's Start has run.
		m_cartoonController = transform.parent.GetComponent<CartoonController>();
		m_cartoonController.ShowDescription();
		lab_description.text = LanguageManager.GetInstance ().Get (2000535);
		lab_description.gameObject.transform.localPosition = new Vector3(-400.0f,250.0f,-2.0f);
		Invoke("PlayMain",1.0f);
		}

	void PlayMain ()
		{
		m_cartoonController.PlayMain();
		}

	void OnDestroy ()
		{
		m_cartoonController = null;
		}
	}
