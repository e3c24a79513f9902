/*
 * Displays one message on a background sized to its text, parented under the current main panel.
 * After the given number of seconds OnFinished hides it, moves it under the pool container and
 * sets bFree again. StartMove can slide it up and fade it with tweens.
 */
using UnityEngine;

public class ErrorMsgWindow : MonoBehaviour
{
    public UILabel label;
    public UIPanel panel;
    public UISprite spriteBg;
    public bool bFree;
    private UITweener tweenPosition;
    private UITweener tweencolor;
    void Start()
    {
    }

    public void InitWithMsg(string msg, float time)
    {
        bFree = false;
        // StartMove sets both tweens together, so checking tweenPosition covers tweencolor as
        // well.
        if (tweenPosition != null)
        {
            tweenPosition.enabled = false;
            tweencolor.enabled = false;
        }
        NGUITools.SetActive(gameObject, true);
        label.text = msg;
        panel.alpha = 1;

        gameObject.transform.parent = ResourcesManager.currentMainPanelTransform;
        Vector3 temp = label.gameObject.transform.localScale;
        // Background is the label's relative size times its scale plus 30 on each axis, e.g. size
        // (4,1) at scale (20,20) gives (110,50,1).
        Vector3 spriteSize = new Vector3((label.relativeSize.x * temp.x) + 30 ,( label.relativeSize.y * temp.y) + 30,1);
        Vector3 newPosition = Vector3.zero;
        newPosition.z = -190;
        spriteBg.gameObject.transform.localScale = spriteSize;
        label.text = msg;
        if (ResourcesManager.currentMainPanelTransform == ResourcesManager.BattleScenePanelTransform)
        {
            newPosition.z = -20;
        }
        gameObject.transform.localPosition = newPosition;
        // Cancelling a pending OnFinished means a message re-shown before it expires gets the full
        // new duration.
        CancelInvoke();
        Invoke("OnFinished", time);
    }

    void StartMove()
    {
        // Moves to (0,200,-190) with ease-in over 0.5 seconds while fading alpha to 0.1.
        tweenPosition = TweenPosition.Begin(gameObject, 0.5f, new Vector3(0, 200, -190));
        tweenPosition.method = UITweener.Method.EaseIn;
        tweencolor = TweenAlpha.Begin(gameObject, 0.5f, 0.1f);
        tweenPosition.enabled = true;
        tweencolor.enabled = true;
    }

    void OnFinished()
    {
        //初始化位置
        panel.alpha = 1;
        // Resets state before returning to the pool so the next InitWithMsg starts from full alpha
        // and zero position.
        gameObject.transform.parent = MyPoolManager.GetInstance().ObjectsContainer;
        NGUITools.SetActive(gameObject, false);
        gameObject.transform.localPosition = Vector3.zero;
        bFree = true;
    }
}
