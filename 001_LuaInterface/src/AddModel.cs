using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts buildings into the city under SceneGameController.buildings. A new building from the
/// building menu is dropped at the look-at point as currentOperationObject, for the player to move,
/// turn and confirm (AT_Build_Box_Script, SceneGameController.SendMessageCreateBuilding).
/// </summary>
public class AddModel : LGClass
{
    [HideInInspector]
    public DragObject currentOperationObject;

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
    /// Drops the chosen building at the look-at point, as a drag ending there would; where that
    /// place is taken it stays lifted until dragged to a free one.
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
        // Placement only: SceneGameController removes both once the server accepts the building.
        db.gameObject.AddComponent<RotationObject>();
        db.gameObject.AddComponent<HighlightableObject>();
        currentOperationObject = db;
        // Where a drop puts it back (its Start has not run yet): lifted over the look-at point, above height 3, not placed.
        db.origPos = CameraManager.GetInstance().LookAtPosition + Vector3.up * 5;
        GridStorage.GetInstance().OnObjectDrag(CameraManager.GetInstance().LookAtPosition, db);
        GridStorage.GetInstance().OnObjectDragEnd(db.transform.position, db);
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
