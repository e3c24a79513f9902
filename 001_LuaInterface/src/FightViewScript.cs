/*
 * Window whose buttons route to other views. Start binds seven buttons to handlers. The FB,
 * plunder and arena handlers open their target view, hide this window and set
 * TouchControler.isTouchAble to false. Arena entries require a current manor level above 5, and
 * plunder requires a level above 7; below that, a localized message is shown through ConfigWindow.
 * The three arena handlers differ only in the argument passed to ArenaViewScript.init.
 */
using UnityEngine;

public class FightViewScript : DNWindow
{
    public GameObject go_close;
    public GameObject go_FBButton;
    public GameObject go_PlunderButton;
    public GameObject go_ArenaButton;

    public GameObject go_ArenaChallenge;
    public GameObject go_ArenaRank;
    public GameObject go_ArenaReport;

    // Use this for initialization
    void Start ()
    {
        UIEventListener.Get(go_close).onClick = CloseOnClickHandler;
        UIEventListener.Get(go_FBButton).onClick = FBButtonOnClickHandler;
        UIEventListener.Get(go_PlunderButton).onClick = PlunderButtonOnClickHandler;
        UIEventListener.Get(go_ArenaButton).onClick = ArenaButtonOnClickHandler;

        UIEventListener.Get(go_ArenaChallenge).onClick = ArenaChallengeOnClickHandler;
        UIEventListener.Get(go_ArenaRank).onClick = ArenaRankOnClickHandler;
        UIEventListener.Get(go_ArenaReport).onClick = ArenaReportOnClickHandler;
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    private void CloseOnClickHandler(GameObject target)
    {
        // Closing only hides this window; the touch flag is left as it is.
        Show(false);
    }

    private void FBButtonOnClickHandler(GameObject target)
    {
        GameObject fbObject = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_FBView);
        // When the view object is not found, the handler logs and returns before Show(false), so
        // this window stays open and the touch flag is not changed.
        if(null == fbObject)
        {
            Debug.LogError("can not find FBView");
            return;
        }
        // Places the view at the local origin with z set to -10 before showing it; the arena
        // handlers position their view the same way.
        fbObject.transform.localPosition = new Vector3(0, 0, -10);
        FBViewScript.GetInstance().Show(true);
        Show(false);
        TouchControler.isTouchAble = false;
    }

    private void PlunderButtonOnClickHandler(GameObject target)
    {
		// Level 8 or higher opens the war view; level 7 or lower only shows a message.
		if(CommonData.GetCurrentManor().lev > 7)
		{
        	MainControll.GetInstance().ShowWarView();
		}
		else
		{
			ConfigWindow.Show(LanguageManager.GetInstance().Get(2000515),null);
		}
		
        // These two steps run in both branches, so this window closes and touch is disabled even
        // when the level is too low.
        Show(false);
        TouchControler.isTouchAble = false;
    }

    private void ArenaButtonOnClickHandler(GameObject target)
    {
		// Level 6 or higher opens the arena; level 5 or lower only shows a message and leaves this
		// window open.
		if(CommonData.GetCurrentManor().lev > 5)
		{
	        GameObject arenaObject =    ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_ArenaView);
	        if (null == arenaObject)
	        {
	            Debug.LogError("can not find Arena");
	            return;
	        }
	        arenaObject.transform.localPosition = new Vector3(0, 0, -10);
			ArenaViewScript arena = arenaObject.GetComponent<ArenaViewScript>();
	        arena.Show(true);
			// Called with no argument here, while the rank handler passes 1 and the report handler
			// passes 2.
			arena.init();
	        Show(false);
	        TouchControler.isTouchAble = false;
		}
		else
		{
			ConfigWindow.Show(LanguageManager.GetInstance().Get(2000516),null);
		}
    }
    private void ArenaChallengeOnClickHandler(GameObject target)
    {
        // The challenge button behaves exactly like the arena button, including the level check.
        ArenaButtonOnClickHandler(target);
    }

    private void ArenaRankOnClickHandler(GameObject target)
    {
		if(CommonData.GetCurrentManor().lev > 5)
		{
	        GameObject arenaObject = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_ArenaView);
	        if (null == arenaObject)
	        {
	            Debug.LogError("can not find Arena");
	            return;
	        }
	        arenaObject.transform.localPosition = new Vector3(0, 0, -10);
			ArenaViewScript arena = arenaObject.GetComponent<ArenaViewScript>();
	        arena.Show(true);
			// Same flow as the arena button, but the view is initialized with 1.
			arena.init(1);
	        Show(false);
	        TouchControler.isTouchAble = false;
		}
		else
		{
			ConfigWindow.Show(LanguageManager.GetInstance().Get(2000516),null);
		}
    }
    private void ArenaReportOnClickHandler(GameObject target)
    {
		if(CommonData.GetCurrentManor().lev > 5)
		{
	        GameObject arenaObject = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_ArenaView);
	        if (null == arenaObject)
	        {
	            Debug.LogError("can not find Arena");
	            return;
	        }
	        arenaObject.transform.localPosition = new Vector3(0, 0, -10);
			ArenaViewScript arena = arenaObject.GetComponent<ArenaViewScript>();
	        arena.Show(true);
			// Same flow as the arena button, but the view is initialized with 2.
			arena.init(2);
	        Show(false);
	        TouchControler.isTouchAble = false;
		}
		else
		{
			ConfigWindow.Show(LanguageManager.GetInstance().Get(2000516),null);
		}
    }
}
