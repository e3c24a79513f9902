/*
 * Shows the player's troops walking over a scrolling background. SetTroopWalk spawns a walking
 * sprite for each left-troop entry and resets the scroll. Update then moves the background
 * container left by rate every frame, and each time a new page is passed, the panel just scrolled
 * past is moved three widths ahead. The back button makes all spawned soldiers disappear, hides
 * the view and fires OnTroopEnd.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleTroop : MonoBehaviour {
    public delegate void TroopEnd();

    public TroopEnd OnTroopEnd;

    public GameObject battleWaysTemplate;
    public GameObject btnBack;
    List<SoldierSprite> mySoldiers = new List<SoldierSprite>();
    public float  rate;
    public GameObject bg1;
    public GameObject bg2;
    public GameObject bg3;
    public Transform   bgstrans;

    private int screenWith = 960;
    private float dic = 0.0010416667f;
    private Vector3 currenPosition;
    public int currentPage = 0;
	void Start () {
      UIEventListener.Get(btnBack).onClick = BackDelegate;
      RestBg();


	}
    void BackDelegate(GameObject go)
    {
        if(mySoldiers.Count > 0)
        {
            for(int i = 0; i < mySoldiers.Count; i++)
            {
                SoldierSprite soldierSprite =  mySoldiers[i];
                soldierSprite.Disappear();
            }
        }
        mySoldiers.Clear();
        NGUITools.SetActive(this.gameObject,false);
        if(OnTroopEnd!=null)
        {
            OnTroopEnd();
        }
    }
    public void SetTroopWalk(BattleData data)
    {
        Debug.Log(data.LeftTroops.Count);
        SetMySoldierWittInfos(data.LeftTroops);
        RestBg();
    }
    /// <summary>
    /// Lays the three panels side by side at 0, 960 and 1920 and restarts from page 0.
    /// </summary>
    void RestBg()
    {
        bgstrans.localPosition = new Vector3(0,0,10);
        bg1.transform.localPosition = new Vector3(0, 0, 10);
        bg2.transform.localPosition = new Vector3(screenWith, 0, 10);
        bg3.transform.localPosition = new Vector3(screenWith*2, 0, 10);
        currenPosition = new Vector3(0, 0, 10);

        currentPage = 0;
    }
    // 显示我方
    void SetMySoldierWittInfos(Dictionary<int,SoldierInfo> infos)
    {
        foreach (KeyValuePair<int, SoldierInfo> item in infos)
        {
            SetSoldierBySoldierInfo(item.Value, true, false);
        }
    }
    // 根据id和坐标生成 小怪   bEnermy判断是否是敌人
    void SetSoldierBySoldierInfo(SoldierInfo info, bool bManager, bool bEremy)
    {
         SoldierSprite temp = BattleSoldierManager.GetInstance().CreatesoldierBySoldierId(info, battleWaysTemplate);
        if (temp == null)
        {
            MyDebug.LogError("BattleGameController SetSoldierByIdAndPosition:can not find SoldierSprite");
            return;
        }
        mySoldiers.Add(temp);
        temp.SoldierInfos = info;
        temp.ParentPositon = battleWaysTemplate.transform.localPosition;
        temp.CurrentPosition = info.Position;
        temp.PlayWalk();
    }

    void ResetBg(int currentPosition)
    {

    }
	void Update () {
      
        // rate is applied per frame, so the scroll speed follows the frame rate.
        currenPosition.x -= rate;
	    SetBgPosition(currenPosition);

	}
    void SetBgPosition(Vector3 vec)
    {
        float x = vec.x;
        bgstrans.localPosition = vec;
        // Multiplying by dic turns scrolled distance into pages of 960 units; e.g. x = -970 gives
        // (970 - 10) * dic = 1, so page 1.
        int page = (int)((0-x-10)*dic);

        if(page > currentPage)
        {
            Debug.LogWarning(page);
            Debug.LogWarning(currentPage);
            Vector3 temp;
            GameObject go = null;
            // Panels leave the screen in bg1, bg2, bg3 order, so currentPage % 3 picks the one
            // just passed; moving it by 3 * 960 places it after the other two, e.g. bg1 goes from
            // 0 to 2880.
            if(currentPage%3 == 0)
            {
              go = bg1;
            }
            else if(currentPage%3==1)
            {
                go = bg2;
            }else
            {
                go = bg3;
            }
            temp = go.transform.localPosition;
            temp.x += screenWith * 3;
            go.transform.localPosition = temp;
            currentPage = page;
        }

    }
}
