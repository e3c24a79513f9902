/*
 * Renders one chat message as a row of NGUI widgets. UpdateData builds a header from the channel
 * and sender, then ParseText splits the message body into plain text runs and face tokens. A label
 * or sprite child is spawned under go_Content for each piece, placed at a running x width. When
 * the message carries an "infos" dictionary, the run holding the shown item or hero name is
 * colored, and the BoxCollider on go_Content is fitted over it so presses reach OnPressHandler.
 * LGAwake must run before UpdateData because it caches the name label and wires both input
 * callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatItemScript : DNWindow
{
	public GameObject Name;
	public GameObject Text;
	public GameObject go_Content;
	public GameObject go_Name;
	public GameObject pre_Label;
	public GameObject pre_Express;

	private UILabel _name;		//发送者名字
	public UILabel _text;		//发送内容

	private int m_FriendID;
	private string m_FriendName;
	private int m_FriendHeadID;

	/// <summary>
	/// Localized strings that bracket an item or hero name inside the message text; SetShowText and
	/// the hero branch search for bound + name + bound.
	/// </summary>
	private string leftBound = LanguageManager.GetInstance().Get(1000112);
	private string rightBound = LanguageManager.GetInstance().Get(1000113);
	
	/// <summary>
	/// Localized delimiters of face tokens; ParseText splits on them and the text between them
	/// becomes a sprite name.
	/// </summary>
	private string leftFaceBound = LanguageManager.GetInstance().Get(1000391);
	private string rightFaceBound = LanguageManager.GetInstance().Get(1000392);

	/// <summary>
	/// Matched in SetShowText against the sixth character of an item id parsed as a digit, so 0 to
	/// 4 pick a color.
	/// </summary>
	public enum ItemQuality
	{
		white = 0,
		green,
		yellow,
		red,
		purple,
	}

	private string showName;							//物品名
	private ChatShowType showType;
	/// <summary>
	/// Ordered text and face pieces produced by ParseText; it is cleared before each parse so
	/// pieces from an earlier message are not reused.
	/// </summary>
	private List<string> list_TalkContent = new List<string>();
	
	public ChatItemInfo itemInfo;
	
	/// <summary>
	/// String copy of the "infos" entries for item and equip messages; set to null when the message
	/// has none, which IsItemShowed reads as nothing pressable.
	/// </summary>
	public Dictionary<string, string> showInfo = new Dictionary<string, string>();		//special contain information
	
	public delegate void NameLabOnClickDel(ChatItemInfo itemInfo);
	public NameLabOnClickDel nameLabOnClickHandler;
	
	private HeroInfo m_currentHero;
	public delegate void OnPressDel(Dictionary<string , string> showInfo  , bool state , HeroInfo hero);
	public OnPressDel OnPressHandler;
	
	public override void LGAwake()
	{
		// Caches the header label, sends presses on the content area to OnPressChatItem and clicks
		// on the name area to NameLabOnClick.
		_name = Name.GetComponent<UILabel>();
		
		UIEventListener.Get(go_Content).onPress	= OnPressChatItem;
		UIEventListener.Get(go_Name).onClick = this.NameLabOnClick;
	}

	//显示本条数据
	public int UpdateData(ChatItemInfo info)
	{
		// Returns the header label's relativeSize.y cast to int, not the height of the spawned
		// content; the message is kept for NameLabOnClick.
		itemInfo = info;
		string strChannel = string.Empty;
		float width = 0;
		// Channels 0 and 1 share one header form, channel 2 names both sides, channel 3 shows only
		// a prefix, and any other value leaves the header empty.
		switch (info.channel)
		{
		case 0:
		case 1:
			strChannel = LanguageManager.GetInstance().Get(1000276);
			// The local user's name is replaced by localized text, so the collider step below only
			// runs for other senders.
			if (info.sender == CommonData.User.name)
			{
				strChannel +=  "[73BDFC]" + LanguageManager.GetInstance().Get(1100706) + "[-]" +  LanguageManager.GetInstance().Get(1100705) + ":";
			}
			else
			{
				strChannel +=  "[73BDFC]" + info.sender +  "[-]" +  LanguageManager.GetInstance().Get(1100705) + ":";
			}
			break;
		case 2:
			strChannel = LanguageManager.GetInstance().Get(1000277);
			if (info.sender == CommonData.User.name)
			{
				strChannel += LanguageManager.GetInstance().Get(1100706) + LanguageManager.GetInstance().Get(1100704) + "[4F92D8]" + info.receiver + "[-]"; 
			}
			else
			{
				strChannel += "[73BDFC]" + info.sender + "[-]" + LanguageManager.GetInstance().Get(1100704) + LanguageManager.GetInstance().Get(1100706);
			}
			strChannel += LanguageManager.GetInstance().Get(1100705) + ":";
			break;
		case 3:
			strChannel = LanguageManager.GetInstance().Get(1000332);
			break;
		default:
			break;
		}

		_name.text = strChannel;

		// Fits the name-click collider over the sender's name only: size is the name's printed
		// width, center is prefix width plus half of it. For example, a prefix of 40 and a name of
		// 60 give size 60 and center 70.
		if (info.sender != CommonData.User.name && _name.text.IndexOf(info.sender) != -1)
		{
			//add clickhandler for this player to show his basic information
			BoxCollider bc = go_Name.GetComponent <BoxCollider> () ;
			
			// Printed size is in font units, so it is scaled by the label's localScale.x to get
			// local width.
			float width1 = _name.font.CalculatePrintedSize(info.sender, true, UIFont.SymbolStyle.Uncolored).x * _name.transform.localScale.x;
			bc.size = new Vector3 (width1,bc.size.y,bc.size.z);

			float width2 =0.0f;
			if (_name.text.IndexOf(info.sender) >= 0)
			{
				width2 = _name.font.CalculatePrintedSize(_name.text.Substring(0 , _name.text.IndexOf(info.sender)) , true , UIFont.SymbolStyle.Uncolored).x * _name.transform.localScale.x;
			}

			bc.center = new Vector3(width2 + width1*0.5f , bc.center.y ,bc.center.z);
		}
			
		//显示聊天信息
		list_TalkContent.Clear();
			
		// Fills list_TalkContent from msg["content"]; the pieces are laid out after the header
		// width width0.
		ParseText (info.msg["content"].ToString());
		float width0 = _name.font.CalculatePrintedSize(_name.text, true, UIFont.SymbolStyle.Uncolored).x 
			* _name.transform.localScale.x;
		width += width0;

		string showInfoName = string.Empty;

		if (info.msg.ContainsKey("infos"))
		{
			Dictionary<string, object> infos = DictionaryUnity.GetSafeDictionaryValue(info.msg, "infos");
			int type = DictionaryUnity.GetSafeIntValue(infos, "type");
			showType = (ChatShowType)type;
			// Hero payloads become a HeroInfo via ChatViewScript; all other types copy each entry
			// to a string and read showName from the "name" key.
			if (type != (int)ChatShowType.ShowType_Hero)
			{	
				foreach (string t in infos.Keys)
				{
					showInfo[t] = infos[t].ToString();
				}
				showName = showInfo["name"];
			}
			else
			{
				m_currentHero = ChatViewScript.ChangeMsgToHeroInfo(infos);
				showName = m_currentHero.name;
			}
		}
		else
		{
			showInfo = null;
		}
		
		foreach (string str in list_TalkContent)
		{	
			// A piece holding both face bounds becomes a 30 by 30 sprite centered at width + 15,
			// and width advances by 30.
			if (str.Contains(leftFaceBound) && str.Contains(rightFaceBound))
			{
				GameObject go = NGUITools.AddChild (go_Content, pre_Express);
				UISprite spriteExpress = go.GetComponent <UISprite> ();
				
				
				// Starts one character after the left bound's index and ends before the right
				// bound; for a token L + "abc" + R with a one-character L, this gives "abc".
				spriteExpress.spriteName = str.Substring(
					str.IndexOf(leftFaceBound)+1, str.IndexOf(rightFaceBound) - str.IndexOf(leftFaceBound) - 1);
				spriteExpress.transform.localScale = new Vector3 (30,30,1);
				spriteExpress.transform.localPosition = new Vector3 (
					width+spriteExpress.transform.localScale.x/2,0,-1);
				width += spriteExpress.transform.localScale.x;
			}
			else
			{
				GameObject gotext = NGUITools.AddChild (go_Content, pre_Label);
				gotext.transform.localPosition = new Vector3 (width, 10f,-1);//不设置y轴偏移，label就会与name base不一致
				// The label is scaled to 21, so its printed widths below are multiplied by 21.
				gotext.transform.localScale = new Vector3 (21,21,1);
				UILabel label = gotext.GetComponent <UILabel> ();
				label.effectStyle = UILabel.Effect.Outline;
				label.text = str;
				label.color = new Color(0.7411765f,0.7411765f,0.7411765f);
				// Only the run that contains showName gets coloring and the press collider.
				if (info.msg.ContainsKey("infos") && (str.Contains(showName)))
				{
					switch (showType)
					{
						// SetShowText wraps the bracketed name in a color tag and returns the
						// colored run as the new name. That value is written back to
						// showInfo["name"] and showName so IsItemShowed matches the colored label
						// text.
						case ChatShowType.ShowType_Item:
						case ChatShowType.ShowType_Equip:
							showInfoName = showInfo["name"];
							label.text = SetShowText (str , showInfo["itemid"], ref showInfoName);
							showInfo["name"] = showInfoName;
							showName = showInfoName;
							break;
						case ChatShowType.ShowType_Hero:
							// The hero name is colored with a format string chosen by the hero's
							// star value.
							string heroName = leftBound + m_currentHero.name + rightBound;
							if (str.Contains(heroName))
							{
								string colorString = StringOption.GetColorBy(m_currentHero.star);
								colorString = string.Format(colorString , heroName);
								showInfoName = colorString;
								label.text = str.Replace(heroName , colorString);
								showName = label.text;
							}
							break;
						default:
							break;
					}					
	                
					//给显示属性添加透明点击区域
					_text = label;
					BoxCollider bc = go_Content.GetComponent <BoxCollider> () ;
					
					// The collider width is the printed width of showInfoName. Its center is the
					// width of the label text before that name, plus width0, plus half the
					// collider width.
					Vector2 itv = label.font.CalculatePrintedSize(showInfoName, true, UIFont.SymbolStyle.Uncolored);
					float theSize = itv.x * label.transform.localScale.x;
					
					//设置包围区域尺寸
					bc.size = new Vector3 (theSize,bc.size.y,bc.size.z);
					try 
					{
						//设置包围区域center的偏移值
						float theXOffset = 0;
						
						if (label.text.IndexOf(showInfoName) >= 0)
						{
							var testString = label.text.Substring(0 , label.text.IndexOf(showInfoName));
							theXOffset = label.font.CalculatePrintedSize(testString , true , UIFont.SymbolStyle.Uncolored).x * label.transform.localScale.x;
						}

						bc.center = new Vector3(theXOffset + width0 + theSize*0.5f , bc.center.y ,bc.center.z);
					}
					catch (Exception ex)
					{
						// A failure while computing the offset is logged, and the collider keeps
						// the size already set.
						Debug.LogError(ex.Message);
					}
				}
				
				// Advances the running x by this label's printed width times its scale.
				width += label.font.CalculatePrintedSize(label.text, true,UIFont.SymbolStyle.Uncolored).x 
					* gotext.transform.localScale.x;
			}
		}


		Vector2 lableSize = this._name.relativeSize;
			
		return  (int)lableSize.y;
	}
	
	//解析聊天内容
	private void ParseText(string content)
	{
		// Splits recursively: the text before the left bound and the token through the right bound
		// are added, then the rest after the right bound is parsed. For example, "ab" + L + "x" +
		// R + "cd" gives "ab", L + "x" + R, then "cd". If the right bound comes before the left,
		// nothing before it is added.
		int leftIndex = content.IndexOf (leftFaceBound); 
		int rightIndex = content.IndexOf (rightFaceBound);
		if (leftIndex != -1 && rightIndex != -1)
		{
			if (rightIndex > leftIndex)
			{
				string strTemp = content.Substring (0,leftIndex);
				
				if (strTemp != string.Empty)
				{
					list_TalkContent.Add (strTemp);
				}
				strTemp = content.Substring(leftIndex, rightIndex  - leftIndex + 1);
				if (strTemp != string.Empty)
				{
					list_TalkContent.Add(strTemp);
				}
			}
			
			ParseText(content.Substring(rightIndex + 1,content.Length - rightIndex - 1));
		}
		else
		{
			if (content != string.Empty)
			{
				list_TalkContent.Add(content);
			}
		}
	}

	//按下显示属性信息的回调函数
	private void OnPressChatItem(GameObject go ,bool state)
	{
		// Forwards a press or release only when there is showInfo and the kept label still
		// contains showName.
		if (OnPressHandler != null && IsItemShowed())
		{
			OnPressHandler(showInfo , state , m_currentHero);
		}
	}
	
	private bool IsItemShowed()
	{
		if (showInfo == null)
		{
			return false;
		}
		
		string text = _text.text;
		if (!text.Contains(showName))
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns content unchanged when itemid is null, a bound is missing, or the bracketed name is
	/// absent. Otherwise it colors by the sixth character of itemid: '2' inserts FFD700 before the
	/// left bound. Digits above 4 leave content as is; a non-digit or a shorter id throws.
	/// </summary>
	private string SetShowText(string content, string itemid, ref string itemName)
	{
		if (itemid == null)
		{
			return content;
		}
		
		int leftIndex = content.IndexOf (leftBound); 
		int rightIndex = content.IndexOf (rightBound);
		
		if (leftIndex == -1 || rightIndex == -1)
		{
			return content;
		}

		if (!content.Contains(leftBound + itemName + rightBound))
		{
			return content;
		}

		switch(Int32.Parse(itemid[5].ToString()))
		{
		case (int)ItemQuality.white:
			content = content.Insert(leftIndex, "[FFFFFF]");
			// Looked up again because the inserted tag shifted positions; "[-]" is added right
			// after the first character of rightBound.
			rightIndex = content.IndexOf(rightBound[0]);
			content = content.Insert(rightIndex + 1, "[-]");
			// itemName becomes the whole colored run, which the caller then uses as showName.
			itemName = content;
			break;
		case (int)ItemQuality.green:
			content = content.Insert(leftIndex, "[00B42F]");
			rightIndex = content.IndexOf (rightBound[0]);
			content = content.Insert(rightIndex + 1, "[-]");
			itemName = content;
			break;
		case (int)ItemQuality.yellow:
			content = content.Insert(leftIndex, "[FFD700]");
			rightIndex = content.IndexOf (rightBound[0]);
			content = content.Insert(rightIndex + 1, "[-]");
			itemName = content;
			break;
		case (int)ItemQuality.red:
			content = content.Insert(leftIndex, "[C80202]");
			rightIndex = content.IndexOf (rightBound[0]);
			content = content.Insert(rightIndex + 1, "[-]");
			itemName = content;
			break;
		case (int)ItemQuality.purple:
			content = content.Insert(leftIndex, "[C639FA]");
			rightIndex = content.IndexOf (rightBound[0]);
			content = content.Insert(rightIndex + 1, "[-]");
			itemName = content;
			break;
		default:
			break;
		}
		
		return content;
	}
	
	private void NameLabOnClick(GameObject go)
	{
		// Passes the message from the last UpdateData to the registered handler, if any.
		if (nameLabOnClickHandler != null)
		{
			nameLabOnClickHandler(itemInfo);
		}
	}
	
}
