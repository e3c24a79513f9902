/*
 * Plain record pairing a soldier id with a count and an extra count.
 */
using UnityEngine;

public class Zhansun
{
    public int soldierId = 0;
    public int soldierNum = 0;
    public int extraNum = 0;
}
