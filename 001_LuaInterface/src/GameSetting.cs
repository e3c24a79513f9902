using UnityEngine;

/// <summary>
/// 游戏设置类
/// </summary>
public class GameSetting
{
    /// <summary>
    /// 音效设置
    /// </summary>
    public static GameSettingState SoundEffect;

    /// <summary>
    /// 背景音乐
    /// </summary>
    public static GameSettingState BackgroundMusic;

    /// <summary>
    /// 重力感应
    /// </summary>
    public static GameSettingState GravitySensing;
}
