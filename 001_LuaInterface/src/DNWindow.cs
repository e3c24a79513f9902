/// <summary>
/// Base window that shows or hides its GameObject and, on the way, sets the global touch flag,
/// plays window music and tracks itself in the static open-window list. Show(bool) adds a window
/// once on open and removes it on close; on close touch comes back unless the beginner's guide is
/// running. The two-argument overload with bEffectTouch false only toggles visibility and music.
/// CloseAll works on a copy because Show(false) removes entries from m_OpenWinList, then clears the
/// list, dropping inactive entries too.
/// </summary>
public class DNWindow:DNMonoBehaviour
{
    protected static System.Collections.Generic.List<DNWindow> m_OpenWinList=new System.Collections.Generic.List<DNWindow>();
	public virtual void Show(bool bopen)
	{
		NGUITools.SetActive(gameObject,bopen);
		if(bopen)
		{
			TouchControler.isTouchAble=false;
			MusicPlayer.GetInstance().ShowWindowMusic();
			if(!m_OpenWinList.Contains(this))
			{
				m_OpenWinList.Add(this);
			}
		}
		else
		{
            if (BeginnersGuideController.GetInstance() != null && BeginnersGuideController.GetInstance().b_isGuide)
            {
                TouchControler.isTouchAble = false;
            }
            else
            {
                TouchControler.isTouchAble = true;
            }
			StateManager.GetInstance().setState(StateType.OptionOpen,false);
			MusicPlayer.GetInstance().closeWindowMusic();
			m_OpenWinList.Remove(this);
		}
		
	}
	public virtual void Show(bool bopen,bool bEffectTouch)
	{
		if(bEffectTouch)
		{
			Show(bopen);
			
			if(bopen)
			{
				TouchControler.isTouchAble=false;
			}
			else
			{
				TouchControler.isTouchAble=true;
				StateManager.GetInstance().setState(StateType.OptionOpen,false);
			}
		}
		else
		{
			NGUITools.SetActive(gameObject,bopen);
			if(bopen)
			{
				MusicPlayer.GetInstance().ShowWindowMusic();
			}
			else
			{
				MusicPlayer.GetInstance().closeWindowMusic();
			}
		}	
	}
	public static void CloseAll()
	{
		System.Collections.Generic.List<DNWindow> temp=new System.Collections.Generic.List<DNWindow>();
		foreach(DNWindow o in m_OpenWinList)
		{
			temp.Add(o);
		}
		foreach(DNWindow o in temp)
		{
			if(o.gameObject.activeSelf)
			{
				o.Show(false);
			}
		}
		temp=null;
		m_OpenWinList.Clear();
	}
}
