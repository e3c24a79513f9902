/*
 * Drives a prize wheel window. It asks the server for a wheel, lays the returned prizes out on the
 * slots and lets the player flick the wheel by dragging. The wheel then eases to a stop inside the
 * 30-degree sector of the prize the server already chose. Server replies arrive through handlers
 * bound in LGAwake, and DealMsg arms the wheel. The drag handler launches an iTween spin, and
 * OnCompleteRotateAdd shows fireworks, an optional broadcast and a result popup; closing that
 * popup (OnCloseTipWindow) returns to the idle state, where Update counts down to the next free
 * spin and a notice ticker scrolls in a loop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//转盘view
class LotteryView : DNWindow
{
    //itemAtlas
    public UIAtlas itemAtlas;

    public UIAtlas soliderAtlas;

    //转盘
    public GameObject go_Item;

    //关闭按钮
    public GameObject go_Close;

    //再来一次按钮
    public GameObject go_OnceMore;

    //tip
    public UILabel lab_Tip;

    //tip窗口
    public GameObject pre_ConfigWindow;
    GameObject go_ConfigWindow;

    //烟花prefab
    public GameObject pre_FireWork;

    public GameObject go_FireWorks;

    //向左快速旋转按钮
    public GameObject go_LeftRotate;

    //向右旋转按钮
    public GameObject go_RightRotate;

    //转盘方向
    public enum Direction
    {
        /// <summary>
        /// The values are used as sign multipliers on z rotation angles, so Left turns by positive
        /// degrees and Right by negative ones.
        /// </summary>
        Left  = 1,
        Right = -1,
    }
    Direction rotateDirec = Direction.Right;

    //转盘类型
    public enum LotteryType
    {
        /// <summary>
        /// Each value equals the "type" sent to and read back from OP_LOTTERY_LIST; the reply
        /// handler casts the received number straight to this enum.
        /// </summary>
        Free  = 0,   //免费  
        Pay   = 1,   //付费
        Arena = 2,   //竞技场
        Vip   = 3,   //vip收费
    }

    //随机类实例
    System.Random ran = new System.Random();

    /// <summary>
    /// 1-based position of the won prize in the reply's prize list; DealMsg sets it and the spin
    /// stops at a random angle in [(index-1)*30, index*30). It keeps its previous value if no
    /// listed prize matches.
    /// </summary>
    int index = 1;

    //获得物品信息
    PrizeItemInfo getPrizeInfo;

    //公告prefab
    public GameObject pre_ShowItem;
    public GameObject go_ShowParent;

    //公告项列表
    List<GameObject> list_ShowItems = new List<GameObject>();

    //公告项列表坐标
    Vector2 startPosi;
    Vector2 endPosi;
    Vector2 centrePosi;

    //是否可以拖动转盘
    bool AllowDrag = true;

    //是否开始点烟花
    bool AllowFireWork = false;

    //是否可以关闭
    bool AllowClose = true;

    /// <summary>
    /// Holds the spawned firework objects so OnCloseTipWindow can destroy them all and clear the
    /// list.
    /// </summary>
    public List<GameObject> list_FireWorks;

    float startTime;
    /// <summary>
    /// Signed sum of the rotations applied to go_Item (positive is Left); it carries over between
    /// spins so each stop angle is computed from the wheel's current orientation.
    /// </summary>
    float totalRotateAngles = 0;

    //拖拽按钮区域
    public GameObject go_Rotate;
    public UIDraggablePanel panel;

    //公告进度
    int curCount;

    /// <summary>
    /// Notices shown in the ticker; a server list replaces it and channel 5 chat messages are
    /// appended, and every entry must be a Dictionary&lt;string, object&gt; because the rebuild
    /// loops cast to that type.
    /// </summary>
    List<object> list_Notice = new List<object>();

    //转盘下一次免费抽奖时间
    DateTime nextLotteryTime;

    /// <summary>
    /// Lets Update send only one wheel refresh request after the free-spin time passes; set when a
    /// spin ends or cannot start and cleared on close.
    /// </summary>
    bool needRefresh;

    public UIScrollBar sc_ScrollBar;
    public List<GameObject> list_Items;

    /// <summary>
    /// Number of live fireworks; Update stops spawning at 150 and OnCompleteFireDrop lowers it as
    /// each one is destroyed.
    /// </summary>
    int fireCount = 0;

    public GameObject go_Hand;

    /// <summary>
    /// When set, closing the result popup also closes the whole view, so an arena wheel gives a
    /// single spin.
    /// </summary>
    bool IsArenaLottery = false;

    /// <summary>
    /// Binds the three server replies and the input events; go_Rotate is the drag area, so both
    /// press and drag positions come from it.
    /// </summary>
    public override void LGAwake()
    {
        //转盘消息绑定
        this.Bind(OpManager.OP_LOTTERY_LIST, LotteryListRecvMsgHandler);

        //公告信息绑定
        this.Bind(OpManager.OP_LOTTERY_NOTICE, this.LotteryNoticeRecvMsgHandler);

        //聊天公告
        this.Bind(OpManager.OP_CHAT, this.PublicNoticeRecvMsgHandler);

        UIEventListener.Get(this.go_Rotate).onPress = this.OnPressHandler;
        UIEventListener.Get(this.go_Rotate).onDragPos = this.OnDragPosiHandler;
        UIEventListener.Get(this.go_Close).onClick = this.OnCloseClickHandler;
        UIEventListener.Get(this.go_OnceMore).onClick = this.OnOnceMoreClickHandler;
    }

    void Start()
    {
        this.centrePosi = this.GetRealativeCentrePosition();
    }

    void Update()
    {
        // fireCount is passed by reference, so GenerateFireWorks can update the live count that
        // caps spawning at 150.
        if (AllowFireWork && fireCount < 150)
        {
            FireWorks.GenerateFireWorks(this.go_FireWorks, this.pre_FireWork, this.gameObject, this.list_FireWorks, ref fireCount);
        }

        // Idle state: no spin is armed and the view may close. Here the tip label shows the
        // countdown or, once it is due, a fresh type 0 wheel is requested.
        if(!AllowDrag && AllowClose)
        {
            // Local time is shifted by CommonData.TimeOffset before it is compared with
            // nextLotteryTime, both here and in the countdown below.
            if(this.nextLotteryTime.CompareTo(DateTime.Now.Add(CommonData.TimeOffset)) < 0)
            {
                if(needRefresh)
                {
                    needRefresh = false;

                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic["type"] = 0;
                    this.SendOP(OpManager.OP_LOTTERY_LIST, dic);
                }
            }
            else
            {
                TimeSpan ts = nextLotteryTime - DateTime.Now.Add(CommonData.TimeOffset);

                // Days are folded into hours, so 1 day 2 h 5 min 9 s shows as 26:05:09.
                string hour = (ts.Days * 24 + ts.Hours).ToString("00");
                string minute = ts.Minutes.ToString("00");
                string second = ts.Seconds.ToString("00");
                this.lab_Tip.text = string.Format(LanguageManager.GetInstance().Get(1000378), hour + ":" + minute + ":" + second);
            }
        }

    }

    //是否是竞技场转盘
    public void InitUI(bool bValue, int warid = 0)
    {
        // Disarms the wheel and resets every slot to the item atlas. It then requests the wheel
        // (type 2 with warid for arena, else type 0) and always requests the notices; the wheel
        // becomes draggable only when the reply reaches DealMsg.
        this.nextLotteryTime = MathCal.ConvertTimestampToDateTime(CommonData.User.nextLotteryTime);
        this.IsArenaLottery = bValue;

        this.AllowDrag = false;
        this.AllowFireWork = false;

        NGUITools.SetActive(this.lab_Tip.gameObject, false);
        this.lab_Tip.GetComponent<TweenColor>().enabled = false;
        this.lab_Tip.color = new Color(this.lab_Tip.color.r, this.lab_Tip.color.g, this.lab_Tip.color.b, 255);

        NGUITools.SetActive(this.go_OnceMore, false);
        NGUITools.SetActive(this.go_Close, true);

        foreach(GameObject item in list_Items)
        {
            item.GetComponent<LotteryItem>().Reset(itemAtlas);
        }


        Dictionary<string, object> dic = new Dictionary<string, object>();

        if (bValue)
        {
            dic["type"] = 2;
            dic["warid"] = warid;
            this.SendOP(OpManager.OP_LOTTERY_LIST, dic);
        }
        else
        {
            dic["type"] = 0;
            this.SendOP(OpManager.OP_LOTTERY_LIST, dic);
        }

        //获得奖励通知信息
        dic = new Dictionary<string, object>();
        dic["type"] = 0;
        this.SendOP(OpManager.OP_LOTTERY_NOTICE, dic);

        this.Show(true);
    }

	public override void Show (bool bopen)
    {
        base.Show(bopen);
    }

    /// <summary>
    /// A zero ret means a spin result or a cost prompt; any other ret returns to the idle state,
    /// and ret 18 also shows the server's errmsg text.
    /// </summary>
    void LotteryListRecvMsgHandler(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            LotteryType type = (LotteryType)GetSafeIntValue(msg, "type");

            switch (type)
            {
                //免费1次
                case LotteryType.Free:

                    //重置转盘时间
                    CommonData.User.nextLotteryTime = GetSafeIntValue(msg, "time");
                    // Only the free type carries a new next-free time; both the shared user data
                    // and the local copy used by Update's countdown are refreshed.
                    this.nextLotteryTime = MathCal.ConvertTimestampToDateTime(CommonData.User.nextLotteryTime);

                    this.DealMsg(msg);
                    break;

                //竞技场转盘类型
                case LotteryType.Arena:

                    //直接获奖
                    this.DealMsg(msg);

                    break;

                //付费转盘
                case LotteryType.Pay:

                    // A positive value is a cost the player must confirm; OnceMoreConfigWindow
                    // then resends type 1 with confirm 1. Otherwise the prize is handled from this
                    // reply.
                    int value = GetSafeIntValue(msg, "value");

                    if (value > 0)
                    {
                        //提示扣除钻石
                        ConfigWindow.Show(String.Format(LanguageManager.GetInstance().Get(1000373), value), value, this.OnceMoreConfigWindow);
                    }
                    else
                    {
                        this.DealMsg(msg);
                    }

                    break;

                //VIP必中一次
                case LotteryType.Vip:
                    this.DealMsg(msg);
                    break;
            }


        }
        else
        {
            this.CannotLotteryHandler();

            if ((int)msg["ret"] == 18)
            {
                ErrorMsgManager.AddErrmsg(msg["errmsg"].ToString());
            }
        }
    }

    //不能抽奖
    void CannotLotteryHandler()
    {
        // Returns to the idle state that Update watches: needRefresh lets the countdown request a
        // new wheel once the free time is due, and the once-more button is offered.
        this.AllowClose = true;
        this.AllowDrag = false;
        this.AllowFireWork = false;

        needRefresh = true;

        NGUITools.SetActive(this.lab_Tip.gameObject, true);
        NGUITools.SetActive(this.go_Hand, false);

        NGUITools.SetActive(this.go_OnceMore, true);
    }

    void LotteryNoticeRecvMsgHandler(int receiveOP, Dictionary<string, object> msg)
    {
        if((int)msg["ret"] == 0)
        {
            // Rebuilds the ticker from the server list. Existing item objects are reused by
            // position, and new ones are created from pre_ShowItem when the list is longer.
            List<object> list = GetSafeListValue(msg, "notices");

            if(list != null)
            {
                list_Notice = list;

                this.curCount = 0;

                foreach(Dictionary<string, object> dic in list)
                {
                    GameObject go;

                    if (this.list_ShowItems.Count > curCount)
                    {
                        go = this.list_ShowItems[curCount];
                        NGUITools.SetActive(go, true);
                    }
                    else
                    {
                        go = NGUITools.AddChild(this.go_ShowParent, this.pre_ShowItem);
                        this.list_ShowItems.Add(go);
                    }

                    go.GetComponent<LotteryShowItem>().Init(dic);

                    // Items start stacked 70 units apart downward from y = 0, e.g. the third at y
                    // = -140.
                    go.transform.localPosition = new Vector3(0, curCount * -70, -1);

                    this.curCount++;

                    // Linear move up to y = 490 at speed 30; on arrival NoticeMoveEndHandler moves
                    // the item back down and restarts it, forming an endless loop.
                    iTween.MoveTo(go, iTween.Hash("y", 490, "speed", 30, "islocal", true, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "NoticeMoveEndHandler", "oncompleteparams", go));
                }

                // Pooled items beyond the new notice count are hidden rather than destroyed.
                for(int i=curCount; i<this.list_ShowItems.Count; ++i)
                {
                    NGUITools.SetActive(this.list_ShowItems[i], false);
                }
            }

        }
    }

    void NoticeMoveEndHandler(GameObject go)
    {
        // Drop distance is the larger of the whole stack (70 per item) and the 490-unit track:
        // with 3 items it is 490, so an item restarts at y = 0; with 10 items it is 700, so it
        // restarts at y = -210.
        float temp = this.list_ShowItems.Count * 70 > 490 ? this.list_ShowItems.Count * 70 : 490;

        go.transform.localPosition = new Vector3(0, go.transform.localPosition.y - temp, -1);

        iTween.MoveTo(go, iTween.Hash("y", 490, "speed", 30, "islocal", true, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "NoticeMoveEndHandler", "oncompleteparams", go));
    }

    //获得物品消息方法
    void DealMsg(Dictionary<string, object> msg)
    {
        // Closing is locked first, so the view cannot close between a result arriving and its
        // popup being dismissed. A missing getprize returns to idle and leaves the slots
        // untouched.
        AllowClose = false;

        Dictionary<string, object> dic_prize = GetSafeDictionaryValue(msg, "getprize");
        if (dic_prize != null)
        {
            this.getPrizeInfo = new PrizeItemInfo(dic_prize);
            SceneGameController.GetInstance().GetBaseManiorInfo();
        }
        else
        {
            this.CannotLotteryHandler();
            return;
        }

        List<object> list = GetSafeListValue(msg, "prizes");
        if (list != null)
        {
            int count = 0;

            foreach (Dictionary<string, object> item in list)
            {
                PrizeItemInfo info = new PrizeItemInfo(item);

                // A prize matches when type, itemid and number are all equal; if several match,
                // the last one wins.
                if(this.getPrizeInfo.type == info.type && this.getPrizeInfo.itemid == info.itemid && this.getPrizeInfo.number == info.number)
                {
                    this.index = count + 1;
                }

                // Slots are filled in list order, so list_Items must hold at least as many slots
                // as there are prizes.
                this.list_Items[count].GetComponent<LotteryItem>().Init(info, itemAtlas, soliderAtlas);

                count++;
            }
        }

        this.AllowDrag = true;

        this.lab_Tip.text = LanguageManager.GetInstance().Get(1000372);
        NGUITools.SetActive(this.lab_Tip.gameObject, true);
        this.lab_Tip.GetComponent<TweenColor>().enabled = true;

        NGUITools.SetActive(this.go_Hand, true);

        NGUITools.SetActive(this.go_OnceMore, false);
        NGUITools.SetActive(this.go_Close, false);

        // The hand hint repeatedly moves to y = -100 over 1.5 s until the first press hides it.
        iTween.MoveTo(this.go_Hand, iTween.Hash("name", "handmove", "y", -100, "islocal", true, "time", 1.5f, "looptype", iTween.LoopType.loop, "oncompletetarget", this.gameObject));
    }

    public void PublicNoticeRecvMsgHandler(int receiveOP, Dictionary<string, object> msg)
    {
        // Only channel 5 chat messages are added to the ticker; other channels are ignored.
        int channel = GetSafeIntValue(msg, "channel");

        if(channel == 5)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();

            dic["content"] = GetSafeStringValue(msg, "msg");

            this.list_Notice.Add(dic);

            // The ticker is torn down and every notice rebuilt from y = 0, so all items restart
            // their scroll together.
            foreach(GameObject go in list_ShowItems)
            {
                GameObject.Destroy(go);
            }
            this.list_ShowItems.Clear();
            this.curCount = 0;

            foreach(Dictionary<string, object> item in list_Notice)
            {
                GameObject go;

                if (this.list_ShowItems.Count > curCount)
                {
                    go = this.list_ShowItems[curCount];
                    NGUITools.SetActive(go, true);
                }
                else
                {
                    go = NGUITools.AddChild(this.go_ShowParent, this.pre_ShowItem);
                    this.list_ShowItems.Add(go);
                }

                go.GetComponent<LotteryShowItem>().Init(item);

                go.transform.localPosition = new Vector3(0, curCount * -70, -1);

                this.curCount++;

                iTween.MoveTo(go, iTween.Hash("y", 490, "speed", 30, "islocal", true, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "NoticeMoveEndHandler", "oncompleteparams", go));
            }
        }
    }

    /// <summary>
    /// Callback of the cost prompt: confirming resends the paid request with confirm 1; declining
    /// brings back the once-more button hidden when the request was sent.
    /// </summary>
    void OnceMoreConfigWindow(bool sure)
    {
        if(sure)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["type"] = 1;
            dic["confirm"] = 1;
            this.SendOP(OpManager.OP_LOTTERY_LIST, dic);
        }
        else
        {
            NGUITools.SetActive(go_OnceMore, true);
        }
    }

    Vector2 GetRealativeCentrePosition()
    {
        Vector2 vec = Vector2.zero;
        // Integer halves of the screen size, plus 180 px to the right; GetRelativePosi uses the
        // same point as its origin.
        vec.x = Screen.width / 2 + 180;
        vec.y = Screen.height / 2;

        return vec;
    }

    /// <summary>
    /// Converts a screen position (pixels, y up) to coordinates around the wheel centre; on a
    /// 1280x720 screen the point (1000, 500) becomes (180, 140).
    /// </summary>
    Vector2 GetRelativePosi(Vector2 vector)
    {
        Vector2 vec = Vector2.zero;
        vec.x = vector.x - (Screen.width/2 + 180);
        vec.y = vector.y - Screen.height/2;

        return vec;
    }

    /// <summary>
    /// Records the pointer position and time on press, so the first drag event measures its angle
    /// and speed from here. The tip and hand are hidden only when the wheel is armed.
    /// </summary>
    void OnPressHandler(GameObject go, bool IsPressed)
    {
        if(IsPressed)
        {
            if (this.AllowDrag)
            {
                NGUITools.SetActive(this.lab_Tip.gameObject, false);
                this.lab_Tip.color = new Color(this.lab_Tip.color.r, this.lab_Tip.color.g, this.lab_Tip.color.b, 255);
                this.lab_Tip.GetComponent<TweenColor>().enabled = false;

                NGUITools.SetActive(this.go_Hand, false);
            }

            if (VersionDefine.BeMobile)
            {
                // On mobile the first touch is used, matching the drag handler.
                startPosi = GetRelativePosi(Input.GetTouch(0).position);
            }
            else
            {
                startPosi = GetRelativePosi(Input.mousePosition);
            }

            startTime = Time.time;
        }
        
    }

    void OnDragPosiHandler(GameObject go, Vector2 posi)
    {
        // Multi-touch drags are ignored on mobile so the wheel follows one finger.
        if(VersionDefine.BeMobile && Input.touchCount> 1) return;

        if (this.AllowDrag)
        {
            Vector2 curPosi;
            if(VersionDefine.BeMobile)
            {
                curPosi = GetRelativePosi(Input.GetTouch(0).position);
            }
            else
            {
                curPosi = GetRelativePosi(Input.mousePosition);
            }

            // Angle in degrees between the previous and current pointer vectors from the wheel
            // centre; if either vector is zero the result is NaN, the check below fails and
            // nothing rotates.
            float angleCos = Get2VectorAngle(startPosi, curPosi);
            if (Math.Abs(angleCos) < 90)
            {                
                float detalTime = Time.time - startTime;
                rotateDirec = Get2VectorDirec(startPosi, curPosi);
                // The wheel turns by the same signed angle that is added to the sum, keeping
                // totalRotateAngles in step with the wheel's orientation.
                totalRotateAngles = totalRotateAngles + (int)rotateDirec * angleCos;

                this.go_Item.transform.Rotate(0, 0, angleCos *(int)rotateDirec);
                // Angular speed over this single drag step; above 500 degrees per second the drag
                // becomes a flick that launches a spin and disarms further dragging. For example,
                // 12 degrees in 0.02 s is 600.
                if (angleCos / detalTime > 500)
                {
                    AllowDrag = false;
                    //加速旋转多少圈                    
                    int tempCoin = (int)angleCos / 4;
                    // Extra full turns: the step angle divided by 4, capped at 5, so 12 degrees
                    // gives 3 turns.
                    int n = tempCoin < 5 ? tempCoin : 5;                    

                    // Random stop angle inside the winning prize's 30-degree sector, e.g. index 3
                    // gives 60 to 89.
                    int rand = ran.Next((index - 1) * 30, index * 30);
                    //调整停止角度
                    float detalAngle; 
                    // detalAngle is chosen so that, once added in the spin direction, the wheel
                    // ends at -rand modulo 360. For example, Right with a total of -400 gives 360
                    // - 40 + rand and a new total of -720 - rand; Left with 400 gives 320 - rand
                    // and a new total of 720 - rand.
                    if (rotateDirec == Direction.Right)
                    {
                        if(totalRotateAngles > 0)
                        {
                            detalAngle  = (totalRotateAngles % 360) + rand;                       
                        }
                        else
                        {
                            detalAngle = 360 - (Math.Abs(totalRotateAngles) % 360) + rand;
                        }
                    }
                    else
                    {
                        if (totalRotateAngles > 0)
                        {
                            detalAngle = 360 - (totalRotateAngles % 360) - rand;
                        }
                        else
                        {
                            detalAngle  = (Math.Abs(totalRotateAngles) % 360) - rand;
                        }
                    }

                    // Full turns are left out of the total since they do not change the final
                    // orientation.
                    totalRotateAngles = totalRotateAngles + (int)rotateDirec * detalAngle;                   
                    // n is at most 5, so the spin always lasts 5 seconds, easing out;
                    // OnCompleteRotateAdd runs when it ends.
                    iTween.RotateAdd(go_Item, iTween.Hash("z", (int)rotateDirec * (n * 360 + detalAngle), "time", n >= 5 ? n : 5, "easetype", iTween.EaseType.easeOutCirc, "oncompletetarget", this.gameObject, "oncomplete", "OnCompleteRotateAdd"));
                }
            }
            // Each drag event is measured from the previous one, so angles and speeds are per step
            // rather than from the press.
            startPosi = curPosi;
            startTime = Time.time;
        }
    }

    void OnCompleteRotateAdd()
    {
        // Fireworks start through Update, the broadcast is sent when the prize asks for it, and
        // then the result popup opens; dismissing it calls OnCloseTipWindow.
        NGUITools.SetActive(this.go_FireWorks, true);
        AllowFireWork = true;

        //先发消息到公告，再弹框发生
        if (this.getPrizeInfo.notice == 1)
        {
            this.MakeUpNotcieMsg();
        }

        // The popup is created once as a child in front of the wheel and reused on later spins.
        if (go_ConfigWindow == null)
        {
            this.go_ConfigWindow = NGUITools.AddChild(this.gameObject, this.pre_ConfigWindow);
            this.go_ConfigWindow.transform.localPosition = new Vector3(0, 0, -10);
        }

        LotteryConfigWindow win = this.go_ConfigWindow.GetComponent<LotteryConfigWindow>();
        win.SetText(getPrizeInfo.description, getPrizeInfo.type);
        win.OnCloseFunc = this.OnCloseTipWindow;
        win.Show(true);
    }

    void MakeUpNotcieMsg()
    {
        // data["content"] is a localised line holding the user name and the prize in NGUI colour
        // tags closed by "[-]". Item, equipment and hero prizes also add an "infos" dictionary,
        // and the whole data goes out as a JSON string under type 1.
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["type"] = 1;

        Dictionary<string, object> data = new Dictionary<string, object>();
        Dictionary<string, object> infoDict = new Dictionary<string, object>();

        switch (this.getPrizeInfo.type)
        {
            case LotteryItem.ItemType.Gold:
                data["content"] = String.Format(LanguageManager.GetInstance().Get(1000375), CommonData.User.name, "[64C458]", this.getPrizeInfo.number.ToString() + LanguageManager.GetInstance().Get(1000170), "[-]");
                break;
            case LotteryItem.ItemType.Food:
                data["content"] = String.Format(LanguageManager.GetInstance().Get(1000375), CommonData.User.name, "[64C458]", this.getPrizeInfo.number.ToString() + LanguageManager.GetInstance().Get(1000376), "[-]");
                break;
            case LotteryItem.ItemType.Money:
                data["content"] = String.Format(LanguageManager.GetInstance().Get(1000375), CommonData.User.name, "[FF0100]", this.getPrizeInfo.number.ToString() + LanguageManager.GetInstance().Get(1000166), "[-]");
                break;
            case LotteryItem.ItemType.Item:

                data["content"] = String.Format(LanguageManager.GetInstance().Get(1000375), CommonData.User.name, "【" + IconHelper.GetItemRGBHexByItemId(this.getPrizeInfo.itemid), PackageItem.GetNameByItemID(this.getPrizeInfo.itemid), "[-]】");
                infoDict["name"] = PackageItem.GetNameByItemID(this.getPrizeInfo.itemid);
                infoDict["description"] = PackageItem.GetDescriptionByItemID(this.getPrizeInfo.itemid);
                infoDict["itemid"] = this.getPrizeInfo.itemid.ToString();

                // Item ids starting with digit 2 also get a level from their second and third
                // digits, e.g. 2051234 gives "05"; "00" is shown as "0".
                if(infoDict["itemid"].ToString()[0] == '2')
                {
                    string level = this.getPrizeInfo.itemid.ToString().Substring(1, 2);
                    infoDict["info"] = LanguageManager.GetInstance().Get(2000203) + (level == "00" ? "0" : level) + "\n";
                    infoDict["info"] = infoDict["info"] + LanguageManager.GetInstance().Get(2000208) + IconHelper.GetProByItemID(this.getPrizeInfo.itemid.ToString());
                }

                infoDict["type"] = 3;

                data["infos"] = infoDict;

                break;
            case LotteryItem.ItemType.Equip:

                data["content"] = String.Format(LanguageManager.GetInstance().Get(1000375), CommonData.User.name, "【" + IconHelper.GetItemRGBHexByItemId(this.getPrizeInfo.itemid), PackageItem.GetNameByItemID(this.getPrizeInfo.itemid), "[-]】");
                infoDict["name"] = PackageItem.GetNameByItemID(this.getPrizeInfo.itemid);
                infoDict["description"] = PackageItem.GetDescriptionByItemID(this.getPrizeInfo.itemid);
                infoDict["itemid"] = this.getPrizeInfo.itemid.ToString();

                string proInfo = string.Empty;
                // Property text lists the base effect lines and then the other effect lines, one
                // per line; each entry is cast to string.
                if (this.getPrizeInfo.dic_Equipment != null)
                {
                    List<object> base_effect_list = GetSafeListValue(this.getPrizeInfo.dic_Equipment, "effectsbase");
                    List<object> effect_list = GetSafeListValue(this.getPrizeInfo.dic_Equipment, "effects");

                    if (base_effect_list != null)
                    {
                        foreach (string item in base_effect_list)
                        {
                            proInfo = proInfo + item + "\n";
                        }
                    }

                    if (effect_list != null)
                    {
                        foreach (string item in effect_list)
                        {
                            proInfo = proInfo + item + "\n";
                        }
                    }

                    infoDict["property"] = proInfo;
                }

                // proInfo is reused: the property text is already stored, so the variable is
                // overwritten with the level and info text.
                proInfo = LanguageManager.GetInstance().Get(2000208) + IconHelper.GetProByItemID(this.getPrizeInfo.itemid.ToString()) + "\n";
                string levelStr = this.getPrizeInfo.itemid.ToString().Substring(1, 2);
                proInfo = proInfo + LanguageManager.GetInstance().Get(2000203) + (levelStr == "00" ? "0" : levelStr) + "\n";

                infoDict["info"] = proInfo;
                infoDict["type"] = 4;

                data["infos"] = infoDict;

                break;
            case LotteryItem.ItemType.Solider:

                // The soldier's display text is looked up by an id derived from its item id, e.g.
                // itemid 5 gives 3010000 + 500 + 1 = 3010501.
                int soliderItemId = 3010000 + (this.getPrizeInfo.itemid * 100) + 1;

                data["content"] = String.Format(LanguageManager.GetInstance().Get(1000375), CommonData.User.name, "[E57747]", LanguageManager.GetInstance().Get(soliderItemId), "[-]");
                break;
            case LotteryItem.ItemType.Hero:
                infoDict["name"] = PackageItem.GetNameByItemID(this.getPrizeInfo.itemid);
                infoDict["description"] = PackageItem.GetDescriptionByItemID(this.getPrizeInfo.itemid);
                infoDict["itemid"] = this.getPrizeInfo.itemid.ToString();

                if (infoDict["itemid"].ToString()[0] == '2')
                {
                    string level = this.getPrizeInfo.itemid.ToString().Substring(1, 2);
                    infoDict["info"] = LanguageManager.GetInstance().Get(2000203) + (level == "00" ? "0" : level) + "\n";
                    infoDict["info"] = infoDict["info"] + LanguageManager.GetInstance().Get(2000208) + IconHelper.GetProByItemID(this.getPrizeInfo.itemid.ToString());
                }

                infoDict["type"] = 3;

                data["infos"] = infoDict;

                // Star count is the hundreds digit of the item id, e.g. 20315 gives 203 - 200 = 3.
                int star = this.getPrizeInfo.itemid/100 - this.getPrizeInfo.itemid/1000*10;

                //将星级放到这里，不要放到语言包
                data["content"] = String.Format(LanguageManager.GetInstance().Get(1000375), CommonData.User.name, IconHelper.GetItemRGBHexByItemId(getPrizeInfo.itemid), String.Format(LanguageManager.GetInstance().Get(1000377), star), "[-]");

                break;


        }

        // data is nested as a JSON string inside the outgoing dictionary rather than as a
        // dictionary.
        msg["content"] = Json.Serialize(data);
        this.SendOP(OpManager.OP_LOTTERY_NOTICE, msg);

    }

    /// <summary>
    /// Called for each finished firework; lowering fireCount lets Update spawn more while fireworks
    /// are enabled.
    /// </summary>
    void OnCompleteFireDrop(GameObject go)
    {
        this.fireCount--;
        GameObject.Destroy(go);
    }

    float Get2VectorAngle(Vector2 vec1, Vector2 vec2)
    {
        double vec1X2 = Math.Pow(vec1.x , 2);
        double vec1Y2 = Math.Pow(vec1.y , 2);
        double vec2X2 = Math.Pow(vec2.x , 2);
        double vec2Y2 = Math.Pow(vec2.y , 2);
        float temp = vec1.x * vec2.x + vec1.y * vec2.y;
        
        double temp1 = Math.Sqrt(vec1X2 + vec1Y2) * Math.Sqrt(vec2X2 + vec2Y2);

        double cos  = Math.Acos(temp/temp1);

       // The angle is rounded to hundredths of pi before conversion, so it moves in 1.8-degree
       // steps: a true 60 degrees becomes 0.33 * 180 = 59.4.
       return (float)(Math.Round(cos/Math.PI, 2) * 180);
    }

    Direction Get2VectorDirec(Vector2 vec1, Vector2 vec2)
    {
        // Sign of the 2D cross product: negative means the pointer turned clockwise (screen y up),
        // mapped to Right; zero, including no movement, counts as Left.
        float direc = vec1.x * vec2.y - vec1.y * vec2.x;
        
        if (direc < 0)
        {
            return Direction.Right;
        }
        else
        {
            return Direction.Left;
        }

    }

    float Get2VectorDistance(Vector2 vec1, Vector2 vec2)
    {
        return (float)Math.Sqrt(Math.Pow(vec1.x - vec2.x, 2) + Math.Pow(vec1.y - vec2.y, 2));
    }
  
    /// <summary>
    /// Ignored while a spin or its popup is in progress. Ticker items are destroyed so the next
    /// InitUI rebuilds them, and needRefresh is cleared so the hidden view sends no refresh.
    /// </summary>
    void OnCloseClickHandler(GameObject go)
    {
        if(AllowClose)
        {
            SceneGameController.GetInstance().GetUserInfo();

            foreach (GameObject child in list_ShowItems)
            {
                GameObject.Destroy(child);
            }
            this.list_ShowItems.Clear();

            this.needRefresh = false;

            this.Show(false);
        }
    }

    /// <summary>
    /// Restores the idle state after the result popup: fireworks are stopped and destroyed, slots
    /// reset, the close and once-more buttons shown, and the countdown re-enabled.
    /// </summary>
    void OnCloseTipWindow()
    {
        //删除烟花预设体
        NGUITools.SetActive(this.go_FireWorks, false);

        NGUITools.SetActive(this.go_OnceMore, true);

        this.AllowClose = true;
        this.needRefresh = true;

        NGUITools.SetActive(this.lab_Tip.gameObject, true);
        NGUITools.SetActive(this.go_Close, true);

        AllowFireWork = false;

        foreach (GameObject go in this.list_FireWorks)
        {
            GameObject.Destroy(go);
        }
        foreach (GameObject go in this.list_Items)
        {
            go.GetComponent<LotteryItem>().Reset(this.itemAtlas);
        }

        fireCount = 0;
        this.list_FireWorks.Clear();                                 

        // An arena wheel closes the whole view after its single spin.
        if(this.IsArenaLottery)
        {
            this.OnCloseClickHandler(this.go_Close);
        }
    }

    void VipLotteryFunc()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // Requests the VIP wheel (type 3); its reply goes straight to DealMsg.
        dic["type"] = 3;
        this.SendOP(OpManager.OP_LOTTERY_LIST, dic);
    }

    void OnOnceMoreClickHandler(GameObject go)
    {
        // First stage of a paid spin: confirm 0 lets the server answer with a cost to confirm or
        // with the result. The button stays hidden until the prompt is declined or the spin
        // finishes.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["type"] = 1;
        dic["confirm"] = 0;
        this.SendOP(OpManager.OP_LOTTERY_LIST, dic);

        NGUITools.SetActive(go_OnceMore, false);
    }

}
