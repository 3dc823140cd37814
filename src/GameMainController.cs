/*
 * Boots the game and drives every scene switch as a single persistent controller. Start finds the
 * tagged scene roots; the first Update then builds the scene table, gesture recognizers and shared
 * data, creates the Main scene manager directly and fades the white start mask to reach Play.
 * After that, scene managers call back through ITallenorSceneManagerController: OnSceneWillExit
 * starts the SceneSwitchTransition coroutine, which shows an overlay, waits for the old manager to
 * finish exiting, retains or destroys it, activates the target chosen through WillSwitchNextScene
 * or WillReturnPrevScene, and waits for the new manager to enter. A history list of passed scene
 * ids and a dictionary of retained managers support going back to an earlier scene. The same
 * object also owns the background music AudioSource, skinned model loading, gesture prompt icons,
 * the screen mask and the app shelf UI.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;
using RenreRia.DressOrganization;

[AddComponentMenu("Game/Main Controller")]
public class GameMainController : MonoBehaviour, ITallenorSceneManagerController
{
    /// <summary>
    /// Lifecycle stage read by Update, the IsReady properties and ProcessBackKeyEvent. The field
    /// starts at Non (0), Start sets Init, and the Init case in Update moves it through Prepare to
    /// Play within one call.
    /// </summary>
    private enum GameStatus
    {
        Non = 0,
        Init,
        Prepare,
        SwitchScene,
        Play,
    }

    private GameStatus mGameStatus;

    private GameData mData;
    private GamePluginManager mPluginManager;

    private TallenorDressController mDressController;
    /// <summary>
    /// Reset to false in InitDataConfigurations; the first SceneSwitchTransition sets it and runs
    /// dress data and basic dress preparation, so that work happens on the first switch only.
    /// </summary>
    private bool mBasicDressStartPrepared = false;

    /// <summary>
    /// Name of the clip last requested in PlayBgMusic; a repeated name only adjusts looping and
    /// playback instead of reloading the clip.
    /// </summary>
    private string mCurrBgMusicName = "";
    private GameBgMusicContentInfo mGameBgMusinContentInfo;

    /// <summary>
    /// Set by WantEndGame so a second quit request is ignored; AskForGameQuitPromptFinished clears
    /// it when the prompt is cancelled.
    /// </summary>
    private bool mGameQuitIsProcessing;

    private Transform mScreenRootTrans;

    private Transform mUIRootTrans;

    private Transform mSceneRootTrans;
    private Transform mSceneContentRootTrans;
    private Transform mSceneCharacterMainBoneTrans;
    private Transform mSceneBackgroundRootTrans;
    private Transform mSceneCharacterRootTrans;
    private Transform mSceneMainCharacterTrans;
    private Camera mSceneMainCamera;
    private ParticleSystem mSceneMainCharacterSuitEffect;

    private GameGesturePanel mGesturePanel;

    private TallenorUIScreenMask mScreenMask;

    private TapRecognizer mTapRecognizer;
    private DragRecognizer mDragRecognizer;
    private DragRecognizer mTwoFingerDragRecognizer;
    private PinchRecognizer mPinchRecognizer;
    private SwipeRecognizer mSwipeRecognizer;
    private LongPressRecognizer mPressRecognizer;

    private FingerDownDetector mFingeDown;
    private FingerUpDetector mFingeUp;

    /// <summary>
    /// Starts true; after the new scene signals will-enter, SceneSwitchTransition waits while it is
    /// false, so whoever sets CopyDressStartPrepared to false holds the transition until it sets it
    /// back to true.
    /// </summary>
    private bool mCopyDressStartPrepared = true;

    /// <summary>
    /// Maps each scene id to its prefab name in Resources and its isAdditive flag;
    /// ActivateWillEnteredScene needs the target id to be a key here, or the indexer throws.
    /// </summary>
    private Dictionary<GameSceneId, GameSceneData>
        mSceneManagerDatas;
    /// <summary>
    /// Deactivated managers kept for reuse, keyed by scene id; a manager is in here only while it
    /// is not current.
    /// </summary>
    private Dictionary<GameSceneId, GameSceneManagerBase>
        mRetainedSceneManagers;
    /// <summary>
    /// Navigation history in visiting order; the last element is the current scene once
    /// ActivateWillEnteredScene has run.
    /// </summary>
    private List<GameSceneId> mPassedSceneIds;

    /// <summary>
    /// Target of the next switch. It is reset to Non only when a new manager is instantiated, and
    /// it stays set when a retained manager is reused.
    /// </summary>
    private GameSceneId mWillEnteredSceneId;
    private GameSceneManagerBase mCurrSceneManager;

    /// <summary>
    /// Candidate transition overlays; SceneSwitchTransition picks one at random on devices that are
    /// not low-end.
    /// </summary>
    private List<GameTransitionData> mSceneTransitionDatas;

    /// <summary>
    /// Set by the first Awake; every later instance destroys itself while this is set.
    /// </summary>
    private static GameMainController mSharedController = null;

    public GameMainController()
        : base()
    {
    }

    /// <summary>
    /// Raises the flag SceneSwitchTransition polls after activating the new scene;
    /// ActivateWillEnteredScene clears it first, so only a callback made after activation ends that
    /// wait.
    /// </summary>
    void ITallenorSceneManagerController.OnSceneWillEnter(TallenorSceneManagerBase pSceneManager)
    {
        mNewSceneWillEnter = true;
    }

    void ITallenorSceneManagerController.OnSceneDidEnter(TallenorSceneManagerBase pSceneManager)
    {
        mNewSceneDidEnter = true;
    }

    private bool mSceneTransitionIsPlaying;
    /// <summary>
    /// Callbacks from any manager other than the current one are ignored. The exiting manager's
    /// retention follows the target scene's isAdditive flag, and is left as it is when the target
    /// is not in the table. The coroutine then waits for OnSceneDidExit, which sets
    /// mOldSceneDidExit.
    /// </summary>
    void ITallenorSceneManagerController.OnSceneWillExit(TallenorSceneManagerBase pSceneManager)
    {
        if (pSceneManager != mCurrSceneManager) return;
        if (mSceneManagerDatas.ContainsKey(mWillEnteredSceneId))
        {
            mCurrSceneManager.IsSceneRetained =
                mSceneManagerDatas[mWillEnteredSceneId].isAdditive;
        }
        mOldSceneDidExit = false;
        StartCoroutine(SceneSwitchTransition());
    }

    private bool mOldSceneDidExit;
    /// <summary>
    /// Every exiting manager is deactivated. A manager that is no longer current is destroyed here;
    /// the current one only signals the coroutine, which then decides whether to retain or destroy
    /// it.
    /// </summary>
    void ITallenorSceneManagerController.OnSceneDidExit(TallenorSceneManagerBase pSceneManager)
    {
        pSceneManager.gameObject.SetActive(false);
        if (pSceneManager != mCurrSceneManager)
        {
            Destroy(pSceneManager.gameObject);
            return;
        }
        mOldSceneDidExit = true;
    }

    /// <summary>
    /// The gesture getters hand scene managers the shared recognizers created in
    /// InitGestureRecognizers; they are null until the first Update has run.
    /// </summary>
    TapRecognizer ITallenorSceneManagerController.GestureTapRecognizer
    {
        get { return mTapRecognizer; }
    }

    DragRecognizer ITallenorSceneManagerController.GestureDragRecognizer
    {
        get { return mDragRecognizer; }
    }

    PinchRecognizer ITallenorSceneManagerController.GesturePinchRecognizer
    {
        get { return mPinchRecognizer; }
    }

    SwipeRecognizer ITallenorSceneManagerController.GestureSwipeRecognizer
    {
        get { return mSwipeRecognizer; }
    }

    DragRecognizer ITallenorSceneManagerController.GestureTwoFingerDragRecognizer
    {
        get { return mTwoFingerDragRecognizer; }
    }

    FingerDownDetector ITallenorSceneManagerController.GestureFingerDownRecognizer
    {
        get { return mFingeDown; }
    }

    FingerUpDetector ITallenorSceneManagerController.GestureFingerUpRecognizer
    {
        get { return mFingeUp; }
    }

    Transform ITallenorSceneManagerController.SceneContentRootTrans
    {
        get { return mSceneContentRootTrans; }
    }

    Transform ITallenorSceneManagerController.SceneBackgroundRootTrans
    {
        get { return mSceneBackgroundRootTrans; }
    }

    Transform ITallenorSceneManagerController.SceneUIRootTrans
    {
        get { return mUIRootTrans; }
    }

    /// <summary>
    /// True from Prepare onward, so only Non and Init hold back scene initialisation.
    /// </summary>
    bool ITallenorSceneManagerController.IsReadyForSceneInit
    {
        get
        {
            return mGameStatus == GameStatus.Play 
                || mGameStatus == GameStatus.Prepare;
        }
    }

    /// <summary>
    /// Playing and exiting both require Play and no running in or out animation. The flag drops
    /// between the two animations, so the old scene can finish exiting while the overlay covers the
    /// screen.
    /// </summary>
    bool ITallenorSceneManagerController.IsReadyForScenePlay
    {
        get { 
            return mGameStatus == GameStatus.Play
                && !mSceneTransitionIsPlaying;
        }
    }

    bool ITallenorSceneManagerController.IsReadyForSceneExit
    {
        get { 
            return mGameStatus == GameStatus.Play
                && !mSceneTransitionIsPlaying;
        }
    }

    private bool mTransitionIsRunning;

    /// <summary>
    /// Keeps only one controller across scene loads: a later instance removes its own component.
    /// Assumes an AudioSource on the same GameObject, whose volume is set to 0.7.
    /// </summary>
    void Awake()
    {
        if (mSharedController)
        {
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(this);
        mSharedController = this;

        this.GetComponent<AudioSource>().volume = 0.7f;
    }

    /// <summary>
    /// InitGlobalRefences must come first because it assigns mScreenMask. The opaque white mask
    /// with its collider on blocks input until PrepareGamePlay fades it out.
    /// </summary>
    void Start()
    {
        InitGlobalRefences();

        mScreenMask.MaskColor = Color.white;
        mScreenMask.ColliderEnabled = true;

        mGameStatus = GameStatus.Init;
    }

    /// <summary>
    /// Saves the record when the app is paused. On resume it clears local notifications and asks
    /// for a new daily present check.
    /// </summary>
    void OnApplicationPause(bool pPause)
    {
        if (pPause)
        {
            if (mData != null) mData.SaveRecord();
        }
        else
        {
            if (mPluginManager != null) mPluginManager.CleanLocalNotifications();

            ShouldCheckDailyPresent = true;
        }
    }

    void Update()
    {
        // The Init case runs once. The scene table and history must exist before
        // ActivateWillEnteredScene, and shared data must exist before any scene runs. Main is
        // created without a transition, and the game is in Play by the end of this call.
        switch (mGameStatus)
        {
            case GameStatus.Init:
                InitSceneDatas();
                InitGestureRecognizers();
                InitDataConfigurations();

                mWillEnteredSceneId = GameSceneId.Main;
                ActivateWillEnteredScene();
                mGameStatus = GameStatus.Prepare;
                PrepareGamePlay("Main");
                break;
            default: break;
        }

        // The back key is polled every frame; ProcessBackKeyEvent passes it on only in Play.
        if (mPluginManager != null &&
            mPluginManager.BackKeyIsTouched)
        {
            ProcessBackKeyEvent();
        }
    }

    /// <summary>
    /// 共享控制器
    /// </summary>
    public static GameMainController SharedController
    {
        get { return mSharedController; }
    }

    /// <summary>
    /// 当前场景Id
    /// </summary>
    public GameSceneId CurSceneId
    {
        // Dereferences mCurrSceneManager, which is null from the old scene's removal until the
        // next activation inside SceneSwitchTransition.
        get { return mCurrSceneManager.SceneId; }
    }

    /// <summary>
    /// 全局场景根节点(2D)
    /// </summary>
    public Transform ScreenRootTrans
    {
        get { return mScreenRootTrans; }
    }

    /// <summary>
    /// 全局场景根节点(3D)
    /// </summary>
    public Transform SceneRootTrans
    {
        get { return mSceneRootTrans; }
    }

    /// <summary>
    /// 游戏主场景里的角色根节点(3D)
    /// </summary>
    public Transform SceneCharacterRootTrans
    {
        get { return mSceneCharacterRootTrans; }
    }

    /// <summary>
    /// 游戏场景里的角色骨骼节点
    /// </summary>
    public Transform SceneCharacterMainBoneTrans
    {
        get { return mSceneCharacterMainBoneTrans; }
    }

    /// <summary>
    /// 游戏场景里的角色(3D)
    /// </summary>
    public Transform SceneCharacterTrans
    {
        get { return mSceneMainCharacterTrans; }
    }

    /// <summary>
    /// 游戏场景里加载画面用的Mask显示器
    /// </summary>
    public TallenorUIScreenMask MainScreenMask
    {
        get { return mScreenMask; }
    }

    /// <summary>
    /// 场景动态放大，最大缩放比例
    /// </summary>
    public float SceneContentScaleMaxRatio
    {
        get { return 6.0f; }
    }

    /// <summary>
    /// 截屏存储本地的路径
    /// </summary>
    public string ScreenshotPath
    {
        get
        {
            // Path in the temporary cache folder: a fixed file name with the platform's default
            // image format as the extension.
            return Application.temporaryCachePath
                + "/Zenmenia." + TallenorPlatformSpecialSettings.DefaultImageFormat;
        }
    }

    // 需要检查服务器端是否有每日赠品
    public bool ShouldCheckDailyPresent { get; set; }

    // 有屏幕弹出窗口
    public bool ScreenPopupIsShowing { get; set; }

    // 从一个场景切换到另一个场景Transition
    public bool SceneSwitchTransitionFinished { get; set; }

    public bool IsLowEndDevice { get; set; }
    public bool IsHeighEndDevice { get; set; }

    public bool HaveUsedMiniGameTip
    {
        // True once the key exists in PlayerPrefs, whatever its value.
        get { return PlayerPrefs.HasKey("haveUsedTip"); }
    }

    public float RoleHairColorValue { get; set; }

    private void PrepareGamePlay(string pLocation)
    {
        // Fades the mask to fully transparent white over one second. The collider is disabled at
        // once, so input passes through while the fade is still running.
        StartCoroutine(mScreenMask.FadeMask(
            new Color(1.0f, 1.0f, 1.0f, 0.0f),
            1.0f));
        mScreenMask.ColliderEnabled = false;

        mGameStatus = GameStatus.Play;
    }

    /// <summary>
    /// Each FindWithTag and Find must find its object or the .transform access throws. The three
    /// roots are kept across scene loads together with this controller.
    /// </summary>
    private void InitGlobalRefences()
    {
        mScreenRootTrans = GameObject.FindWithTag("Screen_Root").transform;
        mUIRootTrans = GameObject.FindWithTag("UI_Root").transform;
        mSceneRootTrans = GameObject.FindWithTag("Scene_Root").transform;
        mSceneContentRootTrans = GameObject.FindWithTag("Scene_Content_Root").transform;
        mSceneBackgroundRootTrans = GameObject.FindWithTag("Scene_Background_Root").transform;
        mSceneCharacterRootTrans = GameObject.FindWithTag("Scene_Character_Root").transform;
        mSceneMainCharacterTrans = GameObject.FindWithTag("Player").transform;

        mSceneCharacterMainBoneTrans = GameObject.Find("doll Pelvis").transform;

        mSceneMainCamera = Camera.main;
        mSceneMainCharacterSuitEffect =
            GameObject.FindWithTag("Scene_Character_ParticleEffect")
            .GetComponent<ParticleSystem>();

        mGesturePanel = GameObject.FindWithTag("UIPanel_GestureIcon").
            GetComponent<GameGesturePanel>();

        IsLowEndDevice = TallenorPlatformSpecialSettings.IsLowEndDevice;
        IsHeighEndDevice = TallenorPlatformSpecialSettings.IsHighEndDevice;
        SceneSwitchTransitionFinished = true;

        // app shelf 应用橱窗按扭
        mNewMoreAppObj = GameObject.FindWithTag("MoreApps_AppShelf");
        GameObject tMoreAppBtnObj = GameObject.Find("Texture_MoreApp");
        if (tMoreAppBtnObj != null)
            UIEventListener.Get(tMoreAppBtnObj).onClick = OnAppShelfButtonClicked;

        // The mask lives under the screen root, so this must follow the screen root lookup above.
        mScreenMask = mScreenRootTrans.GetComponentInChildren<TallenorUIScreenMask>();

        DontDestroyOnLoad(mScreenRootTrans.root);
        DontDestroyOnLoad(mUIRootTrans.root);
        DontDestroyOnLoad(mSceneRootTrans.root);

        // Low-end devices drop the camera's antialiasing post effect, if one is present.
        if (IsLowEndDevice)
        {
            AntialiasingAsPostEffect tAntialiasing =
                mSceneMainCamera.GetComponent<AntialiasingAsPostEffect>();
            if (tAntialiasing != null) Destroy(tAntialiasing);
        }
    }

    /// <summary>
    /// All recognizers are added to the object holding the FingerGestures component. Each is
    /// exclusive and has SendMessage turned off, so scene managers subscribe to them through the
    /// interface getters.
    /// </summary>
    private void InitGestureRecognizers()
    {
        mGesturePanel.ResetShowedGestureTypes(null);

        FingerGestures tFingerGestures = GetComponentInChildren<FingerGestures>();
        GameObject tRecObj = tFingerGestures.gameObject;

        mTapRecognizer = tRecObj.AddComponent<TapRecognizer>();
        mTapRecognizer.UseSendMessage = false;
        mTapRecognizer.IsExclusive = true;
        mDragRecognizer = tRecObj.AddComponent<DragRecognizer>();
        mDragRecognizer.UseSendMessage = false;
        mDragRecognizer.IsExclusive = true;

        // The second DragRecognizer differs from the first only by requiring two fingers.
        mTwoFingerDragRecognizer = tRecObj.AddComponent<DragRecognizer>();
        mTwoFingerDragRecognizer.RequiredFingerCount = 2;
        mTwoFingerDragRecognizer.UseSendMessage = false;
        mTwoFingerDragRecognizer.IsExclusive = true;

        mPinchRecognizer = tRecObj.AddComponent<PinchRecognizer>();
        mPinchRecognizer.UseSendMessage = false;
        mPinchRecognizer.IsExclusive = true;
        mSwipeRecognizer = tRecObj.AddComponent<SwipeRecognizer>();
        mSwipeRecognizer.UseSendMessage = false;
        mSwipeRecognizer.IsExclusive = true;
        mPressRecognizer = tRecObj.AddComponent<LongPressRecognizer>();
        mPressRecognizer.UseSendMessage = false;
        mPressRecognizer.IsExclusive = true;

        mFingeDown = tRecObj.AddComponent<FingerDownDetector>();
        mFingeUp = tRecObj.AddComponent<FingerUpDetector>();
    }

    /// <summary>
    /// Turns music on and resets popup and quit flags. mData.Init must run before
    /// InitLocalNotifications reads RecordVersionIsChanged. The dress controller receives the
    /// particle effect found in InitGlobalRefences.
    /// </summary>
    private void InitDataConfigurations()
    {
        TallenorGlobalDefs.Settings_MusicIsOn = true;

        ShouldCheckDailyPresent = true;
        ScreenPopupIsShowing = false;

        mGameQuitIsProcessing = false;

        mData = GameData.SharedData;
        mData.Init();

        mPluginManager = GamePluginManager.ShareManager;
        mPluginManager.Init();
        mPluginManager.InitLocalNotifications(
            mData.RecordVersionIsChanged);

        mDressController = TallenorDressController.SharedController;
        mDressController.MainCharacterSuitEffect = mSceneMainCharacterSuitEffect;
        mBasicDressStartPrepared = false;

        TallenorAdRewardController.SharedController.InitAdReward();
    }

    /// <summary>
    /// Registers ten scenes, all with isAdditive false, so OnSceneWillExit marks each exiting
    /// manager as not retained.
    /// </summary>
    private void InitSceneDatas()
    {
        mSceneManagerDatas = new Dictionary<GameSceneId, GameSceneData>();
        GameSceneData tSceneData = new GameSceneData(
            GameSceneId.Main,
            "scene_manager_main", false);
        mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);
        tSceneData = new GameSceneData(GameSceneId.Map,
            "scene_manager_map", false);
        mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);
        tSceneData = new GameSceneData(GameSceneId.Role, "scene_manager_role", false);
        mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);
        tSceneData = new GameSceneData(GameSceneId.Spa, "scene_manager_spa", false);
        mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);
        tSceneData = new GameSceneData(GameSceneId.MakeUp, "scene_manager_makeup", false);
        mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);
        tSceneData = new GameSceneData(GameSceneId.Dress, "scene_manager_dress", false);
        mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);
        tSceneData = new GameSceneData(GameSceneId.Photo, "scene_manager_photo", false);
        mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);
        tSceneData = new GameSceneData(GameSceneId.SelectPlace, "scene_manager_selectplace", false);
        mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);
        tSceneData = new GameSceneData(GameSceneId.Dance, "scene_manager_dance", false);
        mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);
        tSceneData = new GameSceneData(GameSceneId.Dance_02, "scene_manager_dance_02", false);
        mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);

        // The history starts empty and the target is Non, so Update must set the target before the
        // first activation.
        mRetainedSceneManagers = new Dictionary<GameSceneId, GameSceneManagerBase>();
        mPassedSceneIds = new List<GameSceneId>();

        mWillEnteredSceneId = GameSceneId.Non;
        mCurrSceneManager = null;

        mSceneTransitionDatas = new List<GameTransitionData>();
        // One overlay prefab with its in, idle and out clip names.
        mSceneTransitionDatas.Add(new GameTransitionData(
            "UI Root (2D) - Transition",
            "in", "idle", "out"));
    }

    /// <summary>
    /// Records the target only; the switch starts when the current manager calls OnSceneWillExit.
    /// </summary>
    public void WillSwitchNextScene(GameSceneId pSceneId)
    {
        mWillEnteredSceneId = pSceneId;
    }

    /// <summary>
    /// Drops the current scene from history and targets the one before. Example: [Main, Map, Dress]
    /// becomes [Main, Map] with target Map, and ActivateWillEnteredScene then finds Map last and
    /// leaves history as it is. With one entry or none, history is cleared and Map becomes the
    /// target, which activation appends as [Map].
    /// </summary>
    public void WillReturnPrevScene()
    {
        if (mPassedSceneIds.Count > 1)
        {
            mPassedSceneIds.RemoveAt(mPassedSceneIds.Count - 1);
            WillSwitchNextScene(
                mPassedSceneIds[mPassedSceneIds.Count - 1]);
        }
        else
        {
            mPassedSceneIds.Clear();
            WillSwitchNextScene(GameSceneId.Map);
        }
    }

    /// <summary>
    /// 激活将要进入的场景，创建或恢复该场景的管理器
    /// </summary>
    private void ActivateWillEnteredScene()
    {
        // Example: history [Main, Map, Role, Dress] with target Map gives index 1. The loop
        // destroys any retained managers for Dress and Role, and RemoveRange(2, 2) leaves [Main,
        // Map]. A target already last changes nothing.
        int tIndex = mPassedSceneIds.IndexOf(mWillEnteredSceneId);
        if (tIndex < 0)
        {
            // 将要进入的场景没存放在已浏览过的场景历史记录中，
            // 将此新场景添加到历史记录中
            mPassedSceneIds.Add(mWillEnteredSceneId);
        }
        else if (tIndex < mPassedSceneIds.Count - 1)
        {
            // 将要进入的场景存放在已浏览过的场景历史记录中，
            // 并且该记录点不是最后一个记录，说明将要进入的场景
            // 是在历史浏览记录中被使用过，但不是当前使用场景。
            // 遍历该记录后的所有场景记录：
            // ① 如果该记录是被保留的场景，该场景保留状态被取消；
            for (int i = mPassedSceneIds.Count - 1; i > tIndex; i--)
            {
                GameSceneId tSceneId = mPassedSceneIds[i];
                if (mRetainedSceneManagers.ContainsKey(tSceneId))
                {
                    GameSceneManagerBase tSceneMgr =
                        mRetainedSceneManagers[tSceneId];
                    mRetainedSceneManagers.Remove(tSceneId);
                    Destroy(tSceneMgr.gameObject);
                }
            }
            // ③ 清理历史浏览记录中有所关于此场景的记录
            mPassedSceneIds.RemoveRange(
                tIndex + 1,
                mPassedSceneIds.Count - tIndex - 1);
        }

        // Cleared before the new manager exists, so stale enter callbacks cannot end the
        // transition's waits early.
        mNewSceneWillEnter = false;
        mNewSceneDidEnter = false;

        // A retained manager is reactivated instead of loading its prefab again.
        if (mRetainedSceneManagers.ContainsKey(mWillEnteredSceneId))
        {
            mCurrSceneManager = mRetainedSceneManagers[mWillEnteredSceneId];
            mRetainedSceneManagers.Remove(mWillEnteredSceneId);
            mCurrSceneManager.gameObject.SetActive(true);
			
			Debug.Log(Time.frameCount + " activate existed scene :" + mCurrSceneManager.SceneId);
			
			return;
        }

        string tManagerName = mSceneManagerDatas[
            mWillEnteredSceneId].managerNameInResources;
        GameObject tMgrObj = TallenorGlobalDefs.AddChild(
            gameObject, tManagerName,
            Resources.Load(tManagerName) as GameObject);
        // When the prefab cannot be added, mCurrSceneManager keeps its previous value, which is
        // null inside a transition.
        if (tMgrObj == null) return;

        mCurrSceneManager = tMgrObj.GetComponent<GameSceneManagerBase>();
        // The new manager is given this controller and its scene id before its own lifecycle uses
        // them.
        mCurrSceneManager.MainController = this;
        mCurrSceneManager.SceneId = mWillEnteredSceneId;
        mWillEnteredSceneId = GameSceneId.Non;
		
		Debug.Log(Time.frameCount + " create new scene :" + mCurrSceneManager.SceneId);		
    }

    public Camera SceneMainCamera
    {
        get { return mSceneMainCamera; }
    }

    public bool MusicIsOn
    {
        get { return TallenorGlobalDefs.Settings_MusicIsOn; }
        // Does nothing when the value is unchanged. Otherwise it applies the setting to NGUI
        // volume, dress sound effects, the music AudioSource, the current scene's sounds, and
        // every UIPlaySound under the screen root, including inactive ones.
        set
        {
            if (TallenorGlobalDefs.Settings_MusicIsOn == value) return;

            TallenorGlobalDefs.Settings_MusicIsOn = value;
            NGUITools.soundVolume = value ?
                1.0f :
                0.0f;
            mDressController.DressSoundEffectDisabled =
                !TallenorGlobalDefs.Settings_MusicIsOn;

            if (GetComponent<AudioSource>() != null)
            {
                if (TallenorGlobalDefs.Settings_MusicIsOn)
                {
                    GetComponent<AudioSource>().Play();
                }
                else
                {
                    GetComponent<AudioSource>().Stop();
                }
            }

            if (mCurrSceneManager != null)
            {
                mCurrSceneManager.SwitchSceneSound(
                    TallenorGlobalDefs.Settings_MusicIsOn);
            }

            if( mScreenRootTrans != null)
            {
                UIPlaySound[] tSounds = 
                    mScreenRootTrans.GetComponentsInChildren<UIPlaySound>(true);
                if (tSounds != null)
                {
                    for (int i = 0; i < tSounds.Length; i++)
                    {
                        tSounds[i].enabled = 
                            TallenorGlobalDefs.Settings_MusicIsOn;
                    }
                }
            }
        }
    }

    private bool mNewSceneWillEnter, mNewSceneDidEnter;
    /// <summary>
    /// Runs once per switch and covers the whole sequence: in-overlay, wait for the old scene's
    /// exit, retain or destroy, one-time dress preparation, activation, wait for will-enter,
    /// optional interstitial, out-overlay, wait for did-enter, asset cleanup.
    /// SceneSwitchTransitionFinished is false for the whole run.
    /// </summary>
    private IEnumerator SceneSwitchTransition()
    {
        SceneSwitchTransitionFinished = false;
        GameTransitionData tTransition = null;
        GameObject tTransitionObj = null;
        Animation[] tTransitionAnims = null;
        bool tAnimsIsPlaying = true;

        mSceneTransitionIsPlaying = true;

        int tSceneTransitionNumber = 0;
        UILabel tLabel = null;
        if (!TallenorPlatformSpecialSettings.IsLowEndDevice)
        {
            tTransition = mSceneTransitionDatas[
                UnityEngine.Random.Range(
                    0, mSceneTransitionDatas.Count)];
            tTransitionObj = Instantiate(Resources.Load(
                tTransition.nameInResources)) as GameObject;
            DontDestroyOnLoad(tTransitionObj);
            tTransitionAnims =
                tTransitionObj.GetComponentsInChildren<Animation>();
            tLabel = tTransitionObj.GetComponentInChildren<UILabel>();

            tSceneTransitionNumber = 0;
            foreach (Animation tAnim in tTransitionAnims)
            {
                tAnim.Play(tTransition.inAnimationName);
            }
            while (tAnimsIsPlaying)
            {
                // Maps the in clip's progress to 1–84, capped at 82; normalizedTime 0.5 gives 1 +
                // 41.5 = 42%. This requires at least one Animation and a UILabel in the overlay.
                tSceneTransitionNumber = (int)(1f + tTransitionAnims[0].GetComponent<Animation>()[tTransition.inAnimationName].normalizedTime * 83f);
                if (tSceneTransitionNumber >= 82) tSceneTransitionNumber = 82;
                tLabel.text = tSceneTransitionNumber + "%";

                yield return new WaitForEndOfFrame();

                foreach (Animation tAnim in tTransitionAnims)
                {
                    // The loop ends once any animation has stopped, checked after the frame yield.
                    if (!tAnim.isPlaying && tSceneTransitionNumber >= 1)
                    {
                        tAnimsIsPlaying = false;
                    }
                }
            }
            foreach (Animation tAnim in tTransitionAnims)
            {
                tAnim.Play(tTransition.idleAnimationName);
            }
        }
        else
        {
            // Low-end path: shows an activity indicator and fades to black with the collider
            // blocking input.
            mPluginManager.StartActivityIndicator(Localization.Get("txt_loading_info_processing"));

            mScreenMask.ColliderEnabled = true;
            yield return StartCoroutine(
                mScreenMask.FadeMask(Color.black, 1.0f));
        }

        // Lowering the flag makes IsReadyForSceneExit true, so the old scene can finish exiting
        // while the overlay stays up.
        mSceneTransitionIsPlaying = false;

        while (!mOldSceneDidExit)
        {
            // 等待就场景退出执行完毕后继续执行
            yield return new WaitForEndOfFrame();
        }
        mOldSceneDidExit = false;
        // Retained managers go into the dictionary for reuse; the rest are destroyed. Either way
        // no manager is current until activation.
        if (mCurrSceneManager.IsSceneRetained)
        {
            mRetainedSceneManagers.Add(
                mCurrSceneManager.SceneId, mCurrSceneManager);
        }
        else
        {
            Destroy(mCurrSceneManager.gameObject);
        }
        mCurrSceneManager = null;

        if (mPluginManager.ShouldCleanAssetsAfterSceneExited)
        {
            yield return StartCoroutine(
                TallenorGlobalDefs.CleanUnusedAssets());
        }

        // Dress data must be ready before the character is bound, and the character must be bound
        // before basic dress preparation; each step is polled once per frame.
        if (!mBasicDressStartPrepared)
        {
            mBasicDressStartPrepared = true;

            mDressController.PrepareDressDatas();
            while (!mDressController.AllsDressDataPrepareIsReady)
            {
                // 等待所有衣服数据准备完好后继续执行
                yield return new WaitForEndOfFrame();
            }
            mDressController.SetDressCharacter(
                mSceneMainCharacterTrans, mData.CharacterRootBoneName);
            mDressController.PrepareBasicDress();
            while (!mDressController.AllBasicDressPrepareIsReady)
            {
                // 等待所有基本衣服准备完毕后继续执行
                yield return new WaitForEndOfFrame();
            }
        }

        mScreenMask.MaskColor = Color.clear;
        mGesturePanel.ResetShowedGestureTypes(null);

        // Activation happens only after the old scene is gone; the coroutine then waits for the
        // new manager's OnSceneWillEnter.
        ActivateWillEnteredScene();
        while (!mNewSceneWillEnter)
        {
            yield return new WaitForEndOfFrame();
        }
        mNewSceneWillEnter = false;

        while (!mCopyDressStartPrepared)
        {
            yield return new WaitForEndOfFrame();
        }

        // Music is forced off through MusicIsOn while an interstitial may show, then the earlier
        // setting is restored. The ad is tried only for the listed scenes, so not for Main or Map,
        // and only when ads are not removed; the coroutine waits until the ad controller sets
        // mInterstitialEnd.
        bool tMusicIsOn = MusicIsOn;
        MusicIsOn = false;
        if (mCurrSceneManager.SceneId == GameSceneId.Role
            || mCurrSceneManager.SceneId == GameSceneId.Spa
            || mCurrSceneManager.SceneId == GameSceneId.MakeUp
            || mCurrSceneManager.SceneId == GameSceneId.Dress
            || mCurrSceneManager.SceneId == GameSceneId.Photo
            || mCurrSceneManager.SceneId == GameSceneId.SelectPlace
            || mCurrSceneManager.SceneId == GameSceneId.Dance
            || mCurrSceneManager.SceneId == GameSceneId.Dance_02)
        {
            if (!mData.AdsIsRemoved
                && TallenorAdRewardController.SharedController.InterstitialShow("sceneTransitions"))
            {
                TallenorAdRewardController.SharedController.mInterstitialEnd = false;
                while (!TallenorAdRewardController.SharedController.mInterstitialEnd)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }
        MusicIsOn = tMusicIsOn;

        // Raised again so the new scene's IsReadyForScenePlay stays false until the out animation
        // ends.
        mSceneTransitionIsPlaying = true;

        if (!TallenorPlatformSpecialSettings.IsLowEndDevice)
        {
            foreach (Animation tAnim in tTransitionAnims)
            {
                tAnim.Play(tTransition.outAnimationName);
            }
            tAnimsIsPlaying = true;
            while (tAnimsIsPlaying)
            {
                // The out clip maps to 83–103, capped at 100; normalizedTime 0.5 gives 83 + 10 =
                // 93%.
                tSceneTransitionNumber = (int)(83f + tTransitionAnims[0].GetComponent<Animation>()[tTransition.outAnimationName].normalizedTime * 20f);
                if (tSceneTransitionNumber >= 100) tSceneTransitionNumber = 100;
                tLabel.text = tSceneTransitionNumber + "%";

                yield return new WaitForEndOfFrame();

                foreach (Animation tAnim in tTransitionAnims)
                {
                    if (!tAnim.isPlaying && tSceneTransitionNumber >= 83)
                    {
                        tAnimsIsPlaying = false;
                    }
                }
            }
            Destroy(tTransitionObj);
            tTransitionObj = null;
        }
        else
        {
            // Low-end path: fades the black mask back to clear, then releases input and hides the
            // indicator.
            yield return StartCoroutine(
                mScreenMask.FadeMask(Color.clear, 1.0f));
            mScreenMask.ColliderEnabled = false;

            mPluginManager.StopActivityIndicator();
        }
        mSceneTransitionIsPlaying = false;

        // The switch counts as finished only after OnSceneDidEnter and a final asset cleanup.
        while (!mNewSceneDidEnter)
        {
            // 等待新场景进入执行完毕后继续执行
            yield return new WaitForEndOfFrame();
        }
        mNewSceneDidEnter = false;

        yield return StartCoroutine(
            TallenorGlobalDefs.CleanUnusedAssets());

        SceneSwitchTransitionFinished = true;
    }

    /// <summary>
    /// Write-only gate for the wait in SceneSwitchTransition.
    /// </summary>
    public bool CopyDressStartPrepared
    {
        set { mCopyDressStartPrepared = value; }
    }

    /// <summary>
    /// 请求清理无用的资源
    /// </summary>
    public void RequestCleanAssets()
    {
        // Skipped while the object is inactive, because Unity cannot start a coroutine on an
        // inactive GameObject.
        if (!gameObject.activeInHierarchy) return;

        StartCoroutine(TallenorGlobalDefs.CleanUnusedAssets());
    }

    public void ScreenFadeMask(Color pToColor, float pDuration)
    {
        StartCoroutine(
            MainScreenMask.FadeMask(pToColor, pDuration));
    }

    /// <summary>
    /// Instantiates the model, rebinds each SkinnedMeshRenderer's bones to same-named transforms
    /// under pGo (skipping transforms that carry their own SkinnedMeshRenderer), moves the renderer
    /// under pGo with pGo's layer, then destroys what is left of the instance. It returns quietly
    /// on a null object, an empty name, a failed load or a model without skinned renderers.
    /// </summary>
    public void LoadGameObjectModel(
        GameObject pGo, string pModelResName)
    {
        if (pGo == null) return;
        if (String.IsNullOrEmpty(pModelResName)) return;

        GameObject tModelObj =
            Instantiate(Resources.Load(pModelResName,
            typeof(GameObject))) as GameObject;
        if (tModelObj == null) return;

        SkinnedMeshRenderer[] tSkinnedMeshRenderers =
            tModelObj.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (tSkinnedMeshRenderers == null
            || tSkinnedMeshRenderers.Length <= 0) return;

        Transform[] tModelObjBones = pGo.GetComponentsInChildren<Transform>();
        // One list reused per renderer and cleared after each, so each renderer gets only its own
        // bones.
        List<Transform> tBoneTrans = new List<Transform>(tModelObjBones.Length);
        foreach (SkinnedMeshRenderer tSkinnedMeshRenderer in tSkinnedMeshRenderers)
        {
            Transform[] tBones = tSkinnedMeshRenderer.bones;
            foreach (Transform tBone in tBones)
            {
                foreach (Transform tOBone in tModelObjBones)
                {
                    if (tOBone.name == tBone.name
                        && !tOBone.GetComponent<SkinnedMeshRenderer>())
                    {
                        tBoneTrans.Add(tOBone);
                        break;
                    }
                }
            }

            tSkinnedMeshRenderer.bones = tBoneTrans.ToArray();
            tBoneTrans.Clear();

            // The renderer is reparented before the instance is destroyed, so it is no longer part
            // of the hierarchy that gets destroyed.
            tSkinnedMeshRenderer.transform.parent = pGo.transform;
            tSkinnedMeshRenderer.gameObject.layer = pGo.layer;
            tSkinnedMeshRenderer.updateWhenOffscreen = true;
        }

        Destroy(tModelObj);
    }

    /// <summary>
    /// Destroys every GameObject at or under pGo that has a SkinnedMeshRenderer, which includes pGo
    /// itself if it has one.
    /// </summary>
    public void UnloadGameObjectModel(GameObject pGo)
    {
        if (pGo == null) return;
        SkinnedMeshRenderer[] tSkinnedMeshRenderers =
            pGo.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (tSkinnedMeshRenderers == null
            || tSkinnedMeshRenderers.Length <= 0) return;
        foreach (SkinnedMeshRenderer tSkinnedMeshRenderer in tSkinnedMeshRenderers)
        {
            Destroy(tSkinnedMeshRenderer.gameObject);
        }
    }

    /// <summary>
    /// The default false unmutes.
    /// </summary>
    public void MuteBgMusic(bool isMute = false)
    {
        if(this.GetComponent<AudioSource>() == null)return;
        this.GetComponent<AudioSource>().mute = isMute;
    }

    /// <summary>
    /// Applies the volume first. For the same name: when already looping and a loop is asked for,
    /// it only restarts playback if stopped; when looping and a single play is asked for, it turns
    /// loop off without restarting; when not looping and a loop is asked for, it turns loop on and
    /// plays if stopped; otherwise it does nothing. A new name unloads the old clip and loads the
    /// new one from Resources.
    /// </summary>
    public void PlayBgMusic(GameBgMusicContentInfo pGameBgMusicContentInfo, 
                          bool pIsLooped = true)
    {
        if (this.GetComponent<AudioSource>() == null
            || String.IsNullOrEmpty(pGameBgMusicContentInfo.BgMusicName)
            || !this.GetComponent<AudioSource>().enabled) return;

        GetComponent<AudioSource>().volume = pGameBgMusicContentInfo.BgMusicVolum;        

        if (mCurrBgMusicName == pGameBgMusicContentInfo.BgMusicName)
        {
            if (GetComponent<AudioSource>().loop
                && pIsLooped)
            {
                if (!GetComponent<AudioSource>().isPlaying
                    && MusicIsOn)
                {
                    GetComponent<AudioSource>().Play();
                }
                return;
            }
            else if (GetComponent<AudioSource>().loop)
            {
                GetComponent<AudioSource>().loop = false;
            }
            else if (pIsLooped)
            {
                GetComponent<AudioSource>().loop = true;

                if (!GetComponent<AudioSource>().isPlaying
                    && MusicIsOn)
                {
                    GetComponent<AudioSource>().Play();
                }
            }
            return;
        }

        if (this.GetComponent<AudioSource>().clip != null)
        {
            Resources.UnloadAsset(
                this.GetComponent<AudioSource>().clip);
            this.GetComponent<AudioSource>().clip = null;
        }
        // The name and info are recorded before loading, so after a failed load the source has no
        // clip while later calls with that name take the same-name branch.
        mGameBgMusinContentInfo = pGameBgMusicContentInfo;
        mCurrBgMusicName = pGameBgMusicContentInfo.BgMusicName;
        AudioClip tAclip = Resources.Load(mCurrBgMusicName, typeof(AudioClip)) as AudioClip;
        if (tAclip != null)
        {
            this.GetComponent<AudioSource>().loop = pIsLooped;
            this.GetComponent<AudioSource>().clip = tAclip;
            // The clip is assigned even with music off, so turning MusicIsOn back on can play it.
            if (MusicIsOn)
            {
                this.GetComponent<AudioSource>().Play();
            }
        }
    }

    public void StopBgMusic()
    {
        if (this.GetComponent<AudioSource>() == null) return;
        this.GetComponent<AudioSource>().Stop();
    }

    public void PauseBgMusic()
    {
        if (this.GetComponent<AudioSource>() == null) return;
        this.GetComponent<AudioSource>().Pause();
    }

    public void ResumeBgMusic()
    {
        // Repeats the last recorded music as a loop through the same-name branch.
        this.PlayBgMusic(mGameBgMusinContentInfo);
    }

    public GameBgMusicContentInfo BgMusicName
    {
        get { return mGameBgMusinContentInfo; }
    }

    /// <summary>
    /// False when there is no source or clip or the clip's name differs from the requested name;
    /// otherwise reports isPlaying.
    /// </summary>
    public bool BgMusicIsPlaying(GameBgMusicContentInfo pBgMusicName)
    {
        if (this.GetComponent<AudioSource>() == null || this.GetComponent<AudioSource>().clip == null) return false;
        if (this.GetComponent<AudioSource>().clip.name 
                != pBgMusicName.BgMusicName) return false;
        return this.GetComponent<AudioSource>().isPlaying;
    }

    /// <summary>
    /// Rewrites the caller's array in place, replacing gestures already used in this scene with
    /// None, before handing it to the panel; a null array is passed through as it is.
    /// </summary>
    public void GesturePromptResetIcons(GameSceneId pSceneId, params TallenorGestureType[] pGestureTypes)
    {
        if (pGestureTypes != null)
        {
            for (int i = 0; i < pGestureTypes.Length; i++)
            {
                if (mData.GestureIconIsUsed(pSceneId, pGestureTypes[i]))
                    pGestureTypes[i] = TallenorGestureType.None;
            }
        }
        mGesturePanel.ResetShowedGestureTypes(pGestureTypes);
    }

    /// <summary>
    /// Hides the icon and records its use so later resets filter it out.
    /// </summary>
    public void GesturePromptGestureUsed(GameSceneId pSceneId, TallenorGestureType pGestureType)
    {
        mGesturePanel.HideGestureIcon(pGestureType);
        mData.GestureIconUsed(pSceneId, pGestureType);
    }

    public GameSceneId EnterStoreFromScene { get; set; }

    /// <summary>
    /// 更新所有商品项目价格标签
    /// </summary>
    public void UpdateStoreProductItemPriceLabels()
    {
        if (mCurrSceneManager != null)
        {
            mCurrSceneManager.UpdateStoreProductItemPriceLabels();
        }
    }

    #region Game Quit

    private void ProcessBackKeyEvent()
    {
        switch (mGameStatus)
        {
            case GameStatus.Play:
                if (mCurrSceneManager != null)
                {
                    mCurrSceneManager.ProcessBackEvent();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Saves the record, cleans up plugins and quits; the flag makes repeated calls no-ops.
    /// </summary>
    public void WantEndGame()
    {
        if (mGameQuitIsProcessing) return;

        if (mData != null)
            mData.SaveRecord();
        mGameQuitIsProcessing = true;
        mPluginManager.Clean();
        Application.Quit();
    }

    /// <summary>
    /// Cancelling clears the quit flag so WantEndGame can run again; confirming cleans up and quits
    /// without saving.
    /// </summary>
    private void AskForGameQuitPromptFinished(bool pQuitCancelled)
    {
        if (pQuitCancelled)
        {
            mGameQuitIsProcessing = false;
            return;
        }

        mPluginManager.Clean();
        Application.Quit();
    }

    void OnAppShelfButtonClicked(GameObject pObj)
    {
        Debug.LogWarning("app shelf app shelf app shelf app shelf");
        // The shelf at the "moreApps" location is shown only when the ad controller reports it
        // ready.
        if (TallenorAdRewardController.SharedController.AppShelfLocationIsReady("moreApps"))
        {
            TallenorAdRewardController.SharedController.AppShelfShow("moreApps");
        }
    }
    #endregion Game Quit

    private GameObject mNewMoreAppObj;
    /// <summary>
    /// Does nothing without a shelf object. Showing starts the polling coroutine by name, so the
    /// string StopCoroutine can cancel it, and slides the shelf to y 50. Hiding cancels the polling
    /// and slides it to y -100.
    /// </summary>
    public void ShowOrHideAppShelf(bool pIsShowAppShelf = true)
    {
        if (mNewMoreAppObj == null) return;

        if(pIsShowAppShelf)
        {
            StartCoroutine("ShowAppShelfProgress");
            iTween.MoveTo(
                mNewMoreAppObj,
                iTween.Hash(
                    "position", new Vector3(-62f, 50f, 0f),
                    "islocal", true,
                    "time", 1.0f,
                    "easetype", iTween.EaseType.easeOutElastic));
        }
        else
        {
            StopCoroutine("ShowAppShelfProgress");
            iTween.MoveTo(
                mNewMoreAppObj,
                iTween.Hash(
                    "position",
                    new Vector3(-62f, -100f, 0f),
                    "islocal", true,
                    "time", 0.5f,
                    "easetype", iTween.EaseType.easeInBack));
        }
    }

    IEnumerator ShowAppShelfProgress()
    {
        yield return new WaitForEndOfFrame();
        // Waits until the shelf location succeeds, then repeats the slide-in tween.
        while (!TallenorAdRewardController.SharedController.IsAppShelfLocationSucceed)
        {
            yield return new WaitForEndOfFrame();
        }
        
        iTween.MoveTo(
                mNewMoreAppObj,
                iTween.Hash(
                    "position", new Vector3(-62f, 50f, 0f),
                    "islocal", true,
                    "time", 1.0f,
                    "easetype", iTween.EaseType.easeOutElastic));
    }

    /// <summary>
    /// Shelf position saved when the mask is shown and restored when it is hidden.
    /// </summary>
    private Vector3 mMoreAppOriginPos;

    public void ShowScreenMask(bool pShow)
    {
        // Showing enables the collider, moves the mask to z 0.01 with depth 13, fades it to
        // half-transparent black over 0.3 seconds and moves the shelf to z 0.02 after saving its
        // position. Hiding reverses each step and fades to clear.
        if (pShow)
        {
            MainScreenMask.ColliderEnabled = true;
            MainScreenMask.transform.localPosition = new Vector3(
                0f, 0f, 0.01f);
            MainScreenMask.GetComponent<UIWidget>().depth = 13;

            ScreenFadeMask(new Color(0f, 0f, 0f, 0.5f), 0.3f);
            ScreenPopupIsShowing = true;
            if(mNewMoreAppObj != null)
            {
                mMoreAppOriginPos = mNewMoreAppObj.transform.localPosition;
                mNewMoreAppObj.transform.localPosition = new Vector3(
                mMoreAppOriginPos.x, mMoreAppOriginPos.y, 0.02f);
            }
        }
        else
        {
            ScreenFadeMask(Color.clear, 0.3f);
            ScreenPopupIsShowing = false;
            MainScreenMask.ColliderEnabled = false;

            MainScreenMask.transform.localPosition = Vector3.zero;
            MainScreenMask.GetComponent<UIWidget>().depth = 0;
            if(mNewMoreAppObj != null)
            {
                mNewMoreAppObj.transform.localPosition = mMoreAppOriginPos; 
            }
        }
    }
}
