/*
 * Swings go_Target around z: Start sets its rotation to vec_Offset, then iTween rotates it to the
 * mirrored angle -vec_Offset.z and back in an endless ping-pong with sine easing.
 */
using UnityEngine;

public class SwingObject : MonoBehaviour
{

    public GameObject go_Target;
    //偏移量，欧拉角形式
    public Vector3 vec_Offset;
    //运动到最大值点时需要的时间
    public float f_SmoothTime;
    private bool m_isTurnRight = false;

    private Vector3 m_currentVelocity;
    //起始时间
    private float m_StartTime = 0;
    void Start()
    {
        m_StartTime = Time.time;
        go_Target.transform.rotation = Quaternion.Euler(vec_Offset);




        iTween.RotateTo(go_Target, iTween.Hash("z", -vec_Offset.z, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutSine));
    }

}
