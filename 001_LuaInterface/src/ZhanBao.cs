/*
 * Plain data holder for a battle result: resource rewards with matching extra amounts, plunder
 * figures, outcome flags and counts, the two heroes and a Zhansun list per side. Every int
 * defaults to 0, and the class has no behavior.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZhanBao
{
    public int rewardFood = 0;
    public int rewardGold = 0;
    public int rewardExp = 0;
    public int rewardHeroExp = 0;
    public int rewardLegion = 0;

    public int extraFood = 0;
    public int extraGold = 0;
    public int extraExp = 0;
    public int extraHeroExp = 0;
    public int extraLegion = 0;

    public int rewardPrestige = 0;

    public int plunderGold = 0;
    public int plunderFood = 0;

    public int addPlunderGold = 0;
    public int addPlunderFood = 0;

    public int rewardItemID = 0;


    public bool isWin = false;
    public int star = 0;
    public int lottery = 0;

    public int warID = 0;
    public bool IsNewProtect = false;

    public string myHeroName;
    public int myHeroPid = 0;
    public string enemyHeroName;
    public int enemyHeroPid = 0;

    /// <summary>
    /// Both lists start null, so whoever fills the object must create them.
    /// </summary>
    public List<Zhansun> myZhansun;
    public List<Zhansun> enemyZhansun;
}
