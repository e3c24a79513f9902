/// <summary>
/// Plays a looping sprite flipbook that starts hidden, is shown on demand and hides itself after a
/// fixed number of frame steps. Show resets the counters and schedules Change through Unity's
/// Invoke; each Change reschedules itself until the step limit passes, and Hide cancels any pending
/// call.
/// </summary>
class BattleBeforeAnimation : LGClass
{
    public UISprite m_sprite;
    public float m_changeTime = 0.1f;
    private int m_maxSetp = 50;
    private bool m_beShow = false;
    private int m_currentIndex = 0;

    public UIPanel panel;
    private int m_Setp = 0;

    public override void LGAwake()
    {
        NGUITools.SetActive(gameObject, false);
        m_beShow = false;
    }

    public void Show()
    {
        panel.enabled = true;
        // Drops any pending Change so a repeated Show doesn't run two chains at once.
        CancelInvoke();
        NGUITools.SetActive(gameObject, true);
        m_currentIndex = 0;
        ChangePicToIndex(m_currentIndex);
        Invoke("Change", m_changeTime);
        m_Setp = 0;

    }
    public void Hide()
    {
        CancelInvoke();
        NGUITools.SetActive(gameObject, false);
    }

    public void Change()
    {
        // With m_maxSetp at 50, steps 0 to 50 each advance a frame, so the 52nd call hides the
        // panel.
        if (m_Setp > m_maxSetp)
        {
            Hide();
            return;
        }

        m_Setp++;
        m_currentIndex++;
        // Frames cycle 0, 1, 2, 1, so the picture swings back and forth; for example, index 3
        // shows picture 1 again.
        m_currentIndex = m_currentIndex % 4;
        switch (m_currentIndex)
        {
            case 0:
                ChangePicToIndex(0);
                break;
            case 1:
            case 3:
                ChangePicToIndex(1);
                break;
            case 2:
                ChangePicToIndex(2);
                break;

        }
        Invoke("Change", m_changeTime);
    }

    void ChangePicToIndex(int index)
    {
        // Sprite names are numbered from 1, so index 0 selects zhandoudonghua1.
        m_sprite.spriteName = "zhandoudonghua"+(index+1); 
        m_sprite.MakePixelPerfect();
    }
}
