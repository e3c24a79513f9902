/*
 * Lazily created singleton that turns soldier and hero data into sprites fetched through
 * BattleGameObjectManager, parents them under the given object, zeroes ParentPositon and names
 * them. Ordinary soldiers go by soldier id. Heroes listed in HeroSpecialInfo use their hero id
 * directly. Other heroes add heroStartNum to the hero type. Heroes get their normal scale and,
 * when built from SoldierInfo, their equipment.
 */
using UnityEngine;
using System.Collections.Generic;

class BattleSoldierManager
{
    private BattleSoldierManager() { }
    private static BattleSoldierManager m_BattlesoldierManager = null;

    public static BattleSoldierManager GetInstance()
    {
        if (m_BattlesoldierManager == null)
        {
            m_BattlesoldierManager = new BattleSoldierManager();
        }
        return m_BattlesoldierManager;
    }
    SoldierSprite SetAnimationByHeroInfo(SoldierSprite s, SoldierInfo info)
    {
        return s;
    }

    public SoldierSprite CreatesoldierBySoldierId(int soldierId, GameObject parent)
    {
        return CreatesoldierBySoldierId(soldierId, parent, OwenType.MineType);
    }
    /// <summary>
    /// type is the id divided by 100, so soldier 305 is named soldier3. The returned sprite is used
    /// without a null check, so the id must resolve to a loadable sprite.
    /// </summary>
    public SoldierSprite CreatesoldierBySoldierId(int soldierId, GameObject parent,OwenType owenType)
    {
        int type = soldierId / 100;
        int level = soldierId % 100;
        SoldierSprite s = BattleGameObjectManager.GetSoldierBySoldierType(soldierId, owenType);

        s.gameObject.transform.parent = parent.transform;
        s.ParentPositon = new Vector3(0, 0, 0);
        s.name = "soldier" + type;
        return s;
    }

    public SoldierSprite CreatesoldierBySoldierId(SoldierInfo info, GameObject parent)
    {
        return CreatesoldierBySoldierId(info, parent, OwenType.MineType);
    }
    public SoldierSprite CreatesoldierBySoldierId(SoldierInfo info, GameObject parent,OwenType owenType)
    {
        if(!info.BHero)
        {
            SoldierSprite s = CreatesoldierBySoldierId(info.SoliderId, parent,owenType);
            return s;
        }
        else
        {
            if(!BattleGameObjectManager.HeroSpecialInfo.ContainsKey(info.HeroId.ToString()))
            {
                // The cast requires the hero prefab's SoldierSprite to be a HeroSprite. Non-zero
                // equipment ids are collected in body, hand/leg, head, weapon order, and
                // animations are reset before the equipment is applied.
                HeroSprite s = (HeroSprite)CreateHeroByHeroInfo((int)info.HeroType,parent,owenType);
                List<int> equipids = new List<int>();
                if (info.Equip.EquipBody != 0)
                {
                    equipids.Add(info.Equip.EquipBody);
                }
                if (info.Equip.EquipHandLeg != 0)
                {
                    equipids.Add(info.Equip.EquipHandLeg);
                }
                if (info.Equip.EquipHead != 0)
                {
                    equipids.Add(info.Equip.EquipHead);
                }
                if (info.Equip.EquipWeapon != 0)
                {
                    equipids.Add(info.Equip.EquipWeapon);
                }
                s.RestAnimation();
                s.EquipEquipments(equipids);
                return s;
            }else
            {
                return CreateSpreialHeroByHeroId(info.HeroId,parent,owenType);
            }


        }
    }
    /// <summary>
    /// Decides by hero id whether the hero is special; the overload below checks heroType itself
    /// against HeroSpecialInfo first.
    /// </summary>
    public SoldierSprite CreateHeroByHeroInfo(int heroType, int heroId, GameObject parent,OwenType owenType)
    {
        
        if (!BattleGameObjectManager.HeroSpecialInfo.ContainsKey(heroId.ToString()))
        {
            return CreateHeroByHeroInfo(heroType, parent,owenType);
        }
        else
        {
            return CreateSpreialHeroByHeroId(heroId,parent,owenType);
        }
    }
    public SoldierSprite CreateHeroByHeroInfo(int heroType, GameObject parent, OwenType owenType)
    {
        if (BattleGameObjectManager.HeroSpecialInfo.ContainsKey(heroType.ToString()))
        {
            return CreateSpreialHeroByHeroId(heroType, parent,owenType);
        }
        // E.g. hero type 12 becomes soldier id 10012, named hero10012 and loaded as Hero12 or
        // zHero12.
        int soldierid = heroType + BattleGameObjectManager.heroStartNum;
        SoldierSprite sprite = BattleGameObjectManager.GetSoldierBySoldierType(soldierid,owenType);
        sprite.gameObject.transform.parent = parent.transform;
        sprite.ParentPositon = new Vector3(0, 0, 0);
        sprite.name = "hero" + soldierid;
        sprite.gameObject.transform.localScale = new Vector3(1, 1, 1) * sprite.nomalScale;
        return sprite;
    }
    public SoldierSprite CreateHeroByHeroInfo(int heroType, GameObject parent)
    {

        return CreateHeroByHeroInfo(heroType, parent,OwenType.MineType);
    }


    /// <summary>
    /// heroId is passed unchanged as the soldier id, so it reaches the hero loader only when above
    /// heroStartNum, and GetHeroBySoldierId looks up HeroSpecialInfo with that same id.
    /// </summary>
    public SoldierSprite CreateSpreialHeroByHeroId(int heroId, GameObject parent, OwenType owenType)
    {
        SoldierSprite sprite = BattleGameObjectManager.GetSoldierBySoldierType(heroId,owenType);
        sprite.gameObject.transform.parent = parent.transform;
        sprite.ParentPositon = new Vector3(0, 0, 0);
        sprite.name = "hero" + heroId;
        sprite.gameObject.transform.localScale = new Vector3(1, 1, 1) * sprite.nomalScale;
        return sprite;
    }

}
