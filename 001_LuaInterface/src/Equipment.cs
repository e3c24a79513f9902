using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 装备信息
/// </summary>
public class Equipment
{
    /// <summary>
    /// 部件位置
    /// </summary>
    public int pos;
    /// <summary>
    /// ID
    /// </summary>
    public int id;
    /// <summary>
    /// 物品ID
    /// </summary>
    public int itemID;
    /// <summary>
    /// 当前耐久度
    /// </summary>
    public int durable;
    /// <summary>
    /// 最大耐久度
    /// </summary>
    public int durablemax;
    /// <summary>
    /// 基础属性集合
    /// </summary>
    public List<string> effectbase;
    /// <summary>
    /// 进化与强化属性集合
    /// </summary>
    public List<string> effects;
    /// <summary>
    /// 部件位置
    /// </summary>
    public List<int> setpositionid;
    /// <summary>
    /// 装备描述
    /// </summary>
    public string itemdepict;
}
