/*
 * Spawns one falling firework sprite per call under go_FireWorks, using a shared static Random for
 * its start point, size, shape and fall speed. iTween then moves it down to a fixed local y, spins
 * it in a loop and shrinks it, all at once; when the fall ends, OnCompleteFireDrop is sent to
 * parent with the firework as its argument. Each call adds one entry to the caller's list and one
 * to its counter.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireWorks : DNMonoBehaviour
{
    private static System.Random ran = new System.Random();	

    public static void GenerateFireWorks(GameObject go_FireWorks, GameObject pre_FireWork, GameObject parent, List<GameObject> list_FireWorks, ref int fireCount)
    {
        // x spans a band 100 units wider than the screen on each side; with an 800-pixel-wide
        // screen it falls in -500..499.
        int x = ran.Next(-Screen.width / 2 - 100, Screen.width / 2 + 100);
        // y is not a height: it is the landing x, within 100 of the start x, so each firework
        // drifts sideways by less than 100 units.
        int y = ran.Next(x - 100, x + 100);
        GameObject go_FireWork = (GameObject)NGUITools.AddChild(go_FireWorks, pre_FireWork);
        go_FireWork.transform.localPosition = new Vector3(x, Screen.height /2, 0);
        // Next's upper bound is exclusive, so scale is one of 1.0, 1.1, 1.2, 1.3 or 1.4.
        float scale = (float)ran.Next(10, 15) / 10.0f;
        go_FireWork.transform.localScale = new Vector3(scale, scale, 1);
        // i is 1 to 4, and each shape gets its own fall speed range for MoveTo.
        int i = ran.Next(1, 5);
        int random = 0;
        string name = string.Empty;
        switch (i)
        {
            case 1:
                name = "star";
                random = ran.Next(260, 280);
                break;
            case 2:
                name = "triangle";
                random = ran.Next(220, 240);
                break;
            case 3:
                name = "moon";
                random = ran.Next(160, 180);
                break;
            case 4:
                name = "keyStone";
                random = ran.Next(180, 200);
                break;
            default:
                name = "star";
                break;
        }
		
        go_FireWork.GetComponentInChildren<UISprite>().spriteName = name;
        list_FireWorks.Add(go_FireWork);
		
        // A speed rather than a time is given, so the fall lasts longer when the distance is
        // greater.
        iTween.MoveTo(go_FireWork, iTween.Hash("x", y, "y", -500, "islocal", true, "speed", random, "easetype", iTween.EaseType.easeInQuad, "oncompletetarget", parent, "oncomplete", "OnCompleteFireDrop", "oncompleteparams", go_FireWork));
        iTween.RotateBy(go_FireWork, iTween.Hash("amount", new Vector3(0, 0, 10), "islocal", true,"speed", ran.Next(100, 200), "looptype", iTween.LoopType.loop));
        iTween.ScaleTo(go_FireWork, iTween.Hash("x", 0.5, "y", 0.5, "islocal", true, "easetype", iTween.EaseType.easeInCirc, "time", 20));
		
        fireCount += 1;
    }
}
