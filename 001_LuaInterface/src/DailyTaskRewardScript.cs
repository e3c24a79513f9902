/*
 * Holds one reward record, built from a server dictionary that the daily and sign-in views both
 * query. The constructor reads each field with DictionaryUnity's safe getters and passes signtime
 * through MathCal.ConvertTimestampToDateTime. It also packs the five reward states into
 * RewardStateList, so views can index them by icon position. The parameterless constructor leaves
 * every field at its default and both lists empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DailyTaskRewardScript
{
	//每日任务Id
	public int ID;
	//玩家Id
	public int PlayerID;
	//任务类型
	public int Type;
	//当前积分
	public int Integral;
	//每日任务签到时间
	public DateTime SignTime;
	//每日奖励1领取状态
	public int Reward1State;
	//每日奖励2领取状态
	public int Reward2State;
	//每日奖励3领取状态
	public int Reward3State;
	//每日奖励4领取状态
	public int Reward4State;
	//每日奖励5领取状态
	public int Reward5State;
	
	/// <summary>
	/// Position i holds the value of Reward(i+1)State as read at construction. The ints are copies,
	/// so later writes to a RewardNState field do not change this list.
	/// </summary>
	public List<int>RewardStateList=new List<int>();
	
	//签到项
	public List<object>itemDescription=new List<object>();

	public DailyTaskRewardScript ()
	{
		
	}
	/// <summary>
	//构造函数
	/// </summary>
	/// <param name="dic">传入进来的数据列表</param>
	public DailyTaskRewardScript (Dictionary<string, object> dic)
	{
		// With a null dictionary, both lists stay empty and every field keeps its default.
		if (dic != null) {
			ID = DictionaryUnity.GetSafeIntValue (dic, "id");
			PlayerID = DictionaryUnity.GetSafeIntValue (dic, "playerid");
			Type = DictionaryUnity.GetSafeIntValue (dic, "type");
			Integral = DictionaryUnity.GetSafeIntValue (dic, "integral");
			SignTime = MathCal.ConvertTimestampToDateTime<int> (DictionaryUnity.GetSafeIntValue (dic, "signtime"));
			Reward1State = DictionaryUnity.GetSafeIntValue (dic, "reward1state");
			Reward2State = DictionaryUnity.GetSafeIntValue (dic, "reward2state");
			Reward3State = DictionaryUnity.GetSafeIntValue (dic, "reward3state");
			Reward4State = DictionaryUnity.GetSafeIntValue (dic, "reward4state");
			Reward5State = DictionaryUnity.GetSafeIntValue (dic, "reward5state");
			RewardStateList.Add(Reward1State);
			RewardStateList.Add(Reward2State);
			RewardStateList.Add(Reward3State);
			RewardStateList.Add(Reward4State);
			RewardStateList.Add(Reward5State);
			
			// Replaces the empty list created above; the views read it from index 0, using entry
			// n-1 for box n.
			itemDescription = DictionaryUnity.GetSafeListValue (dic, "itemdescription");
		}
	}

}
