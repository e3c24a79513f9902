/*
 * Plays the end-of-battle banner. ShowResult hides and resets the stars. A win shows sheng plus
 * the count and reveals that many stars one at a time before Finish. A loss shows bai plus the
 * count and calls Finish after one second. Finish fires OnAnimationFinish and disables the
 * collider that was enabled during the animation.
 */
using UnityEngine;
using System.Collections.Generic;

class BattleResult : LGClass
{
    public List<GameObject> starList;
    public UISprite winSprite;
    public AnimationFinish OnAnimationFinish;
    public delegate void  AnimationFinish();
    int m_currentNum = 0;
    int m_maxNum = 0;
    TweenAlpha m_tween = null;

    BoxCollider m_collider = null;
    public override void LGAwake()
    {
	
        m_collider = GetComponent<BoxCollider>();
 	    foreach(GameObject go in starList)
	    {
            go.transform.localScale = new Vector3(150, 150, 1);
	        NGUITools.SetActive(go,false);
	    }
        m_collider.enabled = true;
    }
    public void ShowResult( int starNum,bool beWin )
    {
        // Cancels timers left by an earlier call so an old sequence cannot keep firing.
        CancelInvoke();
	    if(starNum<1||starNum>5)
	    {
		    starNum = 1;
	    }

	    // 所有星星重置
	    foreach(GameObject go in starList)
	    {
            go.transform.localScale = new Vector3(150, 150, 1);
		    NGUITools.SetActive(go,false);
	    }
	     NGUITools.SetActive(m_collider.gameObject,true);
	    InitWithStarNum(starNum,beWin);
        m_collider.enabled = true;
    }
    void InitWithStarNum(int startNum, bool beWin)
    {
        if (beWin)
        {
            winSprite.spriteName = "sheng" + startNum;
            winSprite.MakePixelPerfect();
            foreach (GameObject go in starList)
            {
                go.transform.localScale = new Vector3(200, 200, 1);
                NGUITools.SetActive(go, false);
            }
            m_currentNum = 0;
            m_maxNum = startNum;
            CancelInvoke();
            Invoke("StartShowOneStar", 0.2f);

        }
        else
        {
            winSprite.spriteName = "bai" + startNum;
            winSprite.MakePixelPerfect();
            Invoke("Finish", 1.0f);

        }
    }
    /// <summary>
    /// Re-invokes itself every 0.25 s until m_maxNum or starList.Count is reached; e.g. three stars
    /// appear at 0.2, 0.45 and 0.7 s and Finish runs at 1.45 s.
    /// </summary>
    void StartShowOneStar()
    {

        if (m_currentNum < m_maxNum && m_currentNum < starList.Count)
        {
            NGUITools.SetActive(starList[m_currentNum], true);
            TweenScale.Begin(starList[m_currentNum], 0.4f, new Vector3(70, 70, 1));
            m_currentNum++;
            Invoke("StartShowOneStar", 0.25f);
        }
        else
        {
            Invoke("Finish", 0.5f);
        }

    }
    void Finish()
    {
        if (OnAnimationFinish != null)
        {
            OnAnimationFinish();
        }
        m_collider.enabled = false;
    }
}
