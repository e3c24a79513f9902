/*
 * Applies each harm to its soldier, skipping null soldiers, and shows the hit with
 * BeFiredWithNormalTime(0.5f); no effect object is created.
 */
using System.Collections.Generic;

public class NoEffectSkill
{

    public static void ShowTianDi(List<SoliderHarm> harms, UnityEngine.Transform parentTransform)
    {
        foreach (SoliderHarm tmpharm in harms)
        {
            if (tmpharm.harmedSoldier != null)
            {
                tmpharm.harmedSoldier.AddHarm(tmpharm);
                tmpharm.harmedSoldier.BeFiredWithNormalTime(0.5f);
            }
        }
    }
}
