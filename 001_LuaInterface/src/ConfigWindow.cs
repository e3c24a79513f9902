/*
 * A single shared confirm dialog built on NGUI. The static Show overloads load the window object
 * through ResourcesManager on first use and cache its ConfigWindow component in instance. Each
 * call then fills the title and content, stores the caller's callback and picks which extra cost
 * panel is visible. The gold/food and emoney overloads call the four-argument Show first, because
 * that call creates instance and hides both cost panels, and only then switch on their own panel.
 * The OK and Cancel buttons hide the window, pass true or false to the stored callback and clear
 * m_IsOpen.
 */
using UnityEngine;

public class ConfigWindow : LGClass
{
    /// <summary>
    /// Assigned with = in every Show, null included, so only the callback from the most recent Show
    /// receives the result.
    /// </summary>
    private event ConfigWindowSeletDelegate OnConfigWindowSeleted;
	//开启关闭状态
	public static bool m_IsOpen = false;
    public GameObject btnConfig;
    public GameObject btnCancel;

    public UILabel lblTitle;
    public UILabel lblContent;
    private bool beModel = false;

    public GameObject go_SellInfo;
    public GameObject go_GoldCost;
    public GameObject go_Title;

    public UILabel lab_GoldCost;
    public UILabel lab_Gold;
    public UILabel lab_Food;
    public UISprite spr_Gold;
    public UISprite spr_Food;

    public static ConfigWindow instance;
    /// <summary>
    /// Button listeners are added here once per component, and Show never adds them again, so the
    /// cached instance keeps responding across repeated Show calls.
    /// </summary>
    public override void LGAwake()
    {
        UIEventListener.Get(btnConfig).onClick += OnSelectOK;
        UIEventListener.Get(btnCancel).onClick += OnSelectCancel;
    }

    public static void Show(string title, string content, ConfigWindowSeletDelegate selectdelegate, bool beModel)
    {
        if (instance == null)
        {
            GameObject winObj = ResourcesManager.GetWindowObject(WindowType.WindowType_ConfigWindow);
            if (winObj == null)
            {
                Debug.LogError("ConfigWindow could not found");
                return;
            }
            // This z value is overwritten further down once the window is reparented, so only the
            // panel-dependent position below takes effect.
            winObj.transform.localPosition = new Vector3(0, 0, -200);
            instance = winObj.GetComponent<ConfigWindow>();
            if (instance == null)
            {
                Debug.LogError("no instance");
                return;
            }
        }

        // An empty title is replaced by localized text 2000426 and the title object is hidden. Any
        // other value, null included, fails this equality test and keeps the title bar visible.
        if (title == string.Empty)
        {
            title = LanguageManager.GetInstance().Get(2000426);
            NGUITools.SetActive(instance.go_Title, false);
        }
        else
        {
            NGUITools.SetActive(instance.go_Title, true);
        }
        instance.gameObject.transform.parent = ResourcesManager.currentMainPanelTransform;
        // The window sits at z -20 in the battle scene and at z -190 elsewhere, relative to
        // whichever panel is current.
        if (ResourcesManager.currentMainPanelTransform == ResourcesManager.BattleScenePanelTransform) //战斗场景
        {
            instance.gameObject.transform.localPosition = new Vector3(0, 0, -20);
        }
        else
        {
            instance.gameObject.transform.localPosition = new Vector3(0, 0, -190);
        }
        instance.lblTitle.text = title;
        instance.lblContent.text = content;
        instance.OnConfigWindowSeleted = selectdelegate;
        if (beModel)
        {
            instance.beModel = true;
        }
        else
        {
            instance.beModel = false;
        }
        NGUITools.SetActive(instance.gameObject, true);
        NGUITools.SetActive(instance.go_SellInfo, false);
        NGUITools.SetActive(instance.go_GoldCost, false);

		m_IsOpen = true;
    }

    public static void Show(string title, string content = null, ConfigWindowSeletDelegate selectdelegate = null)
    {
        Show(title, content, selectdelegate, false);
    }

    public static void Show(string title, int gold, int food, ConfigWindowSeletDelegate selectdelegate)
    {
        Show(title, null, selectdelegate, false);

        NGUITools.SetActive(instance.go_SellInfo, true);
        NGUITools.SetActive(instance.go_GoldCost, false);

        // A zero amount hides both the icon and the label for that resource. For example, gold 500
        // with food 0 shows only the gold row, reading "500".
        if (food == 0)
        {
            NGUITools.SetActive(instance.spr_Food.gameObject, false);
            NGUITools.SetActive(instance.lab_Food.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(instance.spr_Food.gameObject, true);
            NGUITools.SetActive(instance.lab_Food.gameObject, true);
            instance.lab_Food.text = food.ToString();
        }

        if (gold == 0)
        {
            NGUITools.SetActive(instance.spr_Gold.gameObject, false);
            NGUITools.SetActive(instance.lab_Gold.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(instance.spr_Gold.gameObject, true);
            NGUITools.SetActive(instance.lab_Gold.gameObject, true);
            instance.lab_Gold.text = gold.ToString();
        }

       
    }

    public static void Show(string title, int emoney, ConfigWindowSeletDelegate selectdelegate)
    {
        Show(title, null, selectdelegate, false);
        NGUITools.SetActive(instance.go_SellInfo, false);
        NGUITools.SetActive(instance.go_GoldCost, true);

        instance.lab_GoldCost.text = emoney.ToString();
    }

    void OnSelectOK(GameObject go)
    {

        NGUITools.SetActive(gameObject, false);

        if (beModel)
        {
        }
        if (OnConfigWindowSeleted != null)
        {
            OnConfigWindowSeleted(true);
        }

        Debug.Log("Click OK");

		m_IsOpen = false;
    }

    void OnSelectCancel(GameObject go)
    {
        NGUITools.SetActive(gameObject, false);
        if (beModel)
        {
        }
        if (OnConfigWindowSeleted != null)
        {
            OnConfigWindowSeleted(false);
        }
        Debug.Log("Click Cancel");

        NGUITools.SetActive(gameObject, false);
		m_IsOpen = false;

    }

    /// <summary>
    /// Clearing the static reference makes the next Show load a new window instead of using a
    /// destroyed component.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
        ResourcesManager.DestroyWindow(WindowType.WindowType_ConfigWindow);
    }
}
