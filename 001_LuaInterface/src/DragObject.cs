/*
 * Draggable building on the city map. Start wires its drag events to the camera manager's grid
 * storage and calls InitData, which reads houseInfo to set the countdown end time, gain state,
 * animation and head icon. In building mode OnPress and OnDrag raycast the pointer onto the
 * terrain and pass the point to the storage handlers. Otherwise Update runs the countdown label,
 * decides isGain and calls ShowGainButton to pick the gain button icon. Static flags on
 * SceneGameController choose between the two modes each frame.
 */
using System;
using UnityEngine;

/// <summary>
/// Scale of one position unit: positionNum_Width and positionNum_Height are multiplied by Width,
/// which is fixed at 3.
/// </summary>
public class DragObjectParameter
{
    static int width = 3;
    public static int Width
    {
        get
        {
            return width;
        }
    }
}

public class DragObject : LGClass
{
    /// <summary>
    /// Signature shared by both drag events: the terrain point under the pointer and the building
    /// being moved.
    /// </summary>
    public delegate void ObjectDragDelegate(Vector3 position, DragObject dragOnject);

	public int positionNum_Width;
	public int positionNum_Height;
    /// <summary>
    /// 锚点和gird的偏移量(对需要移动的对象在自身的坐标系中的偏移量)
    /// </summary>
    public Vector3 centerPoint;
	/// <summary>
	/// Server data for this building. Its lists are read by index: upgrade[1] and harvest[1] as end
	/// timestamps, harvest[0] as a start timestamp, and harvest[2] parsed as an int for
	/// SetSoldierIcon.
	/// </summary>
	public Houses houseInfo;

    public event ObjectDragDelegate OnObjectDrag;   //在移动时调用
    public event ObjectDragDelegate OnObjectDragEnd;  //在触碰部件结束时调用

	GridStorage storage;        //得到的对象
	
	Camera camera;
	
	RaycastHit[] hits;   //用来存储从摄像机发射出去射线碰撞的碰撞物

	Ray ray;
	float startTime;   //从调用OnPress到松手，表示他们之间时间的临时变量

	Vector3 lastPosition;   //部件上一次移动的位置

	Transform lastTransform;   //部件的改变的位置信息

	UILabel timeLabel;
	public DateTime endTime;
	
    public GameObject go_gainButton;
    private SceneGainButtonScript gainButton;
    public bool isGain;
	int status;
    /// <summary>
    /// Set while a countdown is showing and cleared on the first frame after it is over, so the end
    /// of a countdown is handled once.
    /// </summary>
    bool canShowGain;
	
	/// <summary>
	/// Position restored by resetPosition; it is set in Start and again at each press in building
	/// mode.
	/// </summary>
	public Vector3 origPos = new Vector3();
	Animation m_ani;

	public SlaveIconScript sis_SlaveIcon;

	public bool bAlign = true;

	// Use this for initialization
    void Start()
    {
        // go_gainButton is optional; without it gainButton stays null and ShowGainButton does
        // nothing.
        if (go_gainButton != null)
        {
            gainButton = go_gainButton.GetComponent<SceneGainButtonScript>();
        }

		m_ani = gameObject.GetComponent<Animation>();
		m_ani.enabled = false;

		// lastTransform is this object's own Transform, so origPos starts as the placed position.
		lastTransform = gameObject.transform;
		origPos = lastTransform.position;
		

		storage = CameraManager.GetInstance().Storage;   //如果还是本对象第一次获得到对象，我们就把我们需要得到的对象准备好

        camera = CameraManager.GetInstance().camera;   //摄像机管理

        //将储存的对象和本身的移动绑定在一起，本身的移动总是驱动着对象的移动从而对数据移动
        OnObjectDrag += storage.OnObjectDrag;			//目前为驱动移动对象的移动
        OnObjectDragEnd += storage.OnObjectDragEnd;

        InitData();		//初始化数据，房屋的状态，在场景里的状态等一系列相关的东西		
    }

	//当本对象按下的时候所需要进行的处理
	void OnPress(bool isDown)
	{
        //当建筑处于没有建造的时候，点击有作用
		if(!SceneGameController.isBuilding)
		{
			// Outside building mode a press never starts a drag; only the press time is stored,
			// and release does nothing further.
			CameraManager.GetInstance().IsDragObject = false;   //当点击上面的建筑物的时候，摄像头是不会运动的

			if(isDown)						//如果是正在按下，那么把startTime设为按下时的时间
			{
				startTime = Time.time;		//开始按下的时候时间固定,如果不是按下，就不会做任何改动
            }
            return;
		}
        //判断触摸点数是否为1		//当处理IOS或安卓设备的时候，触摸点数为1的时候下面才能执行
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            if (Input.touchCount != 1)
            {
                // On Android and iPhone players, anything but exactly one touch clears the drag
                // flag and ignores the press.
                CameraManager.GetInstance().IsDragObject = false;
                return;
            }

        //当按下为某个部件的时候
        if (isDown)
        {
            lastPosition = transform.position;   			//锚点在移动对象最终确定的时候的时候保存的上一次的位置保存起来，因为需要发射射线（获得落下点）
            CameraManager.GetInstance().IsDragObject = true;    //摄像机管理中，当选定为这个部件的时候，设置可以触碰
            origPos = transform.position;					//保存初始的位置
        }
        else
        {
            CameraManager.GetInstance().IsDragObject = false;   //摄像机管理中，当移动结束的时候设置不可以触碰

            // The end event fires only when a handler is attached; lastPosition then takes the
            // object's current position, which the storage handler receives.
            if (OnObjectDragEnd != null)
            {
                lastPosition = transform.position;			//锚点的移动会改变位置，因此将最终的位置保存起来！
                OnObjectDragEnd(lastPosition, this);			//通过移动事件调用storage中每个方法，我们更改在物体位置是我们需要储存的东西，供让它下一次移动的时候可以送出
            }
        }
    }

	void OnDrag(Vector2 delta)		//按下建筑物进行移动
	{
		if(!SceneGameController.isBuilding)
        {
            CameraManager.GetInstance().IsDragObject = false;
            return;
        }
        //判断触摸点数是否为1
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            if (Input.touchCount != 1)
                return;

        //初始的位置通过接受脚本中的lastposition经一系列的射线发射，获得最终的目的地方的位置
        transform.position = lastPosition;
        // The object is first put back at the last accepted point; any move to the new point is
        // left to the OnObjectDrag handlers. Desktop and editor use the mouse, and mobile players
        // use the first touch.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
            ray = camera.ScreenPointToRay(Input.mousePosition);
        else
            ray = camera.ScreenPointToRay(Input.GetTouch(0).position);
        // Rays reach 200 units. The first hit in the array on an object named Terrain gives the
        // point; with no such hit, lastPosition keeps the previous point.
        hits = Physics.RaycastAll(ray, 200);
        foreach (RaycastHit hitinfo in hits)
		{
            //从start开始检测，当发射机出去的射线碰到Terrain(地面是的时侯可以通过碰撞检测获得物体下落点)
			if (hitinfo.collider.gameObject.name == "Terrain")
			{
                //做射线检测，并且会得到建筑物的锚点落地点,注意：需要特殊调整，因为此时动画处理的部分上的是这样的，如下：
                // renderer----------
                // collider----------
                // ----------锚点在此处，但是我们需要修改参数centerpoint变量
                lastPosition = hitinfo.point;
				break;
			}
		}

        if (OnObjectDrag != null)
        {
            OnObjectDrag(lastPosition, this);		//处理移动，最终计算出落点
        }
    }

	public int GetObjectWidth()		//获得物体的宽度
	{
        // Width in world units: positionNum_Width 2 gives 2 * 3 = 6.
        return positionNum_Width * DragObjectParameter.Width;
	}
	
	public int GetObjectHeight()	//获得物体的高度
	{
        // Height uses the same scale factor, so positionNum_Height 4 gives 12.
        return positionNum_Height * DragObjectParameter.Width;
	}

	public void resetPosition()		//重新设置位置（初始化）
	{
		gameObject.transform.position = origPos;
	}
	
	// Update is called once per frame
    void Update()
    {
        // Countdown and gain logic runs only outside building mode and in the player's own city;
        // every other case falls to the else branch, which hides the countdown.
        if (!SceneGameController.isBuilding && SceneGameController.isInOwnCity)			//当改变位置后开始将所有的部件重新移到原位置
        {
            // Food and gold factories become gainable once more than 10 minutes have passed since
            // harvest[0], measured on the clock shifted by CommonData.TimeOffset. The frame then
            // ends after showing the button and skips the countdown and icon code.
            if (houseInfo.housetype == (int)BuildingType.FOOD_FACTORY || houseInfo.housetype == (int)BuildingType.GOLD_FACTORY)
            {
                if (houseInfo.harvest != null && houseInfo.harvest.Count > 0)
                {
                    DateTime startTime = MathCal.ConvertTimestampToDateTime(houseInfo.harvest[0]);
                    TimeSpan ts = DateTime.Now.Add(CommonData.TimeOffset) - startTime;
                    if (ts.TotalMinutes > 10)
                    {
                        isGain = true;
                        //显示收获按钮
                        ShowGainButton();
                        return;
                    }
                }
            }

            // Without a label nothing is counted down. With one, the countdown runs while endTime
            // is later than the offset-adjusted now.
            if (timeLabel != null)
            {
                //如果本对象身上设置的标签时间大于此时现实中的时间，那么开始倒计时
                if (endTime.CompareTo(DateTime.Now.Add(CommonData.TimeOffset)) > 0)
                {
                    // When both upgrade and harvest are non-empty, the harvest assignment runs
                    // second, so status ends as 3.
                    if (houseInfo.upgrade.Count > 0)
                    {
                        houseInfo.status = 1;
                    }

                    if (houseInfo.harvest.Count > 0)
                    {
                        houseInfo.status = 3;
                    }

                    NGUITools.SetActive(timeLabel.gameObject, true);

                    if (m_ani != null)
                    {
                        m_ani.enabled = true;
                    }

                    timeLabel.enabled = true;											//并且开始显示界面的东西	
                    TimeSpan ts = endTime.Subtract(DateTime.Now);						//设置需要展示的剩余时间

                    // Subtracting the offset gives endTime minus (now plus offset), the same clock
                    // used by the comparison.
                    ts = ts.Subtract(CommonData.TimeOffset);
                    // Hours include whole days, so 1 day 3 h 5 min 9 s shows as 27:05:09.
                    timeLabel.text = (ts.Days * 24 + ts.Hours).ToString("D2") + ":" + ts.Minutes.ToString("D2") + ":" + ts.Seconds.ToString("D2");
                    timeLabel.transform.position = CalculateLabelPosition();			//计算标签的位置
                    canShowGain = true;
                }
                else if (timeLabel != null)
                {
                    // Reached once endTime has passed, including the DateTime.MinValue that
                    // InitData sets for upgraded buildings.
                    NGUITools.SetActive(timeLabel.gameObject, false);					//当时间到达的时候，关闭时间图标的显示

                    // On the first frame after a countdown ends, the building becomes gainable.
                    if (canShowGain)  
                    {
                        canShowGain = false;
                        isGain = true;												//关闭了的时候，isGain激活，按钮开始显示并且有效

                        // Integer division puts codes 600 to 699 in one group; those and the
                        // listed types keep their animation, and every other type has it switched
                        // off.
                        if (houseInfo.housetype != (int)BuildingType.PASSIVE_DEFENCE &&
                            houseInfo.housetype != (int)BuildingType.POT &&
                            houseInfo.housetype != (int)BuildingType.WORKSHOP &&

                            houseInfo.housetype != (int)BuildingType.SMELTER &&
                            (int)(houseInfo.housetype / 100) != 6 &&
                            houseInfo.housetype != (int)BuildingType.TOWER &&
                            houseInfo.housetype != (int)BuildingType.FOOD_FACTORY &&
                            houseInfo.housetype != (int)BuildingType.GOLD_FACTORY) 
						{
                            m_ani.enabled = false;							//动画效果无效
                        }
                    }
                }
            }

            //显示主人
            if (sis_SlaveIcon	 != null && houseInfo.housetype == (int)BuildingType.SKY_CASTLE)
            {
                // In the own city the sky castle's head icon is turned on when the user has a
                // master; it is not turned off here, and ShowGainButton hides it while the gain
                // button shows.
                if (CommonData.User.master != null)
                {
                    NGUITools.SetActive(sis_SlaveIcon.gameObject, true);
                }
            }
        }
        else
        {
            // Here the countdown label is hidden every frame and isGain is left as is;
            // ShowGainButton below then hides the button, because it needs the own city and no
            // building mode.
            if (timeLabel != null)
            {
                //隐藏
                NGUITools.SetActive(timeLabel.gameObject, false);					//隐藏倒计时，不会去动收获按钮
                if (houseInfo.housetype != (int)BuildingType.PASSIVE_DEFENCE &&
                    houseInfo.housetype != (int)BuildingType.POT &&
                    houseInfo.housetype != (int)BuildingType.WORKSHOP &&
                    houseInfo.housetype != (int)BuildingType.SMELTER &&
                    (int)(houseInfo.housetype / 100) != 6 &&
                    houseInfo.housetype != (int)BuildingType.TOWER &&
                    houseInfo.housetype != (int)BuildingType.FOOD_FACTORY &&
                    houseInfo.housetype != (int)BuildingType.GOLD_FACTORY)
				{
                    m_ani.enabled = false;											//动画效果也无效
                }
            }

            //非个人城城中
            if (!SceneGameController.isInOwnCity)
            {
                // In another player's city the icon shows for a building holding a prisoner, or
                // for a sky castle whose scene owner has a master, and is hidden otherwise.
                if (sis_SlaveIcon != null)
                {
                    //囚笼显示
                    if (houseInfo.prison != null)
                    {
                        NGUITools.SetActive(sis_SlaveIcon.gameObject, true);
                    }
                        //有主人
                    else if (SceneGameController.isInOwnCity && houseInfo.housetype == (int)BuildingType.SKY_CASTLE && CommonData.User.master != null)
                    {
                        NGUITools.SetActive(sis_SlaveIcon.gameObject, true);
                    }
                    else if (houseInfo.housetype == (int)BuildingType.SKY_CASTLE && CommonData.CurrentSceneUserInfo != null && CommonData.CurrentSceneUserInfo.master != null)
                    {
                        NGUITools.SetActive(sis_SlaveIcon.gameObject, true);
                    }
                    else
                    {
                        NGUITools.SetActive(sis_SlaveIcon.gameObject, false);
                    }
                }
            }
            else
            {
                // In building mode within the own city, the head icon is always hidden.
                if (sis_SlaveIcon != null)
                {
                    NGUITools.SetActive(sis_SlaveIcon.gameObject, false);
                }
            }
        }

        // Reached in every branch except the factory early return, which calls ShowGainButton
        // itself.
        ShowGainButton();		//根据已计算好的状态显示或隐藏按钮
    }

    /// <summary>
    /// 处理按钮的本职功能
    /// </summary>
    void ShowGainButton()
    {
        //显示?隐藏收获物或提示框
        if (gainButton != null)
        {
            // The button shows only while isGain is set, building mode is off and the player is in
            // the own city.
            if (isGain && !SceneGameController.isBuilding && SceneGameController.isInOwnCity)		//当isGain为真的时候（前面做过处理使其为真），那么开始处理按钮
            {
                // With a non-empty harvest list the icon depends on type: factories show Upgrade
                // when an upgrade is queued or status is UPGRADED, and their resource otherwise;
                // barracks and all other types parse harvest[2] as an int for a soldier icon.
                NGUITools.SetActive(gainButton.gameObject, true);

                //隐藏建筑物顶上的头像
                if (sis_SlaveIcon != null)
                {
                    NGUITools.SetActive(sis_SlaveIcon.gameObject, false);
                }

                //谁知道当前的建筑物有没有把可以接受收获的东西，有很显示收获图标，没有则根据建筑物不同显示升级
                if (houseInfo.harvest != null && houseInfo.harvest.Count > 0)
                {
                    //军团
                    if (houseInfo.housetype == (int)BuildingType.BARRAK)
                    {
                        //生成不同职业的图片icon
                        gainButton.SetSoldierIcon(int.Parse(houseInfo.harvest[2]));
                    }
                    else if (houseInfo.housetype == (int)BuildingType.GOLD_FACTORY)
                    {
                        //金矿
                        if (houseInfo.upgrade != null && houseInfo.upgrade.Count > 0 || houseInfo.status == (int)CommonData.BuildingState.UPGRADED)
                        {
                            gainButton.SetNormalIcon(GainIconType.Upgrade);
                        }
                        else
                        {
                            gainButton.SetNormalIcon(GainIconType.Gold);
                        }
                    }
                    else if (houseInfo.housetype == (int)BuildingType.FOOD_FACTORY)
                    {
                        //食物图标
                        if (houseInfo.upgrade != null && houseInfo.upgrade.Count > 0 || houseInfo.status == (int)CommonData.BuildingState.UPGRADED)
                        {
                            gainButton.SetNormalIcon(GainIconType.Upgrade);
                        }
                        else
                        {
                            gainButton.SetNormalIcon(GainIconType.Food);
                        }
                    }
                    else
                    {
                        //生成不同职业的图片icon
                        gainButton.SetSoldierIcon(int.Parse(houseInfo.harvest[2]));
                    }
                }
                else if (houseInfo.housetype == (int)BuildingType.PRISON)
                {
                    // Without harvest data, a prison shows the slave work icon and every other
                    // type shows the upgrade icon.
                    gainButton.SetNormalIcon(GainIconType.SlaveWork);
                }
                else
                {
                    //普通圆形升级按钮
                    gainButton.SetNormalIcon(GainIconType.Upgrade);
                }
            }
            else
            {
                // Hiding the button restores the prison head icon unless the prison's status is
                // DEFSULT.
                NGUITools.SetActive(gainButton.gameObject, false);

                //囚笼不隐藏
                if (houseInfo.housetype == (int)BuildingType.PRISON && sis_SlaveIcon != null && houseInfo.status != (int)CommonData.BuildingState.DEFSULT)
                {
                    NGUITools.SetActive(sis_SlaveIcon.gameObject, true);
                }
            }
        }
    }
		
	Vector3 CalculateLabelPosition()	//Label的位置便借受这边计算出来
	{
		// Projects the point offset by centerPoint into viewport space, where 0 to 1 spans the
		// screen.
		Vector2 pos = CameraManager.GetInstance().camera.WorldToViewportPoint(transform.position + centerPoint);
	    // Alpha fades with distance from the screen centre: at (0.5, 0.5) it is 1, at x 0.75 it is
	    // 1 - 0.25 * 2 = 0.5, and at any screen edge it is 0.
	    timeLabel.alpha = 1 - Mathf.Max(Mathf.Abs(pos.x - 0.5f), Mathf.Abs(pos.y - 0.5f)) * 2;
        return CameraManager.GetInstance().MyUICamera.ViewportToWorldPoint(pos);	//把视口坐标换算到UI摄像机中，使标签看起来随着建筑物移动
	}

    /// <summary>
    /// 房屋基础信息初始化,从相应的接口获得并赋值
    /// </summary>
    public void InitData()
    {
        //设置房屋队列倒计时
        //当从服务器得到的升级列表上有东西的时候
        if (houseInfo.upgrade != null && houseInfo.upgrade.Count > 0)
        {
			// endTime is assigned in order: upgrade[1], then harvest[1] for types other than the
			// two factories, then MinValue for an upgraded building, then a non-zero prison end
			// time. Each later assignment that applies overrides the earlier ones.
			endTime = MathCal.ConvertTimestampToDateTime(houseInfo.upgrade[1]);
        }
            //当从服务器得到的收获列表上有东西的时候
        if (houseInfo.housetype != (int)BuildingType.FOOD_FACTORY && houseInfo.housetype != (int)BuildingType.GOLD_FACTORY && houseInfo.harvest != null && houseInfo.harvest.Count > 0)
        {
            endTime = MathCal.ConvertTimestampToDateTime(houseInfo.harvest[1]);
        }
        // MinValue puts the countdown straight into its finished branch in Update; any other
        // status clears isGain.
        if (houseInfo.status == (int)CommonData.BuildingState.UPGRADED)
        {
			isGain = true;					//如果服务器上的状态是升级了的那么在update检测的时候就赋值为真，开始显示收获按钮
            endTime = DateTime.MinValue;	//设置结束时间为最小时间
        }
        else
        {
            isGain = false;
        }
        //为按钮中包含的gridID赋值
        if (gainButton != null)
        {
            gainButton.BuildingID = houseInfo.id;			//在其他地方单机按钮的时候发送信息需要用的
        }

        //创建显示倒计时的label
        if (timeLabel == null)
        {
            // The label is created once, and later InitData calls reuse it.
            CreateTimeLabel();
        }

		// These types, and every code from 600 to 699, animate whatever their status; other types
		// animate only while upgrading or building in the own city.
		if(houseInfo.housetype == (int)BuildingType.PASSIVE_DEFENCE	||
            houseInfo.housetype == (int)BuildingType.POT ||
            houseInfo.housetype == (int)BuildingType.WORKSHOP ||
            
            houseInfo.housetype == (int)BuildingType.SMELTER ||
            (int)(houseInfo.housetype / 100) == 6 ||
            houseInfo.housetype == (int)BuildingType.TOWER ||
            houseInfo.housetype == (int)BuildingType.FOOD_FACTORY ||
            houseInfo.housetype == (int)BuildingType.GOLD_FACTORY)
		{
			if(m_ani!=null)
			{
				m_ani.enabled = true;					//开启动画效果
			}
		}
		else if(houseInfo.status == (int)CommonData.BuildingState.UPGRADING || houseInfo.status == (int)CommonData.BuildingState.BUILDING)
		{
            //判断是否在个人城
            if (m_ani != null)
			{
				if (SceneGameController.isInOwnCity)
				{
					m_ani.enabled = true;					//在自己的城里的时候开启
				}
				else
				{
					m_ani.enabled = false;					//在别人的城市里面关闭
				}
			}
		}
		else
		{
			if(m_ani != null)
			{
				m_ani.enabled = false;						//在其他情况下，那么一律关闭动画效果
			}
		}


        // A prison record overrides the master display: the head icon shows the conquered player's
        // picture and name, and is hidden while gainable or in DEFSULT status.
        if (houseInfo.prison != null)						//在prison里面有数据
        {
            //监狱
            if (sis_SlaveIcon != null)
            {
                sis_SlaveIcon.SetHeadIcon(houseInfo.prison.conqueredpic);		//设置头像
                sis_SlaveIcon.SetName(houseInfo.prison.conqueredname);			//设置名称
                if (isGain)//收获图标显示时
                {
                    NGUITools.SetActive(sis_SlaveIcon.gameObject, false);
                }
                else
                {
                    if (houseInfo.status == (int)CommonData.BuildingState.DEFSULT)
                    {
                        NGUITools.SetActive(sis_SlaveIcon.gameObject, false);		//关闭显示图标
                    }
                    else
                    {
                        NGUITools.SetActive(sis_SlaveIcon.gameObject, true);		//开启显示图标
                    }
                }

				// A zero prison end time leaves endTime as set above.
				if(houseInfo.prison.endTime != 0)
				{
					endTime = MathCal.ConvertTimestampToDateTime(houseInfo.prison.endTime);	//获取上次截止时间
				}
            }
        }
        else if (sis_SlaveIcon != null)	//没有监狱，不是监狱，是君王城或者其他建筑物，那么开始做处理
        {
            //有主人
            if (SceneGameController.isInOwnCity && houseInfo.housetype == (int)(BuildingType.SKY_CASTLE) && CommonData.User.master != null)
            {
                //显示被奴役者
                ShowMasterIcon(CommonData.User.master);		//在个人城中显示自己的主人，不是他人的主人，有区别！
            }
            //当前场景用户有主人
            else if (houseInfo.housetype == (int)(BuildingType.SKY_CASTLE) && CommonData.CurrentSceneUserInfo != null && CommonData.CurrentSceneUserInfo.master != null)
            {
                //显示被奴役者
                ShowMasterIcon(CommonData.CurrentSceneUserInfo.master);
            }
            else
            {
                NGUITools.SetActive(sis_SlaveIcon.gameObject, false);		//没有？隐藏被奴役者头像
            }
        }
    }
		
	//代码段处理倒计时标签的产生
	void CreateTimeLabel()
	{
		// Without a scene UI parent no label is made and timeLabel stays null, which turns off the
		// countdown code in Update.
		if(MainControll.GetInstance().SceneUIParent!=null)
		{
            //获取一个显示倒计时控件
            GameObject go = PublicViewCreate.CreateLabelView(MainControll.GetInstance().SceneUIParent);
			go.transform.localScale = new Vector3(35.0f,35.0f,0.0f);
			timeLabel = go.GetComponentInChildren(typeof(UILabel)) as UILabel;		//通过获得子组件设置倒计时对象
			//设置label颜色
			float temp = 0.00392f;
			// 0.00392 is about 1/255, so the components come out near 1, 0.96 and 0, a yellow.
			timeLabel.color=new Color(temp*255, temp*246, temp*0);					//设置颜色
		}
	}

    /// <summary>
    /// 在建筑物头顶上显示主人
    /// </summary>
    /// <param name="master">主人信息</param>
    public void ShowMasterIcon(Master master)		//在建筑物头顶上显示图标
    {
        // Does nothing when the icon or the master is missing; otherwise the master's farm and id
        // are kept on the icon beside the picture and name.
        if (sis_SlaveIcon != null && master != null)
        {
            sis_SlaveIcon.SetHeadIcon(master.masterPic);
            sis_SlaveIcon.SetName(master.masterName);
            sis_SlaveIcon.n_MasterFarmId = master.masterFarmID;
            sis_SlaveIcon.n_MasterId = master.masterID;
            NGUITools.SetActive(sis_SlaveIcon.gameObject, true);
        }
    }

    /// <summary>
    /// 隐藏主人图标
    /// </summary>
    public void HideMasterIcon()				//在建筑物头顶上隐藏图标
    {
		NGUITools.SetActive(sis_SlaveIcon.gameObject, false);

    }
}
