/*
 * Holds a troop's x, y, sx and sy values and its soldier id, read by position from a five-entry
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class TroopInfo  {
	public int x;
	public int y;
	public int sx;
	public int sy;
	public int soldierID;

	public TroopInfo()
	{
		
	}
	
	public TroopInfo(List<object> list)
	{
		x = (int)list[0];
		y = (int)list[1];
		sx = (int)list[2];
		sy = (int)list[3];
		soldierID = (int)list[4];
	}
	
}
