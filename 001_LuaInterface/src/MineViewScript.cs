/*
 * Shows the mines of the current manor and routes an attack on one of them. Show(true) requests
 * OP_MINE_LIST, and the reply rebuilds one prefab per mine under go_MinesParent and places each by
 * type. Clicking a mine stores it in m_currentMineItem and opens mds_MineDetailView. The detail
 * view's occupy callback sends OP_BATTLEFIELD_INFO, and its give-up callback reloads the list and
 * the base resources. The battlefield reply then starts the battle against the stored mine, so a
 * click must set m_currentMineItem before that reply comes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MineViewScript : DNWindow
{
    //铜矿位置种类
    public List<Vector3> vec_CopperMinePos;
    //蓝矿位置种类
    public List<Vector3> vec_BlueMinePos;
    //白银矿位置种类
    public List<Vector3> vec_SilverMinePos;
    //黄金矿位置种类
    public List<Vector3> vec_GoldMinePos;
    //矿的显示位置
    public GameObject go_MinesParent;
    //关闭按钮
    public GameObject go_Close;
    //矿的预制
    public GameObject go_MineItemPrefab;
    //矿详情窗体
    public MineDetailScript mds_MineDetailView;
    //当前矿
    private MineItemScript m_currentMineItem = null;
    public override void LGAwake()
    {

        //绑定获取矿列表包
        Bind(OpManager.OP_MINE_LIST, DealMineListPackager);
        //绑定野外战斗包
        Bind(OpManager.OP_BATTLEFIELD_INFO, DealBattleFiledPackager);
    }
    void Start()
    {
        //绑定关闭按钮事件
        UIEventListener.Get(go_Close).onClick = CloseOnClickHandler;
        // The detail view's occupy and give-up buttons reach this window only through these two
        // assignments.
        mds_MineDetailView.OnOccupyOnClickHandler = OnOccupyOnClick;
        mds_MineDetailView.OnGiveUpOnClickHandler = OnGiveUpOnClick;
    }
    //关闭按钮回调
    private void CloseOnClickHandler(GameObject target)
    {
        Show(false);
    }

    public override void Show(bool bopen)
    {
        if (bopen)
        {
            // The list request goes out before the base class shows the window, and the window is
            // filled when the reply arrives.
            SendGetMineListMessage();
        }

        base.Show(bopen);
    }

    void Update()
    {
    }
    //发送刷新消息方法
    public void SendGetMineListMessage()
    {
        Dictionary<string, object> package = new Dictionary<string, object>();
        package["manorid"] = CommonData.CurrentManorId;
        // The request carries only the current manor id; DealMineListPackager handles the reply.
        SendOP(OpManager.OP_MINE_LIST, package, true);
    }
    //获取矿包的回调
    private void DealMineListPackager(int receiveOP, System.Collections.Generic.Dictionary<string, object> msg)
    {
        //包到第一反应就是删掉等待环
        WaitingView.Close();
        //判断是否成功
        if ((int)msg["ret"] == 0)
        {
            //获取矿列表
            List<object> minelist = GetSafeListValue(msg, "list");
            // When minelist is null, the mines already shown are kept.
            if (minelist != null)
            {
                //删除原有矿信息
                ClearData();
                //铜矿个数
                int copperMineCount = 0;
                //蓝矿个数
                int blueMineCount = 0;
                //白银矿个数
                int silverMineCount = 0;
                //黄金矿个数
                int goldMineCount = 0;
                foreach (Dictionary<string, object> data in minelist)
                {
                    //实例化预制
                    GameObject go = NGUITools.AddChild(go_MinesParent, go_MineItemPrefab);
                    //获取矿脚本
                    MineItemScript mis = go.GetComponent<MineItemScript>();
                    if (mis != null)
                    {
                        //绑定单击事件
                        UIEventListener.Get(go).onClick = MineItemOnClickHandler;
                        //绑定值
                        mis.id = GetSafeIntValue(data, "id");//矿编码

                        mis.playerId = GetSafeIntValue(data, "oppid");//占领人编码

                        mis.framId = GetSafeIntValue(data, "oppfarmid"); //占领人基地编码

                        mis.playerName = GetSafeStringValue(data, "oppname");//占领人姓名

                        mis.type = GetSafeIntValue(data, "type");//矿类型

                        mis.continueTime = GetSafeIntValue(data, "continuetime");//持续时间

                        mis.food = GetSafeIntValue(data, "food");//食物
                        mis.money = GetSafeIntValue(data, "money");//现金

                        //矿创建时间
                        int timestamp = GetSafeIntValue(data, "stime");

                        // A zero timestamp falls back to the current local time instead of being
                        // converted; etime is treated the same way below.
                        if (timestamp != 0)
                        {
                            mis.startTime = MathCal.ConvertTimestampToDateTime<int>(timestamp);
                        }
                        else
                        {
                            mis.startTime = System.DateTime.Now;
                        }
                        //矿结束时间
                        timestamp = GetSafeIntValue(data, "etime");
                        if (timestamp != 0)
                        {
                            mis.endTime = MathCal.ConvertTimestampToDateTime<int>(timestamp);
                        }
                        else
                        {
                            mis.endTime = System.DateTime.Now;
                        }

                        //初始化矿的显示
                        mis.Init();
                        //根据类型确定位置
                        switch (mis.type)
                        {
                            // Each type keeps its own counter into its position list; for example,
                            // the third copper mine (type 1) gets vec_CopperMinePos[2]. Every type
                            // other than 1, 2 and 3 uses the gold positions, and each list needs
                            // at least as many entries as there are mines of that type.
                            case 1:
                                mis.transform.localPosition = vec_CopperMinePos[copperMineCount];
                                copperMineCount++;
                                break;
                            case 2:
                                mis.transform.localPosition = vec_BlueMinePos[blueMineCount];
                                blueMineCount++;
                                break;
                            case 3:
                                mis.transform.localPosition = vec_SilverMinePos[silverMineCount];
                                silverMineCount++;
                                break;
                            default:
                                mis.transform.localPosition = vec_GoldMinePos[goldMineCount];
                                goldMineCount++;
                                break;
                        }
                    }
                }
            }

        }
    }
    //获取野外战斗的回调
    private void DealBattleFiledPackager(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        // A nonzero ret leaves the window and touch input unchanged.
        if ((int)msg["ret"] == 0)
        {
            // The reply is parsed into CommonData.CurrentBattleData before the hero check, so that
            // data is replaced even when the battle cannot start.
            CommonData.CurrentBattleData = BattleData.LoadFromJson(msg);
            //上阵英雄为0
            if (CommonData.CurrentBattleData.HeroStandby.Count <= 0)
            {
                //显示错误信息
                string input = LanguageManager.GetInstance().Get(3000019);
                ErrorMsgManager.AddErrmsg(input);
            }
            else
            {
                // Touch input stays off until BattleCallBack runs at the end of the battle.
                TouchControler.isTouchAble = false;
                // The enemy manor comes from the mine clicked last, which is also the mine the
                // detail view was filled with.
                CommonData.CurrentBattleData.enemyManorId = m_currentMineItem.framId;
                SceneGameController.GetInstance().ShowBattleWitBackFunction(CommonData.CurrentBattleData,
                                                                            m_currentMineItem.id,
                                                                            WarType.WATTYPE_MINE,
                                                                            BattleCallBack);
                //战斗期间隐藏矿窗体
                NGUITools.SetActive(this.gameObject, false);
            }


        }

    }
    //矿的OnClick回调函数，弹出矿的详细信息，允许占用矿或放弃矿
    private void MineItemOnClickHandler(GameObject target)
    {
        //获取矿对象
        MineItemScript mis = target.GetComponent<MineItemScript>();
        //如果不为空
        if (mis != null)
        {
            //创建详细窗体信息
            mds_MineDetailView.Init(mis);
            //显示窗体
            mds_MineDetailView.Show(true);
            //传全局变量
            m_currentMineItem = mis;
        }
    }

    //战斗结束回调
    private void BattleCallBack()
    {
        TouchControler.isTouchAble = true;
    }

    //清除方法
    private void ClearData()
    {
        //所有的矿
        MineItemScript[] tt = go_MinesParent.GetComponentsInChildren<MineItemScript>();
        //清除
        if (tt != null)
            foreach (MineItemScript mis in tt)
            {
                // The whole item object is destroyed, not just the script.
                Destroy(mis.gameObject);
            }
    }
    //矿详细里面占领矿按下的回调
    private void OnOccupyOnClick(MineItemScript mis)
    {
        // DealBattleFiledPackager handles the reply to this request and uses m_currentMineItem,
        // not this mis.
        Dictionary<string, object> package = new Dictionary<string, object>();

        package["id"] = mis.id;
        //当前基地编码
        package["manorid"] = CommonData.CurrentManorId;
        //类型7是矿
        package["type"] = 7;
        //被进攻的基地编码
        package["oppmanorid"] = mis.framId;

        SendOP(OpManager.OP_BATTLEFIELD_INFO, package, true);
    }
    /// <summary>
    /// Called after the server accepted the give-up; refreshing both keeps the map and the resource
    /// totals in step with the quit.
    /// </summary>
    private void OnGiveUpOnClick()
    {
        //重新拉取矿列表
        SendGetMineListMessage();
        //重新获取资源
        SceneGameController.GetInstance().GetBaseManiorInfo();
    }
}
