/*
 * Presents one city entry from a PlunderItemData and forwards the player's taps on it. UpdateData
 * stores the data, fills the name and distance labels, picks the icon and records the icon's
 * normal and enlarged scales. Start attaches NGUI listeners so that each of the four action
 * sprites reports the stored data, its BtnType and go_ClickBtn to BtnOnClickHandler. A tap on the
 * city icon calls IconOnClickHandler and then activates go_ClickBtn, and pressing the icon tweens
 * it between the two recorded scales. PlunderItemData is filled field by field from a server
 * dictionary.
 */
using System.Collections.Generic;
using ProtocolBuf;
using DataTable;
using UnityEngine;

public class CityItemScript: MonoBehaviour {
		public UILabel lab_Name;
		public UISprite spr_CityIcon;
		public UILabel lab_Distance;
		public UISprite spr_Plunder;
		public UISprite spr_Visit;
		public UISprite spr_Msg;
		public UISprite spr_Friend;
		public GameObject go_ClickBtn;
		public UISprite spr_NameBg;
		public BtnOnClickDelegate BtnOnClickHandler;
		public IconOnClickDel IconOnClickHandler;

		/// <summary>
		/// The last data given to UpdateData; every click handler passes this same reference on,
		/// and it stays null until UpdateData runs.
		/// </summary>
		private PlunderItemData itemData;
		private Vector3 originVector;
		private Vector3 zoomVector;

		public enum BtnType
		{
			Plunder,
			Visit,
			Msg,
			Friend
		}

		void Start () 
		{
				UIEventListener.Get (spr_CityIcon.gameObject).onClick = CityItemOnClick;
				UIEventListener.Get (spr_Plunder.gameObject).onClick = PlunderOnClick;
				UIEventListener.Get (spr_Visit.gameObject).onClick = VisitOnClick;
				UIEventListener.Get (spr_Msg.gameObject).onClick = MsgOnClick;
				UIEventListener.Get (spr_Friend.gameObject).onClick = FriendOnClick;
				UIEventListener.Get (spr_CityIcon.gameObject).onPress = OnPressHandler;
		}

		private void PlunderOnClick(GameObject target)
		{
				if (BtnOnClickHandler != null) {
						BtnOnClickHandler(itemData, BtnType.Plunder, go_ClickBtn);
				}

		}

		private void VisitOnClick(GameObject target)
		{
				if (BtnOnClickHandler != null) {
						BtnOnClickHandler(itemData, BtnType.Visit, go_ClickBtn);
				}
		}
		
		private void MsgOnClick(GameObject target)
		{
				if (BtnOnClickHandler != null) {
						BtnOnClickHandler(itemData, BtnType.Msg, go_ClickBtn);
				}
		}
		
		private void FriendOnClick(GameObject target)
		{
				if (BtnOnClickHandler != null) {
						BtnOnClickHandler(itemData, BtnType.Friend, go_ClickBtn);
				}
		}

		private void CityItemOnClick(GameObject targert)
		{
				if (IconOnClickHandler != null)
						IconOnClickHandler (itemData, go_ClickBtn);				
				// go_ClickBtn is activated only after the icon handler has run, so the handler
				// sees it in its earlier state.
				NGUITools.SetActive (go_ClickBtn, true);
		}

		public void UpdateData(PlunderItemData data)
		{
				itemData = data;
				lab_Name.text = string.Format(LanguageManager.GetInstance().Get(1000361), data.citylv, data.name);
                // The background width follows the rendered text: printed width times the label's
                // x scale, plus 20 units of padding. A 100-wide string on a label scaled by 0.5
                // gives 70.
                float lab_width = lab_Name.font.CalculatePrintedSize(lab_Name.text, true, UIFont.SymbolStyle.Uncolored).x * lab_Name.transform.localScale.x + 20;
                spr_NameBg.transform.localScale = new Vector3(lab_width, spr_NameBg.transform.localScale.y, spr_NameBg.transform.localScale.z);
				string distance_temp = "";
				// Integer division truncates: 2500 shows as 2 with unit text 1000369, while
				// exactly 1000 is not above the threshold and shows as 1000 with unit text
				// 1000368.
				if (data.distance > 1000) {
						distance_temp = (data.distance / 1000).ToString () + LanguageManager.GetInstance().Get(1000369);
				} else {
						distance_temp = (data.distance).ToString () + LanguageManager.GetInstance().Get(1000368);
				}
				
				lab_Distance.text = string.Format(LanguageManager.GetInstance().Get(1000362), distance_temp);
				spr_CityIcon.spriteName = IconHelper.GetCityIconByLevel (data.farmLevel);
				spr_CityIcon.MakePixelPerfect ();
				// The scales are captured after MakePixelPerfect, so the press tween returns to
				// the icon's native size. zoomVector is 1.2 times that size, so (50,50,1) becomes
				// (60,60,1.2).
				originVector = spr_CityIcon.gameObject.transform.localScale;
				zoomVector = Vector3.Scale (originVector, new Vector3 (1.2f, 1.2f, 1.2f));
		}

		private void OnPressHandler (GameObject go, bool state)
		{
				// Pressing grows the icon toward zoomVector and releasing shrinks it back to
				// originVector, each over 0.2 seconds.
				TweenScale.Begin (go, 0.2F, state ? zoomVector : originVector).method = UITweener.Method.EaseInOut;
		}

		/// <summary>
		/// Receives the row's data, which of the four action sprites was tapped, and go_ClickBtn.
		/// </summary>
		public delegate void BtnOnClickDelegate (PlunderItemData itemData, BtnType type, GameObject go_ClickBtn);

		public delegate void IconOnClickDel (PlunderItemData data, GameObject go_ClickBtn);
}



/// <summary>
/// Plain data for one target; the parameterless constructor leaves the ints at 0 and the strings
/// null.
/// </summary>
public class PlunderItemData
{
		public int id;
		public int citytype;
		public int citylv;
		public string corps;
		public string lbs;
		public int pic;
		public int manorid;
		public int distance;
		public string name;
		public int type;
		public int duration;
		public int farmLevel;
		public string context;

		public PlunderItemData ()
		{
		}

		public PlunderItemData (Dictionary<string, object> dic)
		{
				this.id = DictionaryUnity.GetSafeIntValue (dic, "id");
				this.citytype = DictionaryUnity.GetSafeIntValue (dic, "citytype");
				this.citylv = DictionaryUnity.GetSafeIntValue (dic, "citylv");
				this.corps = DictionaryUnity.GetSafeStringValue (dic, "corps");
				this.lbs = DictionaryUnity.GetSafeStringValue (dic, "lbs");
				this.name = DictionaryUnity.GetSafeStringValue (dic, "name");
				this.manorid = DictionaryUnity.GetSafeIntValue (dic, "manorid");
				this.pic = DictionaryUnity.GetSafeIntValue (dic, "pic");
				this.type = DictionaryUnity.GetSafeIntValue (dic, "type");
				this.distance = DictionaryUnity.GetSafeIntValue (dic, "distance");
				this.duration = DictionaryUnity.GetSafeIntValue (dic, "duration");
				// farmLevel is read from the key "farmlev"; every other field uses its own name as
				// the key.
				this.farmLevel = DictionaryUnity.GetSafeIntValue (dic, "farmlev");
				this.context = DictionaryUnity.GetSafeStringValue (dic, "context");
		}
		
}
