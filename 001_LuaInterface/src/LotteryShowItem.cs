/*
 * One clickable line in a lottery message list. Init takes a message whose content value is itself
 * a JSON string, shows its text, stores its time and copies the infos entries into tipDic as
 * strings. A click with a non-empty tipDic opens the shared tip view at the pointer's height.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryShowItem : MonoBehaviour
{
    public UILabel lab_Content;
    public int time;

    public Dictionary<string, string> tipDic = new Dictionary<string, string>();

    void Start()
    {
        UIEventListener.Get(gameObject).onClick = TextOnClick;
    }

    void TextOnClick(GameObject target)
    {
        if (tipDic.Keys.Count > 0)
        {
            bool isUpView = false;
            float y = 0;

            if (VersionDefine.BeMobile )
            {
                // On mobile the first touch gives the height; elsewhere the mouse does.
                y = Input.GetTouch(0).position.y;
            }
            else
            {
                y = Input.mousePosition.y;
            }

            // Screen y starts at the bottom; subtracting half the height centres it, so y 500 on a
            // 640-high screen becomes 180.
            Vector3 pos = new Vector3(0, y - Screen.height/2, -260);

            // type 4 opens the tip upward; 3, any other value or no type keeps it downward, and
            // int.Parse throws on a non-numeric type.
            if (tipDic.ContainsKey("type"))
            {
                if (int.Parse(tipDic["type"]) == 3)
                {
                    isUpView = false;
                }
                else if (int.Parse(tipDic["type"]) == 4)
                {
                    isUpView = true;
                }
            }

            TipViewScript.GetInstance().ShowView(tipDic, isUpView, pos);
        }
    }

    public void Init(Dictionary<string, object> msg)
    {
        string Content = DictionaryUnity.GetSafeStringValue(msg, "content");
        Dictionary<string, object> mycontent = Json.Deserialize(Content) as Dictionary<string, object>;
        if (mycontent != null )
        {

            lab_Content.text = DictionaryUnity.GetSafeStringValue(mycontent, "content");

            if (tipDic != null )
            {
                // Emptied first so entries from an earlier message do not carry over.
                tipDic.Clear();
            }

            Dictionary<string, object> infos = DictionaryUnity.GetSafeDictionaryValue(mycontent, "infos");
            if (infos != null )
            {
                // The collider gets width only when there are tips to show; width 0 makes the line
                // unclickable.
                gameObject.GetComponent<BoxCollider>().size = new Vector3(160, 30, 1);

                foreach (string key in infos.Keys )
                {
                    tipDic[key] = infos[key].ToString();
                }
            }
            else
            {
                gameObject.GetComponent<BoxCollider>().size = new Vector3(0, 30, 1);
            }
            time = DictionaryUnity.GetSafeIntValue(mycontent, "time");
        }
        else
        {
            // Unparseable content clears the text but leaves tipDic and time from the previous
            // message.
            lab_Content.text = string.Empty;
        }
    }
}
