/*
 * Shows a one-line chat bubble. ParseText splits the message into plain runs and face tokens that
 * sit between two language-table bound strings. UpdateData turns each piece into a label or sprite
 * child laid out left to right, sizes the background, shows the bubble and hides it after a
 * four-second iTween.
 */
using UnityEngine;
using System.Collections.Generic;
using Global;

public class PublicInfo2Script : LGClass
{
    public GameObject Content;
	public GameObject go_Bg;
    UILabel _content;
    public GameObject chaticon;
	public GameObject pre_Express;
	public GameObject pre_Content;
	bool _isUpdate = false;
	
	
	List<string> list_TalkContent = new List<string>();
	string leftFaceBound = LanguageManager.GetInstance().Get(1000391);
	string rightFaceBound = LanguageManager.GetInstance().Get(1000392);
	public List<GameObject> list_Content = new List<GameObject>();
	
	

    public override void LGAwake()
    {
        _content = Content.GetComponent(typeof(UILabel)) as UILabel;
    }

	public void UpdateData(string txt)
    {
		foreach(var item in list_Content)
		{
			Destroy(item);
		}
		list_Content.Clear();
		
		list_TalkContent.Clear();
		float allLength = 0;
		ParseText(txt);
		
		foreach(var text in list_TalkContent)
		{
			if(text.Contains(leftFaceBound) && text.Contains(rightFaceBound))
			{
				GameObject go_Express = NGUITools.AddChild(Content,pre_Express);
				UISprite textContent = go_Express.GetComponent<UISprite>();
				// The sprite name is the text between the first left and right bounds, skipping
				// one character after the left bound.
				textContent.spriteName = text.Substring(text.IndexOf(leftFaceBound) + 1, 
					 text.IndexOf(rightFaceBound) - text.IndexOf(leftFaceBound) - 1);
				textContent.transform.localScale = new Vector3(30, 30, 1);
                // Faces are 30 wide and centred at allLength+15, while labels sit at allLength, so
                // each piece starts where the previous one ended.
                textContent.transform.localPosition = new Vector3(allLength + textContent.transform.localScale.x/2, -15, -1);
                
				allLength += textContent.transform.localScale.x;
				list_Content.Add(go_Express);
			}
			else 
			{
				GameObject go_Content = NGUITools.AddChild(Content, pre_Content);
                go_Content.transform.localPosition = new Vector3(allLength, 0, -1);
				go_Content.transform.localScale = new Vector3(27, 27, 1);
                UILabel textContent = go_Content.GetComponent<UILabel>();
				textContent.text = text;
				textContent.maxLineCount = 1;

				// The label width is its printed size at unit scale times the scale of 27.
				allLength += (textContent.font.CalculatePrintedSize(textContent.text, true, UIFont.SymbolStyle.Uncolored).x * go_Content.transform.localScale.x);
				list_Content.Add(go_Content);
			}
		}

		// The width is the content width plus 50, capped at 875: a content width of 300 gives 350,
		// and 900 gives 875.
		go_Bg.transform.localScale = new Vector3(allLength + 50 > 875 ? 875 : allLength + 50,
                                         go_Bg.transform.localScale.y,
                                         go_Bg.transform.localScale.z);

        NGUITools.SetActive(this.gameObject, true);
        iTween.MoveTo(gameObject,
                     iTween.Hash("time",4, "onComplete", "onCompleteHandler"));
    }
	
	/// <summary>
	/// Uses the first left and right bound. If the right bound follows the left, it adds the text
	/// before the pair and the token, then recurses past the right bound; otherwise the text up to
	/// the right bound is dropped. With bounds L and R, "hiLaRyo" gives "hi", "LaR", "yo".
	/// </summary>
	private void ParseText(string content)
	{
		int start = content.IndexOf(leftFaceBound);
		int end = content.IndexOf(rightFaceBound);
		
		if(start != -1 && end != -1)
		{
			if(end > start)
			{
				string destext = content.Substring(0, start);
				if(destext != string.Empty)
				{
					list_TalkContent.Add(destext);
				}
				destext = content.Substring(start, end - start + 1);
				if(destext != string.Empty)
				{
					list_TalkContent.Add(destext);
				}
			}
			ParseText(content.Substring(end + 1, content.Length - end - 1));
		}
		else if(content != string.Empty)
		{
			list_TalkContent.Add(content);
		}
	}
	
	public void ShoIcon( bool beHide)
	{
		if(beHide)
		{
			NGUITools.SetActive(chaticon, true);
		}
		else
		{
			NGUITools.SetActive(chaticon, false);
		}
	}
	
    void onCompleteHandler()
    {
        NGUITools.SetActive(this.gameObject, false);
    }
	
}
