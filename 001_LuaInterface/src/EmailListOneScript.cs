using UnityEngine;

/// <summary>
/// Holds the three labels that MsgListView.AddItem fills for each mail row.
/// </summary>
public class EmailListOneScript : LGClass {

    public UILabel lblTitle;
    public UILabel lblFriendName;
    public UILabel lblFriendTime;
    // Use this for initialization

    void Start()
    {
    }
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
