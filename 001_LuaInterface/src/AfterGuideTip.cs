/*
 * Steps through a sequence of guide pictures, one per click on go_BG, and closes itself after the
 * last one. Each click advances m_Index, shows only the matching sprite and hides the rest. Past
 * the end, touch input is turned back on and the object is destroyed. A bound reply for
 * OpManager.OP_DAYREWARD_SIGN with ret 0 moves the sign reward window into place and initialises
 * it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AfterGuideTip : DNWindow {
	public List<UISprite> spr_BGList;
	public GameObject go_BG;
	private int m_Index = 0; //索引 超过索引最大值则关闭提示

	// Use this for initialization
	void Start () {
		UIEventListener.Get(go_BG.gameObject).onClick = BGOnClickHandler;
		this.Bind(OpManager.OP_DAYREWARD_SIGN, SignSerRetHandler);
		this.m_Index = 0;
	}


	private void BGOnClickHandler(GameObject target){
		// Incrementing before the check means that with three sprites the first click shows index
		// 1, the second shows index 2, and the third closes the guide.
		m_Index ++;
		if(m_Index < spr_BGList.Count)
		{
			for(int i=0;i<spr_BGList.Count;i++)
			{
				if(i==m_Index)
				{
					NGUITools.SetActive(spr_BGList[i].gameObject, true);
				}
				else
				{
					NGUITools.SetActive(spr_BGList[i].gameObject, false);
				}
			}

		}
		else
		{
			TouchControler.isTouchAble = true;
			Destroy(this.gameObject);
			DateTime serTime = MathCal.ConvertTimestampToDateTime<int>(CommonData.User.lastSignTime);//转化为标准时间戳
			if (serTime.Date.CompareTo(DateTime.Now)!= 0)
			{
				Dictionary<string,object> canshu = new Dictionary<string, object>();
			}
		}
	}

	private void SignSerRetHandler(int receiveOP,Dictionary<string,object> msg){
		if((int)msg["ret"] == 0)
		{
			GameObject sign = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_SignView);
			if(sign == null)
			{
				Debug.LogError("can not find SignRewardView");
				return ;
			}
			sign.transform.localPosition = new Vector3(0,0,-90f);
			SignRewardViewScript signScript = sign.GetComponent<SignRewardViewScript>();
			signScript.Init();
		}
	}
}
