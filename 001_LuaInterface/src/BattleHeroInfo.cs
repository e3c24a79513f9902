/*
 * Holds a hero's battle HUD widgets and hit points; AddHArm adds a signed change and clamps
 * currentHp to 0..totalHp, e.g. 200 of 200 after -50 gives 150 and a slider of 0.75.
 */
using UnityEngine;

public class BattleHeroInfo : MonoBehaviour
{

    public UILabel lbl_heroName;
    public UISlider slider_heroHp;
    public UISprite sp_heroIcon;
    public UILabel lbl_level;
    public UILabel lbl_SpeakWord;
    public bool bFirstShow = false;
    public int totalHp = 0;
    public int currentHp = 0;
    public void AddHArm(int harm)
    {

        currentHp += harm;
        if (currentHp <= 0)
        {
            currentHp = 0;
        }
        if (currentHp > totalHp)
        {
            currentHp = totalHp;
        }
        // Skips the slider while totalHp is 0, avoiding a division by zero.
        if (totalHp > 0)
        {
            slider_heroHp.sliderValue = 1f * currentHp / totalHp;
        }
    }

}
