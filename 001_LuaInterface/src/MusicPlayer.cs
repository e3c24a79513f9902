/*
 * Plays game audio: one looping background track and many one-shot effects. Each clip is loaded
 * from Resources/Audio on first use and kept in a field or, for soldier and building sounds, in a
 * dictionary keyed by type or building id, so later calls reuse it. Looping music goes through
 * m_AudioSource, which PlayMain and PlayBattle replace and the stop methods halt. Both start
 * methods do nothing until ShowbgMusic(true) has set the shared static flag. One-shot sounds go
 * through NGUITools.PlaySound, whose volume ShowClickMusic switches between 1 and 0, and callers
 * reach the component through GetInstance.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicPlayer : LGClass
{
    #region 主界面音效
	private AudioClip m_MianAudio;
    private AudioClip m_BattleAudio;
    private AudioClip m_clickAudio;
    private AudioClip m_showWindowAudio;
    private AudioClip m_closeWindowAudio;
    private AudioClip m_manorUpAudio;
    private AudioClip m_harvestAudio;

    /// <summary>
    /// 男武将点击音效
    /// </summary>
    private AudioClip m_naClickAudio;
    /// <summary>
    /// 女武将点击音效
    /// </summary>
    private AudioClip m_nvClickAudio;
	
	private AudioClip m_naDeadAudio;
    private AudioClip m_nvDeadAudio;
    private AudioClip m_WinAudio;
    private AudioClip m_LoseAudio;
    private AudioClip m_AttackAudio;
	
	/// <summary>
	/// 军队音效，兵种类型对应，
	/// </summary>
	private Dictionary<int, AudioClip> m_soldierAudios = new Dictionary<int, AudioClip>();
	
	/// <summary>
	/// 建筑音效，建筑ID对应
	/// </summary>
	private Dictionary<int, AudioClip> m_buildingAudios = new Dictionary<int, AudioClip>();
	
	/// <summary>
	/// Source of the currently looping track, as returned by NGUITools.PlayLoopSound; it is null
	/// until the first PlayMain or PlayBattle.
	/// </summary>
	private AudioSource m_AudioSource;
	private AudioListener m_listener;
	#endregion
	
	#region 实例
	private static MusicPlayer  m_insitance = null;
	 
	private void Awake() 
	{
		// Each Awake overwrites the static reference, so with several instances the last one to
		// wake wins. GetInstance returns null before any instance has woken.
		m_insitance = this;
	}
	
	public static MusicPlayer GetInstance()
	{
		return m_insitance;
	} 
	#endregion
	
	/// <summary>
	/// 播放主场景音乐
	/// </summary>
	public void PlayMain()
	{
        // m_bopenBgMusic is false until ShowbgMusic(true) runs, so background music stays silent
        // by default.
        if (!m_bopenBgMusic)
        {
            return;
        }
		if(m_MianAudio == null)
		{
			m_MianAudio =  Resources.Load("Audio/main2") as AudioClip;
		}
		// Unlike PlayBattle, this does not stop m_AudioSource before replacing the reference;
		// RePlayMuisc does that stop before calling here.
		m_AudioSource = NGUITools.PlayLoopSound(m_MianAudio);
	}
	
	/// <summary>
	/// 播放战斗场景音乐
	/// </summary>
	public void PlayBattle()
	{
        if (!m_bopenBgMusic)
        {
            return;
        }
		if(m_BattleAudio == null)
		{
			m_BattleAudio =  Resources.Load("Audio/attack") as AudioClip;
        }
        

        // Stopping before the reference is replaced matters: once m_AudioSource points at the
        // battle loop, the main loop can no longer be stopped through it.
        if (m_AudioSource != null)
        {
            m_AudioSource.Stop();
        }

        m_AudioSource = NGUITools.PlayLoopSound (m_BattleAudio); 
	}
	
	/// <summary>
	/// Halts whichever loop m_AudioSource currently holds, main or battle; the body is the same as
	/// StopMusic.
	/// </summary>
	public void StopBattleMusic()
	{
        if (m_AudioSource != null)
        {
            m_AudioSource.Stop();
        }
        
	}
	
	/// <summary>
	/// Win and lose jingles are one-shots and ignore the background-music flag; only
	/// NGUITools.soundVolume affects them.
	/// </summary>
	public void ShowWinMusic()
    {
		if(m_WinAudio == null)
		{
            m_WinAudio = Resources.Load("Audio/win") as AudioClip;
        }
		 NGUITools.PlaySound (m_WinAudio);
		
    }
	
	public void ShowLoseMusic()
    {
		if(m_LoseAudio == null)
		{
            m_LoseAudio = Resources.Load("Audio/lose") as AudioClip;
        }
        NGUITools.PlaySound (m_LoseAudio);
		
    }
	
	
    public void PlayClickSound()
    {
		if(m_clickAudio == null)
		{
            m_clickAudio = Resources.Load("Audio/Tap") as AudioClip;
        }
		
		 NGUITools.PlaySound (m_clickAudio);
		
    }
    
    public void ShowWindowMusic()
    {
        if(m_showWindowAudio == null)
        {
            m_showWindowAudio = Resources.Load("Audio/bg001") as AudioClip;
        }
        
         NGUITools.PlaySound (m_showWindowAudio);
        
    }
    
    public void closeWindowMusic()
    {
        if(m_closeWindowAudio == null)
        {
            m_closeWindowAudio = Resources.Load("Audio/bg002") as AudioClip;
        }
        
        NGUITools.PlaySound(m_closeWindowAudio);
        
    }
    
    public void ShowUpMusic()
    {
        if (m_manorUpAudio == null)
        {
            m_manorUpAudio = Resources.Load("Audio/upMusic") as AudioClip;
        }

         NGUITools.PlaySound (m_manorUpAudio);
    }
    
    public void ShowHarvestMusic()
    {
        if (m_harvestAudio == null)
        {
            m_harvestAudio = Resources.Load("Audio/harvest") as AudioClip;
        }

         NGUITools.PlaySound (m_harvestAudio);
    }
	
	/// <summary>
	/// Static, so it works without a MusicPlayer instance. It changes the global NGUI one-shot
	/// volume rather than any field here, and so affects every PlaySound call below.
	/// </summary>
	public static void ShowClickMusic(bool bopen)
    {
        if (bopen) 
        {
			// 1 plays one-shot sounds at their own volume; 0 mutes every one-shot sound played
			// through NGUITools.PlaySound.
			NGUITools.soundVolume = 1;
        }
        else
        {
			NGUITools.soundVolume = 0 ;
        }
    }
	
	private static bool m_bopenBgMusic;
	/// <summary>
	/// Only records the flag; it neither starts nor stops the current loop. The change takes effect
	/// on the next PlayMain or PlayBattle, or through StopMusic.
	/// </summary>
	public static void ShowbgMusic(bool bopen)
    {
		m_bopenBgMusic = bopen;
    }
	
    /// <summary>
    /// 发声器和监听器只能有一个存在
    /// </summary>
    public void RePlayMuisc()
    {
		// Stops unconditionally before calling PlayMain, so when background music is switched off
		// this call silences the current loop and starts nothing.
		if(m_AudioSource != null)
		{
            m_AudioSource.Stop();
		}
        PlayMain();
    }
	
	
    public void StopMusic()
    {
        if (m_AudioSource != null)
        {
            m_AudioSource.Stop();
        }
    }

    #region  兵声音效
    /// <summary>
    /// Preloads a soldier clip into the cache without playing it. A failed load is stored as null,
    /// and because TryGetValue then succeeds, it is not loaded again.
    /// </summary>
    public void LoadMusic(SoldierType soldierType)
    {
        AudioClip clip = null;
        if(!m_soldierAudios.TryGetValue((int)soldierType, out clip))
        {
            clip = Resources.Load("Audio/" + GetAudioNameWithSoldierType(soldierType)) as AudioClip;
            m_soldierAudios[(int)soldierType] = clip;
        }
    }
	
	public void PlayAttackWithSoldierType(SoldierType soldierType)
    {
		//处理快进3倍速时 音频卡顿现象
		if(Time.timeScale > 1)
		{
			// The check is greater than 1, so every speed-up skips the sound, not only triple
			// speed; normal and slowed play still sound.
			return;
		}
		
        AudioClip clip = null;
        if(!m_soldierAudios.TryGetValue((int)soldierType, out clip))
        {
            clip = Resources.Load("Audio/" + GetAudioNameWithSoldierType(soldierType)) as AudioClip;
            m_soldierAudios[(int)soldierType] = clip;
        }

        NGUITools.PlaySound (clip);
    }
	
	
	
	/// <summary>
	/// Maps soldier types to clip names under Audio/. Some types share a clip (ChangQiang with
	/// TieQi, ChangGong with MengGu), and any unlisted type returns an empty string, making the
	/// load path just "Audio/".
	/// </summary>
	public string GetAudioNameWithSoldierType(SoldierType soldierType)
    {
        string name = string.Empty;
        switch (soldierType)
        {
            case SoldierType.TengJia:
                name = "tengjia";
                break;
            case SoldierType.ChangQiang:
            case SoldierType.TieQi:
                name = "changqiang";
                break;
            case SoldierType.ChangGong:
            case SoldierType.MengGu:
                name = "gongjian";
                break;
            case SoldierType.Yuanrong:
                name = "zhugenu";
                break;
            case SoldierType.WuJi:
                name = "wuji";
                break;
            case SoldierType.HongShui:
                name = "shuiji";
                break;
            case SoldierType.ZhanGu:
                name = "zhangu";
                break;
            case SoldierType.MuNiuLiuHuo:
                name = "muniu";
                break;
            case SoldierType.LieRi:
                name = "lieri";
                break;
			case SoldierType.ZhanXiang:
                name = "zhanxiang";
                break;
        }
        return name;
    }
	
	public void PlaySoldierDeadWithSoldierType(SoldierType soldierType)
    {
		//处理快进3倍速时 音频卡顿现象
		if(Time.timeScale > 1)
		{
			return;
		}
		
        AudioClip clip = null;
        // Only WuJi uses the nvsi death clip; every other type shares nansi, and each clip is
        // cached in its own field.
        if (soldierType == SoldierType.WuJi)
        {
			if(m_nvDeadAudio == null)
			{
				m_nvDeadAudio = Resources.Load("Audio/nvsi") as AudioClip;
			}
            clip = m_nvDeadAudio;
        }
        else
        {
			if (m_naDeadAudio == null)
			{
				m_naDeadAudio = Resources.Load("Audio/nansi") as AudioClip;
			}
			clip = m_naDeadAudio;
        }
        
         NGUITools.PlaySound (clip);
    }
	
	public void PlayHeroClickWithSoldierType(HeroTypes heroType)
	{
		AudioClip clip;
	}
	
	#endregion
	
	#region 建筑音效
	
	
	public void PlayBuildingSound(int buildingId)
    {
        AudioClip clip = null;
        // Unlike soldier sounds, an id with no mapped name returns before anything is cached, so
        // such ids are looked up again on every call.
        if (!m_buildingAudios.TryGetValue(buildingId, out clip))
        {
            string buildingSoundName = GetbuildingSoundNameWithBuildingId(buildingId);
            if (buildingSoundName == string.Empty)
            {
                return;
            }
            else
            {
                clip = Resources.Load("Audio/" + buildingSoundName) as AudioClip;
                m_buildingAudios[buildingId] = clip;
            }            
        }

        NGUITools.PlaySound (clip);
    }
	
	
	public string GetbuildingSoundNameWithBuildingId(int buildingId)
    {
        // The type is the id divided by 100 with integer division, so ids 1201 and 1299 both give
        // type value 12.
        BuildingType type = (BuildingType)(buildingId / 100);
        string name = string.Empty;
        switch (type)
        {
            case BuildingType.Barrack:
            case BuildingType.Escort:
                 name = "bubing";
                break;
            case BuildingType.Godmachine:
            case BuildingType.Counselor:
                 name = "ceshi";
                break;
            case BuildingType.Shoot:
            case BuildingType.Archer:
                 name = "bachang";
                break;
            case BuildingType.Cavalry:
                 name = "qibing";
                break;
            case BuildingType.Immortals:
                 name = "shenbing";
                break;
            case BuildingType.Logistics:
                name = "houqin";
                break;
            case BuildingType.GeneralCamp:
                name = "dianjiangtai";
                break;
            case BuildingType.Warehouse:
                name = "cangku";
                break;
            case BuildingType.Goldmine:
                name = "jinkuang";
                break;
            case BuildingType.Mill:
                name = "mofang";
                break;
            case BuildingType.PeopleHouse:
                name = "minju";
                break;
            case BuildingType.Bagua:
                name = "bagua";
                break;
            case BuildingType.Tavern:
                name = "jiuguan";
                break;
        }
        return name;
    }
	
	#endregion

    /// <summary>
    /// Opening sound, lazily loaded like the others; its field is declared after the method.
    /// </summary>
    public void PlayBegin()
    {
        if (m_BegineAudio == null)
        {
            m_BegineAudio = Resources.Load("Audio/kaichang") as AudioClip;
        }
		 NGUITools.PlaySound (m_BegineAudio);
    }
    AudioClip m_BegineAudio;
}
