/*
 * Holds the durability values and two effect-string lists of an equipment item, filled from a
 * server message dictionary. The message constructor reads "durable" and "durablemax" as ints. It
 * then appends the "effectsbase" and "effects" entries, as strings, to the lists created with the
 * object. The parameterless constructor leaves both counts at zero and both lists empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentInfoScript
{
    private int durable;
    public int Durable
    {
        get { return durable; }
        set { durable = value; }
    }
    private int durableMax;
    public int DurableMax
    {
        get { return durableMax; }
        set { durableMax = value; }
    }
    private List<string> effectsBase = new List<string>();
    public List<string> EffectsBase
    {
        get { return effectsBase; }
        set { effectsBase = value; }
    }
    private List<string> effects = new List<string>();
    public List<string> Effects
    {
        get { return effects; }
        set { effects = value; }
    }
    /// <summary>
    /// 装备可使用位置ID
    /// </summary>
    private List<int> setPositionID = new List<int>(); 
    public List<int> SetPositionID
    {
        get { return setPositionID; }
        set { setPositionID = value; }
    }

    public EquipmentInfoScript()
    {
        
    }

    public EquipmentInfoScript(Dictionary<string,object>msg)
    {
        Durable = DictionaryUnity.GetSafeIntValue(msg, "durable");
        DurableMax = DictionaryUnity.GetSafeIntValue(msg, "durablemax");

        // A null result leaves EffectsBase empty; each element is turned into text with ToString,
        // so a number 12 is stored as "12".
        List<object> effectsbaseTemp =DictionaryUnity.GetSafeListValue(msg, "effectsbase");
        if (effectsbaseTemp!=null)
        {
            foreach (var var in effectsbaseTemp)
            {
                EffectsBase.Add(var.ToString());
            }
        }
       List<object> effectsTemp = DictionaryUnity.GetSafeListValue(msg, "effects");
        if (effectsTemp!=null)
        {
            foreach (var var in effectsTemp)
            {
                Effects.Add(var.ToString());
            }
        }
    }
}
