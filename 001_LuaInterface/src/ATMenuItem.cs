/*
 * A menu entry that reacts to selection changes from its base menu by swapping its background
 * sprite, sliding its content up or back down over one second, and showing or hiding its label.
 */
using UnityEngine;
using LuaInterface;

public class ATMenuItem:DNMenuItem
{
	public GameObject Bg;
	public GameObject Content;
	public GameObject m_Label;
	public int distance;
	private bool _isSed;
	private UISlicedSprite _uss;
	
	public override void LGAwake ()
	{
		base.LGAwake ();
		// The sprite is cached here, so bgSed and bgRelSed need LGAwake to have run first.
		_uss = Bg.GetComponent<UISlicedSprite> ();
	}
	
	public override void OnItemSelected ()
	{
		bgSed ();
	}
	
	public override void OnItemUnSelected ()
	{
		bgRelSed();
	}
	
	public void bgSed ()
	{
		_uss.spriteName=GameBaseConfig.Architecture_SelectBg[1];
		// A distance of 0 falls back to 20, so the content rises to local y 20 unless a height is
		// set.
		iTween.MoveTo (Content,iTween.Hash ("y", distance==0?20:distance, "time", 1f, "islocal", true));
		NGUITools.SetActive (m_Label, true);
	}

	public void bgRelSed ()
	{
		_uss.spriteName=GameBaseConfig.Architecture_SelectBg[0];
		iTween.MoveTo (Content,iTween.Hash ("y", -5, "time", 1f, "islocal", true));
		NGUITools.SetActive (m_Label, false);
	}

}
