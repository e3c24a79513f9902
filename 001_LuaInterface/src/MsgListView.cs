/*
 * Builds a message list on a UIGrid: AddItem instantiates ListOne under this object and fills its
 * EmailListOneScript labels, and UpdateAll asks the grid to lay the items out.
 */
using UnityEngine;

public class MsgListView : LGClass
{
    UIGrid grid;
    public GameObject ListOne;
    // Use this for initialization
    void Start()
    {
        grid = this.gameObject.GetComponent<UIGrid>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void AddItem(string msgTitle, string friendName, string time)
    {
        GameObject item = Instantiate(ListOne) as GameObject;

        item.transform.parent = this.gameObject.transform;
        item.transform.localPosition = new Vector3(0, 0, -1.0f);
        item.transform.localScale = new Vector3(1, 1, 1);

        EmailListOneScript itemScript = item.GetComponent<EmailListOneScript>();
        itemScript.lblTitle.text = msgTitle;
        itemScript.lblFriendName.text = friendName;
        itemScript.lblFriendTime.text = time;
		MyDebug.Log(msgTitle);
    }

    public void UpdateAll()
    {
        // grid is assigned only in Start, so this must not be called before Start has run.
        grid.repositionNow = true;

    }
}
