/*
 * Drifts a cloud with the shared wind while building mode is off, and turns the wind when the
 * cloud strays past the map. In building mode it parks the cloud at its saved house position and
 * enables its collider.
 */
using UnityEngine;


public class FlutteringCloud : MonoBehaviour
{
    bool b_IsStartPos = false;

    public float f_MovingSpeed = 0.1f;

    Vector3 m_LastPos = Vector3.zero;

    void Start()
    {
	
    }

    void Update()
    {
        if (SceneGameController.isBuilding)
        {
            // Runs once per entry into building mode; the drift branch clears the flag so the next
            // entry snaps the cloud again.
            if (!b_IsStartPos)
            {
                DragObject dragObject = gameObject.GetComponent<DragObject>();
                if (dragObject != null && dragObject.houseInfo.pos != Vector3.zero)
                {
                    transform.position = dragObject.houseInfo.pos;
                    b_IsStartPos = true;
                }

                gameObject.collider.enabled = true;
            }
        }
        else
        {
            CalculatePos();
            m_LastPos = transform.position;
            transform.rotation = SceneGameController.WindDirection;                         //采用当前风向
            transform.Translate(-transform.right * f_MovingSpeed * Time.deltaTime, Space.World);   //移动速度乘以delta time

            b_IsStartPos = false;
            gameObject.collider.enabled = false;
        }
    }

    void RandomWindDirection()
    {
        SceneGameController.WindDirection =
            Quaternion.Euler(new Vector3(0, Random.Range(-180, 180), 0));
    }

    void CalculatePos()
    {
        // The margin is half the map width on every side: with MinBorder.x 0 and MaxBorder.x 100,
        // x must stay within -50 to 150, and z uses the same margin.
        float f_Dis = DataManager.MaxBorder.x - DataManager.MinBorder.x;

        if (transform.position.x < DataManager.MinBorder.x - f_Dis / 2 ||
            transform.position.x > DataManager.MaxBorder.x + f_Dis / 2 ||
            transform.position.z < DataManager.MinBorder.y - f_Dis / 2 ||
            transform.position.z > DataManager.MaxBorder.y + f_Dis / 2)
        {
            transform.position = m_LastPos;
            RandomWindDirection();
        }
    }

}
