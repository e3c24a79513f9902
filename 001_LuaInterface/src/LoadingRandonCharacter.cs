/*
 * Animates a loading screen character with a speech bubble. Start picks a random character sprite
 * and a random localized line and sizes the bubble to the text; from then on, every frame past
 * three seconds fades the bubble, and past four seconds a new random line appears at full opacity
 * and the clock restarts. When b_IsSpecialBG is set the bubble is hidden and nothing cycles.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingRandonCharacter : MonoBehaviour {

    public UISprite spr_character;
    public UILabel lab_talk;
    public UISprite spr_talk;
    public List<string> str_spriteName;
    public int labNum;
    public bool b_IsSpecialBG;

    float f_startTime;


	// Use this for initialization
	void Start () {
        //随机更新图片
        if (!b_IsSpecialBG)
        {
            // The int overload of Random.Range excludes its upper bound, so any index of
            // str_spriteName can be picked; the list must not be empty.
            spr_character.spriteName = str_spriteName[Random.Range(0, str_spriteName.Count)];
            spr_character.MakePixelPerfect();
            //更新随机语言
            lab_talk.text = LanguageManager.GetInstance().Get(2000545 + Random.Range(0, labNum));
        }
        else
        {
            NGUITools.SetActive(spr_talk.gameObject, false);
        }
        Vector3 vec_scale = spr_talk.transform.localScale;
        // Bubble width is the label's x scale times its relative width plus 20, e.g. scale 20 and
        // relative width 5 give 120; this runs even when the bubble is hidden.
        vec_scale.x = lab_talk.transform.localScale.x * lab_talk.relativeSize.x + 20;
        spr_talk.transform.localScale = vec_scale;

        f_startTime = Time.time;
        
    }

    void Update()
    {
        if (!b_IsSpecialBG)
        {
            // Alpha falls by 0.1 per frame, so the fade speed depends on frame rate; from 1.0 it
            // drops below 0.5 after about six frames and both objects are deactivated.
            if (Time.time - f_startTime > 3)
            {
                spr_talk.alpha -= 0.1f;
                lab_talk.alpha -= 0.1f;
                if (spr_talk.alpha < 0.5f)
                {
                    NGUITools.SetActive(spr_talk.gameObject, false);
                    NGUITools.SetActive(lab_talk.gameObject, false);
                }
                // At four seconds a new line is picked, the bubble resized, the timer reset and
                // full alpha restored before both objects are reactivated.
                if (Time.time - f_startTime > 4)
                {
                    //更新随机语言
                    lab_talk.text = LanguageManager.GetInstance().Get(2000545 + Random.Range(0, labNum));
                    Vector3 vec_scale = spr_talk.transform.localScale;
                    vec_scale.x = lab_talk.transform.localScale.x * lab_talk.relativeSize.x + 20;
                    spr_talk.transform.localScale = vec_scale;

                    f_startTime = Time.time;
                    spr_talk.alpha = 1.0f;
                    lab_talk.alpha = 1.0f;
                    NGUITools.SetActive(spr_talk.gameObject, true);
                    NGUITools.SetActive(lab_talk.gameObject, true);
                }
            }
        }
    }
}
