using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The city's ground and what lies on it: land expansion (303), and the treasure box (313 asks
/// whether there is one, 314 picks it up).
/// </summary>
public class TerrainController : DNMonoBehaviour
{
    /// <summary>
    /// Treasure box prefab.
    /// </summary>
    public GameObject go_Box;

    private GameObject m_box;

    static TerrainController instance;

    public static TerrainController GetInstance()
    {
        if (instance == null)
        {
            instance = (TerrainController)FindObjectOfType(typeof(TerrainController));
        }
        return instance;
    }

    public override void LGAwake()
    {
        instance = this;
        Bind(OpManager.OP_MANORS_EXPAND, DealExpandPackage);
        Bind(OpManager.OP_MANOR_TREASURE, DealTreasurePackage);
        Bind(OpManager.OP_MANOR_PICKUPTREASURE, DealPickUpTreasurePackage);
    }

    /// <summary>
    /// The ground's pieces for the manor's size are art, and none ships; the treasure box shows in
    /// the own city only.
    /// </summary>
    public void ChangeTerrainByManors(Manors manors)
    {
        // the own city's treasure box does not show in another lord's city
        NGUITools.SetActive(m_box, manors.id == CommonData.CurrentManorId);
    }

    /// <summary>
    /// Asks whether the manor has a treasure box; the box appears with the reply.
    /// </summary>
    public void CreateBox()
    {
        SendOP(OpManager.OP_MANOR_TREASURE, ManorMessage());
    }

    public bool IsBox(GameObject go)
    {
        return m_box != null && go.transform.IsChildOf(m_box.transform);
    }

    public void OpenBox()
    {
        if (BReceivedOP(OpManager.OP_MANOR_PICKUPTREASURE))
        {
            SendOP(OpManager.OP_MANOR_PICKUPTREASURE, ManorMessage(), true);
        }
    }

    public void DestroyBox()
    {
        if (m_box != null)
        {
            Destroy(m_box);
            m_box = null;
        }
    }

    public void SendExpandMessage()
    {
        SendOP(OpManager.OP_MANORS_EXPAND, ManorMessage(), true);
    }

    private Dictionary<string, object> ManorMessage()
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["manorid"] = CommonData.CurrentManorId;
        return msg;
    }

    /// <summary>
    /// The manor grows to "currentcross" cells a side: grid, ground and camera follow, and the
    /// expansion list is stale.
    /// </summary>
    private void DealExpandPackage(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if (GetSafeIntValue(msg, "ret") == 0)
        {
            CommonData.CacheData.bNeedKuoDiUpdate = true;
            Manors manors = CommonData.GetCurrentManor();
            if (msg.ContainsKey("currentcross"))
            {
                manors.size = GetSafeIntValue(msg, "currentcross");
            }
            GridStorage.GetInstance().UpdateSize();
            CameraManager.ChangeCameraPositionByLookAtPos(new Vector3((DataManager.MaxBorder.x + DataManager.MinBorder.x) / 2, 0, (DataManager.MaxBorder.y + DataManager.MinBorder.y) / 2));
            SceneGameController.GetInstance().GetBaseManiorInfo();
            if (BeginnersGuideController.GetInstance() != null && BeginnersGuideController.GetInstance().b_isGuide)
            {
                BeginnersGuideController.GetInstance().HideMarsk(false);
            }
        }
    }

    /// <summary>
    /// ret 0: there is a box, at "pos" (tenths of a cell, as house positions) or else in the
    /// middle. Any other ret means none; its error is not shown (AddBeDealErrorMsgOp).
    /// </summary>
    private void DealTreasurePackage(int receiveOP, Dictionary<string, object> msg)
    {
        if (GetSafeIntValue(msg, "ret") != 0)
        {
            return;
        }
        DestroyBox();
        Vector3 pos = new Vector3((DataManager.MaxBorder.x + DataManager.MinBorder.x) / 2, 0, (DataManager.MaxBorder.y + DataManager.MinBorder.y) / 2);
        List<object> lisPos = GetSafeListValue(msg, "pos");
        if (lisPos != null && lisPos.Count > 1)
        {
            pos = new Vector3((int)lisPos[0] / 10f * DragObjectParameter.Width + DataManager.MinBorder.x,
                0, (int)lisPos[1] / 10f * DragObjectParameter.Width + DataManager.MinBorder.y);
        }
        m_box = NGUITools.AddChild(gameObject, go_Box);
        m_box.transform.position = pos;
    }

    private void DealPickUpTreasurePackage(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if (GetSafeIntValue(msg, "ret") == 0)
        {
            MainControll.GetInstance().ShowTreasureView(GetSafeIntValue(msg, "emoney"), GetSafeIntValue(msg, "food"),
                GetSafeIntValue(msg, "gold"), GetSafeIntValue(msg, "itemid"), GetSafeIntValue(msg, "itemnum"));
        }
    }
}
