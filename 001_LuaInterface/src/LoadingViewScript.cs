/*
 * Drives a loading screen that starts an asynchronous scene load, shows its progress on a slider
 * and a percentage label, and runs looping tween decorations. Load stores the scene name and
 * starts the LoadScene coroutine, and Update then reads the shared async operation every frame to
 * refresh the slider and label. Each decorative tween names a callback on this object that resets
 * the moved object and starts the same tween again, so stripes and backgrounds scroll endlessly.
 * Flower spawning reschedules itself with Invoke, and each flower destroys itself when its fall
 * ends. SetBackground swaps in a background atlas taken from an asset bundle in persistent
 * storage, described by a JSON file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class LoadingViewScript : DNMonoBehaviour
{
    public UILabel lblTip;

    private AsyncOperation async;

    private string _nowLoad;

    public UISlider slider;
    private float lastTime;
    public GameObject go_Talk;

    #region 纹章

    public UISprite spr_SpecialBG1;
    public UISprite spr_SpecialBG2;
    public UISprite spr_BackBG1;
    public UISprite spr_BackBG2;

    public UISprite spr_ForwardSlider1;
    public UISprite spr_ForwardSlider2;

    public GameObject go_Hero;

    #endregion

    #region 新年

    private UIAtlas m_bgAtlas;
    public GameObject pre_Flower;
    public GameObject go_Flowers;
    public GameObject go_Easy2D;

    #endregion

    /// <summary>
    /// Part of the slider counted as already filled before the scene load reports progress; Update
    /// fits async.progress into the remaining range.
    /// </summary>
    public float startProgress = 0.2f;

    // Use this for initialization
    void Start()
    {
        slider.sliderValue = 0.05f;


        // Each stripe slides right at constant speed to local x 900, then iTween calls
        // SliderMoveFinish on this object with the stripe as parameter, which restarts it.
        iTween.MoveTo(spr_ForwardSlider1.gameObject, iTween.Hash("x", 900, "speed", 50, "islocal", true, "easetype", iTween.EaseType.linear, "onComplete", "SliderMoveFinish", "onCompleteTarget", gameObject, "oncompleteparams", spr_ForwardSlider1.gameObject));
        iTween.MoveTo(spr_ForwardSlider2.gameObject, iTween.Hash("x", 900, "speed", 50, "islocal", true, "easetype", iTween.EaseType.linear, "onComplete", "SliderMoveFinish", "onCompleteTarget", gameObject, "oncompleteparams", spr_ForwardSlider2.gameObject));

        // The coroutine only makes the first GenerateFlowers call; after that, Invoke inside
        // GenerateFlowers keeps spawning.
        StartCoroutine("BeginGenerateFlowers");
    }

    public void SetProgress(float pro)
    {
        Debug.Log("*********************" + pro.ToString());

        // Once a load has started, Update overwrites this value every frame.
        slider.sliderValue = pro;
    }

    // Update is called once per frame
    void Update()
    {
        if (async != null)
        {
            // Example: startProgress 0.2 and async.progress 0.5 give 0.2 + 0.5 * 0.8 = 0.6, and
            // the label shows "60%"; the "00" format pads to two digits, so 0.05 shows "05".
            slider.sliderValue = startProgress + async.progress * (1 - startProgress);
            lblTip.text = (slider.sliderValue * 100).ToString("00") + "%";

            if (Time.time - lastTime >= 2)
            {
                lastTime = Time.time;
            }
        }
    }

    private void SetRangTip()
    {
        // The integer Random.Range excludes its upper bound, so index is 20 to 39 and the text
        // keys are 1000020 to 1000039.
        int index = Random.Range(20, 40);
        lblTip.text = LanguageManager.GetInstance().Get(1000000 + index);
    }

    public void Load(string name)
    {
        _nowLoad = name;
        // async is never cleared, so only the first call starts a load; later calls just overwrite
        // _nowLoad.
        if (async == null)
        {
            StartCoroutine(LoadScene());
        }
    }


    IEnumerator LoadScene()
    {
        // Both branches start the same level load; the second one first looks up a WWW stored
        // under the scene name and reads its bundle's main asset.
        if (WWWLoader.BeReadFromResource)
        {
            async = Application.LoadLevelAsync(_nowLoad);
            yield return async;
        }
        else
        {
            WWW currentWWW = null;
            if (WWWLoader.WWWResource.TryGetValue(_nowLoad, out currentWWW) == true)
            {
                GameObject go = currentWWW.assetBundle.mainAsset as GameObject;
            }


            async = Application.LoadLevelAsync(_nowLoad);
            yield return async;
        }
    }

    public void ShowSpecialLoading()
    {
        NGUITools.SetActive(spr_SpecialBG1.gameObject, true);
        NGUITools.SetActive(spr_SpecialBG2.gameObject, true);
        NGUITools.SetActive(spr_BackBG1.gameObject, true);
        NGUITools.SetActive(spr_BackBG2.gameObject, true);

        NGUITools.SetActive(go_Hero, true);
        lblTip.transform.localPosition = new Vector3(0, -244, -1);
    }

    public void ShowNormalLoading()
    {
        NGUITools.SetActive(spr_SpecialBG1.gameObject, false);
        NGUITools.SetActive(spr_SpecialBG2.gameObject, false);
        NGUITools.SetActive(spr_BackBG1.gameObject, false);
        NGUITools.SetActive(spr_BackBG2.gameObject, false);

        NGUITools.SetActive(go_Hero, false);
        lblTip.transform.localPosition = new Vector3(0, -242, -1);
    }

    private void SliderMoveFinish(object obj)
    {
        GameObject go = obj as GameObject;
        // Puts the stripe back at the left start, x -495, before it scrolls right again to 912.
        go.transform.localPosition = new Vector3(-495, -53.5f, 0);
        iTween.MoveTo(go, iTween.Hash("x", 912, "speed", 50, "islocal", true, "easetype", iTween.EaseType.linear, "onComplete", "SliderMoveFinish", "onCompleteTarget", gameObject, "oncompleteparams", go));
    }

    private void SpecialBgMoveOnFinish(object obj)
    {
        GameObject go = obj as GameObject;
        // Restarts a special background from the right edge, x 1124, moving to -1125;
        // BackBgMoveOnFinish does the same at half the speed and at y 180.
        go.transform.localPosition = new Vector3(1124, 0, 2);
        iTween.MoveTo(go, iTween.Hash("x", -1125, "speed", 40, "islocal", true, "easetype", iTween.EaseType.linear, "onComplete", "SpecialBgMoveOnFinish", "onCompleteTarget", gameObject, "oncompleteparams", go));
    }

    private void BackBgMoveOnFinish(object obj)
    {
        GameObject go = obj as GameObject;
        go.transform.localPosition = new Vector3(1124, 180, 2);
        iTween.MoveTo(go, iTween.Hash("x", -1125, "speed", 20, "islocal", true, "easetype", iTween.EaseType.linear, "onComplete", "BackBgMoveOnFinish", "onCompleteTarget", gameObject, "oncompleteparams", go));
    }

    /// <summary>
    /// 设置主界面的随机背景图
    /// </summary>    
    public IEnumerator SetBackground()
    {
        // Must be run as a coroutine; if the list file is missing, nothing changes. The JSON gives
        // the bundle path ("path"), the atlas asset name ("name") and the sprite name
        // ("activityReward") used on both special backgrounds.
        string listpath = TxtHelper.GetPersistentDataPath() + TxtHelper.LoadingBackgroundPath;
        if (File.Exists(listpath))
        {
            string txt = File.ReadAllText(listpath);
            Dictionary<string, object> data = Json.Deserialize(txt) as Dictionary<string, object>;

            WWW www = new WWW("file://" + TxtHelper.GetPersistentDataPath() + GetSafeStringValue(data, "path"));
            yield return www;
            AssetBundle bundle = www.assetBundle;
            AssetBundleRequest request = bundle.LoadAsync(GetSafeStringValue(data, "name"),
                typeof(UIAtlas));
            yield return request;
            m_bgAtlas = request.asset as UIAtlas;
            spr_SpecialBG1.atlas = m_bgAtlas;
            spr_SpecialBG1.spriteName = GetSafeStringValue(data, "activityReward");
            spr_SpecialBG2.atlas = m_bgAtlas;
            spr_SpecialBG2.spriteName = GetSafeStringValue(data, "activityReward");
        }
    }

    #region 新年花瓣生成逻辑 EasyMotion

    private IEnumerator BeginGenerateFlowers()
    {
        GenerateFlowers();
        yield return null;
    }

    private void GenerateFlowers()
    {
        GameObject flower = NGUITools.AddChild(go_Flowers, pre_Flower);
        // Start x is -480 to 479 and start y is 0 to 379, both in local space under go_Flowers.
        flower.transform.localPosition = new Vector3(Random.Range(-480, 480), Random.Range(0, 380), 0);

        // Gives 1 or 2, so the sprite is "flower1" or "flower2".
        int index = Random.Range(1, 3);
        UISprite spr = flower.GetComponent<UISprite>();
        spr.spriteName = "flower" + index.ToString();
        spr.MakePixelPerfect();

        iTween.RotateBy(flower, iTween.Hash("amount", new Vector3(0, 0, 10), "islocal", true, "speed", Random.Range(0, 11), "looptype", iTween.LoopType.loop));

        int endPosX = Random.Range(-480, 480);
        // The flower falls to y -650 at a random x, and FlowerMoveFinish destroys it on arrival.
        iTween.MoveTo(flower, iTween.Hash("x", endPosX, "y", -650, "speed", 30, "islocal", true, "easetype", iTween.EaseType.linear, "onComplete", "FlowerMoveFinish", "onCompleteTarget", gameObject, "oncompleteparams", flower));

        float invokeTime = Random.Range(1.0f, 1.5f);
        // A new flower appears every 1 to 1.5 seconds, with no end condition.
        Invoke("GenerateFlowers", invokeTime);
    }

    private void FlowerMoveFinish(object obj)
    {
        GameObject flowerObj = obj as GameObject;
        Destroy(flowerObj);
    }

    #endregion
}
