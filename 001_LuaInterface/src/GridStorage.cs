/*
 * Builds a square placement grid of template cells under this object, sized from the current
 * manor, and tracks objects dragged over it. During a drag, OnObjectDrag may snap the object to
 * cell lines, find the cells its footprint covers and highlight them, marking each as blocked when
 * the object overlaps another occupant or leaves the grid. OnObjectDragEnd sends an overlapping or
 * out-of-bounds object back with resetPosition and records it in mOccupancyObject. Both paths
 * share mCurrentHoveredItems and temVector3, and the grid origin is read once in Awake. The object
 * starts hidden and is shown through ChangeGirdStorageState.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridStorage : MonoBehaviour {

	public GameObject template;
	
	public int maxRows = 4;
	public int maxColumns = 4;
	
	/// <summary>
	/// Cell size in world units. All grid arithmetic treats it as an integer, and offset below is
	/// half of it, which centres each cell.
	/// </summary>
	private int spacing = DragObjectParameter.Width;
	
	public int padding;
	
	private Vector3 gridStoragePosition;
	
	private Vector3 temVector3;
	
	/// <summary>
	/// Cells in row-major order: index = row * maxColumns + column, matching the fill order in
	/// DrawGide.
	/// </summary>
	private List<DragGrid> mDridItems = new List<DragGrid>();
	/// <summary>
	/// Cells highlighted by the last hover pass. They are cleared before each new pass, so only one
	/// footprint is lit at a time.
	/// </summary>
	private List<DragGrid> mCurrentHoveredItems = new List<DragGrid>();
	
	/// <summary>
	/// Objects already placed, filled and checked in OnObjectDragEnd and isInTheArea.
	/// </summary>
	public List<DragObject> mOccupancyObject = new List<DragObject>();
	
	private DragObject currentObject;
	
	/// <summary>
	/// Rotation of the last dragged object, captured on each drag so OnResetRotation can restore
	/// it.
	/// </summary>
	private Quaternion currentObjectOrigRotation;
	
	
	private static GridStorage instance;
	
	private float offset = DragObjectParameter.Width / 2f;
	
	private List<GameObject> go_GridList;
	
	/// <summary>
	/// Lazily finds the scene instance. It logs an error and returns null when there is none.
	/// </summary>
	public static GridStorage GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(GridStorage)) as GridStorage;
            if (instance == null)
            {
                Debug.LogError("can not find GridStorage");
            }
        }
        return instance;
    }
	
	// Use this for initialization
	void Awake () 
	{
		instance = this;
		
		mOccupancyObject.Clear();
		
		// Captured once here, so moving the grid object later does not shift the cell maths.
		gridStoragePosition = gameObject.transform.position;
		
		go_GridList = new List<GameObject>();
		
		UpdateSize();
	}
	
	void Start()
	{
		NGUITools.SetActive(gameObject,false);
	}

	/// <summary>
	/// Destroys any previous cells and spawns maxRows * maxColumns new ones. Each one is rotated
	/// flat and placed at padding + index * spacing + half a cell on x (column) and z (row). Cells
	/// without a DragGrid component are spawned but left out of mDridItems, which would shift later
	/// indexes.
	/// </summary>
	void DrawGide()
	{
		int index = 0;
		
		Bounds b = new Bounds();
		
		for(int i = 0; i < go_GridList.Count; i++)
		{
			GameObject go = go_GridList[i];
			Destroy(go);
		}
		go_GridList.Clear();
		
		mDridItems.Clear();
		for (int i = 0; i < maxRows; i++)
		{
			for (int j = 0; j < maxColumns; j++)
			{
				GameObject obj = NGUITools.AddChild(gameObject, template);
				
				Transform item = obj.transform;
				
				item.localPosition = new Vector3(padding + j * spacing + offset, 0, padding + i * spacing + offset);
				
				item.Rotate(Vector3.left, -90f);
                 
				go_GridList.Add(obj);
				DragGrid dragGrid = obj.GetComponent<DragGrid>();
				if (dragGrid != null)
				{
					dragGrid.index = index;
					mDridItems.Add(dragGrid);
				} else
				{
					Debug.Log("GridStorage:there is no DragGrid script");
				}
				
				b.Encapsulate(new Vector3(padding * 2 + (j + 1) * spacing, 0, padding + (i + 0.5f) * spacing));
				
				
			}
		}
		
	}
	
	
	 
	 /// <summary>
	 /// Fills mCurrentHoveredItems with the cells under a footprint of width by height whose centre
	 /// is at position. It returns nothing when the far corner lies before the grid origin.
	 /// </summary>
	 private List<DragGrid> getHoveredGrid(Vector3 position, int width, int height)
	 {
	 	mCurrentHoveredItems.Clear();
	 	 // Far (max x, max z) corner of the footprint, relative to the grid origin.
	 	 temVector3 =  position + new Vector3(width / 2f, 0, height / 2f) - gridStoragePosition;
	 	 if (temVector3.x < 0 || temVector3.z < 0)
	 	 {
	 	 	return mCurrentHoveredItems;
	 	 }
	 	 int remainsX = (int)temVector3.x % spacing;
	 	 // The last covered column is the one holding the corner, or the one before it when the
	 	 // corner sits exactly on a cell line. For spacing 10 and width 20: a corner at x=30 gives
	 	 // column 2 and a count of 2 (columns 2 and 1), while x=35 gives column 3 and a count of 3
	 	 // (columns 3, 2 and 1).
	 	 int colFirst = remainsX == 0 ? (int)temVector3.x / spacing - 1 : (int)temVector3.x / spacing;
	 	 int colNum = remainsX == 0 ? width / spacing : width / spacing + 1;
	 	 int remainsZ = (int)temVector3.z % spacing;
	 	 int rowFirst = remainsZ == 0 ? (int)temVector3.z / spacing - 1 : (int)temVector3.z / spacing;
	 	 int rowNum = remainsZ == 0 ? height / spacing : height / spacing + 1;
	 	 // Walks backwards from the far cell and stops at index 0. Indexes beyond the grid size
	 	 // are skipped, so a footprint hanging off the grid lights only its in-grid part.
	 	 for (int i = rowFirst; i > rowFirst - rowNum && i >= 0; i--)
	 	 {
	 	 	if (i >= maxRows)
	 	 	{
	 	 		continue;
	 	 	}
	 	 	for (int j = colFirst; j > colFirst - colNum && j >= 0; j--)
	 	 	{
	 	 		if (j >= maxColumns)
	 	 		{
	 	 			continue;
	 	 		}
	 	 		mCurrentHoveredItems.Add(getItemByColAndRow(i, j));
	 	 	}
	 	 }
	 	 return mCurrentHoveredItems;
	 }
	 
	 private DragGrid getItemByColAndRow(int col, int row) {
	 	// The first argument is the row and the second the column, giving maxColumns * row +
	 	// column.
	 	return mDridItems[maxColumns * col + row];
	 }
	 
	 /// <summary>
	 /// Clears the old highlight, snaps the object when it aligns, and lights each covered cell.
	 /// Each cell is flagged bfilled when isInTheArea reports a clash or an out-of-bounds position.
	 /// </summary>
	 public void OnObjectDrag(Vector3 position, DragObject dragOnject)
	 {
	 	for (int i = 0; i < mCurrentHoveredItems.Count; i++)
	 	{
	 		mCurrentHoveredItems[i].SetHover(false);
	 	}
	 	
	 	Vector3 adjustPosition = AdjustPosition(position, dragOnject);
	    getHoveredGrid(adjustPosition, dragOnject.GetObjectWidth(), dragOnject.GetObjectHeight());
	   
	   
	   for (int i = 0; i < mCurrentHoveredItems.Count; i++)
	   {
	   	 // isInTheArea takes the object out of mOccupancyObject and only puts it back when no
	   	 // overlap is found.
	   	 if (isInTheArea(dragOnject))
	   	 { 
	   	 	mCurrentHoveredItems[i].bfilled = true;
	   	 } else {
	   	 	mCurrentHoveredItems[i].bfilled = false;
	   	 }
	   	 mCurrentHoveredItems[i].SetHover(true);
	   }
	   
	   
	   currentObject = dragOnject;
	   currentObjectOrigRotation = dragOnject.transform.rotation;
	   
	   
	   
	 }
	 
	 public  void OnObjectDragEnd(Vector3 position, DragObject dragOnject)
	 {
	 	// Removed first so the object is never tested against itself, then added back after the
	 	// overlap loop.
	 	mOccupancyObject.Remove(dragOnject);
	 	foreach (DragObject doj in mOccupancyObject)
	 	{
	 		if (dragOnject != doj)
	 		{
		 		// Axis-aligned box test between footprints centred on each transform. The edges
		 		// must strictly cross on both x and z, so boxes that only touch do not count.
		 		if (dragOnject.transform.position.x + dragOnject.GetObjectWidth() / 2f > doj.transform.position.x - doj.GetObjectWidth() / 2f)
		 		{
		 			if (dragOnject.transform.position.x - dragOnject.GetObjectWidth() / 2f < doj.transform.position.x + doj.GetObjectWidth() / 2f)
		 			{
		 				if (dragOnject.transform.position.z + dragOnject.GetObjectHeight() / 2f > doj.transform.position.z - doj.GetObjectHeight() / 2f)
		 				{
		 					if (dragOnject.transform.position.z - dragOnject.GetObjectHeight() / 2f < doj.transform.position.z + doj.GetObjectHeight() / 2f)
		 					{
		 						dragOnject.resetPosition();
		 					}
		 				}
		 			}
		 		}
	   	 }
	 	}
	 
     	mOccupancyObject.Add(dragOnject);
     	
     	 
     	 
     	 
     	
	   	 Vector3 adjudPosition = dragOnject.transform.position
	   	 				+ new Vector3(dragOnject.GetObjectWidth() / 2f, 0, dragOnject.GetObjectHeight() / 2f)
	   	 				- gridStoragePosition;
		 // The near edge (far corner minus the size) must be at or after the origin, and the
		 // rounded far corner must stay within spacing times the grid size on each axis.
		 if (adjudPosition.x - dragOnject.GetObjectWidth() < 0 || adjudPosition.z - dragOnject.GetObjectHeight() < 0 || Mathf.Round(adjudPosition.x) > spacing*maxColumns || Mathf.Round(adjudPosition.z) > spacing*maxRows)
		 	{
		 		dragOnject.resetPosition();
		 	}
	   	 
	   	 // An object still raised above height 3 drops its highlight. Otherwise the hover pass is
	   	 // rerun at the final, possibly reset, position.
	   	 if (dragOnject.transform.position.y > 3f)
		 {
		 	for (int i = 0; i < mCurrentHoveredItems.Count; i++)
		 	{
		 		mCurrentHoveredItems[i].SetHover(false);
		 	}
		 }else
		 {
		 	OnObjectDrag(dragOnject.transform.position, dragOnject);
		 	 
		 }
		 RotationObject ro = dragOnject.gameObject.GetComponent<RotationObject>();
		 if (ro != null)
		 {
		 	// A RotationObject spinning while raised is stopped and restored once the object is
		 	// below height 3.
		 	if (ro.transform.position.y < 3f)
		 	{
		 		ro.ResetRotation();
		 	}
		 }
	 }
	 
	 /// <summary>
	 /// When bAlign is set, moves the object so its far corner lands on the nearest cell line and
	 /// returns the new centre. Otherwise position is returned unchanged.
	 /// </summary>
	 private Vector3 AdjustPosition(Vector3 position, DragObject dragOnject)
	 {
	 	if (dragOnject.bAlign)
	 	{
	 		int width = dragOnject.GetObjectWidth();
	 		int height = dragOnject.GetObjectHeight();
	 		
	 		temVector3 =  position + new Vector3(width / 2f, 0, height / 2f) - gridStoragePosition;
	 		
	 		float x = 0;
	 		float z = 0;
	 		
	 		// The fractional part is dropped before rounding. For spacing 10, a corner at 36.7 has
	 		// remainder 6, which is over 5, so it becomes 40. A corner at 34 becomes 30, and a
	 		// remainder of exactly 5 rounds down.
	 		int remainsX = (int)temVector3.x % spacing;
	 		if (remainsX == 0)
	 		{
	 			x = (int)temVector3.x;
	 		} else {
	 			int i = (int)temVector3.x / spacing;
	 			if (remainsX > spacing / 2f)
	 			{
	 				x = spacing * (i + 1);
	 			} else {
	 				x = spacing * i;
	 			}
	 			
	 		}
	 		
	 		int remainsZ = (int)temVector3.z % spacing;
	 		if (remainsZ == 0)
	 		{
	 			z = (int)temVector3.z;
	 		}else {
	 			int i = (int)temVector3.z / spacing;
	 			if (remainsZ > spacing / 2f)
	 			{
	 				z = spacing * (i + 1);
	 			} else{
	 				z = spacing *i;
	 			}
	 		}
	 		
	 		// Converts the snapped corner back to a centre in world space.
	 		Vector3 result = new Vector3(x, 0, z) - new Vector3(width / 2f, 0, height / 2f) + gridStoragePosition;
	 		
	 		
	 		dragOnject.transform.position = result;
	 		
	 		
	 		return result;
	 	}
	 	
	 	return position;
	 }
	 
	 /// <summary>
	 /// Returns true when the object overlaps another placed object or lies outside the grid, using
	 /// the same tests as OnObjectDragEnd.
	 /// </summary>
	 private bool isInTheArea(DragObject dragOnject)
	 {
	 	mOccupancyObject.Remove(dragOnject);
	 	foreach (DragObject doj in mOccupancyObject)
	 	{
	 		if (dragOnject != doj)
	 		{
		 		if (dragOnject.transform.position.x + dragOnject.GetObjectWidth() / 2f > doj.transform.position.x - doj.GetObjectWidth() / 2f)
		 		{
		 			if (dragOnject.transform.position.x - dragOnject.GetObjectWidth() / 2f < doj.transform.position.x + doj.GetObjectWidth() / 2f)
		 			{
		 				if (dragOnject.transform.position.z + dragOnject.GetObjectHeight() / 2f > doj.transform.position.z - doj.GetObjectHeight() / 2f)
		 				{
		 					if (dragOnject.transform.position.z - dragOnject.GetObjectHeight() / 2f < doj.transform.position.z + doj.GetObjectHeight() / 2f)
		 					{
		 						return true;
		 					}
		 				}
		 			}
		 		}
	   	 }
	 	}
	 
     	mOccupancyObject.Add(dragOnject);
     	
     	 
     	 
     	 
     	
	   	 Vector3 adjudPosition = dragOnject.transform.position
	   	 				+ new Vector3(dragOnject.GetObjectWidth() / 2f, 0, dragOnject.GetObjectHeight() / 2f)
	   	 				- gridStoragePosition;
		 if (adjudPosition.x - dragOnject.GetObjectWidth() < 0
		 	 || adjudPosition.z - dragOnject.GetObjectHeight() < 0 
		 	 || Mathf.Round(adjudPosition.x) > spacing*maxColumns 
		 	 || Mathf.Round(adjudPosition.z) > spacing*maxRows)
		 	{
		 		return true;
		 	}
	   	 
		 return false;
	 }
	 
	 //更改建筑模式建筑状态
	 public void ChangeGirdStorageState(bool state)
	 {
	   	 // Hiding also clears the highlight so no cell stays lit.
	   	 NGUITools.SetActive(gameObject,state);
	   	 if(state == false)
	   	 {
		   	 for (int i = 0; i < mCurrentHoveredItems.Count; i++)
		 	 {
		 		mCurrentHoveredItems[i].SetHover(false);
		 	 }
		 }
	 }
	 
	 
	/// <summary>
	/// Rereads the grid size from the current manor, publishes the grid's world x/z extent to
	/// DataManager as MinBorder and MaxBorder, and rebuilds the cells when a template is set.
	/// </summary>
	public void UpdateSize()
	{ 
		Manors manorsData = CommonData.GetManorsByID(CommonData.CurrentManorId);
		
		maxColumns = manorsData.size;
		maxRows = manorsData.size;
		
		DataManager.MinBorder.x = gridStoragePosition.x ;
	 	DataManager.MinBorder.y = gridStoragePosition.z ;
	 
	 	DataManager.MaxBorder.x = gridStoragePosition.x + maxRows*spacing ;
	 	DataManager.MaxBorder.y = gridStoragePosition.z + maxColumns*spacing ;
	 
		if(template != null)
		{
			DrawGide();
		}
	}
	
	/// <summary>
	/// Publishes borders for the given size and recentres the camera on their midpoint at normal
	/// distance. maxRows, maxColumns and the drawn cells are left unchanged.
	/// </summary>
	public void UpdateSize(int size)
	{
		DataManager.MinBorder.x = gridStoragePosition.x ;
	 	DataManager.MinBorder.y = gridStoragePosition.z ;
	 
	 	DataManager.MaxBorder.x = gridStoragePosition.x + size*spacing ;
	 	DataManager.MaxBorder.y = gridStoragePosition.z + size*spacing ;
	 	CameraManager.GetInstance().Distance = CameraManager.GetInstance().NormalDistance;
	 	CameraManager.ChangeCameraPositionByLookAtPos(new Vector3((DataManager.MaxBorder.x + DataManager.MinBorder.x)/ 2, 0 , (DataManager.MaxBorder.y + DataManager.MinBorder.y) / 2));
	}
	
	 
	 public void OnRotationObject()
	 {
	 	if (currentObject != null)
	 	{
	 		Vector3 newRotation = currentObject.transform.rotation.eulerAngles;
	 		// Turns the current object a quarter turn about the world up axis, starting from its
	 		// Euler angles.
	 		newRotation.y += 90;
	 		
	 		currentObject.transform.rotation = Quaternion.Euler(newRotation);
	 	}
	 }
	 
	 public void OnResetRotation()
	 {
	 	if (currentObject != null)
	 	{
	 		currentObject.transform.rotation = currentObjectOrigRotation;
	 	}
	 }
	
}
