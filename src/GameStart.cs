using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Puts in place what the scenes held: the logo (scene 0), the UI root with GameMgr, the HUD and the
/// reward fly effect (scene 1, its first load only: the Enter step loads it a second time,
/// additively), and the match-3D scene's two root objects (scene 2). The game's own chain runs from FormStart.
/// </summary>
public static class GameStart
{
    [RuntimeInitializeOnLoadMethod]
    static void Start()
    {
        new GameObject("PottingBg", typeof(Image));
        new GameObject("PottingLogo", typeof(Image));
        new GameObject("LogoZoom", typeof(LogoZoom));
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == 2)
        {
            CreateMatchScene(scene);
            return;
        }
        if (scene.buildIndex != 1 || GameObject.Find("UIRoot") != null)
            return;

        var root = new GameObject("UIRoot");
        var gameMgr = root.AddComponent<GameMgr>();
        gameMgr.gameSetting = root.AddComponent<GameSetting>();
        gameMgr.uiCanvas = root.AddComponent<Canvas>();
        gameMgr.uiCamera = new GameObject("UICamera").AddComponent<Camera>();
        gameMgr.transBathRoot = new GameObject("BathRoot").transform;
        // Off the world origin, which the bath's code takes for no place (a queue it cannot join).
        gameMgr.transBathRoot.position = new Vector3(1, 0, 1);

        // GameMainCamera's Awake reads m_camera, so its object wakes only once that is set; the
        // orthographic size is its widest zoom, here the size it starts at.
        var goCamera = new GameObject("MainCamera");
        goCamera.SetActive(false);
        gameMgr.mainCamera = goCamera.AddComponent<Camera>();
        gameMgr.mainCamera.orthographic = true;
        gameMgr.mainCamera.orthographicSize = 21;
        gameMgr.gameMainCamera = goCamera.AddComponent<GameMainCamera>();
        gameMgr.gameMainCamera.m_camera = gameMgr.mainCamera;
        goCamera.SetActive(true);
        // The brain-wash countdown, waiting for its event from the start (hidden until it comes).
        UnitySingleton<ResMgr>.Ins.GetResourceInstantiate("EventTimer", gameMgr.uiCanvas.transform, ResouceType.UI);

        // HUDCanvas.transRoot holds one child per sort layer: UI, HUD, Guide.
        var goHUD = new GameObject("HUDCanvas", typeof(CanvasGroup));
        var transRoot = new GameObject("Root").transform;
        transRoot.SetParent(goHUD.transform);
        foreach (var strLayer in new[] { "UI", "HUD", "Guide" })
            new GameObject(strLayer).transform.SetParent(transRoot);
        goHUD.AddComponent<HUDCanvas>().transRoot = transRoot;

        // The effect that flies rewards to the main screen's counters (Main_ShowGet*FlyEff).
        UnitySingleton<ResMgr>.Ins.GetResourceInstantiate("Eff_GetFlyItem", gameMgr.uiCanvas.transform, ResouceType.UI);

        SDKMgr.Init(new SDKHandler());
        UnitySingleton<FormMgr>.Ins.pushForm<FormStart>();
    }

    /// <summary>
    /// GameMgr takes the second root object of scene 2 as the MatchSceneBehaviour; the first is
    /// the match scene's camera.
    /// </summary>
    static void CreateMatchScene(Scene scene)
    {
        SceneManager.SetActiveScene(scene);
        var camera = new GameObject("MatchCamera").AddComponent<Camera>();
        var match = new GameObject("MatchScene").AddComponent<MatchSceneBehaviour>();
        match.mSelf = camera;
        match.mGround = Child("Ground", match.transform).gameObject;
        match.mGroundPart = new[] { Child("GroundPart0", match.mGround.transform), Child("GroundPart1", match.mGround.transform) };
        match.mGroundMoveAnim = match.mGround.AddComponent<Animation>();
        match.listBlock = new[] { Child("BlockLeft", match.transform), Child("BlockRight", match.transform) };
        match.mSkillMag = Child("SkillMag", match.transform).gameObject;
        match.transParent = Child("Items", match.transform);
        SceneManager.SetActiveScene(SceneManager.GetSceneAt(1));
    }

    static Transform Child(string strName, Transform parent)
    {
        var trans = new GameObject(strName).transform;
        trans.SetParent(parent);
        return trans;
    }
}
