/*
 * Shows a two-speaker dialogue before battle, one speaker at a time. ShowTalkInfo stores both
 * speakers' icon, name and text, shows the side that goes first, and uses Unity's Invoke to run
 * AnotherTalk after onceShowTime seconds, which shows the other side. showTalk fills the shared
 * head sprite and labels, moves them into the left or right layout, and restarts the typewriter
 * effect.
 */
using UnityEngine;
public class BattleBeforeTalk : LGClass 
{
    public UISprite sp_heroHead;

    public UILabel lbl_heroName;

    public UILabel lbl_talkWords;

    private string m_heroIconNameLeft;

	private string m_heroNameNameLeft;

	private string m_heroTalkLeft;

	private string m_heroIconNameRight;
	
	private string m_heroNameNameRight;

	private string m_heroTalkRight;
	
	private bool m_beLeftfirst;

    public LGTypewriterEffect typewriterEffect;




	public void showTalk(string heroIconName,string heroName,string heroTalk,bool beLeft)
    {
        sp_heroHead.spriteName = heroIconName;
        lbl_heroName.text = heroName;
        lbl_talkWords.text = heroTalk;
        if (beLeft)
        {
            // The left layout puts the head near the left with the words to its right.
            sp_heroHead.transform.localPosition = new Vector3(-45, 0, 0);
            lbl_heroName.transform.localPosition = new Vector3(-52, -57, 0);
            lbl_talkWords.transform.localPosition = new Vector3(26, -20, 0);
        }
        else
        {
            // The right layout moves the head and name far right, to x 735 and 728.
            sp_heroHead.transform.localPosition = new Vector3(735, 0, 0);
            lbl_heroName.transform.localPosition = new Vector3(728, -57, 0);
            lbl_talkWords.transform.localPosition = new Vector3(80, -20, 0);
        }
		
        // Restarts typing so the new speaker's text is revealed from the start.
        typewriterEffect.ReStart();
    }


    public void ShowTalkInfo(int heroIcon, string heroName, string heroTalk, int heroIcon2, string heroName2, string heroTalk2, bool beLeftFirst, float onceShowTime)
    {
        m_beLeftfirst = beLeftFirst;

        // Icon ids become sprite names here; both sides are kept in fields because the second
        // speaker is shown later by AnotherTalk.
        m_heroIconNameLeft = IconHelper.GetHeroPic(heroIcon);

        m_heroNameNameLeft = heroName;

        m_heroTalkLeft = heroTalk;

        m_heroIconNameRight = IconHelper.GetHeroPic(heroIcon2);

        m_heroNameNameRight = heroName2;

        m_heroTalkRight = heroTalk2;

        if (m_beLeftfirst)
        {
            showTalk(m_heroIconNameLeft, m_heroNameNameLeft, m_heroTalkLeft, true);
        }
        else
        {
            showTalk(m_heroIconNameRight, m_heroNameNameRight, m_heroTalkRight, false);
        }
		Invoke("AnotherTalk",onceShowTime);
    }

	/// <summary>
	/// Shows the side opposite to the one ShowTalkInfo showed first, reading the stored fields.
	/// </summary>
	void AnotherTalk()
	{
		if (m_beLeftfirst)
		{
			showTalk(m_heroIconNameRight, m_heroNameNameRight, m_heroTalkRight, false);
		}
		else
		{
			showTalk(m_heroIconNameLeft, m_heroNameNameLeft, m_heroTalkLeft, true);
		}
		}
}
