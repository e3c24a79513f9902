/*
 * Draws a row of sprites that reflects a level count. GetDifficultyLevel puts the component on a
 * new GameObject. CreateLevel builds the items through the shared list view helper and paints the
 * first sum of them with state sprite 0, and UpdateLevel later repaints every item against a new
 * count. CreateLevel must run before UpdateLevel, because only CreateLevel fills _itemList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DifficultyLevel : LGClass
{
    /// <summary>
    /// Items returned by PublicViewCreate.CreateListView, read back as GameObjects that carry a
    /// UISlicedSprite.
    /// </summary>
    private ArrayList _itemList;

    public GameObject selfObject;

    private void Awake()
    {
        selfObject = base.gameObject;
    }

    /// <summary>
    /// Each call makes a separate GameObject named DifficultyLevel and never reuses an earlier
    /// instance.
    /// </summary>
    public static DifficultyLevel GetDifficultyLevel()
    {
        GameObject _gameObj = new GameObject("DifficultyLevel");
        DifficultyLevel _instance = _gameObj.AddComponent(typeof(DifficultyLevel)) as DifficultyLevel;
        return _instance;
    }

    public void CreateLevel(Dictionary<string, int> data, GameObject item, int sum)
    {
        _itemList = PublicViewCreate.CreateListView(data, base.gameObject, item);
        // Only the first sum items are painted here, so sum must not exceed the item count; the
        // other items keep the sprite they were built with.
        for (int i = 0; i < sum; ++i)
        {
            GameObject _star = _itemList[i] as GameObject;
            UISlicedSprite _starSprite = _star.GetComponent(typeof(UISlicedSprite)) as UISlicedSprite;
            _starSprite.spriteName = GameBaseConfig.Public_DLState[0] as string;
        }
    }

    public void UpdateLevel(int sum)
    {
        int _lenth = _itemList.Count;
        for (int i = 0; i < _lenth; ++i)
        {
            GameObject _star = _itemList[i] as GameObject;
            UISlicedSprite _starSprite = _star.GetComponent(typeof(UISlicedSprite)) as UISlicedSprite;
            // With five items and sum 3, indices 0 to 2 get state sprite 0 and indices 3 and 4 get
            // state sprite 1.
            if (i < sum)
            {
                _starSprite.spriteName = GameBaseConfig.Public_DLState[0] as string;
            }
            else
            {
                _starSprite.spriteName = GameBaseConfig.Public_DLState[1] as string;
            }
        }
    }
}
