/*
 * Handles a three-slot troop save dialog: each slot button calls
 * BattleGameController.SaveBattleArray with its slot index and then hides the dialog, while the
 * cancel button only hides it. Handlers are attached in LGAwake, so the four GameObject fields
 * must be assigned before it runs.
 */
using UnityEngine;

internal class TroopSave : LGClass
{
    public delegate void OnSave(int index);

    public OnSave SaveTroop;

    /// <summary>
    /// Unity调用
    /// </summary>
    public GameObject go_troop1;

    /// <summary>
    /// Unity调用
    /// </summary>
    public GameObject go_troop2;

    /// <summary>
    /// Unity调用
    /// </summary>
    public GameObject go_troop3;

    /// <summary>
    /// Unity调用
    /// </summary>
    public GameObject go_Cancel;

    public override void LGAwake()
    {
        UIEventListener.Get(go_troop1).onClick = OnSaveTroop;
        UIEventListener.Get(go_troop2).onClick = OnSaveTroop;
        UIEventListener.Get(go_troop3).onClick = OnSaveTroop;
        UIEventListener.Get(go_Cancel).onClick = OnCancel;
    }

    void OnSaveTroop(GameObject go)
    {
        // A clicked object that matches no slot falls through with index 0.
        int index = 0;
        if (go == go_troop1)
        {
            index = 0;
        }
        else if (go == go_troop2)
        {
            index = 1;
        }
        else if (go == go_troop3)
        {
            index = 2;
        }

        BattleGameController.GetInstance().SaveBattleArray(index);
        NGUITools.SetActive(this.gameObject, false);
    }

    void OnCancel(GameObject go)
    {
        NGUITools.SetActive(this.gameObject, false);
    }
}
