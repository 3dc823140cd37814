/*
 * Runs the dress-up scene: it sets up the background, the dressed character and two NGUI panels (a
 * row of category buttons and a grid of item icons), then drives a small state machine in
 * PlayUpdate. A click on a category or icon, a tap on a garment, or Back/Next sets mPlayStatus to
 * a waiting state. PlayUpdate polls the dress controller's readiness flags each frame, applies the
 * change, rebuilds panels, refreshes the colour slider and refocuses the content, then returns to
 * DressPlay. The player walks through DressCategoryStepOrders; passing the last step switches to
 * the MakeUp scene and going back before the first switches to Map. Drag rotates or pans the
 * character, pinch zooms, and coroutines animate focus, panel slides and the stick pose, sharing
 * mCurrDressUICategoryStepIndex, mCurrUICategoryData and the reload, refresh and focus flags.
 */
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using ZenmeNia;
using RenreRia.SceneManagement;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;
using TabTale.Plugins.PSDK;

public class GameDressSceneManager : GameSceneManagerBase
{
    /// <summary>
    /// Scene and UI touch are accepted only in DressPlay. DressPrepare, DressIconPrepare and
    /// DressSkinSwitch are waiting states handled in PlayUpdate, and each ends through
    /// ResumeDressPlayStatus. PlayEnd sets None, which also blocks touch.
    /// </summary>
    private enum PlayStatus
    {
        None = 0,
        DressPrepare,
        DressIconPrepare,
        DressPlay,
        DressSkinSwitch
    }
    private PlayStatus mPlayStatus;
    private GameData mData;

    private TallenorDressController mDressController;
    private TallenorDressAssetManager mDressAssetManager;

    private Transform mCharacterRootTrans;
    private Transform mCharacterTrans;
    private TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;

    private GameDressColorController mDressColorController;

    public string backgroundResourceName = "party_dress_background";
    public string makeupBackgroundResourceName = "star_dress_up_btn_kind_bg";

    public string needMatchedUIAtlasResourceName = "uiatlas_princess2_dressup";
    private Transform mSceneMainCharacterTrans;

    private UITexture mBackground;
    private Transform mBackgroundTrans;

    private UIAtlas mNeedMatchedUIAtlas;

    #region Dress Category
    public GameObject uiCategoryButtonObjectPrefab;
    private TallenorUITransitionPlayer mUiDressCategoryTransition;

    private UIPanel mUiDressCategoryPanel;
    private GameUIDressCategoryFrameSpriteButton mCurrSelectedCategoryButton;

    /// <summary>
    /// Set by UpdateDressPanel. When true, PlayUpdate rebuilds the category buttons and waits for
    /// the category panel to hide first. When false, only the icon grid is rebuilt.
    /// </summary>
    private bool mUICategoryPanelShouldReload = false;
    /// <summary>
    /// Set after a garment tap. On the non-reload path, PlayUpdate reselects the category button
    /// matching mCurrUICategoryData, then clears this flag.
    /// </summary>
    private bool mUICategoryPanelShouldRefresh = false;
    /// <summary>
    /// Resting Y of the category panel, recorded in InitUI and restored after each rebuild so an
    /// earlier scroll does not carry over.
    /// </summary>
    private float mUiDressCategoryPanelOriginPosY;
    #endregion

    #region Dress Icon
    public GameObject uiIconItemObjectPrefab;
    public GameObject uiIconItemEmptyObjectPrefab;
    public GameObject uiIconClearItemObjectPrefab;
    private TallenorUITransitionPlayer mUiDressIconTransition;

    private UIPanel mUiDressIconPanel;
    private float mUiDressIconPanelOriginPosY;
    #endregion

    #region Content
    /// <summary>
    /// Chosen when a drag starts. True means horizontal movement dominated and the drag rotates the
    /// character; false means it pans the content vertically.
    /// </summary>
    private bool mIsDragRotating;
    /// <summary>
    /// World point under the finger when a drag or pinch starts, with x pinned to the content root.
    /// Together with mHitPointOffset it keeps that point under the finger while moving or zooming.
    /// </summary>
    private Vector3 mHitPointPos;
    private Vector3 mHitPointOffset;
    /// <summary>
    /// Share of the background's half-height treated as its edge. At 0.9, the edges lie at 90% of
    /// the distance from the centre to the texture's top and bottom.
    /// </summary>
    private float mBackgroundEdgeRatio;

    /// <summary>
    /// Screen Y of the background's upper and lower edges, captured once in InitBackground.
    /// FitToBackgroundEdges compares the current edges against these to stop panning or zoom from
    /// exposing space beyond the background.
    /// </summary>
    private float mBackgroundUpperEdgeScreenPosY;
    private float mBackgroundLowerEdgeScreenPosY;

    /// <summary>
    /// True while a FocusSceneContent coroutine runs. A new focus, drag or pinch sets
    /// mContentFocusForceStop, which makes the running focus exit at its next frame.
    /// </summary>
    private bool mContentIsFocusing;
    private bool mContentFocusForceStop;
    #endregion

    #region System Control Menu
    private TallenorUITransitionPlayer mSystemMenuContainer;
    #endregion

    /// <summary>
    /// Index into DressCategoryStepOrders. It is -1 before play starts and after PlayEnd, and can
    /// briefly equal the array length when the last step is passed.
    /// </summary>
    private int mCurrDressUICategoryStepIndex;
    /// <summary>
    /// Built lazily per step by InitUICategoryStepData. Entries for steps not yet reached stay
    /// null, and going back reuses the stored entry.
    /// </summary>
    private GameDressUICategoryStepData[] mDressUICategoryStepDatas;
    private TallenorUIDressCategoryData mCurrUICategoryData;

    public GameObject unlockEffectPrefab;

    /// <summary>
    /// Once the base setter has stored the controller, the character root, character transform and
    /// its idle animation player are cached for the Init, Content and Play code.
    /// </summary>
    public override ITallenorSceneManagerController MainController
    {
        set
        {
            base.MainController = value;

            if (mGameMainController != null)
            {
                mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
                mCharacterTrans = mGameMainController.SceneCharacterTrans;
                mCharacterAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
            }
        }
    }

    #region Init
    /// <summary>
    /// Gathers the shared controllers and suit table used by the rest of the scene, and starts the
    /// cross-promotion button setup.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        mDressController = TallenorDressController.SharedController;
        mDressAssetManager = TallenorDressAssetManager.SharedManager;

        mData = GameData.SharedData;

        mDressColorController = GameDressColorController.SharedController;
        
        mSuitDatas = mDressAssetManager.SuitDatas;

        // If a stick object already exists, mIsStickOn starts true, so UpdateIdleAnimation skips
        // the stick appear animation and goes straight to the stick pose data.
        if(mData.mLastStickObj != null){
            mIsStickOn = true;
        }

        mScore = GameScoreManager.SharedScore;

        StartCoroutine(InitCrossButton());
    }

    public GameObject StickEffect;
    GameObject mStickBone;
    GameObject mStickEffectClone;
    public GameObject dressPoseEffect;

    /// <summary>
    /// Waits two end-of-frame points so InitBackground has run and the background texture exists
    /// before its child named follower is read. Returns quietly if either is missing.
    /// </summary>
    IEnumerator InitCrossButton(){
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        if(mBackground == null){
            yield break;
        }

        Transform targetTrans = mBackground.transform.FindChild("follower");
        if(targetTrans == null){
            yield break;
        }
        Rect uv = mBackground.uvRect;
        Vector3 position = targetTrans.localPosition;
        // The follower moves left as the UV rect narrows. A UV width of 1 gives x = 0.2; a width
        // of 0.75 gives 0.2 - 0.25 * 0.8 = 0.
        position.x = 0.2f - Mathf.Abs(1 - uv.width) * 0.8f;
        targetTrans.localPosition = position;

        // The button prefab is loaded from Resources and follows the follower transform. It stays
        // hidden until SetCpButtonState decides.
        crossPromoParent = GameObject.Instantiate(Resources.Load("CpButton")) as GameObject;
        if(crossPromoParent.transform.GetComponentInChildren<UnityEngine.UI.Button>() != null){
            crossPromoBtn = crossPromoParent.transform.GetComponentInChildren<UnityEngine.UI.Button>().gameObject;
            crossPromoParent.GetComponentInChildren<UpdateCrossButtonPos>().SetFollowPos( targetTrans);
            crossPromoBtn.SetActive(false);
            SetCpButtonState();
        }
    }


    /// <summary>
    /// Holds scene initialisation back until the dress controller reports all basic dress assets
    /// are prepared, then defers to the base checks.
    /// </summary>
    protected override bool IsSceneReadyForInitialization
    {
        get
        {
            if ( !mDressController.AllBasicDressPrepareIsReady)
            { return false; }

            return base.IsSceneReadyForInitialization;
        }
    }

    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();

        mOwnedSceneElementTypes |= SceneElementType.UI | SceneElementType.Content | SceneElementType.Background;
    }

    protected override void InitBackgroundDistance()
    {
        base.InitBackgroundDistance();

        // Brings the background closer by a factor of 1.5; for example, a base distance of 9
        // becomes 6.
        mBackgroundDistance /= 1.5f;
    }

    /// <summary>
    /// Creates the background texture 1.2 times as wide as tall, shifts it 0.1 to the right, and
    /// records its edge screen positions for later edge fitting.
    /// </summary>
    protected override void InitBackground()
    {
        base.InitBackground();

        mBackground = GenerateBackgroundUiTexture(new Vector3(1.2f, 1f, 1f), 0, null, backgroundResourceName);
        mBackground.transform.localScale = new Vector3(1.2f, 1f, 1f);
        TallenorGlobalDefs.NormalizeUITextureUVRect(mBackground);
        mBackgroundTrans = mBackground.transform;
        mBackgroundTrans.localPosition = new Vector3(0.1f,0,0);

        mBackgroundEdgeRatio = 0.9f;

        // Half the visible background height in local units. For example, scale Y 1, height 1000
        // and ratio 0.9 give an offset of 450 above and below the centre.
        float offset = mBackgroundTrans.localScale.y * mBackground.height * mBackgroundEdgeRatio / 2;

        Vector3 pos = mBackgroundTrans.localPosition;
        pos.y += offset;
        pos = mBackgroundRootTrans.TransformPoint(pos);
        // The edge points are moved from local to world space through the background root, then
        // projected by the main camera. Only their screen Y is kept.
        mBackgroundUpperEdgeScreenPosY = mMainCamera.WorldToScreenPoint(pos).y;
        pos = mBackgroundTrans.localPosition;
        pos.y -= offset;
        pos = mBackgroundRootTrans.TransformPoint(pos);
        mBackgroundLowerEdgeScreenPosY = mMainCamera.WorldToScreenPoint(pos).y;
    }

    /// <summary>
    /// Destroys the generated texture before base cleanup and clears the reference so
    /// FitToBackgroundEdges stops working on it.
    /// </summary>
    protected override void CleanBackground()
    {
        if (mBackground != null)
        {
            Destroy(mBackground.gameObject);
            mBackground = null;
        }

        base.CleanBackground();
    }

    /// <summary>
    /// Shows the character, applies all style items, sets its pose and yaw limit, and lowers the
    /// shadow slightly so it sits under the feet.
    /// </summary>
    protected override void InitContent()
    {
        base.InitContent();

        mCharacterRootTrans.gameObject.SetActive(true);
        mCharacterTrans.gameObject.SetActive(true);

        mDressController.UpdateStyleItems(true, true, true);
        // The idle animation is stopped here with false. CleanContent later calls the same method
        // with true.
        mDressController.StopCharacterIdleAnimation(false);

        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.transform.localPosition = new Vector3(0.0f, -0.05f, 0);
            mCharacterRootTrans.transform.localScale = Vector3.one;
            // MakeCharacterFaceToCamera reads uiCamera and yawAmount from this component. Here the
            // yaw limit is set to 6.5 degrees each way; CleanContent sets it back to 0.
            mCharacterAutoYaw = mCharacterRootTrans.GetComponent<WindowAutoYaw>();
            Debug.Log(mCharacterAutoYaw);
            if(mCharacterAutoYaw != null){
                mCharacterAutoYaw.enabled = true;
                mCharacterAutoYaw.yawAmount = 6.5f;
            }
            MakeCharacterFaceToCamera();
            mRoleShadow = mCharacterRootTrans.gameObject.GetComponentInChildren<TallenorSceneObjectShadow>();
            if(mRoleShadow != null){
                mRoleShadow.gameObject.transform.localPosition = new Vector3( 0, -0.01f, 0);
            }
        }
    }

    /// <summary>
    /// Reverses InitContent: stops the idle animation, hides the character and resets its rotation,
    /// position and scale. It also zeroes the yaw amount, destroys the stick effect and moves the
    /// shadow back before base cleanup.
    /// </summary>
    protected override void CleanContent()
    {
        if (mDressController != null)
        { mDressController.StopCharacterIdleAnimation(true); }

        if (mCharacterTrans != null)
        {
            mCharacterTrans.gameObject.SetActive(false);
            mCharacterTrans.localEulerAngles = Vector3.zero;
        }

        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.gameObject.SetActive(false);
            mCharacterRootTrans.transform.localPosition = Vector3.zero;
            mCharacterRootTrans.transform.localScale = Vector3.one;
        }

        if (mCharacterAutoYaw != null){
            mCharacterAutoYaw.enabled = true;
            mCharacterAutoYaw.yawAmount = 0.0f;
        }

        if(mStickEffectClone){
            mStickEffectClone.SetActive(false);
            Destroy(mStickEffectClone);
        }

        MakeupFinalScores();
        if ( mRoleShadow != null ) {
            mRoleShadow.gameObject.transform.localPosition = Vector3.zero;
        }
        base.CleanContent();
    }

    /// <summary>
    /// Wires the scene UI. It fills in a missing atlas on every sprite, finds both panels by tag
    /// and hooks their transitions, and subscribes every sprite button. It then initialises the
    /// colour controller with its slider hidden and listens for store results.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();

        mUiRootTrans.gameObject.name = "UI Root (2D) - Dress";

        mNeedMatchedUIAtlas = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<UIAtlas>(needMatchedUIAtlasResourceName);
        // Passing true also includes inactive sprites, so sprites on hidden panels get the
        // device-matched atlas too.
        var sprites = mUiRootTrans.GetComponentsInChildren<UISprite>(true);
        if (sprites != null && sprites.Length > 0) {
            foreach (var sprite in sprites) {
                if (sprite.atlas == null) {
                    sprite.atlas = mNeedMatchedUIAtlas;
                }
            }
        }

        var entryUICategoryContainerObj = GameObject.FindWithTag("UIPanel_DressCategory");
        mUiDressCategoryPanel = entryUICategoryContainerObj.GetComponent<UIPanel>();
        // The transition player for the category panel is searched for in the panel's parents,
        // while the icon panel's player sits on the tagged object itself.
        mUiDressCategoryPanelOriginPosY = mUiDressCategoryPanel.transform.localPosition.y;
        mUiDressCategoryTransition = TallenorGlobalDefs.FindInParents<TallenorUITransitionPlayer>(entryUICategoryContainerObj.transform.gameObject);
        mUiDressCategoryTransition.onUIAppeared += this.OnDressCategoryPanelAppeared;
        mUiDressCategoryTransition.onUIDisappeared += this.OnDressCategoryPanelDisappeared;

        // When the category panel evades, only horizontal movement applies, and it moves the
        // content root rather than the UI.
        var entryCategoryAutoEvade = mUiDressCategoryTransition.GetComponent<GameSceneContentAutoEvade>();
        if (entryCategoryAutoEvade != null) {
            entryCategoryAutoEvade.evadedHorizontally = true;
            entryCategoryAutoEvade.evadedVertically = false;
            entryCategoryAutoEvade.EvadedRootTrans = mContentRootTrans;
        }

        var entryUIIconContainerObj = GameObject.FindWithTag("UIPanel_DressIcon");
        mUiDressIconPanel = entryUIIconContainerObj.GetComponentInChildren<UIPanel>();
        mUiDressIconPanelOriginPosY = mUiDressIconPanel.transform.localPosition.y;
        mUiDressIconTransition = entryUIIconContainerObj.GetComponent<TallenorUITransitionPlayer>();
        mUiDressIconTransition.onUIAppeared += this.OnDressIconPanelAppeared;
        mUiDressIconTransition.onUIDisappeared += this.OnDressIconPanelDisappeared;
        // The icon panel's default transition is replaced by the spring slides in
        // DressIconPanelAppear and DressIconPanelDisappear, which PlayUpdate and
        // IsSceneReadyForExit then wait on through IsShowed and IsHided.
        mUiDressIconTransition.appearCoroutneFunc = this.DressIconPanelAppear;
        mUiDressIconTransition.disappearCoroutneFunc = this.DressIconPanelDisappear;

        // Sound on each button is switched by the music setting read once here. Buttons built
        // later read MusicIsOn again when they are created.
        var isMusicOn = mMainController.MusicIsOn;

        GameUISpriteIDButton[] spriteButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton theSpriteButton in spriteButtons)
        {
            theSpriteButton.onWidgetClicked += this.OnSpriteButtonClicked;
            theSpriteButton.onWidgetPressed += this.OnSpriteButtonPressed;

            UIPlaySound tempPlaySound = theSpriteButton.GetComponent<UIPlaySound>();
            if (tempPlaySound != null)
            {
                tempPlaySound.enabled = isMusicOn;
            }
        }

        GameUISwitchSpriteIDButton[] switchSpriteButtons = mUiRootTrans.GetComponentsInChildren<GameUISwitchSpriteIDButton>();
        foreach (GameUISwitchSpriteIDButton theSwitchSpriteButton in switchSpriteButtons)
        {
            theSwitchSpriteButton.onWidgetClicked += this.OnSwitchSpriteButtonClicked;
            theSwitchSpriteButton.onWidgetPressed += this.OnSwitchSpriteButtonPressed;

            UIPlaySound tempPlaySound = theSwitchSpriteButton.GetComponent<UIPlaySound>();
            if (tempPlaySound != null)
            {
                tempPlaySound.enabled = isMusicOn;
            }
        }

        mDressColorController.Init();
        DisableDressColorSlider();
        // CleanUI removes this handler, so the store callback only reaches this scene while its UI
        // exists.
        mStoreController.onStoreEvent += OnMiniStoreFinished;

    }

    /// <summary>
    /// Shows the cross-promotion button and allows impression logging only when the PSDK location
    /// service reports the location ready. Otherwise it hides the button and turns impression
    /// logging off.
    /// </summary>
    void SetCpButtonState(){
        CrossPromoButton.canLogImpression = true;
        Debug.LogError("XXX IsLocationReady:"+PSDKMgr.Instance.GetLocationManagerService().IsLocationReady("BUTTON_PAGEABLE"));
        if(PSDKMgr.Instance.GetLocationManagerService().IsLocationReady("BUTTON_PAGEABLE")){
            crossPromoBtn.SetActive(true);
            crossPromoBtn.GetComponent<CrossPromoButton>().SetActive();
        }
        else{
            CrossPromoButton.canLogImpression = false;
            crossPromoBtn.SetActive(false);
        }

    }

    /// <summary>
    /// Passing null clears the icon grid and releases its bundle data without building new icons.
    /// PlayEnd has already set the step index to -1, so SwitchDressUiCategoryButtons only destroys
    /// the old buttons.
    /// </summary>
    protected override void CleanUI()
    {
        if (mUiDressIconPanel != null)
        {
            SwitchUiDressIconButtons(mUiDressIconPanel, null);
            mUiDressIconPanel = null; 
        }

        if (mUiDressCategoryPanel != null)
        {
            SwitchDressUiCategoryButtons(mUiDressCategoryPanel);
            mUiDressCategoryPanel = null; 
        }

        mStoreController.onStoreEvent -= OnMiniStoreFinished;
        base.CleanUI();
    }

    /// <summary>
    /// Exit waits until both panels are hidden. PlayEnd's UpdateDressPanel(true) hides the icon
    /// panel, and OnDressIconPanelDisappeared then hides the category panel because the reload flag
    /// is set.
    /// </summary>
    protected override bool IsSceneReadyForExit
    {
        get
        {
            if ( !base.IsSceneReadyForExit)
            { return false; }

            return mUiDressIconTransition.IsHided && mUiDressCategoryTransition.IsHided;
        }
    }
    #endregion

    protected override void ProcessWhenSceneInited()
    {
        base.ProcessWhenSceneInited();
    }

    public override void SwitchSceneSound(bool pEnabled)
    {
        base.SwitchSceneSound(pEnabled);
    }

    #region Play
    /// <summary>
    /// The index starts at -1 so the forward step below moves it to 0 and builds data for the first
    /// step. It may move further if that step has nothing to show.
    /// </summary>
    protected override void PlayStart()
    {
        base.PlayStart();

        GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceName(GameBgMusicType.DressUpScene), true);

        mCurrDressUICategoryStepIndex = -1;
        SwitchDressUICategoryStep(true);
    }

    /// <summary>
    /// Polled every frame. Each waiting case breaks out until its assets are ready, then finishes
    /// the change and returns to DressPlay. DressPlay itself only keeps the character turned toward
    /// the camera.
    /// </summary>
    protected override void PlayUpdate()
    {
        switch (mPlayStatus)
        {
            case PlayStatus.DressPlay:
                this.MakeCharacterFaceToCamera();
                break;
            case PlayStatus.DressIconPrepare:
                // Three gates apply in order: the icon atlases of the current category must be
                // loaded; on a reload, the category panel must already be hidden; and the icon
                // panel must be hidden so its grid can be replaced unseen.
                if ( !mDressController.UiCategoryIconUiAtlasesIsReady(mCurrUICategoryData) ) { break; }
                if ( mUICategoryPanelShouldReload && !mUiDressCategoryTransition.IsHided) { break; }
                if ( !mUiDressIconTransition.IsHided) { break; }

                SwitchUiDressIconButtons(mUiDressIconPanel, mCurrUICategoryData);
                // On a reload, the category panel is rebuilt and shown, and
                // OnDressCategoryPanelAppeared then shows the icon panel. Otherwise only the
                // button selection may be refreshed and the icon panel is shown directly.
                if (mUICategoryPanelShouldReload)
                {
                    SwitchDressUiCategoryButtons(mUiDressCategoryPanel);
                    mUiDressCategoryTransition.Appear();
                    mUICategoryPanelShouldReload = false;
                    mUICategoryPanelShouldRefresh = false;
                }
                else
                {
                    if (mUICategoryPanelShouldRefresh)
                    {
                        RefreshCategoryItems();
                        mUICategoryPanelShouldRefresh = false;
                    }
                    mUiDressIconTransition.Appear();
                }
                EnableDressColorSlider();

                AutoFocusSceneContent();

                ResumeDressPlayStatus();
                break;
            case PlayStatus.DressPrepare:
                // Waits until every style item queued to be added is loaded, then applies the
                // dress. It then requests asset cleanup and drops colour data of items no longer
                // worn.
                if ( !mDressController.AllWillAddedStyleItemsIsReady) { break; }

                mDressController.UpdateStyleItems(true, false, true);
                mGameMainController.RequestCleanAssets();
                mDressColorController.RemoveUnusedStyleItemColors();
                EnableDressColorSlider();
                
                UpdateIdleAnimation();

                AutoFocusSceneContent();

                ResumeDressPlayStatus();
                break;
            case PlayStatus.DressSkinSwitch:
                // Waits for queued skin items, swaps the skin, requests asset cleanup and
                // refreshes the slider. No refocus or pose change follows.
                if ( !mDressController.AllWillSwitchSkinItemsIsReady) { break; }

                mDressController.UpdateDressSkin();
                mGameMainController.RequestCleanAssets();
                EnableDressColorSlider();

                ResumeDressPlayStatus();
                break;
        }
    }

    /// <summary>
    /// The index and category are cleared before UpdateDressPanel so later panel rebuilds create no
    /// category buttons. The None status blocks touch until the scene exits.
    /// </summary>
    protected override void PlayEnd()
    {
        mCurrDressUICategoryStepIndex = -1;
        mCurrUICategoryData = null;

        this.mPlayStatus = PlayStatus.None;

        UpdateDressPanel(true);

        // The categories worn at the end of play are reported to GameData before the base PlayEnd
        // runs.
        UpdatePopularValue();

        if(crossPromoParent != null){
            Destroy(crossPromoParent);
        }
        base.PlayEnd();
    }
    #endregion

    #region Gesture
    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();

        mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag | TallenorGestureType.Pinch;
    }

    /// <summary>
    /// Scene gestures are refused outside DressPlay, while store product info is updating, and
    /// while the colour slider is being dragged.
    /// </summary>
    protected override bool AllowSceneTouch
    {
        get
        {
            if (mPlayStatus != PlayStatus.DressPlay || mStoreController.StoreProductInfoIsUpdating) { return false; }
            if (mDressColorController.IsSlideringBlock) { return false; }

            return base.AllowSceneTouch;
        }
    }

    /// <summary>
    /// Builds temporary mesh colliders from the current pose of each recolourable garment, hides
    /// the character's capsule collider, and picks under the tap. The nearest hit can then be a
    /// garment rather than the whole body. Colliders added here are removed, with their baked
    /// mesh, right after the pick.
    /// Colliders that already existed are kept, but their baked mesh is replaced on every tap.
    /// </summary>
    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        if (base.ProcessSceneTapAfterBase(pTapGesture))
        {
            return true;
        }

        // The content root is set to unit scale while meshes are baked, so the current zoom is not
        // baked into the vertices and then applied again by the collider's own transform. The
        // scale is restored right after.
        var tempOriginScale = mContentRootTrans.localScale;
        mContentRootTrans.localScale = Vector3.one;

        var tempAddedMeshColliders = new List<MeshCollider>();
        foreach (var tempLinkKeyValue in mDressController.mDressedSytleItemLinkedRenderers)
        {
            var tempCategory = tempLinkKeyValue.Key;
            var tempStyleItemData = mDressController.CurrStyleItemData(tempCategory);
            if ( tempStyleItemData == null) { continue; }
            // Only garments whose category supports colour change get a collider, so these are the
            // only garments a tap can pick apart from the body.
            if (mData.GetDressSupportChangeColor(tempStyleItemData.StyleItemInfo.category) == false) { continue; }

            var tempSkinnedMeshRenderer = tempLinkKeyValue.Value;
            var tempCollider = tempSkinnedMeshRenderer.gameObject.GetComponent<MeshCollider>();
            if (tempCollider == null)
            {
                tempCollider = tempSkinnedMeshRenderer.gameObject.AddComponent<MeshCollider>();
                tempAddedMeshColliders.Add(tempCollider);

            }
            var tempMesh = tempCollider.sharedMesh;
            // A collider that already existed keeps its component, but its previous baked mesh is
            // destroyed before a new bake takes its place.
            if (tempMesh != null) { Destroy(tempMesh); }
            tempMesh = new Mesh();
            tempSkinnedMeshRenderer.BakeMesh(tempMesh);
            tempMesh.name = tempSkinnedMeshRenderer.sharedMesh.name;
            tempCollider.sharedMesh = tempMesh;
        }
        mContentRootTrans.localScale = tempOriginScale;

        // The character's capsule is switched off during the pick so the ray reaches the garment
        // colliders. It is then set back to its earlier state, not forced on.
        var tempPlayerCollder = mCharacterRootTrans.gameObject.GetComponent<CapsuleCollider>();
        var tempPlayerColliderEnabled = tempPlayerCollder.enabled;
        tempPlayerCollder.enabled = false;

        var tempPickedObj = TallenorGlobalDefs.PickObject(mMainCamera, pTapGesture.Position, mMainCamera.cullingMask);

        tempPlayerCollder.enabled = tempPlayerColliderEnabled;

        foreach (var tempCollider in tempAddedMeshColliders)
        {
            Destroy(tempCollider.sharedMesh);
            Destroy(tempCollider);
        }

        if (tempPickedObj != null)
        {
            Debug.Log("Tapped Object : " + tempPickedObj.name);
            // A tap on the background root refocuses the content to position zero, unit scale and
            // angle 0, with a duration worked out from the distance.
            if (tempPickedObj.transform != mMainController.SceneBackgroundRootTrans)
            {
                var tempCategoryItemData = mDressController.GetDressStyleCategoryItemData(tempPickedObj);
                if (tempCategoryItemData != null)
                {
                    // Tapping the garment the colour controller already holds does nothing.
                    // Another garment switches the panels to its category and plays the tap
                    // effect.
                    if (mDressColorController.ItemData != tempCategoryItemData)
                    {
                        DisableDressColorSlider();

                        SelectDressIconCategoryItemIcon(tempCategoryItemData);
                        mDressController.ShowTappedDressEffect(tempCategoryItemData);
                    }
                }
                else
                {
                    Debug.LogWarning("Get Tap Object CategoryItemData failed.");
                }
            }
            else
            {
                StartCoroutine(FocusSceneContent(Vector3.zero, Vector3.one, 0, -1));
            }
        }

        // The tap counts as handled in every case, including when nothing is picked.
        return true;
    }

    /// <summary>
    /// Drag either rotates the character or pans the content vertically, chosen once when the drag
    /// starts. The end of the drag is reported to the gesture prompt.
    /// </summary>
    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        if (base.ProcessSceneDragAfterBase(pDragGesture))
        {
            return true;
        }

        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                // A running focus animation is cancelled so it does not fight the finger.
                if (this.mContentIsFocusing) { this.mContentFocusForceStop = true; }

                // The larger axis of the first movement decides the mode. A delta of (5, -3)
                // rotates; (2, 8) pans.
                this.mIsDragRotating = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y);
                if (!this.mIsDragRotating)
                {
                    this.mHitPointPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, pDragGesture.Position, this.mContentRootTrans.position.z);
                    // X is pinned to the content root so panning is vertical only. The offset
                    // keeps the grabbed point under the finger.
                    this.mHitPointPos.x = this.mContentRootTrans.position.x;
                    this.mHitPointOffset = this.mHitPointPos - this.mContentRootTrans.position;
                }
                break;
            case ContinuousGesturePhase.Updated:
                if (this.mIsDragRotating)
                {
                    // Half a degree per pixel, reversed. Moving 40 pixels right turns the
                    // character by -20 degrees.
                    this.mCharacterTrans.Rotate(0, -pDragGesture.DeltaMove.x / 2, 0);
                }
                else
                {
                    // The world point under the finger, minus the grab offset, gives the new root
                    // position. X is kept, and the result is pulled back inside the background
                    // edges.
                    var tempContentPosition = TallenorGlobalDefs.GetWorldPos(mMainCamera, pDragGesture.Position, this.mHitPointPos.z) - this.mHitPointOffset;
                    tempContentPosition.x = this.mContentRootTrans.position.x;
                    this.mContentRootTrans.position = tempContentPosition;

                    this.FitToBackgroundEdges();
                }
                break;
            case ContinuousGesturePhase.Ended:
                mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Drag);
                break;
        }

        return true;
    }

    /// <summary>
    /// Pinch zooms the content about the point between the fingers, within 1 and the controller's
    /// maximum scale, keeping edges fitted.
    /// </summary>
    protected override bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture)
    {
        if (base.ProcessScenePinchAfterBase(pPinchGesture))
        {
            return true;
        }

        switch (pPinchGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                if (this.mContentIsFocusing) { this.mContentFocusForceStop = true; }

                this.mHitPointPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, pPinchGesture.Position, this.mContentRootTrans.position.z);
                this.mHitPointPos.x = this.mContentRootTrans.position.x;
                this.mHitPointOffset = this.mHitPointPos - this.mContentRootTrans.position;
                break;
            case ContinuousGesturePhase.Updated:
                // Scale grows by 0.8% per unit of pinch delta, relative to the current scale. For
                // example, scale 1.5 with delta 50 gives 1.5 * 1.4 = 2.1, then clamped to the
                // range from 1 to SceneContentScaleMaxRatio.
                var tempNewScale = Mathf.Clamp(this.mContentRootTrans.localScale.x * (1 + pPinchGesture.Delta * 0.008f), 1, mGameMainController.SceneContentScaleMaxRatio);
                // Scaling the grab offset by the same ratio keeps the pinch point under the
                // fingers. Going from scale 2 to 3 makes the offset 1.5 times longer.
                this.mHitPointOffset *= tempNewScale / this.mContentRootTrans.localScale.x;
                this.mContentRootTrans.localScale = Vector3.one * tempNewScale;

                // At the minimum scale, the root returns to its origin height and depth, keeping
                // its current x, instead of following the fingers.
                if (this.mContentRootTrans.localScale == Vector3.one)
                {
                    var tempContentPosition = this.mContentRootOriginPos;
                    tempContentPosition.x = this.mContentRootTrans.position.x;
                    this.mContentRootTrans.position = tempContentPosition;
                }
                else
                {
                    this.mContentRootTrans.position = this.mHitPointPos - this.mHitPointOffset;
                    this.FitToBackgroundEdges();
                }
                break;
            case ContinuousGesturePhase.Ended:
                mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Pinch);
                break;
        }

        return true;
    }
    #endregion

    #region UI
    /// <summary>
    /// UI taps and presses are refused outside DressPlay, so no panel input is taken while a change
    /// is pending.
    /// </summary>
    protected override bool AllowUITouch
    {
        get
        {
            if (mPlayStatus != PlayStatus.DressPlay) { return false; }
            return base.AllowUITouch;
        }
    }

    private void onMakeUpBGPanelAppeared(TallenorUITransitionPlayer pPanel)
    {
    }

    private void onMakeUpBGPanelDisappeared(TallenorUITransitionPlayer pPanel)
    {

    }

    #region Dress Category
    /// <summary>
    /// Chains the panels: once the category panel has slid in, the icon panel appears if it is
    /// still hidden.
    /// </summary>
    private void OnDressCategoryPanelAppeared(TallenorUITransitionPlayer pPanel)
    {
        if (this.mUiDressIconTransition.IsHided)
        { this.mUiDressIconTransition.Appear(); }
    }

    private void OnDressCategoryPanelDisappeared(TallenorUITransitionPlayer pPanel)
    { 
    }

    /// <summary>
    /// Ignored unless the category panel is fully shown and a different button was clicked. The
    /// icon panel then hides without a category reload, and DressIconPrepare rebuilds the grid for
    /// the new category.
    /// </summary>
    private void OnDressCategoryButtonClicked(TallenorUIWidget<RenreRia.GlobalCommon.TallenorUIFrameSpriteButtonData> pItem)
    {
        if(!AllowUITouch){return;}
        if (!this.mUiDressCategoryTransition.IsShowed) { return; }

        if (pItem == this.mCurrSelectedCategoryButton) { return; }

        this.SwitchUICategoryButton((GameUIDressCategoryFrameSpriteButton)pItem);

        this.UpdateDressPanel(false);
        this.mPlayStatus = PlayStatus.DressIconPrepare;
    }

    private void OnDressCategoryButtonPressed(TallenorUIWidget<RenreRia.GlobalCommon.TallenorUIFrameSpriteButtonData> pItem, bool pIsDown)
    { 
    }
    #endregion

    #region Dress Icon
    private void OnDressIconPanelAppeared(TallenorUITransitionPlayer pPanel)
    { 
    }

    /// <summary>
    /// When a reload is pending, hiding the icon panel also hides the category panel, which
    /// PlayUpdate waits for before rebuilding both.
    /// </summary>
    private void OnDressIconPanelDisappeared(TallenorUITransitionPlayer pPanel)
    { 
        if (this.mUICategoryPanelShouldReload)
        { this.mUiDressCategoryTransition.Disappear(); }
    }

    /// <summary>
    /// Locked icons start a rewarded-ad unlock when a free offer is shown, and open the dress store
    /// otherwise. Unlocked icons toggle the style item or switch the skin and set the waiting state
    /// that applies it.
    /// </summary>
    private void OnDressIconItemClicked(TallenorUIWidget<RenreRia.GlobalCommon.TallenorUISpriteButtonData> pItem)
    {
        if(!AllowUITouch){return;}
        if (!this.mUiDressIconTransition.IsShowed) { return; }

        var iconItem = (GameUIDressIconSpriteButton)pItem;
        if ( iconItem.Locked)
        {
            if ( iconItem.IsGetFreeShowed)
            {
                var tempUnlockItemController = iconItem.GetComponent<GameUnlockItemController>();
                if ( tempUnlockItemController == null)
                {
                    tempUnlockItemController = iconItem.gameObject.AddComponent<GameUnlockItemController>();
                    tempUnlockItemController.unlockEffectObjectPrefab = unlockEffectPrefab;
                }
                // The callback refreshes lock flags on every icon in the grid whatever the result.
                // Only on success is this icon unlocked and its model item recorded as
                // reward-unlocked.
                StartCoroutine(tempUnlockItemController.ShowRewardAdsUnlockItem(delegate(bool pResult) {
                    var tempGrid = iconItem.GetComponentInParent<UIGrid>();
                    if (tempGrid != null)
                    {
                        var tempIconItems = tempGrid.GetComponentsInChildren<GameUIDressIconSpriteButton>();
                        foreach (var tempIconItem in tempIconItems) { tempIconItem.UpdateLockFlag(); }
                    }

                    if (pResult)
                    {
                        iconItem.Locked = false;

                        var tempStyleItemCategoryData = (TallenorDressStyleCategoryItemData)iconItem.ItemData;
                        mDressController.AddRewardUnlockDressItem(tempStyleItemCategoryData.StyleItemInfo.modelItem);
                    }
                }));
            }
            else
            {
                StartCoroutine(mStoreController.UpdateProductInfosAndShowMiniStore(GameStoreProductId.Dresses));
            }

            return;
        }

        if (iconItem.ItemData is TallenorDressStyleCategoryItemData)
        {
            var styleItemData = (TallenorDressStyleCategoryItemData)(iconItem.ItemData);
            var itemName = iconItem.name;
            if (itemName.StartsWith("_")) { itemName = itemName.Remove(0, 1); }
            // Clicking an item that is already worn queues its removal; DressPrepare then applies
            // it.
            if (mDressController.StyleItemIsDressed(itemName))
            {
                mDressController.PrepareRemoveStyleItem(itemName, styleItemData);
            }
            else
            {
                mDressAssetManager.DressStylePackCancelNewUnlockFlag(styleItemData.linkedIconPackBundleData.IconPackInfo, styleItemData.StyleItemInfo.id);
                iconItem.IsNew = false;

                // Suit items use the first suit listed in inSuits. Every member of that suit
                // except the suit-category entry is queued to be added. After that, removal is
                // queued for every currently worn item, and the icon is highlighted for 2.5
                // seconds.
                if (styleItemData.StyleItemInfo.inSuits.Length > 0)
                {
                    string tSuitName = styleItemData.StyleItemInfo.inSuits[0];
                    StartCoroutine(SuitItemClicked(styleItemData));
                    // The suit name must be a key of mSuitDatas, since the indexer is used
                    // directly.
                    foreach(var tKeyValue in mSuitDatas[tSuitName]){
                        if(tKeyValue.Value is TallenorDressStyleCategoryItemData){
                            var cloth = (TallenorDressStyleCategoryItemData)tKeyValue.Value;
                            if( cloth.StyleItemInfo.category == mData.GetCategoryName(GameDressSubCategory.Suit)){
                                continue;
                            } 
                        }
                        mDressController.PrepareAddStyleItem(tKeyValue.Key, (TallenorDressStyleCategoryItemData)tKeyValue.Value);
                    }
                    foreach (var tempLinkKeyValue in mDressController.mDressedSytleItemLinkedRenderers)
                    {
                        var tempDressedStyleItemData = mDressController.CurrStyleItemData(tempLinkKeyValue.Key);
                        if ( tempDressedStyleItemData == null) { continue; }

                        mDressController.PrepareRemoveStyleItem(tempLinkKeyValue.Key, tempDressedStyleItemData);
                    }
                }
                else
                {
                    mDressController.PrepareAddStyleItem(itemName, styleItemData);

                    if (styleItemData.StyleItemInfo.category == mData.GetCategoryName(GameDressSubCategory.Hair))
                    {
                        // Choosing a hair item sets the first entry of mUisliderValue back to 0.5.
                        mData.mUisliderValue[0] = 0.5f;
                    }
                }              
            }

            this.mPlayStatus = PlayStatus.DressPrepare;
        }
        else if (iconItem.ItemData is TallenorDressSkinCategoryItemData)
        {
            var skinItemData = (TallenorDressSkinCategoryItemData)(iconItem.ItemData);
            // A skin that is already applied is ignored and the status stays unchanged.
            if ( mDressController.StyleItemIsSkinned(skinItemData.SkinItemInfo.name)) { return; }

            mDressController.PrepareSwitchSkin(skinItemData);

            this.mPlayStatus = PlayStatus.DressSkinSwitch;
        }
    }

    /// <summary>
    /// After a successful purchase, the Locked flag of every style icon in the grid is recomputed
    /// with the same rule used when icons are built. Icon names, and so their order, are left
    /// unchanged.
    /// </summary>
    private void OnMiniStoreFinished(GameStoreController.EventState pState)
    {
        if (pState == GameStoreController.EventState.BuySuccessful) {
            var tempGrid = mUiDressIconPanel.GetComponentInChildren<UIGrid>();
            if (tempGrid != null) {
                var tempIconItems = tempGrid.GetComponentsInChildren<GameUIDressIconSpriteButton>();
                foreach (var tempIconItem in tempIconItems) {
                    var tempData = tempIconItem.ItemData;
                    if (tempData is TallenorDressStyleCategoryItemData) {
                        var tempStyleCategoryData = (TallenorDressStyleCategoryItemData)tempData;
                        var tempInfo = tempStyleCategoryData.StyleItemInfo;

                        tempIconItem.Locked = mDressAssetManager.DressModelPackIsLocked(tempInfo.modelPack) && !mDressController.DressItemIsRewardUnlocked(tempStyleCategoryData.StyleItemInfo.modelItem);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the stick appear sequence to its end, then sets DressPrepare so the style items are
    /// applied.
    /// </summary>
    IEnumerator OnClickstroke(){
        yield return StartCoroutine(stickAppearPlaying());
        this.mPlayStatus = PlayStatus.DressPrepare;
    }

    private void OnDressIconItemPressed(TallenorUIWidget<RenreRia.GlobalCommon.TallenorUISpriteButtonData> pItem, bool pIsDown)
    {
        if(!AllowUITouch){return;}
        if (!this.mUiDressIconTransition.IsShowed) { return; }

        if (pItem is GameUIDressIconSpriteButton)
        {
            var iconItem = (GameUIDressIconSpriteButton)pItem;
            iconItem.Pressed = pIsDown;
        }
    }

    private void OnDressIconClearItemPressed(TallenorUIWidget<RenreRia.GlobalCommon.TallenorUISpriteButtonData> pItem, bool pIsDown)
    {
        if(!AllowUITouch){return;}
        if (!this.mUiDressIconTransition.IsShowed) { return; }

        if (pItem is GameUIDressIconSpriteButton)
        {
            var iconItem = (GameUIDressIconSpriteButton)pItem;
            iconItem.Pressed = pIsDown;
        }
    }

    /// <summary>
    /// Queues removal of every style item in the current UI category; DressPrepare then applies the
    /// result.
    /// </summary>
    private void OnDressIconClearItemClicked(TallenorUIWidget<RenreRia.GlobalCommon.TallenorUISpriteButtonData> pItem)
    {
        if(!AllowUITouch){return;}
        if (!this.mUiDressIconTransition.IsShowed) { return; }

        mDressController.PrepareRemoveStyleItemsByUICategory(mCurrUICategoryData);
        mPlayStatus = PlayStatus.DressPrepare;
    }
    #endregion

    /// <summary>
    /// Back and Next move between category steps. Any other button id falls through to the base
    /// handler, whose result is returned.
    /// </summary>
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        var tempIsExecuted = true;
        switch (pButton.ButtonId)
        {
            case GameButtonId.Common_Back:
                SwitchDressUICategoryStep(false);
                break;
            case GameButtonId.Common_Next:
                SwitchDressUICategoryStep(true);
                break;
            default:
                tempIsExecuted = false;
                break;
        }

        if (!tempIsExecuted)
        {
            tempIsExecuted = base.ProcessButtonClick(pButton);
        }

        return tempIsExecuted;
    }

    /// <summary>
    /// After the base handler declines, the device back key steps back only in DressPlay. In a
    /// waiting state it is left unhandled.
    /// </summary>
    public override bool ProcessBackEvent()
    {
        if (base.ProcessBackEvent()) { return true; }

        if (mPlayStatus != PlayStatus.DressPlay) { return false; }

        SwitchDressUICategoryStep(false);

        return true;
    }

    #endregion

    #region UI
    /// <summary>
    /// Builds the icon data for the current step and stores it at that index. If the step ends up
    /// with no available icons, the index advances and the method recurses. The index can reach the
    /// array length, which SwitchDressUICategoryStep then treats as leaving the scene. With 4 steps
    /// and step 2 empty, index 2 becomes 3; if step 3 is empty too, it becomes 4.
    /// </summary>
    private void InitUICategoryStepData()
    {
        if (mCurrDressUICategoryStepIndex >= mData.DressCategoryStepOrders.Length) { return; }

        if (mDressUICategoryStepDatas == null)
        { mDressUICategoryStepDatas = new GameDressUICategoryStepData[mData.DressCategoryStepOrders.Length]; }

        GameDressUICategoryStepData tempUiCategoryStepData = new GameDressUICategoryStepData();

        // The previous step's dressed slot info is carried forward, so compatibility checks take
        // earlier choices into account.
        if (mCurrDressUICategoryStepIndex > 0)
        { tempUiCategoryStepData.AddDressedSlotInfo(mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex - 1].DressedSlotInfo); }

        var tempUISubCategoryInfos = mData.DressUISubCategoryInfos(mData.DressCategoryStepOrders[mCurrDressUICategoryStepIndex]);
        foreach (var tempUISubCategory in tempUISubCategoryInfos.Values)
        {
            var tempUiCategoryData = mDressAssetManager.DressUICategoryData(tempUISubCategory);
            if ( tempUiCategoryData == null || tempUiCategoryData.ShouldShowInPanel == false ) { continue; }
            var tempCategoryItemPackDatas = tempUiCategoryData.CategoryItemPackDatas;
            if (tempCategoryItemPackDatas == null || tempCategoryItemPackDatas.Count <= 0) { continue; }

            // This list is shared across all packs of one UI category. Each
            // AddAvailableIconItemDatas call therefore receives everything gathered so far for
            // that category.
            var tempAllCompatibleIconItemDatas = new List<TallenorDressIconCategoryItemData>();
            foreach (var tempCategoryItemPackData in tempCategoryItemPackDatas)
            {
                if (!tempUiCategoryStepData.IsCompatibleWithCategoryData(tempCategoryItemPackData)) { continue; }

                var tempCategoryItemDatas = tempCategoryItemPackData.ItemDatas;
                foreach (var tempCategoryItemData in tempCategoryItemDatas.Values)
                {
                    // Items without an icon name or atlas icon name are skipped, as are items that
                    // are not compatible and style items whose model pack is hidden.
                    if (string.IsNullOrEmpty(tempCategoryItemData.itemInfo.icon)
                        || string.IsNullOrEmpty(tempCategoryItemData.itemInfo.iconInUiAtlas)) { continue; }
                    if ( !tempUiCategoryStepData.IsCompatibleWithIconItemData(tempCategoryItemData) ) { continue; }

                    if (tempCategoryItemData is TallenorDressStyleCategoryItemData
                        && mDressAssetManager.DressModelPackIsHidden(((TallenorDressStyleCategoryItemData)tempCategoryItemData).StyleItemInfo.modelPack)) { continue; }
                    tempAllCompatibleIconItemDatas.Add(tempCategoryItemData);
                }
                tempUiCategoryStepData.AddAvailableIconItemDatas(tempUiCategoryData, tempAllCompatibleIconItemDatas);
            }
        }

        mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex] = tempUiCategoryStepData;
        if (!tempUiCategoryStepData.HasAvailableIconItemData)
        { 
            mCurrDressUICategoryStepIndex++;
            this.InitUICategoryStepData();
        }
    }

    /// <summary>
    /// Destroys every existing category button, then builds one per available UI category of the
    /// current step and selects the button for mCurrUICategoryData. Out-of-range indexes leave the
    /// grid empty.
    /// </summary>
    private void SwitchDressUiCategoryButtons(UIPanel pUIPanel)
    {
        var tempUIGrid = pUIPanel.GetComponentInChildren<UIGrid>();

        var tempCategoryButtons = tempUIGrid.GetComponentsInChildren<GameUIDressCategoryFrameSpriteButton>();
        foreach (var tempCategoryButton in tempCategoryButtons)
        { tempCategoryButton.gameObject.SetActive(false); Destroy(tempCategoryButton.gameObject); }

        if (mCurrDressUICategoryStepIndex >= 0 && mCurrDressUICategoryStepIndex < mData.DressCategoryStepOrders.Length)
        {
            var isMusicOn = mMainController.MusicIsOn;
            var tempUICategoryDatas = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].AvailableUICategoryDatas;
            foreach (var tempUICategoryData in tempUICategoryDatas)
            {
                var tempUISubCategoryContainerObj = tempUIGrid.gameObject.AddChild(uiCategoryButtonObjectPrefab);
                if ( tempUISubCategoryContainerObj == null) { continue; }

                var tempCategoryButton = tempUISubCategoryContainerObj.GetComponent<GameUIDressCategoryFrameSpriteButton>();
                tempCategoryButton.onWidgetClicked += this.OnDressCategoryButtonClicked;
                tempCategoryButton.onWidgetPressed += this.OnDressCategoryButtonPressed;

                tempCategoryButton.ItemUiAtlas = mNeedMatchedUIAtlas;
                tempCategoryButton.ItemData = tempUICategoryData;

                UIPlaySound tempPlaySound = tempCategoryButton.GetComponent<UIPlaySound>();
                if (tempPlaySound != null)
                {
                    tempPlaySound.enabled = isMusicOn;
                }

                if (mCurrUICategoryData == tempUICategoryData)
                { this.SwitchUICategoryButton(tempCategoryButton); }
            }

            // The panel returns to its recorded resting Y with a zero clip offset, and the grid is
            // repositioned, so a new list always starts at the top.
            var tempLocalPosition = pUIPanel.transform.localPosition;
            tempLocalPosition.y = mUiDressCategoryPanelOriginPosY;
            pUIPanel.transform.localPosition = tempLocalPosition;
            pUIPanel.clipOffset = Vector2.zero;

            tempUIGrid.repositionNow = true;
        }
    }

    /// <summary>
    /// Replaces the icon grid for a UI category. Old icons are destroyed and their bundle
    /// references collected. A clear icon is added if the category allows it, then one icon per
    /// available item, padding up to 10 slots. Finally the collected bundles and unused atlas data
    /// are cleaned. A null category only clears.
    /// </summary>
    private void SwitchUiDressIconButtons(UIPanel pUIPanel, TallenorUIDressCategoryData pUICategoryData)
    {
        var tempUIGrid = pUIPanel.GetComponentInChildren<UIGrid>();

        var tempReleaseBundleRefDatas = new List<TallenorAssetBundleRefData>();
        var tempAllOldIconItems = tempUIGrid.GetComponentsInChildren<GameUIDressIconSpriteButton>();
        foreach (var tempAllOldIconItem in tempAllOldIconItems)
        {
            if (tempAllOldIconItem.ItemData != null && tempAllOldIconItem.ItemData.linkedIconPackBundleData != null)
            {
                tempReleaseBundleRefDatas.Add(tempAllOldIconItem.ItemData.linkedIconPackBundleData);
                tempAllOldIconItem.ItemData = null;
            }
            tempAllOldIconItem.gameObject.SetActive(false); Destroy(tempAllOldIconItem.gameObject);
        }

         if (pUICategoryData != null)
         {
            var isMusicOn = mMainController.MusicIsOn;
            if (mData.DressUICategoryAllowCleaned(pUICategoryData.Name))
            {
                var tempIconItemObj = tempUIGrid.gameObject.AddChild(uiIconClearItemObjectPrefab);
                tempIconItemObj.name = "__Clear";
                var tempIconItem = tempIconItemObj.GetComponent<GameUIDressIconSpriteButton>();
                var pos = tempIconItemObj.transform.position;
                pos.y = 75f;
                tempIconItem.onWidgetClicked += this.OnDressIconClearItemClicked;
                tempIconItem.onWidgetPressed += this.OnDressIconClearItemPressed;

                UIPlaySound tempPlaySound = tempIconItem.GetComponent<UIPlaySound>();
                if (tempPlaySound != null)
                {
                    tempPlaySound.enabled = isMusicOn;
                }

                var tempSprite = tempIconItemObj.GetComponent<UISprite>();
                tempSprite.autoResizeBoxCollider = true;
            }

            // The items come from the current step's data, so the step index must be valid
            // whenever a category is passed.
            var tempAllCompatibleIconItemDatas = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].GetAvailableIconItemDatas(pUICategoryData);
            foreach (var tempCategoryItemData in tempAllCompatibleIconItemDatas)
            {
                if(tempCategoryItemData is TallenorDressStyleCategoryItemData){
                    var tempDressSytleCategoryData = tempCategoryItemData as TallenorDressStyleCategoryItemData;
                    // Style items that belong to a suit are shown only in UI categories allowed to
                    // show suits.
                    if(tempDressSytleCategoryData.StyleItemInfo.inSuits.Length > 0 && ! mData.DressAllowShowSuitUICategories(pUICategoryData.Name)){
                        continue;
                    }
                }      
          
                var tempIconItemObj = tempUIGrid.gameObject.AddChild(uiIconItemObjectPrefab);
                if ( tempIconItemObj == null) { continue; }

                var tempIconItem = tempIconItemObj.GetComponent<GameUIDressIconSpriteButton>();
                tempIconItem.onWidgetClicked += this.OnDressIconItemClicked;
                tempIconItem.onWidgetPressed += this.OnDressIconItemPressed;
                tempIconItem.ItemData = tempCategoryItemData;

                if (tempCategoryItemData is TallenorDressStyleCategoryItemData)
                {
                    var tempStyleItemCategoryData = (TallenorDressStyleCategoryItemData)tempCategoryItemData;
                    var tempStyleItemInfo = tempStyleItemCategoryData.StyleItemInfo;
                    // Selected follows whether the item is worn. Locked requires a locked model
                    // pack that was not reward-unlocked. IsNew is only set for unlocked items
                    // marked as newly unlocked.
                    tempIconItem.Selected = mDressController.StyleItemIsDressed(tempCategoryItemData.itemInfo.name);
                    tempIconItem.Locked = mDressAssetManager.DressModelPackIsLocked(tempStyleItemInfo.modelPack) && !mDressController.DressItemIsRewardUnlocked(tempStyleItemCategoryData.StyleItemInfo.modelItem);
                    tempIconItem.IsNew = !tempIconItem.Locked && mDressAssetManager.DressStylePackIsItemNewUnlocked(tempStyleItemCategoryData.linkedIconPackBundleData.IconPackInfo, tempStyleItemInfo.id);
                }
                else if (tempCategoryItemData is TallenorDressSkinCategoryItemData)
                {
                    tempIconItem.Selected = mDressController.StyleItemIsSkinned(tempCategoryItemData.itemInfo.name);
                }
                // An unlocked item is named with a leading "_" so it sorts before locked items.
                // The click handler strips the "_" again to get the style item name.
                tempIconItemObj.name = (tempIconItem.Locked? string.Empty : "_") + tempCategoryItemData.itemInfo.name;

                UIPlaySound tempPlaySound = tempIconItem.GetComponent<UIPlaySound>();
                if (tempPlaySound != null)
                {
                    tempPlaySound.enabled = isMusicOn;
                }

                var tempSprite = tempIconItemObj.GetComponent<UISprite>();
                tempSprite.autoResizeBoxCollider = true;
            }
            // Padding is based on the full compatible count, including suit items skipped above.
            // For example, 7 items add 3 empty slots and 12 add none.
            if (tempAllCompatibleIconItemDatas.Count < 10)
            {
                for (int i = 0; i < (10 - tempAllCompatibleIconItemDatas.Count); ++i)
                    tempUIGrid.gameObject.AddChild("zEmpty", uiIconItemEmptyObjectPrefab);
            }

            tempUIGrid.sorting = UIGrid.Sorting.Alphabetic;
            tempUIGrid.repositionNow = true;

            var tempLocalPosition = pUIPanel.transform.localPosition;
            tempLocalPosition.y = mUiDressIconPanelOriginPosY;
            pUIPanel.transform.localPosition = tempLocalPosition;
            pUIPanel.clipOffset = Vector2.zero;

            if (pUICategoryData.IsNew)
            {
                // Number of grid rows, rounded up. For example, 7 items at 3 per line gives 3
                // rows. The panel offset is rows × cell height, the height of the content.
                int tempLinesCount = (tempAllCompatibleIconItemDatas.Count + tempUIGrid.maxPerLine - 1) / tempUIGrid.maxPerLine;
                float tempVerticalOffset = tempLinesCount * tempUIGrid.cellHeight;
                // The panel is raised by the content height and the clip offset lowered by the
                // same amount. The appear spring targets localPosition.y + clipOffset.y, which
                // still equals the resting Y: with resting 0 and offset 300, 300 + (-300) = 0.
                pUIPanel.transform.localPosition += new Vector3(0, tempVerticalOffset, 0);
                pUIPanel.clipOffset -= new Vector2(0, tempVerticalOffset);
            }
        }

        // Bundle data is cleaned only after the old icons let go of their data references and the
        // new icons are in place.
        foreach (var tempReleaseBundleRefData in tempReleaseBundleRefDatas)
        { tempReleaseBundleRefData.CleanAllUnusedDatas(); }
        mDressAssetManager.CleanAllUnusedUiAtlasDatas();
        mGameMainController.RequestCleanAssets();
    }

    /// <summary>
    /// Deselects the previous button and selects the new one, taking the current category from its
    /// data. Passing null leaves no selection and a null category. The return value is always true.
    /// </summary>
    private bool SwitchUICategoryButton(GameUIDressCategoryFrameSpriteButton pCategoryButton)
    {
        if (this.mCurrSelectedCategoryButton != null)
        {
            this.mCurrSelectedCategoryButton.Selected = false;
            this.mCurrUICategoryData = null;
        }

        this.mCurrSelectedCategoryButton = pCategoryButton;
        if (this.mCurrSelectedCategoryButton != null)
        {
            this.mCurrSelectedCategoryButton.Selected = true;
            this.mCurrUICategoryData = this.mCurrSelectedCategoryButton.ItemData;
        }

        return true;
    }

    #region IdleAnimationPlayer
    /// <summary>
    /// Picks the idle pose data. When the stick first appears, the stick pose plays with the appear
    /// animation. While the stick is already on, the stick pose is reapplied and any pending
    /// disappear is cancelled. Otherwise the plain dress pose is used.
    /// </summary>
    void UpdateIdleAnimation(){
        TallenorRoleIdleAnimPlayerData PlayerData;
        if(!mIsStickOn && mData.mLastStickObj != null){
            mIsStickOn = true;
            PlayerData = mData.CharacterDressWithStickPoseAnimPlayerData;
            mCharacterAnimationPlayer.UpdateAnimationDatas(PlayerData, true, true);
            StartCoroutine(stickAppearPlaying());
        }
        else{
            if(mData.mLastStickObj != null){
                PlayerData = mData.CharacterDressWithStickPoseAnimPlayerData;
                mShouldPlayDisappearAnim = false;
                mCharacterAnimationPlayer.enabled = true;
            }
            else{
                PlayerData = mData.CharacterDressPoseAnimPlayerData;   
            }
            mCharacterAnimationPlayer.UpdateAnimationDatas(PlayerData, true, true);
        }
    }
    #endregion

    #region Panel
    /// <summary>
    /// Forward steps build data for the new index, which may skip empty steps. Back steps reuse
    /// data already built. Leaving either end of the step list switches scene through PlayEnd.
    /// Otherwise the first available category of the step is selected and both panels reload.
    /// </summary>
    private void SwitchDressUICategoryStep(bool pToNext)
    {
        if (pToNext)
        {
            mCurrDressUICategoryStepIndex++;
            if (mCurrDressUICategoryStepIndex < mData.DressCategoryStepOrders.Length)
            { this.InitUICategoryStepData(); }
            if (mCurrDressUICategoryStepIndex >= mData.DressCategoryStepOrders.Length)
            { 
                mGameMainController.WillSwitchNextScene(GameSceneId.MakeUp);
                PlayEnd();
                return; 
            }
        }
        else
        {
            mCurrDressUICategoryStepIndex--;
            if (mCurrDressUICategoryStepIndex < 0) { 
                mGameMainController.WillSwitchNextScene(GameSceneId.Map);
                PlayEnd();
                return;
            }
        }

        var tempAvailbleUICategoryDatas = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].AvailableUICategoryDatas;
        // The first available category becomes current. The button reference is cleared because
        // the old buttons are destroyed on the reload, and SwitchDressUiCategoryButtons then
        // selects the new one.
        mCurrUICategoryData = tempAvailbleUICategoryDatas[0];
        mCurrSelectedCategoryButton = null;
        mPlayStatus = PlayStatus.DressIconPrepare;

        UpdateDressPanel(true);
        UpdateIdleAnimation();
    }

    /// <summary>
    /// Starts hiding the icon panel and the colour slider. The flag decides whether PlayUpdate also
    /// hides and rebuilds the category panel.
    /// </summary>
    private void UpdateDressPanel(bool pReloadCategory)
    {
        this.mUICategoryPanelShouldReload = pReloadCategory;
        this.mUiDressIconTransition.Disappear();
        DisableDressColorSlider();
    }

    /// <summary>
    /// Slides the icon panel with a spring of strength 13 to localPosition.y + clipOffset.y. The
    /// scroll view is disabled during the slide so dragging cannot interfere. The transition's end
    /// action runs once the spring reports it has finished.
    /// </summary>
    private IEnumerator DressIconPanelAppear(float pNormalizedTime, Action pEndAction)
    {
        var tempScrollView = mUiDressIconTransition.GetComponent<UIScrollView>();
        tempScrollView.enabled = false;

        var tempUIPanel = mUiDressIconTransition.GetComponent<UIPanel>();
        var tempLocalPos = tempUIPanel.transform.localPosition;
        tempLocalPos.y += tempUIPanel.clipOffset.y;
        var tempSpringPanel = SpringPanel.Begin(mUiDressIconTransition.gameObject, tempLocalPos, 13);

        var isFinished = false;
        tempSpringPanel.onFinished = delegate ()
        {
            isFinished = true;
        };

        while (!isFinished)
        {
            yield return new WaitForEndOfFrame();
        }

        if (pEndAction != null) { pEndAction(); }
        tempScrollView.enabled = true;
    }

    private IEnumerator DressIconPanelDisappear(float pNormalizedTime, Action pEndAction)
    {
        var tempScrollView = mUiDressIconTransition.GetComponent<UIScrollView>();
        tempScrollView.enabled = false;

        var tempUIPanel = mUiDressIconTransition.GetComponent<UIPanel>();
        var tempLocalPos = tempUIPanel.transform.localPosition;
        // The target sits one clip-region height lower. With local Y 0, clip offset 0 and region
        // height 400, the panel slides to -400.
        tempLocalPos.y += (tempUIPanel.clipOffset.y - tempUIPanel.baseClipRegion.w);
        var tempSpringPanel = SpringPanel.Begin(mUiDressIconTransition.gameObject, tempLocalPos, 13);

        var isFinished = false;
        tempSpringPanel.onFinished = delegate ()
        {
            isFinished = true;
        };

        while (!isFinished)
        {
            yield return new WaitForEndOfFrame();
        }

        if (pEndAction != null) { pEndAction(); }
        tempScrollView.enabled = true;
    }

    /// <summary>
    /// Finds which step reached so far and UI category hold the tapped garment, makes them
    /// current, and sets up a panel reload. The category panel is fully reloaded only when the
    /// step changes; otherwise only the selected category button is refreshed.
    /// </summary>
    protected void SelectDressIconCategoryItemIcon(TallenorDressStyleCategoryItemData pItemData)
    {
        bool tIsFinded = false, tNeedRefresh = false;
        for (int i = 0; i < mData.DressCategoryStepOrders.Length; ++i)
        {
            // A step not reached yet has no panel data to show.
            if (mDressUICategoryStepDatas[i] == null) { continue; }
            var tempUISubCategoryInfos = mData.DressUISubCategoryInfos(mData.DressCategoryStepOrders[i]);
            foreach (var tempUISubCategory in tempUISubCategoryInfos.Values)
            {
                var tempUiCategoryData = mDressAssetManager.DressUICategoryData(tempUISubCategory);
                if (tempUiCategoryData == null || tempUiCategoryData.ShouldShowInPanel == false) { continue; }
                // Only UI subcategories whose name equals the item's category are searched.
                if (!pItemData.StyleItemInfo.category.Equals(tempUISubCategory)) { continue; }
                var tempCategoryItemPackDatas = tempUiCategoryData.CategoryItemPackDatas;
                if (tempCategoryItemPackDatas == null || tempCategoryItemPackDatas.Count <= 0) { continue; }

                foreach (var tempCategoryItemPackData in tempCategoryItemPackDatas)
                {
                    var tempCategoryItemDatas = tempCategoryItemPackData.ItemDatas;
                    foreach (var tempCategoryItemData in tempCategoryItemDatas.Values)
                    {
                        // Items are matched by reference, so the tapped data must be the same
                        // object held in the category packs.
                        if (tempCategoryItemData == pItemData)
                        {
                            tIsFinded = true;
                            if (mCurrDressUICategoryStepIndex != i) { tNeedRefresh = true; }

                            mCurrUICategoryData = tempUiCategoryData;
                            mCurrDressUICategoryStepIndex = i;

                            break;
                        }
                    }
                }

                if (tIsFinded) { break; }
            }

            if (tIsFinded) { break; }
        }

        if (tIsFinded)
        {
            UpdateDressPanel(tNeedRefresh);
            // The refresh flag makes PlayUpdate reselect the category button when no full reload
            // happens.
            this.mUICategoryPanelShouldRefresh = true;
            this.mPlayStatus = PlayStatus.DressIconPrepare;
        }
        else { Debug.Log("Can't find Category - " + pItemData.itemInfo.name); }
    }

    /// <summary>
    /// Selects the existing button whose data is the current category. If none matches, the
    /// selection is left as it was.
    /// </summary>
    private void RefreshCategoryItems()
    {
        var tempUIGrid = mUiDressCategoryPanel.GetComponentInChildren<UIGrid>();
        var tempCategoryButtons = tempUIGrid.gameObject.GetComponentsInChildren<GameUIDressCategoryFrameSpriteButton>();
        foreach (var tempCategoryButton in tempCategoryButtons)
        {
            if (tempCategoryButton.ItemData == this.mCurrUICategoryData)
            {
                this.SwitchUICategoryButton(tempCategoryButton);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the first item, across the current category's packs, whose name is worn, or null if
    /// none is.
    /// </summary>
    private TallenorDressIconCategoryItemData GetSelectedDressIconCategoryItem(TallenorUIDressCategoryData pUICategoryData)
    {
        if (pUICategoryData == null) { return null; }
        var tempCategoryDataPacks = mCurrUICategoryData.CategoryItemPackDatas;
        if (tempCategoryDataPacks != null && tempCategoryDataPacks.Count > 0)
        {
            foreach (var tempCategoryItemPackData in tempCategoryDataPacks)
            {
                var tempCategoryItemDatas = tempCategoryItemPackData.ItemDatas;
                foreach (var tempCategoryItemData in tempCategoryItemDatas.Values)
                {
                    if (mDressController.StyleItemIsDressed(tempCategoryItemData.itemInfo.name)) { return tempCategoryItemData; }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Shows the colour slider only when a worn item of the current category supports colour
    /// change; otherwise it hides the slider.
    /// </summary>
    private void EnableDressColorSlider()
    {
        if (mCurrUICategoryData == null) { return; }

        var tempCategoryItemData = (TallenorDressStyleCategoryItemData)this.GetSelectedDressIconCategoryItem(mCurrUICategoryData);
        if (tempCategoryItemData == null
            || mData.GetDressSupportChangeColor(tempCategoryItemData.StyleItemInfo.category) == false)
        {
            this.DisableDressColorSlider();
        }
        else
        {
            StartCoroutine(ActiveDressColorSlider());
        }
    }

    private void DisableDressColorSlider()
    {
        mDressColorController.ShowColorSlider(false);
    }

    /// <summary>
    /// Waits for the category's icon atlases, hands the worn item to the colour controller and
    /// builds its slider. It then waits until the icon panel is fully shown before displaying it. A
    /// false result from UpdateDressColorSlider leaves the slider hidden.
    /// </summary>
    private IEnumerator ActiveDressColorSlider()
    {
        while (!mDressController.UiCategoryIconUiAtlasesIsReady(mCurrUICategoryData))
        {
            yield return new WaitForEndOfFrame();
        }

        var tempItemData = GetSelectedDressIconCategoryItem(mCurrUICategoryData);
        if (tempItemData == null)
        {
            Debug.Log("Can't find any CategoryItem is selected.");
            this.DisableDressColorSlider();
            yield break;
        }

        mDressColorController.ItemData = tempItemData;
        if (!mDressColorController.UpdateDressColorSlider()) { yield break; }

        while (!mUiDressIconTransition.IsShowed)
        {
            yield return new WaitForEndOfFrame();
        }
        mDressColorController.ShowColorSlider(true);
    }
    #endregion

    /// <summary>
    /// Tilts the character by 10 degrees divided by its world scale and yaws it by its horizontal
    /// viewport position. Viewport x 0.5 gives yaw 0, x 1 gives +6.5 and x 0 gives -6.5 at the
    /// InitContent yaw amount. At scale 2 the tilt is 5 degrees.
    /// </summary>
    private void MakeCharacterFaceToCamera()
    {
        var tempScreenPos = mCharacterAutoYaw.uiCamera.WorldToViewportPoint(mCharacterRootTrans.position);
        mCharacterRootTrans.localRotation = Quaternion.Euler(10 / mCharacterRootTrans.lossyScale.x, (tempScreenPos.x * 2 - 1) * mCharacterAutoYaw.yawAmount, 0);
    }

    /// <summary>
    /// Collects the category of each worn style item and hands the list to GameData to update the
    /// popularity value.
    /// </summary>
    private void UpdatePopularValue()
    {
        var tempDressedCategories = new List<string>();
        foreach (var tempCategory in mDressController.mDressedSytleItemLinkedRenderers.Keys)
        {
            var tempCategoryItemData = mDressController.CurrStyleItemData(tempCategory);
            if (tempCategoryItemData != null)
            {
                tempDressedCategories.Add(tempCategoryItemData.StyleItemInfo.category);
            }
        }

        mData.UpdateDressPopularValue(tempDressedCategories);
    }

    /// <summary>
    /// Only style UI categories refocus the content, using the focus position, scale and angle of
    /// their first category.
    /// </summary>
    private void AutoFocusSceneContent()
    {
        if (this.mCurrUICategoryData == null) { return; }

        if (this.mCurrUICategoryData is TallenorUIDressStyleCategoryData)
        {
            var tempCategory = this.mCurrUICategoryData.Categories[0];
            var tempInfo = mDressAssetManager.GetDressCategoryInfo(tempCategory);
            StartCoroutine(this.FocusSceneContent(tempInfo.focusPos, Vector3.one * tempInfo.focusScale, tempInfo.focusAngle, -1));
        }
    }

    /// <summary>
    /// Animates the content root toward a position and scale and the character toward a yaw,
    /// keeping x fixed. A running focus is stopped first, and this coroutine waits for it to exit.
    /// A drag, a pinch or another focus can end it early through mContentFocusForceStop.
    /// </summary>
    private IEnumerator FocusSceneContent(Vector3 pPosition, Vector3 pScale, float pCharacterAngle, float pDuration)
    {
        if (mContentIsFocusing) { this.mContentFocusForceStop = true; }

        while (mContentIsFocusing) { yield return new WaitForEndOfFrame(); }

        this.mContentIsFocusing = true;

        pPosition.x = this.mContentRootTrans.localPosition.x;
        var tempCharacterEulerAngles = mCharacterTrans.localEulerAngles;
        tempCharacterEulerAngles.y = TallenorGlobalDefs.WrapAngle(tempCharacterEulerAngles.y);
        pCharacterAngle = TallenorGlobalDefs.WrapAngle(pCharacterAngle);
        // The wrapped angle difference is used only to size the automatic duration.
        var tAngle = TallenorGlobalDefs.WrapAngle(pCharacterAngle - tempCharacterEulerAngles.y);

        if (pDuration < 0)
        {
            // A negative duration means automatic: distance / 4, plus the scale difference, plus
            // angle / 90, clamped between 1 and 2 seconds. A 2-unit move (0.5), scale 1 to 2
            // (about 1.73) and 45 degrees (0.5) sum to about 2.73, giving 2.
            pDuration = Vector3.Distance(pPosition, this.mContentRootTrans.localPosition) / 4;
            pDuration += Vector3.Distance(pScale, this.mContentRootTrans.localScale);
            pDuration += Mathf.Abs(tAngle) / 90;
            pDuration = Mathf.Clamp(pDuration, 1, 2);
        }

        var tempTime = 0f;
        while (tempTime < pDuration)
        {
            yield return new WaitForEndOfFrame();

            tempTime += Time.deltaTime;

            pPosition.x = this.mContentRootTrans.localPosition.x;

            // Each frame lerps from the current value with a rising fraction, so motion slows
            // toward the end. The loop then snaps to the exact target.
            this.mContentRootTrans.localPosition = Vector3.Lerp(this.mContentRootTrans.localPosition, pPosition, tempTime / pDuration);
            this.mContentRootTrans.localScale = Vector3.Lerp(this.mContentRootTrans.localScale, pScale, tempTime / pDuration);
            tempCharacterEulerAngles.y = Mathf.Lerp(tempCharacterEulerAngles.y, pCharacterAngle, tempTime / pDuration);
            tempCharacterEulerAngles.x = mCharacterTrans.localEulerAngles.x;
            tempCharacterEulerAngles.z = mCharacterTrans.localEulerAngles.z;
            mCharacterTrans.localEulerAngles = tempCharacterEulerAngles;
            this.FitToBackgroundEdges();

            if (mContentFocusForceStop)
            {
                mContentFocusForceStop = false;
                mContentIsFocusing = false;
                yield break;
            }
        }

        pPosition.x = this.mContentRootTrans.localPosition.x;
        this.mContentRootTrans.localPosition = pPosition;
        this.mContentRootTrans.localScale = pScale;
        tempCharacterEulerAngles.y = pCharacterAngle;
        tempCharacterEulerAngles.x = mCharacterTrans.localEulerAngles.x;
        tempCharacterEulerAngles.z = mCharacterTrans.localEulerAngles.z;
        mCharacterTrans.localEulerAngles = tempCharacterEulerAngles;
        this.FitToBackgroundEdges();

        this.mContentIsFocusing = false;
    }

    /// <summary>
    /// If the background's upper edge is now below its recorded screen Y, or its lower edge is
    /// above its recorded one, the content root moves vertically by the world distance back to that
    /// edge. At most one edge is corrected per call, the upper edge first.
    /// </summary>
    private void FitToBackgroundEdges()
    {
        if (mBackgroundTrans == null || this.mContentRootTrans == null) { return; }

        var tempOffset = mBackgroundTrans.localScale.y * mBackground.height * mBackgroundEdgeRatio / 2;

        var tempLocalPosition = mBackgroundTrans.localPosition;
        tempLocalPosition.y += tempOffset;
        var tempWorldPosition = mBackgroundRootTrans.TransformPoint(tempLocalPosition);
        var tempScreenPosition = mMainCamera.WorldToScreenPoint(tempWorldPosition);
        if (tempScreenPosition.y < mBackgroundUpperEdgeScreenPosY)
        {
            var tempDeltaWorldPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, new Vector2(Screen.width / 2, mBackgroundUpperEdgeScreenPosY), tempWorldPosition.z) - tempWorldPosition;
            tempDeltaWorldPos.x = 0;
            tempDeltaWorldPos.z = 0;
            this.mContentRootTrans.position += tempDeltaWorldPos;
            return;
        }

        tempLocalPosition = mBackgroundTrans.localPosition;
        tempLocalPosition.y -= tempOffset;
        tempWorldPosition = mBackgroundRootTrans.TransformPoint(tempLocalPosition);
        tempScreenPosition = mMainCamera.WorldToScreenPoint(tempWorldPosition);
        if (tempScreenPosition.y > mBackgroundLowerEdgeScreenPosY)
        {
            var tempDeltaWorldPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, new Vector2(Screen.width / 2, mBackgroundLowerEdgeScreenPosY), tempWorldPosition.z) - tempWorldPosition;
            tempDeltaWorldPos.x = 0;
            tempDeltaWorldPos.z = 0;
            this.mContentRootTrans.position += tempDeltaWorldPos;
        }
    }

    private void ResumeDressPlayStatus()
    {
        this.mPlayStatus = PlayStatus.DressPlay;
    }

    /// <summary>
    /// Waits for a stick object to exist, giving up if mShouldPlayAppearAnim is cleared meanwhile.
    /// It then hides the stick, pauses the idle player and cross-fades the appear animation with
    /// its audio. After a fifth of the clip the stick is shown and the effect slides right, and the
    /// idle player resumes at the end.
    /// </summary>
    IEnumerator stickAppearPlaying()
    {
        Debug.LogWarning("AppearPlaying");
        GameObject stickClone = null;
        mShouldPlayAppearAnim = true;
        mShouldPlayDisappearAnim = false;

        while(mData.mLastStickObj == null ){
            if(mShouldPlayAppearAnim == false){
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }

        stickClone = mData.mLastStickObj;
        stickClone.SetActive(false);
        mCharacterAnimationPlayer.StopAnimation();
        mCharacterAnimationPlayer.enabled = false;
        mCharacterAnimationPlayer.GetComponent<Animation>().CrossFade(mData.mCharacterOnStickAppear.AnimName);
        PlayAnimAudio(mData.mCharacterOnStickAppear.AnimAudioData);

        if(!mStickBone){
            // The bone is found by name once and cached. The effect is created once as its child
            // and reused afterwards.
            mStickBone = GameObject.Find("Bone018");
        }

        if(!mStickEffectClone){
            mStickEffectClone = mStickBone.AddChild( StickEffect);
        }
        mStickEffectClone.transform.localPosition = Vector3.zero;
        mStickEffectClone.GetComponentInChildren<ParticleSystem>().Play();

        var tempCharacterAnimClip = mCharacterTrans.GetComponent<Animation>().GetClip(mData.mCharacterOnStickAppear.AnimName);
        var tempCharacterAnimTime = tempCharacterAnimClip.length;
        var tempPassedTime = 0.0f;
        while (tempPassedTime < tempCharacterAnimTime)
        {
            if( tempPassedTime > tempCharacterAnimTime / 5){
                if(mData.mLastStickObj != null && mData.mLastStickObj.activeSelf == false ){
                    stickClone.SetActive(true);
                }

                if(mStickEffectClone != null){
                    // The effect moves 0.01 per frame until x reaches 0.15, which is 15 frames
                    // starting from 0.
                    if(mStickEffectClone.transform.localPosition.x < 0.15f){
                        mStickEffectClone.transform.localPosition = new Vector3( mStickEffectClone.transform.localPosition.x + 0.01f, 0, 0);
                    }
                }
            }
            yield return new WaitForEndOfFrame();
            if(mShouldPlayAppearAnim == false){
                yield break;
            }
            tempPassedTime += Time.deltaTime;
        }
        mCharacterAnimationPlayer.enabled = true;
    }

    /// <summary>
    /// Plays the disappear animation with its audio and, after half the clip, removes the effect
    /// and hides the stick. If mShouldPlayDisappearAnim is cleared meanwhile, the idle player and
    /// stick are restored and the stick counts as on. On completion the stick counts as off and
    /// DressPrepare reapplies the dress.
    /// </summary>
    IEnumerator stickDisappearPlaying()
    {
        Debug.LogWarning("DisappearPlaying");
        mCharacterAnimationPlayer.StopAnimation();
        mShouldPlayAppearAnim = false;
        mShouldPlayDisappearAnim = true;
        mCharacterAnimationPlayer.enabled = false;
        mCharacterAnimationPlayer.GetComponent<Animation>().CrossFade(mData.mCharacterOnStickDisappear.AnimName);
        PlayAnimAudio(mData.mCharacterOnStickDisappear.AnimAudioData);
        var tempCharacterAnimClip = mCharacterTrans.GetComponent<Animation>().GetClip(mData.mCharacterOnStickDisappear.AnimName);
        var tempCharacterAnimTime = tempCharacterAnimClip.length;
        var tPassedTime = 0.0f;
        while (tPassedTime < tempCharacterAnimTime)
        {
            if(tPassedTime > tempCharacterAnimTime / 2){
                if(mStickEffectClone != null && mStickEffectClone.activeSelf == true){
                    mStickEffectClone.SetActive(false);
                    Destroy(mStickEffectClone);
                }
                if(mData.mLastStickObj != null && mData.mLastStickObj.activeSelf == true){
                    Debug.LogWarning("mLastStickObj : " + mData.mLastStickObj);
                    mData.mLastStickObj.SetActive(false);
                }
            }
            if(mShouldPlayDisappearAnim == false){
                mCharacterAnimationPlayer.enabled = true;
                mIsStickOn = true;
                if(mData.mLastStickObj != null){
                    mData.mLastStickObj.SetActive(true);
                }
                yield break;
            }
            yield return new WaitForEndOfFrame();
            tPassedTime += Time.deltaTime;
        }
        mCharacterAnimationPlayer.enabled = true;
        mIsStickOn = false;
        mPlayStatus = PlayStatus.DressPrepare;

        Debug.LogWarning("stickDisappearPlaying --- end");
    }

    /// <summary>
    /// Plays an animation's audio on an AudioSource added lazily to this object with playOnAwake
    /// off. Unless the same clip is already looping and a loop is requested, the current clip is
    /// unloaded and the requested resource is loaded and played with the requested loop flag.
    /// </summary>
    void PlayAnimAudio(TallenorRoleIdleAnimAudioData pAudioData)
    {
        if (!TallenorGlobalDefs.Settings_MusicIsOn) { return; }
        if (GetComponent<AudioSource>() == null)
        {
            this.gameObject.AddComponent<AudioSource>();
            GetComponent<AudioSource>().playOnAwake = false;
        }
        if (GetComponent<AudioSource>() == null) { return; }
        if (pAudioData == null || GetComponent<AudioSource>().enabled == false) { return; }
        if (String.IsNullOrEmpty(pAudioData.AudioResourceName)) { return; }
        if (GetComponent<AudioSource>().clip != null && GetComponent<AudioSource>().clip.name == pAudioData.AudioResourceName)
        {
            if (GetComponent<AudioSource>().loop && pAudioData.AudioIsLoop)
            {
                return;
            }
            else if (GetComponent<AudioSource>().loop)
            {
                GetComponent<AudioSource>().loop = false;
            }
            else
            {
                GetComponent<AudioSource>().loop = true;
                if (GetComponent<AudioSource>().isPlaying == false) { GetComponent<AudioSource>().Play(); }
            }
        }
        if (GetComponent<AudioSource>().clip != null)
        {
            Resources.UnloadAsset(GetComponent<AudioSource>().clip);
            GetComponent<AudioSource>().clip = null;
        }
        var tempAudioClip = Resources.Load(pAudioData.AudioResourceName, typeof(AudioClip)) as AudioClip;
        if (tempAudioClip == null) { return; }
        GetComponent<AudioSource>().clip = tempAudioClip;
        GetComponent<AudioSource>().loop = pAudioData.AudioIsLoop;
        GetComponent<AudioSource>().Play();
    }

    void MakeupFinalScores(){

    }

    /// <summary>
    /// Keeps the clicked suit item's icon selected for 2.5 seconds, then deselects it.
    /// </summary>
    IEnumerator SuitItemClicked(TallenorDressStyleCategoryItemData pStyleItemData){

        pStyleItemData.linkedUiIconItem.Selected = true;
        yield return new WaitForSeconds(2.5f);
        pStyleItemData.linkedUiIconItem.Selected = false;
    }

    GameScoreManager mScore;
    TallenorSceneObjectShadow mRoleShadow;
    WindowAutoYaw mCharacterAutoYaw;
    /// <summary>
    /// Maps a suit name to its members by key. Each key is passed to PrepareAddStyleItem when the
    /// suit is chosen.
    /// </summary>
    Dictionary<string, Dictionary<string, TallenorDressIconCategoryItemData>> mSuitDatas;
    /// <summary>
    /// Whether the stick pose is considered on. It decides in UpdateIdleAnimation whether the
    /// appear sequence still has to play.
    /// </summary>
    bool mIsStickOn;

    GameObject crossPromoBtn = null;
    public GameObject crossPromoParent;

    /// <summary>
    /// These flags let the stick appear and disappear coroutines cancel each other: starting one
    /// clears the other's flag, and the other then exits at its next check.
    /// </summary>
    bool mShouldPlayAppearAnim;
    bool mShouldPlayDisappearAnim;
    #endregion
}
