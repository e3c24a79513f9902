using UnityEngine;

/// <summary>
/// Plain data component holding a time label and six public integer fields, with no logic.
/// </summary>
public class SlaveWorkItemScript : MonoBehaviour
{
    public UILabel lab_WorkTime;

    public int m_id;
    public int m_time;
    public int m_level;
    public int m_money;
    public int m_food;
    public int m_emoney;

}
