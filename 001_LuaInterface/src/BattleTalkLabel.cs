/*
 * Speech bubble that shows a message for two seconds, then parks itself in the pool container and
 * sets bFree so it can be reused.
 */
using UnityEngine;

class BattleTalkLabel : LGClass
{
    public UILabel talkWord;

    public UISprite talkbg;

    public delegate void DisAppearDelegate();

    public DisAppearDelegate OnDisAppear;
    public bool bFree = false;
    void Start()
    {
    }

    public void InitWithWord(string msg)
    {
        talkWord.text = msg;
        Vector3 t = talkWord.gameObject.transform.localScale;
        // Bubble width is the text width times the label's x scale plus 50; height stays at 83.
        Vector3 v = new Vector3(talkWord.relativeSize.x*t.x+50,  83, 1);
        Vector3 vecTalk = Vector3.zero;
        talkbg.gameObject.transform.localScale = v;
        NGUITools.SetActive(gameObject,true);
        bFree = false;


        Invoke("DisAppear", 2.0f);
    }

    public void DisAppear()
    {
        if (OnDisAppear != null)
            OnDisAppear();
        // Cancelling here stops the pending timed DisAppear when this runs early, so the callback
        // fires once per message.
        CancelInvoke();
        gameObject.transform.parent = MyPoolManager.GetInstance().ObjectsContainer;
        NGUITools.SetActive(gameObject, false);
        gameObject.transform.localPosition = Vector3.zero;
        bFree = true;
    }

}
