/// <summary>
/// 任务类型
/// </summary>
public enum TaskType
{
    /// <summary>
    /// 日常任务
    /// </summary>
    Daily = 0,
    /// <summary>
    /// 签到任务
    /// </summary>
    Sign
}
