/*
 * Shows a single item or skill tooltip panel, lays it out, and hides it on a timer or on click.
 * Start stores the instance, hooks the background click and hides the panel. The ShowView
 * overloads all call the two-argument ShowView, which fills, stacks and sizes the labels and then
 * resets the fade timer. Update fades the panel out and can refresh a countdown line. Callers that
 * move the panel or set IsShowTime must do so after ShowView, because ShowView resets position and
 * flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class TipViewScript : LGClass {
	public UISlicedSprite background;
	public UILabel Name;
	public UILabel Description;
	public UILabel Property;
	public UILabel Infos;
	public UISprite Icon;
	
	/// <summary>
	/// Set in Start, so GetInstance returns null and logs an error until Start has run.
	/// </summary>
	private static TipViewScript instance;
	
	/// <summary>
	/// When false, Update never fades the tooltip out, so only a click or a HideView call can close
	/// it.
	/// </summary>
	public bool isRelease = true;
	
	private bool isShow;
	/// <summary>
	/// Time.time at the last ShowView; the fade begins 2 seconds after it.
	/// </summary>
	private float time;
	
	private bool isPressClosed;
	public bool IsPressClosed {
		get {
			return this.isPressClosed;
		}
		set {
			this.isPressClosed = value;
			
			// A zero-size collider means the background can no longer be clicked, so
			// BgOnClickHandler cannot fire.
			BoxCollider boxCollider = background.GetComponent<BoxCollider>();
			if (value) {
				boxCollider.size = new Vector3(10f,10f,0f);
			} else {
				boxCollider.size = new Vector3(0f,0f,0f);
			}
		}
	}
	
	public bool IsShowTime;
	public int eTime;
	
	public static TipViewScript GetInstance() {
		if (TipViewScript.instance == null) {
			Debug.LogError("TipViewScript instance is null");
		}
		return TipViewScript.instance;
	}
	
	void Start () {
		TipViewScript.instance = this;
		
		UIEventListener.Get (this.background.gameObject).onClick = BgOnClickHandler;
		
		HideView();
	}
	
	void Update () {
		// Each frame alpha is multiplied by 0.85: 1, 0.85, 0.72, 0.61, 0.52, 0.44. At or below 0.5
		// it is reset to 1 and the view hides, so the next show starts opaque.
		if(isShow && isRelease && !IsPressClosed && Time.time - time > 2f){
			if(background.alpha > 0.5){
				background.alpha *= 0.85f;
			}else{
				background.alpha =1f;
				HideView();
			}
		}
		
		// Rewrites Property every frame with the days, hours, minutes and seconds left until
		// eTime. ShowView clears IsShowTime, so set it afterwards.
		if(IsShowTime && isShow){
			System.TimeSpan ts = MathCal.ConvertTimestampToDateTime(eTime) - System.DateTime.Now;
			Property.text = string.Format(LanguageManager.GetInstance().Get(1000342), ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
		}
	}
	

	
	public void HideView() {
		isShow = false;
		NGUITools.SetActive(gameObject, false);
	}
	
	public void ShowView(Dictionary<string,string> info, bool isEquipment, int columnIndex, int rowIndex) {
		ShowView(info, isEquipment);
		// Columns above 4 wrap once, so column 6 gives x = -200 + 2 * 105 = 10. For equipment,
		// rows below -3 become -1, giving y = 100 - 105 = -5.
		columnIndex = columnIndex>4 ? columnIndex-4 : columnIndex;
		if(isEquipment){
			rowIndex = rowIndex<-3 ? -1 : rowIndex;
		}
		gameObject.transform.localPosition = new Vector3(-200 + columnIndex * 105, 100 + rowIndex * 105, -260);	
	}
	public void ShowView(Dictionary<string,string> info, bool isEquipment,Vector3 vector) {
		ShowView(info, isEquipment);
		gameObject.transform.localPosition = vector;
	}
	
	public void QuickUseShowTip(Dictionary<string,string> info, int index) {
		ShowView(info, false);
		float x = 0;
		// Only indexes 0 to 3 pick an offset; any other index leaves x at 0.
		switch (index) {
			case 0:
				x=-30f;
				break;
			case 1:
				x=110f;
				break;
			case 2:
				x=-195f;
				break;
			case 3:
				x=-70f;
				break;
			
		}
		gameObject.transform.localPosition = new Vector3(x, -5f, -260f);
		
	}
	
	public void ShowView(Dictionary<string,string> info, bool isEquipment) {
		IsPressClosed = false;
		IsShowTime = false;
		
		// The parent follows the active panel, with the main scene panel as the fallback.
		if(ResourcesManager.currentMainPanelTransform == ResourcesManager.BattleScenePanelTransform){
			gameObject.transform.parent =ResourcesManager.currentMainPanelTransform;
			gameObject.transform.localPosition = new Vector3(90f,-50f, -90f);
		}else if(ResourcesManager.currentMainPanelTransform == ResourcesManager.HireScenePanelTransform){
			gameObject.transform.parent = ResourcesManager.HireScenePanelTransform;
			gameObject.transform.localPosition = new Vector3(100f, 100f, -260f);
		}else{
			gameObject.transform.parent = ResourcesManager.MainScenePanelTransform;
			gameObject.transform.localPosition = new Vector3(100f, 100f, -260f);
		}
		NGUITools.SetActive(gameObject, true);
		isShow = true;
		background.alpha = 1f;
		time = Time.time;
		
		
		
		string val = null;
		
		float spaceHeight = 0f;
		float curHeight = 0f;
		float allHeight = 50f;
		
		Name.text = string.Empty;
		Description.text = string.Empty;
		Property.text = string.Empty;
		Infos.text = string.Empty;
		
		if (info.TryGetValue("name", out val)) {
			Vector3 v3 = Name.transform.localPosition;
			
			// Equipment starts the text 40 units lower and adds 40 to the height, which leaves
			// room for the icon.
			if (isEquipment) {
				v3.x = 30.0f;
				spaceHeight = Name.transform.localPosition.y - 40.0f;
				allHeight += 40f;
			}else{
				v3.x = 50f;
				spaceHeight = Name.transform.localPosition.y;
			}
			
			Name.transform.localPosition = v3;
			Name.text = val;
			curHeight = Name.transform.localScale.y;
			allHeight += curHeight;
			
			if (info.ContainsKey("itemid")) {
				// int.Parse throws if the value is not an integer.
				int itemid = int.Parse(info["itemid"]);
				Name.color = IconHelper.GetItemColorByItemId(itemid);
				
				if(isEquipment){
					Icon.spriteName = IconHelper.GetItemIconNameByItemId(itemid);
					Icon.MakePixelPerfect();
				}
				
			}else{
				Name.color = Color.white;
			}
			
			if(info.ContainsKey("skillid")){
				int skillid = int.Parse(info["skillid"]);
				// The indexer throws KeyNotFoundException if "skilllev" is missing whenever
				// "skillid" is present.
				int skilllev = int.Parse(info["skilllev"]);
				if(skilllev > 1){
					Name.text = string.Format(StringOption.GetColorBy(skilllev), Name.text);
				}else{
					Name.color = Color.white;
				}
				
				// Later keys overwrite the icon, so "genskillid" wins over "skillid", which wins
				// over "itemid".
				Icon.spriteName = IconHelper.GetSkillIconByID(skillid);
				Icon.MakePixelPerfect();
			}
			
			if (info.ContainsKey("genskillid")) {
				int iconId = int.Parse(info["genskillid"]);
				Icon.spriteName = IconHelper.GetGeneSkillIconByID(iconId, Icon.atlas);
				Icon.MakePixelPerfect();
			}
			
		}
		
		
		if (info.TryGetValue("description", out val)) {
			if(isEquipment){
				Description.lineWidth = 260;				
			}else{
				Description.lineWidth = 365;	
			}
			Description.text = val;
			Vector3 v3 = Description.transform.localPosition;
			// Each block sits below the previous one: its y is the previous y, minus the previous
			// height, minus a gap. Name at y 0 with height 20 puts Description at -25.
			v3.y = spaceHeight - curHeight - 5f;
			Description.transform.localPosition = v3;
			spaceHeight = Description.transform.localPosition.y;
			// The height is the label scale multiplied by relativeSize, so wrapped lines increase
			// it.
			curHeight = Description.transform.localScale.y * Description.relativeSize.y;
			allHeight += curHeight;
		}else{
			Description.text = string.Empty;
		}
		
		if (info.TryGetValue("property", out val)) {
			NGUITools.SetActive(Property.gameObject, true);
			
			Property.text = val;
			Vector3 v3 = Property.transform.localPosition;
			v3.y = spaceHeight - curHeight - 10f;
			Property.transform.localPosition = v3;
			spaceHeight = Property.transform.localPosition.y;
			curHeight = Property.transform.localScale.y * Property.relativeSize.y;
			allHeight += curHeight;
		}else{
			NGUITools.SetActive(Property.gameObject, false);
		}
		
		
		if (info.TryGetValue("info", out val)) {
			Infos.text = val;
			Vector3 v3 = Infos.transform.localPosition;
			v3.y = spaceHeight - curHeight - 10f;
			Infos.transform.localPosition = v3;
			spaceHeight = Infos.transform.localPosition.y;
			curHeight = Infos.transform.localScale.y * Infos.relativeSize.y;
			allHeight += curHeight;
		}else{
			Infos.text = string.Empty;
		}
		
		// The background height is allHeight plus a 30 margin; allHeight starts at 50. The icon
		// only shows for equipment.
		if(isEquipment){
			Vector3 vector = background.transform.localScale;
			vector.y = allHeight+30f;
			vector.x = 295f;
			background.transform.localScale = vector;
			NGUITools.SetActive(Icon.gameObject, true);
		}else{
			Vector3 vector = background.transform.localScale;
			vector.y = allHeight+30f;
			vector.x = 400f;
			background.transform.localScale = vector;
			NGUITools.SetActive(Icon.gameObject, false);
		}
		
	}
	
	private void BgOnClickHandler(GameObject target) {
		// Clicks only close the panel in press-to-close mode.
		if (isShow && this.IsPressClosed) {
			HideView();
		}
	}
}
