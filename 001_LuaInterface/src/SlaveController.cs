using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prisoner actions from the prison's option box: release (414), levy (415), ransom (416, price
/// first, then confirmed), and rescue/revolt battles (601 type WATTYPE_SLAVE through MainControll).
/// </summary>
public class SlaveController : DNMonoBehaviour
{
    private int m_releaseId;
    private int m_collectId;
    private int m_ransomId;
    private int m_ransomSlaveId;
    private bool m_isRansomConfirm;

    static SlaveController instance;

    public static SlaveController GetInstance()
    {
        if (instance == null)
        {
            instance = (SlaveController)FindObjectOfType(typeof(SlaveController));
        }
        return instance;
    }

    public override void LGAwake()
    {
        instance = this;
        Bind(OpManager.OP_MANORS_SLAVE_FREE, DealReleaseSlavePackage);
        Bind(OpManager.OP_MANORS_SLAVE_COLLECT, DealCollectionPackage);
        Bind(OpManager.OP_MANORS_SLAVE_RANSOM, DealRansomPackage);
    }

    /// <summary>
    /// Frees the prisoner held in the building.
    /// </summary>
    public void SendReleaseSlaveMessage(int id)
    {
        m_releaseId = id;
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["id"] = id;
        SendOP(OpManager.OP_MANORS_SLAVE_FREE, msg, true);
    }

    /// <summary>
    /// Levies money from the prisoner held in the building.
    /// </summary>
    public void SendCollectionMessage(int id)
    {
        m_collectId = id;
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["id"] = id;
        SendOP(OpManager.OP_MANORS_SLAVE_COLLECT, msg, true);
    }

    /// <summary>
    /// Asks the ransom for the prisoner (player slaveId) held in the building; the price is shown
    /// for confirmation.
    /// </summary>
    public void GetRansomPrice(int slaveId, int id)
    {
        m_ransomSlaveId = slaveId;
        m_ransomId = id;
        m_isRansomConfirm = false;
        SendRansomMessage(0);
    }

    /// <summary>
    /// Rescue or revolt: a battle against the prison's owner.
    /// </summary>
    public void SendBattleMessage(Prison prison, int id)
    {
        CommonData.slaveInfo.slaveId = prison.conqueredid;
        CommonData.slaveInfo.oppmanorId = prison.masterfarmid;
        CommonData.slaveInfo.slaveOwerId = prison.masterid;
        MainControll.GetInstance().SendBattleInfo(WarType.WATTYPE_SLAVE, id);
    }

    private void SendRansomMessage(int confirm)
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["id"] = m_ransomId;
        msg["slaveid"] = m_ransomSlaveId;
        msg["confirm"] = confirm;
        SendOP(OpManager.OP_MANORS_SLAVE_RANSOM, msg, true);
    }

    /// <summary>
    /// Type 1 answers this player's release (type 0 comes to a freed player; SceneGameController
    /// handles that).
    /// </summary>
    private void DealReleaseSlavePackage(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if (GetSafeIntValue(msg, "ret") == 0 && GetSafeIntValue(msg, "type") == 1)
        {
            SceneGameController.GetInstance().GetBaseManiorInfo();
            SceneGameController.GetInstance().UpdateBuildingInfo(m_releaseId);
        }
    }

    private void DealCollectionPackage(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if (GetSafeIntValue(msg, "ret") == 0)
        {
            SceneGameController.GetInstance().GetBaseManiorInfo();
            SceneGameController.GetInstance().UpdateBuildingInfo(m_collectId);
        }
    }

    private void DealRansomPackage(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if (GetSafeIntValue(msg, "ret") != 0)
        {
            return;
        }
        if (m_isRansomConfirm)
        {
            SceneGameController.GetInstance().GetBaseManiorInfo();
            SceneGameController.GetInstance().GetManorsMessage(CommonData.CurrentVisibleManorId);
        }
        else
        {
            ConfigWindow.Show(string.Empty, GetSafeIntValue(msg, "price"), RansomSelectHandler);
            TouchControler.isTouchAble = false;
        }
    }

    private void RansomSelectHandler(bool select)
    {
        TouchControler.isTouchAble = true;
        if (select)
        {
            m_isRansomConfirm = true;
            SendRansomMessage(1);
        }
    }
}
