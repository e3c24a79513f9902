/*
 * Plays a collect animation. An icon clone flies along vec_path from a given start and is replaced
 * by a "+num" label, which grows, drifts to the last point and is destroyed. The steps chain
 * through iTween completion callbacks sent by method name to this object, carrying a Data struct
 * and then the label.
 */
using UnityEngine;

public class HarvestPathEffect : MonoBehaviour {

	public UISprite spr_Icon;

	// MoveTo位置
	public Vector3[] vec_path;

	public UILabel lab_Num;

	void Start () {
	
	}

	public void ShowEffect(Vector3 startPos,int num){
		GameObject go = NGUITools.AddChild(gameObject, spr_Icon.gameObject);

		go.transform.localScale = spr_Icon.transform.localScale;

		NGUITools.SetActive (go, true);

		// The shared array is changed in place, with z zeroed, and the clone is placed on that
		// point before the tween starts.
		vec_path [0] = startPos;
		vec_path [0].z = 0f;
		go.transform.position = vec_path [0];

		Data data;
		data.go = go;
		data.num = num;

		iTween.MoveTo (go, iTween.Hash ("path",vec_path,
		                                           "movetopath", true,
		                                           "easetype", iTween.EaseType.easeInCubic,
		                                           "islocal", true,
		                                           "oncompletetarget",gameObject,
		                                           "oncomplete", "ShowAddNum",
		                                           "oncompleteparams",data));
	}

	void ShowAddNum(Data data){
		GameObject.Destroy (data.go);
		
		GameObject go = NGUITools.AddChild(gameObject, lab_Num.gameObject);
		
		go.GetComponent<UILabel> ().text = "+" + data.num;
		
		// Subtracting (0, -50, 100) puts the label 50 units above vec_path[1] and 100 lower in z.
		// It then scales from 25 to 50 while it moves.
		go.transform.localPosition = vec_path [1] - new Vector3 (0f, -50f, 100f);
		go.transform.localScale = new Vector3 (25f, 25f, 1f);
		iTween.ScaleTo (go, iTween.Hash ("scale", new Vector3 (50f, 50f, 1f), "easetype", iTween.EaseType.linear));
		iTween.MoveTo (go, iTween.Hash ("position", (vec_path [2] - new Vector3 (0f, 0f, 100f)),
		                                "islocal", true,
		                                "easetype", iTween.EaseType.linear, 
		                                "oncompletetarget", gameObject,
		                                "oncomplete", "DestroyLabel", 
		                                "oncompleteparams", go));
	}

	void DestroyLabel(object obj){
		GameObject go = obj as GameObject;
		Destroy (go);
	}

	struct Data{
		public GameObject go;
		public int num;
	}
}
