/*
 * Technology upgrade window for one building. init stores the building id, requests the building
 * info and hides the detail panel; the reply fills the item slots in order and enables clicks only
 * on items that can be upgraded. Clicking an item checks it, unchecks the previous one, remembers
 * its type, and opens the detail panel when gold and food both suffice. Confirming there sends the
 * upgrade request for that type; a successful reply sets the building's end time and status,
 * closes the window, and refreshes the building in the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class TechnologyViewScript : DNWindow {
		private TechnologyItemScript now;
		private int _nowSedType;
		public GameObject Cancel;
		public UILabel Title;
        public List<TechnologyItemScript> m_ItemList;
        public TechnologyInfoViewScript ItemInfoView;
		private int _buildingID;
        private void Awake()
        {  
            UIEventListener.Get(Cancel).onClick = CancelOnClickHandler;
            // The detail panel reports confirm and close back through these two handlers.
            ItemInfoView.OkClickHandler += DeterClickHandler;
            ItemInfoView.CloseClickHandler += CloseOnClickHandler;
            NGUITools.SetActive(ItemInfoView.gameObject, false);
            Bind(OpManager.OP_MANORS_BUILDING_INFO, ServerResultHandler);
            Bind(OpManager.OP_MANORS_TECHNOLOGY_UP, UpServerResultHandler);
        }

        public void init(int id) {
			_buildingID = id;
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["manorid"] = CommonData.CurrentManorId;
            data["houseid"] = id;
            SendOP(OpManager.OP_MANORS_BUILDING_INFO, data, true);
			// Clears the selection so a reopened window starts with nothing checked.
			now = null;
			NGUITools.SetActive (ItemInfoView.gameObject, false);
        }

        private void ServerResultHandler(int receiveOP, Dictionary<string, object> msg)
        {
            WaitingView.Close();
            if ((int) msg["ret"] == 0)
            {
                if (msg.ContainsKey("tech"))
                {
                    List<object> techs = msg["tech"] as List<object>;
                    int count = techs.Count;

                    for (int i = 0; i<count; i++)
                    {
                        Dictionary<string, object> dicTmp = techs[i] as Dictionary<string, object>;
                        Technology technology = Technology.CreateFromJson(dicTmp);
                        // Tech entries map to m_ItemList by position: the i-th entry fills the
                        // i-th slot.
                        TechnologyItemScript tmi = m_ItemList[i];
						tmi.UpdateData(technology);
						if(!technology.canUpdate){
							// Clearing onClick makes slots that can't be upgraded ignore clicks.
							UIEventListener.Get(tmi.gameObject).onClick=null;
						}else{
							UIEventListener.Get(tmi.gameObject).onClick=ItemOnClickHandler;
						}
                    }
                }
				// The title key is built from the building type: type 2 gives 3100000 + 200 + 1 =
				// 3100201.
				Title.text = LanguageManager.GetInstance().Get(3100000+(int)msg["type"]*100+1);
            }
        }

        private void UpServerResultHandler(int receiveOP, Dictionary<string, object> msg)
        {
            WaitingView.Close();
            if ((int) msg["ret"] == 0)
            {
                var id = (int) msg["id"];
                var etime = (int) msg["etime"];

                var building = DataManager.GetBuildingByID(id);
                if (building != null)
                {
                    var dEndTime = MathCal.ConvertTimestampToDateTime(etime);
                    building.endTime = dEndTime;
                    building.houseInfo.status = 3;
                    // The window closes and OptionOpen is cleared only when the building is found
                    // locally; the scene refresh below runs either way.
                    CancelOnClickHandler(this.gameObject);
                }
                SceneGameController.GetInstance().UpdateBuildingInfo(id);
            }
        }

        private  void CancelOnClickHandler(GameObject target)
        {
			Show (false);
			StateManager.GetInstance().setState(StateType.OptionOpen,false);
        }
		private void CloseOnClickHandler(){
			now.NotCheck();
			now=null;
		}
		private void ItemOnClickHandler(GameObject target){
			TechnologyItemScript tis = target.GetComponent<TechnologyItemScript>();
			tis.Checked();
			// Integer division drops the last two digits, so itemId 1203 gives 12, which
			// DeterClickHandler sends as soldiertype.
			_nowSedType = tis.technology.itemId/100;
			if(now != null){
				now.NotCheck();
			}
			now = tis;

			// When gold or food is short the item stays checked but the panel stays closed and an
			// error message is queued.
			if (tis.IsGoldEnough && tis.IsFoodEnough) {
				NGUITools.SetActive(ItemInfoView.gameObject, true);
				ItemInfoView.UpdateData (tis.technology);
			} else {
				
				ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance ().Get (3000041));
			}
		}

		private void DeterClickHandler(){
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["farmid"] = CommonData.CurrentManorId;
            data["playbuildid"] = _buildingID;
            data["soldiertype"] = _nowSedType;
            SendOP(OpManager.OP_MANORS_TECHNOLOGY_UP, data, true);
		}

		/// <summary>
		/// new hides rather than overrides the base Show, so calls made through a DNWindow
		/// reference go straight to the base.
		/// </summary>
		public new void Show (bool bopen)
		{
			base.Show (bopen);
		}
}
