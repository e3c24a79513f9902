/*
 * Shows a building info pop-up: UpdateData decodes the house id into a type and a level, then
 * fills the name, description, icon, sell prices and level. It then runs a two-second iTween whose
 * completion sets _isUpdate. After that, Update fades the background over a few frames, hides the
 * panel, re-enables touch and clears the OptionOpen state. LGAwake must run first to cache the
 * labels.
 */
using UnityEngine;
using Global;

public class PublicInfo1Script : LGClass
{
    
    public GameObject Bg;
    public GameObject Name;
    public GameObject Content;

    public UISprite buildIcon;
	public UILabel lblfoodValue;
	public UILabel lblgoldValue;
	public UILabel lblLv;
    public GameObject MaxLv;
	
    UISlicedSprite _bg;
    UILabel _name;
    UILabel _content;
    bool _isUpdate = false;
    
    public override void LGAwake()
    {
        _bg = Bg.GetComponent(typeof(UISlicedSprite)) as UISlicedSprite;
        _name = Name.GetComponent(typeof(UILabel)) as UILabel;
        _content = Content.GetComponent(typeof(UILabel)) as UILabel;
    }

    public void UpdateData(Houses house)
    {
        // houseid packs type*100+level, e.g. 40003 gives type 400 and level 3; a level part of 0
        // is shown as level 1.
        int num_House = house.houseid / 100;
        int lev_House = house.houseid % 100;

        if (lev_House == 0) {
            lev_House = 1;
        }
        
        _isUpdate = false;
        Debug.Log(num_House);
		// Text ids are 3100000+type*100, plus 1 for the name and 2 for the description, e.g.
		// 3140001 and 3140002 for type 400.
		int itemNameId = 3100000 + num_House * 100;
        _name.text = LanguageManager.GetInstance().Get(itemNameId + 1);
        _content.text = LanguageManager.GetInstance().Get(itemNameId + 2);
        if (num_House == 300)
        {
            string ss = string.Format(LanguageManager.GetInstance().Get(3000056),
		                          house.hidenresourse[0],
		                          house.hidenresourse[1]);
            _content.text += ss;
        }
        if (num_House == 400 || num_House == 420 || num_House == 440
            || num_House == 450 || num_House == 430 || num_House == 410)
        {
            // house is dereferenced before its null check here; only a harvest of at least four
            // entries, index 2 an id and index 3 an amount, is shown.
            if (house.status == 3 && house != null && house.harvest.Count > 3)
            {
                                      string num =  house.harvest[3];
                                      string id = house.harvest[2];
                                      // The harvest id holds a city id in its hundreds, e.g. 20501
                                      // gives 205 and city name id 3030501; the line built here
                                      // replaces the description rather than appending to it.
                                      int HarvestCityId = int.Parse(id) / 100;

                                      string cityname = LanguageManager.GetInstance().Get(3010000 + HarvestCityId * 100 + 1);
		
                                      string str = string.Format(LanguageManager.GetInstance().Get(3000066),
		                                           num,
		                                           cityname
		                                           );

                                      _content.text = str;                      
                                    }
        }
        // The sprite name is build plus type*10+level, e.g. build4003; types 500, 520, 510 and 300
        // are then pinned to their level-1 sprite.
        buildIcon.spriteName = "build" + (num_House * 10 + lev_House);
        if (num_House == 500 || num_House==520|| num_House == 510 || num_House == 300) {
            buildIcon.spriteName = "build" + (num_House * 10 + 1);
        }
        Debug.Log(buildIcon.spriteName);
        buildIcon.gameObject.transform.localScale = new Vector3(80, 80, 1); 

		lblfoodValue.text = house.sellfood.ToString(); 
		lblgoldValue.text = house.sellGold.ToString();

        lblLv.text = "Lv" + lev_House;

        iTween.MoveTo(gameObject, 
            iTween.Hash("time", 2f, "onComplete", "onCompleteHandler"));
			

        // The max-level marker is hidden for house types 600 to 699 and for 110, 120, 130 and 320,
        // and shown for every other type.
        if (house.housetype/100 == 6 || house.housetype == 320 || house.housetype==110 || house.housetype==130 || house.housetype==120) {
            NGUITools.SetActive(MaxLv, false);
        } else {
            NGUITools.SetActive(MaxLv, true);
        }
    }

    void onCompleteHandler() {
        _isUpdate = true;
    }
    void Update()
    {
        if (_isUpdate)
        {
            // Alpha shrinks by 0.85 per frame while above 0.5, going from 1 to 0.44 in five
            // frames; the sixth frame restores 1 and hides the panel.
            if (_bg.alpha > 0.5)
            {
                _bg.alpha = _bg.alpha * 0.85f;
            }
            else
            {
                _bg.alpha = 1f;                
                
                NGUITools.SetActive(gameObject, false);
                TouchControler.isTouchAble = true;
                StateManager.GetInstance().setState(StateType.OptionOpen, false);
            }
        }
    }
}
