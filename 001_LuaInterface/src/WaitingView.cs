/*
 * Singleton busy indicator that spins while waiting. Show fetches the window object on first use,
 * parents it under the current main panel at z -180, and Play reactivates it with its sprite
 * hidden and records the start time. Update spins it each frame, reveals the sprite after 0.5
 * seconds and closes it after 10 seconds. Close only hides it; Destroy clears the instance so the
 * next Show fetches it again.
 */
using UnityEngine;

internal class WaitingView : LGClass {
    public GameObject sprite;
    static WaitingView instance;
    static GameObject m_mainPanel;
    Quaternion rotation = new Quaternion(0f, 0f, 0f, 0f);
    public float m_angle = 0;
    public bool m_start = false;
    float m_LashtShowTime = 0;
    float m_ShowFengTime = 0.5f;
    float m_maxShowTime = 10;
    public static GameObject MainPanel
    {
        get
        {
            return WaitingView.m_mainPanel;
        }
        set
        {
            WaitingView.m_mainPanel = value;
        }
    }

    public static void Show()
    {
        if (instance == null)
        {
            GameObject o = ResourcesManager.GetWindowObject(WindowType.WindowType_WaitingView);
            if (o == null)
            {
                // Logs an error and leaves instance null, so a later Show tries again.
                Debug.LogError("ConfigWindow could not found");
                return;
            }

            instance = o.GetComponent<WaitingView>();
            if (instance == null)
            {
                Debug.LogError("no instance");
                return;
            }
            
            
        }
        instance.transform.parent = ResourcesManager.currentMainPanelTransform;
        instance.transform.localScale = new Vector3(1, 1, 1);
        instance.transform.localPosition = new Vector3(0, 0, -180);
        // Deactivated here and reactivated by Play, so each Show goes through one disable and
        // enable of the object.
        NGUITools.SetActive(instance.gameObject, false);
        instance.Play();
    }
    void Update()
    {
        // Adds m_angle degrees per frame rather than per second, so spin speed follows frame rate;
        // with m_angle 5, z wraps back to 0 after 72 frames.
        Vector3 euler = new Vector3(sprite.transform.localRotation.x, sprite.transform.localRotation.y, (rotation.eulerAngles.z + m_angle) % 360);
        rotation.eulerAngles = euler;
        gameObject.transform.localRotation = rotation;

        // Hides the view 10 seconds after Play even when no caller closes it.
        if (Time.time > m_LashtShowTime + m_maxShowTime)
        {
            Close();
        }
        // The sprite stays hidden for the first 0.5 seconds, so waits shorter than that show
        // nothing.
        if (Time.time > m_ShowFengTime + m_LashtShowTime)
        {
            if (instance.sprite.activeSelf == false)
            {
                NGUITools.SetActive(instance.sprite, true);
            }
        }
    }

    public void StartShow()
    {
        Debug.LogError("*******************");
        NGUITools.SetActive(instance.sprite, true);
    }
    public void Play()
    {
        NGUITools.SetActive(instance.gameObject, true);
        NGUITools.SetActive(instance.sprite,false);
        m_LashtShowTime = Time.time;

    }

    public static void Close()
    {
        if (instance)
        {
            NGUITools.SetActive(instance.gameObject, false);
        }
    }

    public void Destroy()
    {
        instance = null;
    }

}
