using UnityEngine;
using System.Collections.Generic;
using System;

public class MineItemScript : MonoBehaviour
{

    public UISprite spr_Icon;
    public UILabel lab_Name;
    //矿编码
    public int id;
    //占领人编码
    public int playerId;
    //占领人基地编码
    public int framId;
    //占领人姓名
    public string playerName = null;
    //矿类型
    public int type;
    //矿创建时间
    public DateTime startTime;
    //矿结束时间
    public DateTime endTime;
    //持续时间
    public int continueTime;
    //食物
    public int food;
    //现金
    public int money;
    //矿图片信息
    public List<string> str_MineIconName;
    // Use this for initialization
    void Start()
    {

    }

    //初始化方法
    public void Init()
    {
        //获取相应的矿的图片
        spr_Icon.spriteName = str_MineIconName[type - 1];
        //获取最佳大小
        spr_Icon.MakePixelPerfect();
        //判断是否有占领人
        if (playerName != null)
        {
            lab_Name.text = playerName;
        }
        else
        {
            lab_Name.text = string.Empty;
        }
    }
}
