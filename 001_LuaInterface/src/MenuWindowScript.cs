/*
 * Drives the main menu: one click slides the left, bottom and right menus by tweens and flips
 * bopenn, another toggles an email window made from emailPro, and a third loads the battle scene.
 * The slide direction comes from bopenn before the flip, and each target is the menu's current
 * local position plus an offset, so alternate clicks move the menus out and back.
 */
using UnityEngine;

public class MenuWindowScript : LGClass
{

    public GameObject leftMenu;

    public GameObject bottomMenu;

    public GameObject rightMenu;

    public GameObject emailPro;
    public bool bopenn = false;
    public float showDuration = 0.5f;

    private GameObject emailWindow = null;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClickShow()
    {
        MoveLeftMenu();
        MoveBottomMenu();
        MoveRightMenu();
        // Flipped after the moves so the next click reverses them; for example, with bopenn false
        // the left menu rises 430 units, and with bopenn true it drops 430.
        bopenn = !bopenn;
    }

    void OnClickMessage() 
    {
        if (emailPro != null && emailWindow == null)
        {
            emailWindow = Instantiate(emailPro) as GameObject;
            // The window becomes a sibling of this menu, with zeroed local position and unit
            // scale.
            emailWindow.transform.parent = this.gameObject.transform.parent;
            emailWindow.transform.localPosition = new Vector3(0f, 0f, 0f);
            emailWindow.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (emailWindow != null)
        {
            Destroy(emailWindow);
            emailWindow = null;
        }
    }

    void OnClickBattle()
    {
        Application.LoadLevel("BattleScene");
    }


    void MoveLeftMenu()
    {
        float y = 430.0f;

        Vector3 pos = leftMenu.transform.localPosition;

        if (bopenn)
        {
            TweenPosition.Begin(leftMenu, showDuration, pos + new Vector3(0.0f, -y, 0.0f));
        }
        else
        {
            TweenPosition.Begin(leftMenu, showDuration, pos + new Vector3(0.0f, y, 0.0f));
        }
    }

    void MoveBottomMenu()
    {
        float x = 800.0f;

        Vector3 pos = bottomMenu.transform.localPosition;

        if (bopenn)
        {
            TweenPosition.Begin(bottomMenu, showDuration, pos + new Vector3(-x, -0.0f, 0.0f));
        }
        else
        {
            TweenPosition.Begin(bottomMenu, showDuration, pos + new Vector3(x, 0.0f, 0.0f));
        }
    }

    void MoveRightMenu()
    {
        float x = 200.0f;

        Vector3 pos = rightMenu.transform.localPosition;

        if (bopenn)
        {
            TweenPosition.Begin(rightMenu, showDuration, pos + new Vector3(x, -0.0f, 0.0f));
        }
        else
        {
            TweenPosition.Begin(rightMenu, showDuration, pos + new Vector3(-x, 0.0f, 0.0f));
        }
    }
}
