/*
 * Loops the object from its start to its end position and scale, restarting every 1.2 seconds.
 */
using UnityEngine;

public class PaperPlane : MonoBehaviour {
    public Vector3 vec_StartPos;
    public Vector3 vec_EndPos;

    public Vector3 vec_StartScale;
    public Vector3 vec_EndScale;

    private float f_StartTime;

	// Use this for initialization
	void Start () {
        f_StartTime = Time.time;

	}
	
	// Update is called once per frame
	void Update () {
        // Lerp clamps its factor to 0..1, so the motion takes one second, holds at the end values
        // until 1.2 seconds, then restarts from the start values.
        this.gameObject.transform.localPosition = Vector3.Lerp(vec_StartPos, vec_EndPos, Time.time - f_StartTime);
        this.gameObject.transform.localScale = Vector3.Lerp(vec_StartScale, vec_EndScale, Time.time - f_StartTime);
        if (Time.time - f_StartTime > 1.2f)
        {
            f_StartTime = Time.time;
        }
	}
}
