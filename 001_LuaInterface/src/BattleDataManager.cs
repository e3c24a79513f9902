/*
 * Holds an int-keyed SoldierInfo dictionary whose SoliderNums getter recreates it whenever it is
 * read while null.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;
using System.Runtime.Serialization.Formatters.Binary;

public class BattleDataManager
{
    private Dictionary<int, SoldierInfo> m_soliderNums;

    public Dictionary<int, SoldierInfo> SoliderNums { get { if (m_soliderNums == null)m_soliderNums = new Dictionary<int, SoldierInfo>(); return m_soliderNums; } set { m_soliderNums = value; } }
}
