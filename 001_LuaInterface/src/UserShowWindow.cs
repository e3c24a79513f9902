/*
 * Holds references to the user's avatar, name, level, experience slider and resource labels;
 * Awake, Start and Update are empty, so nothing here fills them.
 */
using UnityEngine;

public class UserShowWindow : LGClass {

    public UISlicedSprite imgAvatar;
    public UILabel lblUserName;
    public UILabel lblLevel;
    public UILabel lblExp;
    public UISlider proUp;

    public UILabel lblRuby;
    public UILabel lblGold;
    public UILabel lblCrystal;
    public UILabel lblPopulation;
    public UILabel lblBrewdooMagic;

 

    void Awake()
    {
       
    }
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
