/*
 * Holds the data for one task reward slot; TaskFinishViewScript stores the reward dictionary here
 * and sets both sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskItemScript : LGClass
{
    #region Properties

    public UILabel name;

    public UISprite bg;
    public UISprite spr_Select;

    public Dictionary<string, object> dic_taskInfo;

    public int index;
    public int id;    

    #endregion

    #region Behavior

    #endregion
}
