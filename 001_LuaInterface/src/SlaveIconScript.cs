/*
 * Shows a master's head icon and name. SetHeadIcon resolves the sprite from the picture id through
 * UserInfo and keeps that id in n_MasterPicId.
 */
using UnityEngine;

public class SlaveIconScript : MonoBehaviour
{
    public UISprite spr_HeadIcon;
    public UILabel lab_Name;

    public int n_MasterFarmId;
    public int n_MasterId;
    public int n_MasterPicId;
    

    // Use this for initialization
    void Start()
    {
    }

    public void SetHeadIcon(int iconID)
    {
        spr_HeadIcon.spriteName = UserInfo.GetHeadNameByPicId(iconID);
        n_MasterPicId = iconID;
    }

    public void SetName(string name)
    {
        lab_Name.text = name;
    } 
}
