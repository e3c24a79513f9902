/*
 * Fills the message list with sample rows on Start and acts as the hub for ButtonPressed: each
 * reported button deselects the one reported before it and shows its tag in the label.
 */
using UnityEngine;

public class MainPaelScript : EventPanel {
    ButtonPressed lastPressedBtn = null;
    public UILabel label;
    public MsgListView listView;
    public GameObject obj;

    void Awake()
    {
        BingClick(obj, onClick);
    }

	// Use this for initialization
	void Start () 
    {

        listView.AddItem("dear ", "Lover", "1990-5-1");
        listView.AddItem("friend ", "Coffee", "1990-5-1");
        listView.AddItem("lover Me ", "forver", "1990-5-1");
        listView.AddItem("coffee? ", "Tea", "1990-5-1");
        listView.AddItem("dear ", "Lover", "1990-5-1");
        listView.AddItem("dear ", "Lover", "1990-5-1");
        listView.AddItem("dear ", "Lover", "1990-5-1");
        listView.UpdateAll();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    void onClick(GameObject og)
    {
		MyDebug.Log(og.tag);
    }

    public void PressedWithTag(ButtonPressed pressed ,int tag)
    {
        // Resetting the previous button before storing the new one keeps a single selected button;
        // the first report has nothing to reset.
        if (lastPressedBtn != null)
        {
            lastPressedBtn.RestButton();
        }

        lastPressedBtn = pressed;

        label.text = tag.ToString();
		MyDebug.Log(tag.ToString());
    }
}
