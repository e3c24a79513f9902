using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 任务数据类
/// </summary>
public class TaskData
{
    /// <summary>
    /// 任务列表：每日任务，成就任务，引导任务
    /// </summary>
    public static List<TaskInfo> TaskList;
}

/// <summary>
/// 任务状态类
/// </summary>
public class TaskInfo
{
    /// <summary>
    /// 任务Id
    /// </summary>
    public int id;

    /// <summary>
    /// 任务模板id
    /// </summary>
    public int taskID;

    /// <summary>
    /// 任务状态 [0,1,2] 0为没完成，1为可领取，2为已领取
    /// </summary>
    public int status;

    /// <summary>
    /// 是否被领取
    /// </summary>
    public bool isGet;
    /// <summary>
    /// 任务名称
    /// </summary>
    public string name;

    /// <summary>
    /// 难度
    /// </summary>
    public int difficult;

    /// <summary>
    /// 任务说明，如 通关副本1次  什么的
    /// </summary>
    public string explain;

    /// <summary>
    /// 奖励资源，如 剑魂50之类的
    /// [17,10]对应[剑魂50]
    /// </summary>
    public List<int> rewardResource;

    /// <summary>
    /// 资源集合
    /// [{"id":3,"channel":17,"quantity":500},{"id":1,"channel":8,"quantity":1}]
    /// </summary>
    public List<object> items;
}
