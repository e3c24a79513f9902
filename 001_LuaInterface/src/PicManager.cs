using UnityEngine;
/// <summary>
/// 图片管理
/// </summary>
public class PicManager
{
    /// <summary>
    /// 获取玩家头像
    /// </summary>
    /// <param name="iconIndex"></param>
    /// <returns></returns>
    private static string headPhoteName = "head";
    /// <summary>
    /// For example, index 5 gives "head5".
    /// </summary>
    public static string GetHeadPhotoName(int iconIndex)
    {
        return headPhoteName + iconIndex.ToString();
    }
}
