/*
 * Switches one daily task reward chest between its closed and open objects. The closed chest is
 * tinted white by CanOpen and grey by CanNotOpen, while OpenChest shows only the open one.
 */
using UnityEngine;

/// <summary>
/// 日常任务奖励每个宝箱的脚本
/// </summary>
public class DailyTaskRewardItem : MonoBehaviour
{

	public GameObject go_ChestOpen;
	public GameObject go_chestClose;
	public UILabel lab_score;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void CanOpen()
	{
		NGUITools.SetActive(go_chestClose , true);
        // Both closed states share one sprite, so the tint is all that tells them apart.
        UISprite spr = go_chestClose.GetComponent<UISprite>();
        spr.color = Color.white;
        NGUITools.SetActive(go_ChestOpen, false);
    }

	public void CanNotOpen()
	{
        NGUITools.SetActive(go_chestClose, true);
        UISprite spr = go_chestClose.GetComponent<UISprite>();
        spr.color = Color.grey;
        NGUITools.SetActive(go_ChestOpen, false);
    }

	public void OpenChest()
	{
		NGUITools.SetActive(go_chestClose, false);
		NGUITools.SetActive(go_ChestOpen, true);
	}

}
