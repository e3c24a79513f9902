/*
 * Switches the beginner's-guide mask between two states. In the shown state the background and
 * mark are active and the transparent mask is off; the hidden state is the reverse. Start applies
 * the shown state.
 */
using UnityEngine;

public class GuideMaskScript : MonoBehaviour {
	public UISprite spr_BG;
	public GameObject go_Mark;
	public GameObject go_TransparentMarsk;

	// Use this for initialization
	void Start () 
		{
		NGUITools.SetActive(spr_BG.gameObject,true);
		NGUITools.SetActive(go_Mark,true);
		NGUITools.SetActive(go_TransparentMarsk,false);
		}

	public void Show ()
		{
		NGUITools.SetActive(spr_BG.gameObject,true);
		NGUITools.SetActive(go_Mark,true);
		NGUITools.SetActive(go_TransparentMarsk,false);
		}

	public void Hide ()
		{
		NGUITools.SetActive(spr_BG.gameObject,false);
		NGUITools.SetActive(go_Mark,false);
		NGUITools.SetActive(go_TransparentMarsk,true);
		}
}
