/*
 * Static store shared by the scene: the list of draggable buildings with lookups over it, and the
 * map border corners, whose x and y the cloud code reads as world x and z.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class  DataManager {
	public static Vector2 MaxBorder;
	public static Vector2 MinBorder;
	//存储地图上可移动的建筑物,添加与删除
	public static List<DragObject> Buildings;

	/// <summary>
	/// Returns the first building whose houseInfo.id matches, or null when none does; any
	/// exception, such as an unset list, is logged and also gives null.
	/// </summary>
	public static DragObject GetBuildingByID(int id)
	{
		DragObject building = null;

		try
		{
			building = Buildings.Find(delegate(DragObject s)
		                                 {
				return s.houseInfo.id == id;
			});
		}
		catch (Exception e)
		{
			building = null;
			Debug.Log(e.Message);
		}
		
		return building;
	}

	public static DragObject GetBuildingByType(BuildingType type)
	{
		DragObject building = null;
		
		try
		{
			building = Buildings.Find(delegate(DragObject s)
			                          {
				return s.houseInfo.housetype == (int)type;
			});
		}
		catch (Exception e)
		{
			building = null;
			Debug.Log(e.Message);
		}
		
		return building;
	}

	public static List<DragObject> GetBuildingsByType(BuildingType type)
	{
		List<DragObject> dragObjectList = new List<DragObject>();
		
		foreach (DragObject dragObj in DataManager.Buildings)
		{
			if (dragObj.houseInfo.housetype == (int)type)
			{
				dragObjectList.Add(dragObj);
			}
		}

		// Orders by houselv from high to low, so levels 1, 3, 2 come back as 3, 2, 1.
		dragObjectList.Sort(delegate(DragObject go1, DragObject go2)
		                    {
			return go2.houseInfo.houselv.CompareTo(go1.houseInfo.houselv);
		});

		return dragObjectList;
	}
}
