/*
 * Timed reward window. Opening it sends a type 0 request for the current reward state; the two
 * buttons send type 1 and type 2 claims on the same op. Every reply goes through
 * DealTradePackager, which stores the start and end times and the server-to-local clock offset,
 * sets the button sprites and shows the food and gold amounts. While the reward can't be claimed,
 * Update counts down to the start time. It requests fresh data once when the start time passes and
 * once when the end time passes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TradeViewScript : DNWindow
{
		public GameObject go_Close;
		public GameObject go_Gold;
		public GameObject go_Food;
		public GameObject go_BtnNormal;
		public GameObject go_BtnPlus;
		public UILabel lab_GoldNum;
		public UILabel lab_FoodNum;
		public UILabel lab_GoldPlus;
		public UILabel lab_FoodPlus;
		public UILabel lab_NextTimeAtButton;
		public List<string> str_ButtonSpriteName;
		public UISprite spr_NormalSprite;
		public UISprite spr_PlusSprite;
		/// <summary>
		/// Determine whether this instance can get award.
		/// true: can get , false: can not get.
		/// </summary>
		private bool m_CanGetAward;
		/// <summary>
		/// Server times converted from timestamps; Update compares them with local time plus
		/// CommonData.TimeOffset.
		/// </summary>
		private DateTime m_StartTime;
		private DateTime m_EndTime;
		/// <summary>
		/// Set by each successful reply and cleared on close; Update does nothing until it is set.
		/// </summary>
		private bool m_hasInitData;
	private bool m_hasRefreshData;
	/// <summary>
	/// Both flags keep Update from sending a refresh every frame once a time has passed.
	/// </summary>
	private bool m_hasRefreshNextData;

		public override void LGAwake ()
		{
				Bind(OpManager.OP_DAILY_TIMINGAWARD,DealTradePackager);
		}

		// Use this for initialization
		void Start ()
		{
				UIEventListener.Get (go_Close).onClick = CloseOnClickHandler;
				UIEventListener.Get (go_BtnNormal).onClick = TradeButtonOnClickHandler;
				UIEventListener.Get (go_BtnPlus).onClick = TradeButtonOnClickHandler;
		}

		public override void Show (bool bopen)
		{
				if (bopen) {
						SendGetTradeDataMessage ();
						// Reset on each open so the end-time refresh can fire again.
						m_hasRefreshNextData = false;
				} else {
						m_hasInitData = false;
				}

				base.Show (bopen);
		}

		private void CloseOnClickHandler (GameObject target)
		{
				Show (false);
		}

		private void TradeButtonOnClickHandler (GameObject target)
		{
				Dictionary<string,object> dic = new Dictionary<string, object> ();
				dic ["playerid"] = CommonData.User.id;
				if (target == go_BtnNormal) {
						dic ["type"] = 1;
				} else if (target == go_BtnPlus) {
			    
						dic ["type"] = 2;
				}
				SendOP (OpManager.OP_DAILY_TIMINGAWARD, dic, true);
		}

		// Update is called once per frame
		void Update ()
		{
				if (m_hasInitData) {
						if (!m_CanGetAward) {
								if (m_StartTime.CompareTo (System.DateTime.Now + CommonData.TimeOffset) > 0) {
										// Remaining time is the start time minus the corrected
										// local time; a gap of 1 h 5 m 9 s shows as 01:05:09.
										TimeSpan timeDifference = m_StartTime - System.DateTime.Now - CommonData.TimeOffset;
										
										lab_NextTimeAtButton.text = timeDifference.Hours.ToString ("D2") + ":" + timeDifference.Minutes.ToString ("D2") + ":" + timeDifference.Seconds.ToString ("D2");
					    
										// Re-arms the one-shot refresh for when the countdown
										// reaches zero.
										m_hasRefreshData = false;
								} else if (!m_hasRefreshData) {
										
										SendGetTradeDataMessage ();
										m_hasRefreshData = true;
								}
						}
						// Runs whether or not the reward can be claimed, so the state is fetched
						// again once the period ends.
						if (m_EndTime.CompareTo (System.DateTime.Now + CommonData.TimeOffset) < 0 && !m_hasRefreshNextData) {
								SendGetTradeDataMessage ();
								m_hasRefreshNextData = true;
						}
				}
		}

		private void SendGetTradeDataMessage ()
		{
				Dictionary<string,object> dic = new Dictionary<string, object> ();
				dic ["playerid"] = CommonData.User.id;
				dic ["type"] = 0;
				SendOP (OpManager.OP_DAILY_TIMINGAWARD, dic, true);
		}
	
		private void DealTradePackager (int receiveOP, Dictionary<string, object> msg)
		{ 
				WaitingView.Close ();
				if ((int)msg ["ret"] == 0) {
						int state = GetSafeIntValue (msg, "state");
						int food = GetSafeIntValue (msg, "food");
						int gold = GetSafeIntValue (msg, "money");
						int multiple = GetSafeIntValue (msg, "multiple");
						m_StartTime = MathCal.ConvertTimestampToDateTime (GetSafeIntValue (msg, "stime"));
						m_EndTime = MathCal.ConvertTimestampToDateTime (GetSafeIntValue (msg, "etime"));
						DateTime serverTimestamp = MathCal.ConvertTimestampToDateTime (GetSafeIntValue (msg, "ntime"));
						// TimeOffset is server time minus local time; adding it to DateTime.Now
						// here and elsewhere gives an estimate of server time.
						CommonData.TimeOffset = serverTimestamp - System.DateTime.Now;
						// State 0 means the reward can be claimed: both buttons get the first
						// sprite and a fixed text replaces the countdown; any other state uses the
						// second sprite and Update writes the countdown.
						if (state == 0) {
								m_CanGetAward = true;
								spr_NormalSprite.spriteName = str_ButtonSpriteName [0];
								spr_PlusSprite.spriteName = str_ButtonSpriteName [0];
								lab_NextTimeAtButton.text = LanguageManager.GetInstance ().Get (2000582);

						} else {

								m_CanGetAward = false;
								spr_NormalSprite.spriteName = str_ButtonSpriteName [1];
								spr_PlusSprite.spriteName = str_ButtonSpriteName [1];
						}
						if (food != 0) {
								NGUITools.SetActive (go_Food, true);
								lab_FoodNum.text = food.ToString ();
								// The multiplier label is written only when the multiple is above
								// 1; otherwise it keeps its previous text.
								if (multiple > 1) {
										lab_FoodPlus.text = "x" + multiple;
								}
						} else {
								NGUITools.SetActive (go_Food, false);
						}
						if (gold != 0) {
								NGUITools.SetActive (go_Gold, true);
								lab_GoldNum.text = gold.ToString ();
								if (multiple > 1) {
										lab_GoldPlus.text = "x" + multiple;
								}
						} else {
								NGUITools.SetActive (go_Gold, false);
						}
						m_hasInitData = true;
						// Base manor info is reloaded after each successful reply.
						SceneGameController.GetInstance ().GetBaseManiorInfo ();
				}
		}
}
