/*
 * Loads a text table of item ids to comma-separated animation names on the first lookup and caches
 * it as lists; GetEquipAnimationNames returns null for ids not in the table.
 */
using System.Collections.Generic;

/// <summary>
/// 装备各动作配置
/// </summary>
public class EquipConfig{
	
	private static Dictionary<int,List<string>> m_config;
	//get config by Item id in list
	public static List<string> GetEquipAnimationNames(int itemId){
		if(m_config == null){
			GetConfig ();
		}
		List<string> ai = null;
		m_config.TryGetValue(itemId,out ai);
		return ai;
	}
	
	private static void GetConfig(){
		byte[] bytes = TxtHelper.ReadTxtFile("TxtFiles/EquipConfig");
		if(bytes != null){
			ByteReader reader = new ByteReader(bytes);
			Dictionary<int,string> d = reader.ReadIntDictionary();
			m_config = new Dictionary<int, List<string>>();
			foreach(KeyValuePair<int,string> kvp in d){
				string[] ss = kvp.Value.Split(',');
				List<string> l = new List<string>(ss);
				m_config[kvp.Key] = l;
			}
		}
	}
}
