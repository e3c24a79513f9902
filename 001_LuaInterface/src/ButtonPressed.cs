/*
 * Makes a selectable button that swaps a normal and a selected sprite by alpha and reports its tag
 * to the MainPaelScript found under mainPanial. The main panel keeps the last reported button and
 * calls RestButton on it when another one reports, so the buttons act as a single-choice group.
 * Start also reports, so each button with both sprites set registers once at startup.
 */
using UnityEngine;

public class ButtonPressed : LGClass {

    public UISprite normalSprite;

    public UISprite selectedSprite;

    private UILabel label;

    public bool bSelected = false;

    public int tag;

    public GameObject mainPanial;

    void Start()
    {
        if(normalSprite != null && selectedSprite != null)
        {
            label = gameObject.GetComponentInChildren<UILabel>();
             normalSprite.alpha = bSelected ? 0.0f : 1.0f;
            selectedSprite.alpha =  bSelected ? 1.0f : 0.0f;
            if(label != null)
            {

				MyDebug.Log("lave");
                label.alpha = selectedSprite.alpha = bSelected ? 1.0f : 0.0f;
            }
            SendMessageToMain();
        }
    }
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    void OnClick()
    {
        // An already selected button ignores further clicks, so pressing it again sends nothing to
        // the main panel.
        if (!bSelected)
        {
            if (normalSprite != null && selectedSprite != null)
            {
                normalSprite.alpha = 0.0f;

                selectedSprite.alpha = 1.0f;
                if (label != null)
                {
                    label.alpha = selectedSprite.alpha = 1.0f;
                }
                SendMessageToMain();
               
            }
            bSelected = true;
        }
		MyDebug.Log("Pressed");
    }

    public void RestButton()
    {

        // Only a selected button is reset, and the flag stays true if either sprite is missing.
        if (bSelected == false) return;
        if (normalSprite != null && selectedSprite != null)
        {
            normalSprite.alpha = 1.0f;
            selectedSprite.alpha = 0.0f;
            if (label != null)
            {
                label.alpha = 0.0f;
            }
            bSelected = false;
			MyDebug.Log("become normal");
        }
    }

    void SendMessageToMain()
    {
        if (mainPanial == null) return;

        MainPaelScript mainPaelScript = mainPanial.GetComponentInChildren<MainPaelScript>();
        mainPaelScript.PressedWithTag(this, tag);
    }

}
