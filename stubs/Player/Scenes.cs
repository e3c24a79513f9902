// Part of the host (Unity's player): the scene table. For each scene that the code loads, the
// root objects and the project scripts that the scene holds, and the scene's references between
// them, as the code finds them (GetInstance/FindObjectOfType, fields that name another view).
// Whatever else a script's fields name is left to the engine's placeholders.
using System;
using UnityEngine;

static class Scenes
{
    /// <summary>The first scene in the build order (its name is not in the code).</summary>
    public const string First = "Start";

    public static void Register()
    {
        EngineHost.RegisterScene(First, () =>
        {
            Add("VersionUpdate", typeof(LoadingSceneScript), typeof(VersionUpdate));
        });

        EngineHost.RegisterScene("LoginXuy", () =>
        {
            UiRoot();
            GameObject start = Add("UI Root/Camera/LoginMainView/StartView", typeof(StartViewScript));
            // the server list lies in its scroll view, closed until the server button opens it
            StartViewScript startView = start.GetComponent<StartViewScript>();
            startView.go_Scroll = Add("UI Root/Camera/LoginMainView/StartView/go_Scroll");
            startView.go_ServiceList = Add("UI Root/Camera/LoginMainView/StartView/go_Scroll/go_ServiceList");
            startView.go_Scroll.SetActive(false);
            GameObject loading = Add("UI Root/Camera/LoginMainView/LodingView", typeof(LoadingViewScript));
            GameObject input = Add("UI Root/Camera/LoginMainView/UserInputView", typeof(UserInputViewScript));
            UserInputViewScript inputView = input.GetComponent<UserInputViewScript>();
            inputView.Input1 = Add("UI Root/Camera/LoginMainView/UserInputView/Input1", typeof(UIInput), typeof(UILabel));
            inputView.Input2 = Add("UI Root/Camera/LoginMainView/UserInputView/Input2", typeof(UIInput), typeof(UILabel));
            inputView.startView = startView;
            LoginMainViewScript login = Add("UI Root/Camera/LoginMainView", typeof(LoginMainViewScript)).GetComponent<LoginMainViewScript>();
            login.StartView = start;
            login.LodingView = loading;
            login.UserInputView = input;
            login.m_LoadingViewScript = loading.GetComponent<LoadingViewScript>();
            login.m_inputViewScript = input.GetComponent<UserInputViewScript>();
            Add("UI Root/Camera/LoginMainView/SelmelinMusic", "SelmelinMusic");
            Add("MusicPlayer", typeof(MusicPlayer));
        });

        EngineHost.RegisterScene("BeginCartoon", () =>
        {
            UiRoot();
            GameObject cartoon = Add("UI Root/Camera/CartoonController", typeof(CartoonController));
            CartoonController c = cartoon.GetComponent<CartoonController>();
            c.cs_SceneOne = Add("UI Root/Camera/CartoonController/SceneOne", typeof(CartoonSceneOne)).GetComponent<CartoonSceneOne>();
            c.cs_SceneTwo = Add("UI Root/Camera/CartoonController/SceneTwo", typeof(CartoonSceneTwo)).GetComponent<CartoonSceneTwo>();
            c.cs_SceneThree = Add("UI Root/Camera/CartoonController/SceneThree", typeof(CartoonSceneThree)).GetComponent<CartoonSceneThree>();
            // Each scene's tweens call back into its own script, so the scene moves itself.
            c.cs_SceneOne.go_scene = c.cs_SceneOne.gameObject;
            c.cs_SceneTwo.go_scene = c.cs_SceneTwo.gameObject;
            Add("MusicPlayer", typeof(MusicPlayer));
        });

        EngineHost.RegisterScene("DragScene", () =>
        {
            UiRoot();
            Add("CameraManager", typeof(CameraManager));
            Add("AddModel", typeof(AddModel));
            Add("BuildingManager", typeof(BuildingManager));
            GameObject camera = Add("Main Camera", typeof(Camera), typeof(MoveCarema), typeof(DropCarema));
            camera.tag = "MainCamera";
            // it looks down on the city from CameraManager's normal height and distance (40, 60)
            camera.transform.position = new Vector3(0, 40, 0);
            camera.transform.rotation = Quaternion.Euler((float)(Math.Asin(40.0 / 60.0) * 180 / Math.PI), 0, 0);
            GameObject terrain = Add("SceneTerrain", typeof(TerrainController));
            terrain.GetComponent<TerrainController>().go_Box = (GameObject)Resources.Load("Terrain/TreasureBox");
            // the ground (top at y 0), which a dragged building finds by a ray (DragObject: "Terrain")
            BoxCollider ground = Add("SceneTerrain/Terrain", typeof(BoxCollider)).GetComponent<BoxCollider>();
            ground.center = new Vector3(0, -0.5f, 0);
            ground.size = new Vector3(1000, 1, 1000);
            Add("UI Root/Camera/MainControll", typeof(MainControll)).tag = "MainPanel";
            SceneGameController game = Add("SceneGameController", typeof(SceneGameController)).GetComponent<SceneGameController>();
            game.camera = camera.GetComponent<Camera>();
            game.UIcamera = GameObject.Find("UI Root/Camera").GetComponent<Camera>();
            game.SceneTerrain = terrain;
            Add("ChatManager", typeof(ChatManager));
            Add("AnimationFactory", "AnimationFactory");
            Add("GeneralListController", typeof(GeneralListController));
            Add("ScenePeopleController", typeof(ScenePeopleController));
            Add("HarvestEffectScript", typeof(HarvestEffectScript));
            Add("SlaveController", typeof(SlaveController));
            Add("MusicPlayer", typeof(MusicPlayer));
        });
    }

    /// <summary>NGUI's root with its camera, under which the scene's views hang.</summary>
    static void UiRoot()
    {
        Add("UI Root/Camera", typeof(Camera), typeof(UICamera));
    }

    /// <summary>The object at a path (made as needed) with these scripts (types, or names of internal ones).</summary>
    static GameObject Add(string path, params object[] scripts)
    {
        GameObject go = null;
        foreach (string part in path.Split('/'))
        {
            Transform found = null;
            if (go == null)
            {
                foreach (GameObject root in EngineHost.RootObjects) if (root.name == part) found = root.transform;
            }
            else found = go.transform.Find(part);
            if (found == null)
            {
                GameObject child = new GameObject(part);
                if (go != null) child.transform.parent = go.transform;
                found = child.transform;
            }
            go = found.gameObject;
        }
        foreach (object t in scripts)
        {
            if (t is Type) go.AddComponent((Type)t);
            else go.AddComponent((string)t);
        }
        return go;
    }
}
