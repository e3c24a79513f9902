/*
 * Pools BattleTalkLabel components for speech text and supplies random localized lines to show in
 * them. AddTalkLabel reuses a label whose bFree is true, or clones the first pooled label when
 * none is free, then reparents, positions, mirrors and fills it; GetFreeLabel does the lookup. The
 * static index and msgList are shared by every caller, so the depth stagger and the pool persist
 * until ClearAll.
 */
using UnityEngine;

#region BattleTalkLabel

internal class TalkLabelManager : LGClass
{
    public TalkLabelManager()
    {
    }

    private static int index = 0;
    private static System.Collections.Generic.List<BattleTalkLabel> msgList = new System.Collections.Generic.List<BattleTalkLabel>();

    public static BattleTalkLabel AddTalkLabel(string msg, Transform parent)
    {
        // Each call steps the depth by 2, so consecutive labels get z of -2, -4, ... up to -22,
        // after which index resets to 0 and overlapping labels stay at distinct depths.
        index = index + 2;
        BattleTalkLabel label = null;
        if (msgList.Count == 0)
        {
            GameObject labelPrefab = ResourcesManager.GetWindowObject(WindowType.WindowType_BattleTalkLabel);
            label = labelPrefab.GetComponent<BattleTalkLabel>();
            msgList.Add(label);
        }
        else
        {
            label = GetFreeLabel();
            if (label == null)
            {
                // New labels are copies of msgList[0], so the pool's first entry serves as the
                // template for every later one.
                GameObject newPrefab = MonoBehaviour.Instantiate((Object)((Component)msgList[0]).gameObject) as GameObject;
                label = newPrefab.GetComponent<BattleTalkLabel>();
                msgList.Add(label);
            }
        }
        ((Component)label).gameObject.transform.parent = parent;
        Vector3 tempPos = Vector3.zero;
        tempPos.z = 0 - index;
        ((Component)label).gameObject.transform.localPosition = tempPos;
        Vector3 tempSca = Vector3.one;
        // An x scale of -1 mirrors the label horizontally relative to its new parent.
        tempSca.x = -1;
        ((Component)label).gameObject.transform.localScale = tempSca;
        label.InitWithWord(msg);

        if (index > 20)
        {
            index = 0;
        }
        return label;
    }

    public static BattleTalkLabel GetFreeLabel()
    {
        foreach (BattleTalkLabel label in msgList)
        {
            if (label.bFree == true)
            {
                return label;
            }
        }
        return null;
    }

    private static int GetNotFreeNum()
    {
        int i = 0;
        foreach (BattleTalkLabel label in msgList)
        {
            if (label.bFree == false)
            {
                i++;
            }
        }
        return i;
    }

    public static void ClearAll()
    {
        // Only the references are dropped; the label objects are not destroyed here, and the next
        // AddTalkLabel starts again from GetWindowObject.
        msgList.Clear();
    }

    public static string GetHeroLanguage()
    {
        // Random.Range with int bounds excludes the upper bound, so id is 1 to 5 and languageId is
        // 3201001 to 3201005; the other getters follow the same pattern with their own base and
        // range.
        int id = Random.Range(1, 6);
        int languageId = 3201000 + id;
        return LanguageManager.GetInstance().Get(languageId);
    }

    public static string GetSoldierDemageLanguage()
    {
        int id = Random.Range(1, 5);
        int languageId = 3202000 + id;
        return LanguageManager.GetInstance().Get(languageId);
    }

    public static string GetSoldierWinLanguage()
    {
        int id = Random.Range(1, 5);
        int languageId = 3203000 + id;
        return LanguageManager.GetInstance().Get(languageId);
    }

    public static string GetSoldierDealLanguage()
    {
        int id = Random.Range(1, 5);
        int languageId = 3204000 + id;
        return LanguageManager.GetInstance().Get(languageId);
    }

    public static string GetWalkLanguage()
    {
        int id = Random.Range(1, 8);
        int languageId = 3205000 + id;
        return LanguageManager.GetInstance().Get(languageId);
    }
}

#endregion
