/*
 * Sets up a small modal demo. Start binds the open and close buttons and fills HeadList with five
 * copies of item, and the window wid is shown or hidden by moving it.
 */
using UnityEngine;

public class ModalWindowMain : LGClass {

    public GameObject btn;

    public GameObject wid;

    public GameObject item;

    private GameObject _closeBtn;

    private GameObject _headList;
	// Use this for initialization
	void Start () {
        // Both objects are looked up by name in the loaded scene, so they must exist when Start
        // runs.
        _closeBtn = GameObject.Find("CloseBtn");
        _headList = GameObject.Find("HeadList");
        UIEventListener.Get(btn).onClick = onClickHandler;
        UIEventListener.Get(_closeBtn).onClick = closeBtnClickHandler;
        for (int i = 0; i < 5; i++)
        {
            GameObject heroItem = (GameObject)GameObject.Instantiate(item);
            heroItem.transform.parent = _headList.transform;
            heroItem.transform.localScale = new Vector3(80f, 80f, 1);
            // Items sit 80 units apart: x = 0, 80, 160, 240, 320.
            heroItem.transform.localPosition = new Vector3(i * 80f, 0f, 0f);
        }


	}

    private void onClickHandler(GameObject target)
    {
        wid.transform.localPosition = new Vector3(-100f, -100f, 0f);
    }

    private void closeBtnClickHandler(GameObject target)
    {
        wid.transform.localPosition = new Vector3(-100f, -1000f, 0f);
    }
}
