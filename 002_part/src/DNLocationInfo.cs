/// <summary>
/// A fresh instance holds coordinates 0, 0 and an empty location name.
/// </summary>
public class DNLocationInfo
{ 
	public float latitude = 0; 	//纬度
	public float longitude = 0;	//经度	
	public string locationName = "";//当前位置名
	
}
