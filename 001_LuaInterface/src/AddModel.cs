using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts buildings into the city under SceneGameController.buildings. A new building from the
/// building menu hangs above the ground, spinning, as currentOperationObject until the player
/// drops it and confirms it (AT_Build_Box_Script, SceneGameController.SendMessageCreateBuilding).
/// </summary>
public class AddModel : LGClass
{
    [HideInInspector]
    public DragObject currentOperationObject;
    /// <summary>
    /// Height of a new building not yet dropped; above 3 counts as not placed.
    /// </summary>
    public float newBuildingHeight = 5f;

    static AddModel instance;

    public static AddModel GetInstance()
    {
        if (instance == null)
        {
            instance = (AddModel)FindObjectOfType(typeof(AddModel));
        }
        return instance;
    }

    public override void LGAwake()
    {
        instance = this;
        // The list holds this scene's building objects.
        DataManager.Buildings = new List<DragObject>();
    }

    /// <summary>
    /// Shows a building of the manor at its place and angle.
    /// </summary>
    public void AddBuilding(Houses house)
    {
        DragObject db = CreateBuilding(house);
        if (db == null)
        {
            return;
        }
        db.transform.position = house.pos;
        DataManager.Buildings.Add(db);
        GridStorage.GetInstance().mOccupancyObject.Add(db);
    }

    /// <summary>
    /// Hangs the chosen building over the look-at point for the player to place.
    /// </summary>
    public void AddNewBuilding(Architeture architeture)
    {
        Houses house = new Houses();
        house.houseid = architeture.buildingID;
        house.housetype = architeture.type;
        house.houselv = 1;
        house.hidenresourse = new List<int>();
        house.upgraderequire = new List<int>();
        house.upgrade = new List<string>();
        house.harvest = new List<string>();
        DragObject db = CreateBuilding(house);
        if (db == null)
        {
            return;
        }
        db.transform.position = CameraManager.GetInstance().LookAtPosition + Vector3.up * newBuildingHeight;
        // Placement only: SceneGameController removes both once the server accepts the building.
        db.gameObject.AddComponent<RotationObject>();
        db.gameObject.AddComponent<HighlightableObject>();
        currentOperationObject = db;
    }

    public void RemoveNewBuilding()
    {
        if (currentOperationObject != null)
        {
            GridStorage.GetInstance().mOccupancyObject.Remove(currentOperationObject);
            Destroy(currentOperationObject.gameObject);
            currentOperationObject = null;
        }
    }

    private DragObject CreateBuilding(Houses house)
    {
        GameObject prefab = BuildingManager.GetInstance().getBuildingByID(house.houseid);
        if (prefab == null)
        {
            Debug.LogError("can not find building " + house.houseid);
            return null;
        }
        GameObject go = NGUITools.AddChild(SceneGameController.GetInstance().buildings, prefab);
        go.transform.rotation = Quaternion.Euler(0, house.angle, 0);
        DragObject db = go.GetComponent<DragObject>();
        db.houseInfo = house;
        return db;
    }
}
