/*
 * Plays five lightning effects at fixed screen spots and damages every listed soldier at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class TianDiSkill
{
    /// <summary>
    /// Built lazily on first use; its five entries match the loop in ShowTianDi, which reads
    /// indexes 0 to 4.
    /// </summary>
    public static List<Vector3> Positions
    {
        get
        {
            if (m_positions == null)
            {
                m_positions = new List<Vector3>();

                m_positions.Add(new Vector3(0, 140, -100));
                m_positions.Add(new Vector3(-300, 223, -100));
                m_positions.Add(new Vector3(300, 223, -100));
               
              
                m_positions.Add(new Vector3(200, -20, -100));
                m_positions.Add(new Vector3(-200, -20, -100));
            }
            return m_positions;
        }
    }
    private static List<Vector3> m_positions;

    public static void ShowTianDi(List<SoliderHarm> harms, Transform parentTransform)
    {
        for (int index = 0; index < 5; index++)
        {
            // Each strike is a pooled level-0 ShandianSkill in decorative mode, scaled to 1.5; a
            // failed spawn is logged and the loop moves on.
            ShandianSkill skill = (ShandianSkill)BattleGameObjectManager.GetSkillByType(SkillType.ShanDianType,0, parentTransform);
            if (skill != null)
            {
                NGUITools.SetActive(skill.gameObject,true);
                InitPosition(skill.gameObject, Positions[index]);
                skill.ShownBySkill();
            }
            else
            {
                Debug.LogError("ShowTianDi  == NULL");
            }
        }
        // The harms are applied right away, not timed to the strikes, and null soldiers are
        // skipped.
        foreach (SoliderHarm tmpharm in harms)
        {
            if (tmpharm.harmedSoldier != null)
            {
                tmpharm.harmedSoldier.AddHarm(tmpharm);
                tmpharm.harmedSoldier.BeFiredWithNormalTime(0.5f);
            }
        }
    }

    public static void InitPosition(GameObject go, Vector3 position)
    {
        go.transform.localPosition = position;
        go.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
    }
}
