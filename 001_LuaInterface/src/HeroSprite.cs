/*
 * Hero soldier that adds a name label, equipment skins, a one-shot win animation and the hero
 * skill on top of SoldierSprite. ShowHeroSkill decodes the skill id into a type and a level. It
 * builds m_soldierHarms from the action parameters against the chosen side's soldier dictionary.
 * Then, at once or after 0.3 s, ShowEffect spawns the matching effect object and hands it that
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using EasyMotion2D;

public class HeroSprite : SoldierSprite 
{
    public UILabel lbl_HeroName;
    /// <summary>
    /// 刷星动画状态
    /// </summary>
    bool m_bopenAnimationState;
    int m_currentSkillLv = 0;
    public bool beEquitEffectPreference = true;
    /// <summary>
    /// Ignores both arguments: it only sets the sign of the label's x scale, positive for
    /// OwnType.Mine and negative otherwise, and hides the label.
    /// </summary>
    public override void SetName(string name, int herostar)
    {
        Vector3 newScale = lbl_HeroName.gameObject.transform.localScale;
        if (m_OwenType == OwnType.Mine)
        {
            newScale.x = Mathf.Abs(newScale.x);
        }
        else
        {
            newScale.x = -Mathf.Abs(newScale.x);
        }
        NGUITools.SetActive(lbl_HeroName.gameObject, false);
        lbl_HeroName.gameObject.transform.localScale = newScale;
    }

    #region equit
    public void EquipEquipments(List<int> items)
    {
        if (!beEquitEffectPreference)
        {
            return;
        }
        foreach (var i in items)
        {
            EquipEquipment(i);
        }
    }

    public void EquipEquipment(int itemId)
    {
		
        List<string> equitNames = EquipConfig.GetEquipAnimationNames(itemId);
        if (equitNames == null)
            return;
        foreach (var equitName in equitNames)
        {
            // Names of two characters or fewer are skipped. For a name such as "ab12", GetPartName
            // collects the parts of the clip that match the prefix "ab", and each of those parts
            // gets the sprite named "ab12".
            if (equitName.Length <= 2)
            {
                continue;
            }
            List<string> names = new List<string>();
            string partName = equitName.Substring(0, 2);
            SpriteUnity.GetPartName(Animation.clip.root, partName, names);
			
            foreach (var name in names)
            {
                SpriteUnity.SetPartBySpriteName(Animation, name, equitName);
            }
        }
    }
    #endregion

    /// <summary>
    /// 展示理想动画
    /// </summary>
    public void ShowIdealAnmation()
    {
        // Sets the flag so that Update switches to Stand once this one-shot Win clip has ended.
        m_bopenAnimationState = true;
        m_Animation.StopAll();
        m_Animation.StopAll();
        SpriteAnimationState state = m_Animation[AnimationClipNames["Win"]];
        state.wrapMode = WrapMode.Once;
        m_Animation.Play(AnimationClipNames["Win"]);
        MusicPlayer.GetInstance().PlayHeroClickWithSoldierType(SoldierInfos.HeroType);
    }
    /// <summary>
    /// 恢复待机动画
    /// </summary>
    public void RestAnimation()
    {
        // When equipment effects are off nothing is reset and m_bopenAnimationState stays set.
        if (!beEquitEffectPreference)
        {
            return;
        }
        SpriteUnity.ResetAnimationWithCondition(Animation, 2);
        // Undoes the Once wrap set by ShowIdealAnmation, and the flag cleared below stops Update
        // from forcing Stand.
        SpriteAnimationState state = m_Animation[AnimationClipNames["Win"]];
        state.wrapMode = WrapMode.Loop;

        SpriteAnimationState stand = m_Animation[AnimationClipNames["Stand"]];
        stand.wrapMode = WrapMode.Loop;
        m_bopenAnimationState = false;
    }


    protected override void Update()
    {
        base.Update();
        // Once the Win clip has finished nothing is playing, so Stand is started; this repeats
        // whenever playback stops while the flag is set.
        if (m_bopenAnimationState && !m_Animation.isPlaying)
        {
            m_Animation.Play(AnimationClipNames["Stand"]);
        }
    }

    private void BecomeBeNormalRender()
    {
        m_renderDepth = 0;
    }
    /// <summary>
    /// Raises the hero's render depth for the skill; m_renderDepth returns to 0 after 2.5 s and the
    /// soldier state resets after 3 s.
    /// </summary>
    protected override void ShowHeroSkill(SoldierAction action)
    {
 
        Invoke("BecomeBeNormalRender",2.5f);
        Invoke("BecomeBeNormalState",3f);
        m_spriteRender.depth = 1;
        m_renderDepth = 1;
        if (null != OnShowSkill)
        {
           OnShowSkill();      
        }
        
		SpriteAnimationState skillState = m_Animation[AnimationClipNames["Skill"]];
        float skillLength = skillState.length;
        float timeSpan = skillLength / (action.actionSpeed * 0.001f);
        m_Animation.Play(AnimationClipNames["Skill"]);

        int len = action.actionParams.Count;
        // The list is reused across skills and passed by reference to most effects, so clearing it
        // here also changes what an effect still waiting to run ShowHarm will apply.
        m_soldierHarms.Clear();
        m_currentType = GetSkillTypeById(action.skillId);
        m_currentSkillLv = GetSkillLvById(action.skillId);
        Dictionary<int, SoldierSprite> soldiers;


        // RuMuType targets the hero's own side; every other type targets the opposite side.
        if (m_currentType == SkillType.RuMuType)
        {
            if (BOwer)
                soldiers = BattleGameController.GetInstance().MySoldier;
            else
                soldiers = BattleGameController.GetInstance().EremySoldier;
        }
        else
        {
            if (BOwer)
                soldiers = BattleGameController.GetInstance().EremySoldier;
            else
                soldiers = BattleGameController.GetInstance().MySoldier;
        }

        foreach (List<int> list in action.actionParams)
        {
            SoliderHarm tmpHarm = new SoliderHarm();

            // An entry needs at least three values: list[0] is the soldier id, list[2] is the
            // damage, and list[1] is not read. An id missing from the dictionary leaves
            // harmedSoldier null. For [5, 0, 120, 2], soldier 5 takes 120 with HarmType 2.
            if (list.Count > 2)
            {
                SoldierSprite tmpSoldierSprite;
                int id = list[0];
                tmpHarm.harm = list[2];
                soldiers.TryGetValue(id, out tmpSoldierSprite);

                tmpHarm.bOwen = !BOwer;
                tmpHarm.harmedSoldier = tmpSoldierSprite;
                m_soldierHarms.Add(tmpHarm);
            }
            if (list.Count > 3)
            {
                tmpHarm.type = (HarmType)list[3];
            }
        }
        // ShanDianType calls ShowEffect immediately; every other type waits 0.3 s.
        if (m_currentType == SkillType.ShanDianType)
        {
            ShowEffect();
        }
        else
        {
            Invoke("ShowEffect", 0.3f);
        }
        
    }
    /// <summary>
    /// Keeps the tens and higher digits and sets the last digit to 1, so 237 gives 231;
    /// GetSkillLvById takes the last digit, 7 for 237.
    /// </summary>
    private SkillType GetSkillTypeById(int skillId)
    {
        return (SkillType)(skillId / 10 * 10 + 1);
    }
    private int GetSkillLvById(int skillId)
    {
        return skillId % 10;
    }
    private void ShowEffect()
    {
        switch (m_currentType)
        {
            // 巨魔放
            case SkillType.GongType:
                // Instantiated from the controller's Gong prefab under the hero's parent, not
                // drawn from the pool.
                GameObject tmpObject = NGUITools.AddChild(gameObject.transform.parent.gameObject, BattleGameController.GetInstance().Gong);
                GongSkill gongSkill = tmpObject.GetComponent<GongSkill>();
                if (gongSkill == null)
                {
                    Debug.LogError("no LongZhuaSkill script");
                    return;
                }
                gongSkill.ShowGong(m_soldierHarms, m_selfTransform.localPosition + new Vector3(0, 50, 0), !BOwer);
                break;
            // 大地震
            case SkillType.DiZhen:
                DiZhenSkill heroSkill = (DiZhenSkill)BattleGameObjectManager.GetSkillByType(SkillType.DiZhen, m_currentSkillLv, gameObject.transform.parent);
                if (heroSkill == null)
                {
                    Debug.LogError("no XuanFengSkill script");
                    return;
                }
                heroSkill.ShowDizhen(m_soldierHarms, m_selfTransform.localPosition, !BOwer);
                break;
            // 箭人技能
            case SkillType.JianRen:
                JianRenSkill arrowSkill = (JianRenSkill)BattleGameObjectManager.GetSkillByType(SkillType.JianRen, m_currentSkillLv, gameObject.transform.parent);
                if (arrowSkill == null)
                {
                    Debug.LogError("no LongZhuaSkill script");
                    return;
                }
                arrowSkill.ShowJianRen(m_soldierHarms, m_selfTransform.localPosition, !BOwer);
                break;
            //吕布技能
            case SkillType.RuMuType:
                // Applies the harms directly with no effect object, skipping ids that had no
                // soldier.
                foreach (SoliderHarm tmphram in m_soldierHarms)
                {
                    if (tmphram.harmedSoldier != null)
                        tmphram.harmedSoldier.AddHarm(tmphram);
                }
                break;
            // 皇帝技能
            case SkillType.TianDiType:
                TianDiSkill.ShowTianDi(m_soldierHarms, gameObject.transform.parent);
                break;
            // 武侠技能
            case SkillType.ShengLongType:
                DiZhenSkill tmpheroSkill = (DiZhenSkill)BattleGameObjectManager.GetSkillByType(SkillType.DiZhen, m_currentSkillLv, gameObject.transform.parent);
                if (tmpheroSkill == null)
                {
                    Debug.LogError("no XuanFengSkill script");
                    return;
                }
                tmpheroSkill.ShowDizhen(m_soldierHarms, m_selfTransform.localPosition, !BOwer);
                // Pairs the quake with a DaoRen placed 50 above the hero; DaoRen receives BOwer,
                // not !BOwer.
                DaoRen tmpobj = (DaoRen)BattleGameObjectManager.GetSkillByType(SkillType.ShengLongType, m_currentSkillLv, gameObject.transform.parent);
                tmpobj.transform.localPosition = m_selfTransform.localPosition + new Vector3(0, 50, 0);
                tmpobj.Show(BOwer);
                break;
            case SkillType.HuiTianDiType:
                // Together with the 0.3 s delay in ShowHeroSkill, the LVSkill effect starts 0.8 s
                // after the skill.
                Invoke("ShowLVBuEffect", 0.5f);
                break;
        }
    }
    private void ShowLVBuEffect()
    {
        LVSkill skill = (LVSkill)BattleGameObjectManager.GetSkillByType(SkillType.HuiTianDiType, m_currentSkillLv, gameObject.transform.parent);
        if (skill == null)
        {
            Debug.LogError("no huitiandi script");
            return;
        }
        skill.Show(m_soldierHarms);
    }
    /// <summary>
    /// 一种 攻击效果
    /// </summary>
    private void ShowSkillEffect()
    {
        NoEffectSkill.ShowTianDi(m_soldierHarms, gameObject.transform.parent);
    }
}
