/*
 * Drives the level-up popup. LGAwake wires the close button and loads a JSON reward table keyed by
 * level. UpdateData looks up the new level's entries, grows a pooled row list when needed, and
 * fills or hides the rows. Show(true) reparents the window, plays music and starts a 0.5 s
 * scale-in that Update animates; Update also spawns fireworks while allowed. Closing destroys the
 * fireworks, and Show(false) notifies the main controller and may start guide steps, depending on
 * the level and the user's guide progress.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Up view script. 升级窗口脚本
/// </summary>
public class UpViewScript : DNWindow {

    public GameObject Close;
    public GameObject ItemList;
    public GameObject Item;
    public UILabel m_Level;
    string _level;
    string _levelString;
    /// <summary>
    /// Parsed reward table: level strings mapped to lists of entries holding "effect" and "icon".
    /// </summary>
    Dictionary<string, object> _UpData;

    #region 烟火
    public GameObject pre_FireWork;
    public GameObject go_FireWorks;
    public List<GameObject> list_FireWorks;
    #endregion
    private bool m_IsShowView;
    private float m_StartTime;
    /// <summary>
    /// Live firework count, raised by GenerateFireWorks through ref and lowered by
    /// OnCompleteFireDrop.
    /// </summary>
    private int fireCount = 0;
    bool IsOpen;

    Dictionary<string, int> _listData = new Dictionary<string, int>();
    ArrayList _itemList = new ArrayList();
    private System.Random ran = new System.Random();

	private bool AllowFireWork = true;
	
    public override void LGAwake()
    {
        // Layout keys read by PublicViewCreate.AddListView; the "num" key is set per call in
        // UpdateData.
        _listData["row"] = 0;
        _listData["cols"] = 1;
        _listData["width"] = 0;
        _listData["height"] = 70;
        _listData["direction"] = 0;
        UIEventListener.Get(Close).onClick = CloseOnClickHandler;

        // _UpData must be loaded here before UpdateData runs, since UpdateData looks levels up in
        // it.
        LoadUpData();

    }
    public void UpdateData(Dictionary<string, object> data)
    {
        
            // _level is kept as a string: it is the lookup key into _UpData and is parsed back to
            // an int in Show(false).
            _level = this.GetSafeIntValue(data, "newlev").ToString();
        string tempString = string.Format(LanguageManager.GetInstance().Get(1000014), _level);
        _levelString = tempString;
            List<object> itemList = this.GetSafeListValue(_UpData, _level);
        int count = itemList.Count;
        // The pool only grows: with 3 existing rows and 5 entries, num is 2 and two rows are
        // added; surplus rows are hidden below rather than destroyed.
        if (count > _itemList.Count)
        {
            _listData["num"] = count - _itemList.Count;

            _itemList = PublicViewCreate.AddListView(_listData, ItemList, Item, _itemList);
        }
        for (int i = 0; i < _itemList.Count; i++)
        {
            GameObject go = _itemList[i] as GameObject;
            if (i < count)
            {
                NGUITools.SetActive(go,true);
                Dictionary<string, object> temp = itemList[i] as Dictionary<string, object>;
                PublicItem2Script itemscript = go.GetComponent<PublicItem2Script>();
                itemscript.UpdateData(GetSafeStringValue(temp,"effect"), this.GetSafeIntValue(temp, "icon"),true);


            }
            else
            {
                NGUITools.SetActive(go, false);
            }


        
        }
    }

    void Update()
    {
        // The label is rewritten every frame from the string prepared in UpdateData.
        m_Level.text = _levelString;
        if (m_IsShowView)
        {


            // t is the elapsed time times 2, so the scale reaches 1 after 0.5 s; at 0.25 s it is
            // 0.85. Vector3.Lerp clamps t, so later frames stay at 1.
            gameObject.transform.localScale = Vector3.Lerp(new Vector3(0.7f, 0.7f, 1f), new Vector3(1f, 1f, 1f), (Time.time - m_StartTime) * 2f);
            if (Time.time - m_StartTime >= 0.5f)
            {
                m_IsShowView = false;


            }
            if (IsOpen)
            {
                // While the scale-in runs and the window is open, touch input is switched off
                // every frame.
                TouchControler.isTouchAble = false;
            }

        }

        #region 烟花效果

        // Spawning stops once 150 fireworks are alive or after a close click clears AllowFireWork.
        if (AllowFireWork)
            if (fireCount < 150)
                FireWorks.GenerateFireWorks(go_FireWorks, pre_FireWork, gameObject, list_FireWorks, ref fireCount);
        #endregion




    }
    /// <summary>
    /// Close on click handler.
    /// </summary>
    private void CloseOnClickHandler(GameObject target)
    {
		// Stops spawning, destroys the existing fireworks and resets the counter before the window
		// is hidden.
		AllowFireWork = false;
		foreach (GameObject fire in list_FireWorks)
        {
            Destroy(fire);
        }

        fireCount = 0;
        Show(false);
    }
    public override void Show(bool bopen)
    {
        IsOpen = bopen;

		// Set back to true on every call, whether opening or closing.
		AllowFireWork = true;
        base.Show(bopen);
        if (!bopen)
        {
			
            MainControll.GetInstance().UpViewCloseHandler();
            if (BeginnersGuideController.GetInstance() !=null&&BeginnersGuideController.GetInstance().b_isGuide) { TouchControler.isTouchAble = false; }
            Debug.Log("CurrentCityLevel"+this._level);
            // Needs UpdateData to have set _level first. A level above 5 with isteached at most 11
            // starts step two; a level above 7 with an unfinished guide starts step three.
            if (int.Parse(_level) > 5 && CommonData.User.isteached <= 11)
            {
                DNWindow.CloseAll();
                MainControll.GetInstance().StartKeyStepTwo();

            }
            if (int.Parse(_level) > 7 && CommonData.User.isteached != MainControll.GetInstance().n_FinishedGuide)
            {
                DNWindow.CloseAll();
                MainControll.GetInstance().StartKeyStepThree();
            }
            SceneGameController.GetInstance().UpdateManorsMessage();
			
        }
        else
        {
            // The popup is moved under the current main panel, except when that panel is the
            // battle scene's.
            if (ResourcesManager.currentMainPanelTransform != ResourcesManager.BattleScenePanelTransform)
            {
                this.gameObject.transform.parent = ResourcesManager.currentMainPanelTransform;
            }
            MusicPlayer.GetInstance().ShowUpMusic();
            m_IsShowView = true;
            // Starting scale and time anchor the Lerp in Update.
            gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            gameObject.transform.localPosition = new Vector3(0f, -20f, -35f);
            m_StartTime = Time.time;

        }



    }

    private void LoadUpData()
    {
        string file = TxtHelper.ReadTxtFileToString("TxtFiles/LevelUpData");
       _UpData = Json.Deserialize(file) as Dictionary<string, object>;
    }

    private void OnCompleteFireDrop(GameObject go)
    {
        // Freeing a slot lets Update spawn another firework under the 150 cap.
        fireCount--;
        Destroy(go);
    }

}
