/*
 * Runs a hero attribute wash panel. It shows four base stats plus any pending rolled changes, and
 * lets the player roll, save or discard them. Every action sends OP_HERO_WASH with a confirm code
 * taken from m_currentWasthConfigType. The same field tells DealHeroWashPackager how to apply the
 * reply, so it is set just before each send and describes the most recent request. The reply
 * updates m_currentTrainHero's stats and point list, then Init redraws the panel: save and cancel
 * appear while any point is nonzero, and the train button appears otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GeneralTrainScript : DNMonoBehaviour 
{
	public GameObject go_CloseButton;
	public GameObject go_TrainButton;
	public GameObject go_SaveButton;
	public GameObject go_CancleButton;

	public RadioButton rb_RadioButtons;

	public GameObject go_NewProperty;
	
	public UILabel lab_BaseForce;
	public UILabel lab_BaseIntelligence;
	public UILabel lab_BaseControl;
	public UILabel lab_BasePolitical;	
	public UILabel lab_AddFroce;
	public UILabel lab_AddIntelligence;
	public UILabel lab_AddControl;
	public UILabel lab_AddPolitical;
	public UILabel lab_Time;
	public UILabel lab_Name;
	public UILabel lab_Lv;
	
	public UISprite spr_HeadIcon;

	private DateTime m_endTime;
	private bool m_hasGetCost;
	private List<int> m_costList;
	private int m_selectTrainType;
	/// <summary>
	/// Holds the same list object as the hero's point list, not a copy. It is assigned only when
	/// Init finds a nonzero point.
	/// </summary>
	private List<int> m_points;
	private HeroInfo m_currentTrainHero;
	private HeroWashConfigType m_currentWasthConfigType;
	
	
	public override void LGAwake()
	{
		Bind(OpManager.OP_HERO_WASH,DealHeroWashPackager);
        Bind(OpManager.OP_HERO_SINGLEINFO, DealHeroPackager);
	}
	
	void Start () 
	{
		UIEventListener.Get (go_CloseButton).onClick = CloseOnClickHandler; 
		UIEventListener.Get (go_SaveButton).onClick = SaveOnClickHandler; 
		UIEventListener.Get (go_CancleButton).onClick = CancleOnClickHandler; 
		UIEventListener.Get (go_TrainButton).onClick = TrainOnClickHandler; 		
		rb_RadioButtons.OnSelect=RadioButtonOnSelectHandler;
	}
	
	private void CloseOnClickHandler(GameObject target)
	{
		// Asks GeneralViewScript to refresh the hero before hiding the panel.
		GeneralViewScript.GetInstance().SendGetHeroInfoMessage();
		NGUITools.SetActive (gameObject, false);
	}	
	
	private void TrainOnClickHandler(GameObject target)
	{
		Dictionary<string,object>p=new Dictionary<string, object>();
		p["id"]=GeneralListController.GetInstance().hi_CurrentHero.id;
		// washingtype is the radio index stored by RadioButtonOnSelectHandler.
		p["washingtype"]=m_selectTrainType;
		m_currentWasthConfigType=HeroWashConfigType.HeroWashConfigType_GetWash;
		p["confirm"]=(int)m_currentWasthConfigType;
		SendOP(OpManager.OP_HERO_WASH,p,true);		
	}

    private void CostConfigWindowSelet(bool selet)
    {
        if (selet)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            p["id"] = GeneralListController.GetInstance().hi_CurrentHero.id;
            p["washingtype"] = m_selectTrainType;
            m_currentWasthConfigType = HeroWashConfigType.HeroWashConfigType_GetWash;
            p["confirm"] = (int)m_currentWasthConfigType;
            SendOP(OpManager.OP_HERO_WASH, p,true);
        }
        
    }

    private void SaveOnClickHandler(GameObject target)
    {
		Dictionary<string,object>p=new Dictionary<string, object>();
		p["id"]=m_currentTrainHero.id;
		// Save and cancel send washingtype 0; only the confirm code tells the two apart.
		p["washingtype"]=0;
		m_currentWasthConfigType=HeroWashConfigType.HeroWashConfigType_ConfigWash;
		p["confirm"]=(int)m_currentWasthConfigType;
		SendOP(OpManager.OP_HERO_WASH,p,true); 	
    }

    private void CancleOnClickHandler(GameObject target)
    {
		// Sums the pending points and counts positive minus negative entries. Points [3,-1,2,0]
		// give a sum of 4 and a count of 1, so a confirmation dialog opens. Points [5,-1,-1,-1]
		// give a sum of 2 and a count of 0, so they are discarded directly.
		int sumPoint=0;
        int flag = 0;
		foreach(int point in m_points)
		{
			sumPoint+=point;
            if (point > 0)
            {
                flag++;
            }
            else if (point < 0)
            {
                flag--;
            }
		}

        if (sumPoint > 0 && flag > 0)
        {
            // CancelConfigWindowSelet sends the same cancel request, but only if the player
            // confirms.
            ConfigWindow.Show(string.Empty, LanguageManager.GetInstance().Get(2000489), CancelConfigWindowSelet);
            return;
        }


		Dictionary<string,object>p=new Dictionary<string, object>();
		p["id"]=m_currentTrainHero.id;
		p["washingtype"]=0;
		m_currentWasthConfigType=HeroWashConfigType.HeroWashConfigType_CancelWash;
		p["confirm"]=(int)m_currentWasthConfigType;
		SendOP(OpManager.OP_HERO_WASH,p,true);		
    }

    private void CancelConfigWindowSelet(bool select)
    {
        if (select)
        {
            Dictionary<string,object>p=new Dictionary<string, object>();
            p["id"]=m_currentTrainHero.id;
            p["washingtype"]=0;
            m_currentWasthConfigType=HeroWashConfigType.HeroWashConfigType_CancelWash;
            p["confirm"]=(int)m_currentWasthConfigType;
            SendOP(OpManager.OP_HERO_WASH,p,true);	
        }
    }
	
	private void RadioButtonOnSelectHandler(int index)
	{		
		m_selectTrainType=index;
	}
	
	public void GetCost()
	{			
		// The WashType request fetches the per-type costs, and is sent only while m_hasGetCost is
		// false.
		if(!m_hasGetCost)
		{
			Dictionary<string,object>p=new Dictionary<string, object>();
			p["id"]=GeneralListController.GetInstance().hi_CurrentHero.id;
			p["washingtype"]=0;
			m_currentWasthConfigType=HeroWashConfigType.HeroWashConfigType_WashType;
			p["confirm"]=(int)m_currentWasthConfigType;
			SendOP(OpManager.OP_HERO_WASH,p,true);		
		}
	}


	
	private bool m_hasInitTime = false;
	public void Init(HeroInfo hero)
	{
		m_currentTrainHero=hero;
		
		lab_BaseForce.text=hero.force.ToString();
		lab_BaseIntelligence.text=hero.intelligence.ToString();
		lab_BaseControl.text=hero.control.ToString();
		lab_BasePolitical.text=hero.politics.ToString();		
		lab_Time.text=string.Empty;	
		lab_Name.text= StringOption.GetHeroNameWithColor(hero);
		lab_Lv.text = "Lv. [E16733]" + hero.lv + "[-]";
		
		spr_HeadIcon.spriteName=IconHelper.GetHeroPic(hero.icon);
		
		
		// Any nonzero pending point switches the panel to save/cancel mode.
		bool hasPoint=false;
		foreach(int point in hero.point)
		{
			if(point!=0)
			{
				hasPoint=true;
				break;
			}
		}
		
		if(hasPoint)
		{
			NGUITools.SetActive(go_NewProperty,true);
			NGUITools.SetActive(go_SaveButton,true);
			NGUITools.SetActive(go_CancleButton,true);
			NGUITools.SetActive(go_TrainButton,false);
			
			// The labels are filled only when there are at least four entries. A positive value
			// shows green with a plus sign; zero or a negative value shows red without one. So 3
			// gives "[469149]+3[-]", and -2 gives "[FF0000]-2[-]".
			if(hero.point.Count>3)
			{
				lab_AddFroce.text=hero.point[0]>0?("[469149]+"+hero.point[0]+"[-]"):("[FF0000]"+hero.point[0]+"[-]");
				lab_AddIntelligence.text=hero.point[1]>0?("[469149]+"+hero.point[1]+"[-]"):("[FF0000]"+hero.point[1]+"[-]");
				lab_AddControl.text=hero.point[2]>0?("[469149]+"+hero.point[2]+"[-]"):("[FF0000]"+hero.point[2]+"[-]");
				lab_AddPolitical.text=hero.point[3]>0?("[469149]+"+hero.point[3]+"[-]"):("[FF0000]"+hero.point[3]+"[-]");
			}
			
			
			m_points=hero.point;
		}
		else
		{
			NGUITools.SetActive(go_NewProperty,false);
			NGUITools.SetActive(go_SaveButton,false);
			NGUITools.SetActive(go_CancleButton,false);
			NGUITools.SetActive(go_TrainButton,true);
			
			lab_AddFroce.text= string.Empty;
			lab_AddIntelligence.text= string.Empty;
			lab_AddControl.text= string.Empty;
			lab_AddPolitical.text= string.Empty;
		}
			
		m_endTime=CommonData.User.washnexttime;
		m_hasInitTime=true;
		// Reselects the remembered type so the radio choice survives each redraw.
		rb_RadioButtons.SelectButton(m_selectTrainType);

	}

    void DealHeroPackager(int receiveOP, Dictionary<string, object> msg)
    {
        // The single-info reply is parsed without checking ret; the controller is then refreshed
        // and the panel redrawn.
        m_currentTrainHero = HeroInfo.LoadFromJson(msg);
        GeneralListController.GetInstance().UpdateData();
        Init(m_currentTrainHero);
    }

	void DealHeroWashPackager(int receiveOP, Dictionary<string, object> msg)
	{
		WaitingView.Close();
		
		int retId=(int)msg["ret"];
		
		if(retId==0)
		{
			// A reply containing moneycost is treated as the cost list. Its first three entries
			// become the labels of the first three radio buttons, so it needs at least three
			// entries and three buttons.
			if(msg.ContainsKey("moneycost"))
			{
				List<object> items=GetSafeListValue(msg,"moneycost");
				if(items!=null)
				{
					List<RadioButtonChild> list=rb_RadioButtons.Rbc_Buttons;
					
					m_costList=new List<int>();
					m_costList.Add((int)items[0]);
					m_costList.Add((int)items[1]);
					m_costList.Add((int)items[2]);
					
					list[0].lab_Text.text=LanguageManager.GetInstance().Get(2000475)+"(       "+m_costList[0]+")";
					list[1].lab_Text.text=LanguageManager.GetInstance().Get(2000476)+"(       "+m_costList[1]+")";
					list[2].lab_Text.text=LanguageManager.GetInstance().Get(2000477)+"(       "+m_costList[2]+")";
				}
			}
			else
			{
				// When the stored code casts to 0, the reply's value list replaces the hero's
				// pending points.
				if((int)m_currentWasthConfigType==0)
				{
					
					List<object> items=GetSafeListValue(msg,"value");
					m_currentTrainHero.point.Clear();
					foreach(object item in items)
					{
						m_currentTrainHero.point.Add((int)item);
					}
					
				}
				else if(m_currentWasthConfigType==HeroWashConfigType.HeroWashConfigType_ConfigWash)
				{
					
					// Save adds points 0 to 3 to force, intelligence, control and politics; force
					// 50 with point 3 becomes 53. All points are then zeroed so Init shows train
					// mode.
					if(m_currentTrainHero.point!=null&&m_currentTrainHero.point.Count>3)
					{
						m_currentTrainHero.force+=m_currentTrainHero.point[0];
						m_currentTrainHero.intelligence+=m_currentTrainHero.point[1];
						m_currentTrainHero.control+=m_currentTrainHero.point[2];
						m_currentTrainHero.politics+=m_currentTrainHero.point[3];
					}
					if(m_currentTrainHero.point!=null)
					{
						for(int i=0;i<m_currentTrainHero.point.Count;i++)
						{
							m_currentTrainHero.point[i]=0;
						}
					}
					
				}
				else if(m_currentWasthConfigType==HeroWashConfigType.HeroWashConfigType_CancelWash)
				{
					// Cancel zeroes the pending points without touching the stats.
					if(m_currentTrainHero.point!=null)
					{
						for(int i=0;i<m_currentTrainHero.point.Count;i++)
						{
							m_currentTrainHero.point[i]=0;
						}
					}
				}
				
				GeneralListController.GetInstance().UpdateData();

				Init(m_currentTrainHero);
				
				if(msg.ContainsKey("nexttime"))
				{
					// When present, nexttime is a timestamp converted to a DateTime and stored on
					// the shared user data.
					CommonData.User.washnexttime=MathCal.ConvertTimestampToDateTime<int>(GetSafeIntValue(msg,"nexttime"));
				}
				
				m_endTime=CommonData.User.washnexttime;
				m_hasInitTime=true;
			}
		}	
		
		
	}
	
	private void GetHeroInfo()
	{
		Dictionary<string,object>p=new Dictionary<string, object>();
		// The reply to this request is handled by DealHeroPackager.
		p["id"]=m_currentTrainHero.id;
		SendOP(OpManager.OP_HERO_SINGLEINFO,p);
	}
}
