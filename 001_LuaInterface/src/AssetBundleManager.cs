using UnityEngine;

/// <summary>
/// 资源管理 从AB包中取资源(用于发布版本)
/// </summary>
class AssetBundleManager
{
	
}
