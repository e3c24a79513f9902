/*
 * On start, moves this object in local space to vec_EndPos at a linear pace over f_time seconds
 * using iTween.
 */
using UnityEngine;

public class FlutterClund : MonoBehaviour {

    public Vector3 vec_EndPos;
    public float f_time;

	// Use this for initialization
	void Start () {
        iTween.MoveTo(this.gameObject,iTween.Hash("position",vec_EndPos,
            "islocal",true,
            "time",f_time,"easetype",iTween.EaseType.linear));
	}
}
