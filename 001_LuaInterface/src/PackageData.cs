using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 背包数据类
/// </summary>
public class PackageData
{
    /// <summary>
    /// 背包信息
    /// </summary>
    public static List<Package> packageInfos;
}

/// <summary>
/// 背包类
/// </summary>
public class Package
{
    /// <summary>
    /// 现含有物品
    /// </summary>
    public int now;
    /// <summary>
    /// 背包最大值
    /// </summary>
    public int max;
    /// <summary>
    /// 每页物品数
    /// </summary>
    public int perpage;
    /// <summary>
    /// 共有物品数
    /// </summary>
    public int total;
    /// <summary>
    /// 物品集合
    /// </summary>
    public List<PackageItem> items;
    /// <summary>
    /// 物品类型
    /// </summary>
    public ItemType type;
}
