/*
 * Grid cell that shows a hover marker: while hovered it adds a child cell prefab, chosen by
 * whether the cell is filled, and it removes that marker when hover ends.
 */
using UnityEngine;

class DragGrid : MonoBehaviour
{
	private Texture2D[] textures;
	
	public int index;
	public bool bfilled;
	
	public string normalSpriteName = "Terrain/grid";
	public string hoverSpriteName = "Terrain/grid1";
	public string hoverDisableSpriteName = "Terrain/grid2";
	
	GameObject childGameObject1;
	GameObject childGameObject2;
	/// <summary>
	/// Holds only the most recently added marker, which is the one SetHover(false) destroys.
	/// </summary>
	GameObject instance;

	void Awake()
	{
		textures = new Texture2D[3];
		textures[0] = Resources.Load(normalSpriteName) as Texture2D;
		textures[1] = Resources.Load(hoverSpriteName) as Texture2D;
		textures[2] = Resources.Load(hoverDisableSpriteName) as Texture2D;
		childGameObject1 = Resources.Load("Terrain/GirdEach1") as GameObject;
		childGameObject2 = Resources.Load("Terrain/GirdEach2") as GameObject;
		// The shader is set on the shared material, so every renderer using that material changes
		// too.
		renderer.sharedMaterial.shader = Shader.Find("Unlit/Transparent Colored");
	}
	
	public void SetHover(bool bHover)
	{
		//根据当前格子的状态来判断
		if (bHover)
		{
			if (bfilled)
				//在选择格子的时候创建上去的小格子
				instance = NGUITools.AddChild(gameObject, childGameObject2);
			else
				//在选择格子的时候创建上去的小格子
				instance = NGUITools.AddChild(gameObject, childGameObject1);
			//改变模型在格子上的位置和角度
			instance.transform.position = transform.position;
			instance.transform.rotation = transform.rotation;
		}
		else
		{
			//去掉建筑物在小格子时的颜色的渲染
			Destroy(instance);
		}
	}
}
