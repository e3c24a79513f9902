/*
 * Shows one plunder target in a list row and reports taps on the whole row. UpdateData stores the
 * data and formats the name, area, distance, head sprite and background tint. The row's click
 * handler then passes the row object and that stored data to ItemOnClickHandler.
 */
using UnityEngine;
public class PlunderItemScript : DNMonoBehaviour
{
		public UILabel Name;
		public UILabel Area;
		public UILabel Distance;
		public UISprite Pic;
		public UILabel Lv;
		public UISprite Bg;
		public PlunderItemData plunderData;

		public ItemOnClickDelegate ItemOnClickHandler;

		void Start () 
		{
			UIEventListener.Get (this.gameObject).onClick = PlunderItemOnClick;
		}

		public void UpdateData (PlunderItemData data,bool isCity)
		{
				string targetStr = LanguageManager.GetInstance().Get(1000090);
				plunderData = data;
				if(plunderData.citytype == 1)
				{
					targetStr = LanguageManager.GetInstance().Get(1000091);
				}
				// With isCity the name also carries a tag text: 1000091 when citytype is 1,
				// otherwise 1000090.
				if(isCity)
				{
					Name.text = "[4f92d6]" + plunderData.name + "[-] [e16733]Lv" + plunderData.citylv + "[-]  (" + targetStr + ")";
					Lv.text = string.Empty;
				}
				else
				{
					Name.text = "[4f92d6]" + plunderData.name + "[-] [e16733]Lv" + plunderData.citylv + "[-]";
					Lv.text = string.Empty;
				}

				// Longer area strings are cut to 11 characters followed by "....", so a
				// 15-character value keeps only its first 11.
				if (plunderData.lbs.Length <= 11) {
					Area.text = plunderData.lbs;
				} else {
					Area.text = plunderData.lbs.Substring (0, 11) + "....";
				}

				string distance = "";
				// Integer division: 1500 shows as "1Km", while 1000 shows as "1000m".
				if (data.distance > 1000) {
						distance = (data.distance / 1000).ToString () + "Km";
				} else {
						distance = (data.distance).ToString () + "m";
				}

				Distance.text = string.Format (LanguageManager.GetInstance().Get(1000173), distance);
				Pic.spriteName = UserInfo.GetHeadNameByPicId (data.pic);
				if (data.type == 0) {
						//已拾取过
						Bg.color = Color.white;
				} else {
						//未拾取
						Bg.color = new Color32(233,233,233,233);
				}

		}

		private void PlunderItemOnClick(GameObject go)
		{
				if (ItemOnClickHandler != null) {
						ItemOnClickHandler (go, plunderData);
				}
		}

		public delegate void ItemOnClickDelegate (GameObject go, PlunderItemData data);
}
