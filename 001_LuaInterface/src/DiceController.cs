/*
 * Animates a dice sprite. Roll starts cycling through nine rolling frames driven by game time, and
 * a later Stop(num) makes the next Update show the static face for num and end the animation. Roll
 * also picks a random frame offset from 0 to 8, so successive rolls start on different frames.
 */
using UnityEngine;

public class DiceController : LGClass
{
    public float framesPerSecond = 15;
    public UISprite diceSprite;

    private bool isRoll;
    private bool isStope;
    private int lastIndex;
    private float stopFramesPerSecond;
    private int rollNum;
    private int offset;

	// Use this for initialization
	void Start ()
    {
        isRoll = false;
	}

	// Update is called once per frame
	void Update () 
    {
        if (isRoll)
        {
            if (!isStope)
            {
                int index = (int)(Time.time * framesPerSecond);
                index += offset;
                // The frame index wraps into 0–8. For example, at 2.0 s, 15 fps and offset 4, (30
                // + 4) % 9 = 7.
                index = index % 9;
                diceSprite.spriteName = GameBaseConfig.Dice_RollSprite[index];
            }
            else
            {
                isRoll = false;
                // num is 1-based, so Stop(1) shows Dice_StaticSprite[0].
                diceSprite.spriteName = GameBaseConfig.Dice_StaticSprite[rollNum - 1];
            }
        }
	}

    public void Roll()
    {
        isRoll = true;
        isStope = false;
        offset = UnityEngine.Random.Range(0, 9);
    }

    public void Stop(int num)
    {
        isStope = true;
        stopFramesPerSecond = framesPerSecond;
        rollNum = num;
    }
}
