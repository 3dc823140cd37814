/*
 * Runs the makeup scene, where the player picks makeup items from a category panel and paints them
 * onto the character's face. The base scene manager drives it through Init, the Init* and Clean*
 * overrides, PlayStart, PlayUpdate and PlayEnd. Icon clicks queue dress changes and set
 * mPlayStatus; PlayUpdate waits until the dress controller reports the assets ready, then applies
 * them and returns to DressPlay. Drags either move a makeup prop whose tip point is raycast onto
 * the face mesh to paint texture coordinates through the paint kit, or rotate and animate the
 * character. When the scene ends, CleanContent scores the categories that were used and undoes the
 * scene's changes to the character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;
using RenreRia.MakeupSalon;
using TouchScript;
using TouchScript.Gestures;
using TouchScript.Hit;

/// <summary>
/// Scene manager for the makeup step. It keeps the category and icon panels, the paint kit, the
/// current makeup prop (resTarget) and the character's camera focus in step with the status in
/// mPlayStatus. Touch and UI input are only accepted in DressPlay.
/// </summary>
public class GameMakeUpSceneManager : GameSceneManagerBase
{
    /// <summary>
    /// Kinds of makeup stroke. initMakeUpStepData assigns these per step index, and only the first
    /// five are given by the indices it handles.
    /// </summary>
    public enum MakeupStepType
    {
        LipGloss,
        Rouge,
        EyeShadow,
        LipStick,
        EyeLine,
        EyeBrow,
        FacePainting,
        Foundation
    }

    /// <summary>
    /// Paint-kit canvas layer per makeup kind, passed to SetCurrentCanvasLayer as an int. LipGloss
    /// and LipStick share value 1, so both paint on the same layer, and Foundation uses layer 0.
    /// </summary>
    public enum MakeupLayerId
    {
        LayerId_LipGloss = 1,
        LayerId_Rouge = 2,
        LayerId_EyeShadow = 3,
        LayerId_LipStick = 1,
        LayerId_EyeLine = 4,
        LayerId_EyeBrow = 5,
        LayerId_FacePainting = 6,
        LayerId_Foundation = 0

    }

    /// <summary>
    /// Resources for the current makeup step. initMakeUpStepData fills them, SwitchMakeupStep hands
    /// them to the paint kit, and CleanAssets or the next initMakeUpStepData unloads the four
    /// textures.
    /// </summary>
    public class MakeupStepData
    {
        public MakeupStepType stepType = 0;
        public string stepName;
        public int layerId = 0;
        public Texture2D brushMask = null;
        public Texture2D eraseMask = null;
        public Texture2D canvasMask = null;
        public Texture2D patternMask = null;
        public TallenorMakeupPattern.FillMode patternFillMode;
    }

    /// <summary>
    /// Scene play states. DressPrepare, DressIconPrepare and DressSkinSwitch are waiting states
    /// that PlayUpdate resolves back to DressPlay once their assets are ready. None is set by
    /// PlayEnd.
    /// </summary>
    private enum PlayStatus
    {
        None,
        DressPrepare,
        DressIconPrepare,
        DressPlay,
        DressSkinSwitch,
        DressMakeUpMode
    }

    /// <summary>
    /// True while the selected category paints onto the face. It is set by icon clicks and
    /// icon-panel rebuilds, cleared by non-makeup categories and the clear button, and it decides
    /// whether drags paint and whether textures are released.
    /// </summary>
    private bool mMakeUpMode = false;
    /// <summary>
    /// Scene input is accepted only in DressPlay; see AllowSceneTouch and AllowUITouch.
    /// </summary>
    private PlayStatus mPlayStatus = PlayStatus.None;
    private GameData mData = null;
    private TallenorDressController mDressController = null;
    private TallenorDressAssetManager mDressAssetManager = null;

    // main characte
    private Transform mCharacterRootTrans = null;
    private Transform mCharacterTrans = null;

    //Prop Root
    private Transform mPropRootTrans = null;

    // main character animation player
    private TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer = null;

    // background
    private UITexture mBackground = null;
    private Transform mBackgroundTrans = null;
    private UITexture mLeftBgTexture = null;
    private UITexture mRightBgTexture = null;

    // ui
    private UIAtlas mNeedMatchedUIAtlas = null;
    public string backgroundResourceName = "princess_makeup_background_back";
    public String needMatchedUIAtlasResourceName = "uiatlas_party_makeup";

    public GameObject uiCategoryButtonObjectPrefab = null;
    private UIPanel mUiDressCategoryPanel = null;
    private GameUIDressCategoryFrameSpriteButton mCurrSelectedCategoryButton = null;
    private bool mUICategoryPanelShouldUpdated = false;
    private float mUiDressCategoryPanelOriginPosY = 0f;

    public GameObject uiIconItemObjectPrefab_eyebrows_shap = null;
    public GameObject uiIconItemObjectPrefab_eyelash = null;
    public GameObject uiIconItemObjectPrefab_eyeline = null;
    public GameObject uiIconItemObjectPrefab_eyeshadow = null;
    public GameObject uiIconItemObjectPrefab_lip_gloss = null;
    public GameObject uiIconItemObjectPrefab_lipstick = null;
    public GameObject uiIconItemObjectPrefab_painting = null;
    public GameObject uiIconItemObjectPrefab_pupil = null;
    public GameObject uiIconItemObjectPrefab_rouge = null;

    public GameObject uiIconClearItemObjectPrefab = null;
    private GameObject mCurrUiIconItemObjectPrefab = null;
    private TallenorUITransitionPlayer mUiDressIconTransition = null;
    private UIPanel mUiDressIconPanel = null;
    private float mUiDressIconPanelOriginPosY = 0f;

    // content
    private bool mIsDragRotating = false;
    private Vector3 mHitPointPos = Vector3.zero;
    private Vector3 mHitPointOffset = Vector3.zero;
    private float mBackgroundEdgeRatio;
    private float mBackgroundUpperEdgeScreenPosY = 0f;
    private float mBackgroundLowerEdgeScreenPosY = 0f;
    private bool mContentIsFocusing = false;
    private bool mContentFocusForceStop = false;

    // dress categories
    private int mCurrDressUICategoryStepIndex = -1;
    /// <summary>
    /// One entry per step in DressCategoryStepOrders, allocated on first use and filled by
    /// InitUICategoryStepData as each step is entered.
    /// </summary>
    private GameDressUICategoryStepData[] mDressUICategoryStepDatas = null;
    private TallenorUIDressCategoryData mCurrUICategoryData = null;

    private TallenorUITransitionPlayer mMakeUpBGPanelTransition = null;

    /// <summary>
    /// The character child that carries the MegaMorph component. It gets a MeshCollider in
    /// InitContent so face raycasts return texture coordinates for painting.
    /// </summary>
    private GameObject makeupTarget = null;
    private TallenorMakeupPaintKit mMakeupKit = null;
    /// <summary>
    /// Created once in InitContent and reused; initMakeUpStepData overwrites its fields for each
    /// new step.
    /// </summary>
    private MakeupStepData mCurrMakeupStepData = null;
    /// <summary>
    /// -1 means no makeup step is loaded. CleanAssets and initMakeUpStepData only unload textures
    /// when it is not -1.
    /// </summary>
    private int mCurrMakeupStepIndex = -1;
    /// <summary>
    /// True between a drag that starts on the prop in makeup mode and that drag's end. Only then do
    /// Updated drags paint instead of rotating the character.
    /// </summary>
    private bool mIsMakeuping = false;

    /// <summary>
    /// Name of the current UI category (for example "eyeliner" or "cheek"). The drag, tap and click
    /// handlers compare it against fixed category names to choose animations, effects and props.
    /// </summary>
    private string mCurrItemDataName = string.Empty;
    /// <summary>
    /// The makeup prop instance under the prop root. It is created for categories that allow
    /// repeated painting and destroyed with every BoxCollider child of the prop root.
    /// </summary>
    private GameObject resTarget = null;
    /// <summary>
    /// Child of resTarget tagged "Res_Point". Its screen projection is raycast against the face to
    /// decide where strokes land.
    /// </summary>
    private GameObject resPoint = null;
    /// <summary>
    /// Vertical delta captured at drag start. If it is zero or more, the look-up animation pair
    /// plays; otherwise the bow pair plays.
    /// </summary>
    private float mDelataMoveY = 0f;

    /// <summary>
    /// Makes the look-up or bow animation start only once per vertical drag.
    /// </summary>
    private bool mAniPlayed = false;
    /// <summary>
    /// The style item whose icon is selected. Its bundle textures supply the makeup pattern and are
    /// released when another item or category replaces it.
    /// </summary>
    private TallenorDressStyleCategoryItemData mCurStyleItemData = null;

    /// <summary>
    /// Finger-to-prop offset taken at drag start, so the prop keeps its grab point instead of
    /// jumping under the finger.
    /// </summary>
    private float mResTargetOffestX = 0f;
    private float mResTargetOffestY = 0f;

    //贴图鸭骨等问题
    private SkinnedMeshRenderer mGlassesSkinRenderer = null;
    private SkinnedMeshRenderer mVmaskSkinRenderer = null;
    private SkinnedMeshRenderer mAccessoriesSkinRenderer = null;
    private SkinnedMeshRenderer mWingsSkinRenderer = null;

    /// <summary>
    /// One-shot guide effects spawned under the character the first time eyeliner, eyeshadow or
    /// cheek is chosen. They are destroyed when a drag starts or the category changes.
    /// </summary>
    private GameObject mEyelineAni = null;
    private GameObject mEyeshadowAni = null;
    private GameObject mRougeAni = null;

    /// <summary>
    /// Keep each guide effect to its first use within this manager's lifetime; nothing resets them.
    /// </summary>
    private bool mEyelineCourse = false;
    private bool mEyeshadowCourse = false;
    private bool mRougeCourse = false;

    /// <summary>
    /// Eyelash material, fetched again on every drag. Its alpha is dropped to 0.3 while eyeliner or
    /// eyeshadow is being drawn and restored to 1 on drag end.
    /// </summary>
    private Material eyeLashMaterial = null;

    /// <summary>
    /// Besides storing the controller, caches the character root, the character and the prop root.
    /// The prop root is found by the "Scene_Prop_Root" tag and must exist, since .transform is read
    /// directly.
    /// </summary>
    public override ITallenorSceneManagerController MainController
    {
        set
        {
            base.MainController = value;
            if (mGameMainController != null)
            {
                mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;

                // main character
                mCharacterTrans = mGameMainController.SceneCharacterTrans;
                mPropRootTrans = GameObject.FindWithTag("Scene_Prop_Root").transform;
            }
        }
    }

    /// <summary>
    /// Fetches the shared controllers and data, wakes the character objects, and builds the
    /// category usage map that CleanContent scores.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        mDressController = TallenorDressController.SharedController;
        mDressAssetManager = TallenorDressAssetManager.SharedManager;
        mData = GameData.SharedData;

        // set true to awake the two objects
        mCharacterRootTrans.gameObject.SetActive(true);
        mCharacterTrans.gameObject.SetActive(true);

        // One false entry per makeup category name. Dictionary.Add throws on a repeated name, so
        // the names are expected to be distinct.
        mMakeupOptionResult = new Dictionary<string, bool>();
        foreach (string t_category in mData.DressStepCategoryNames(GameDressMainCategory.Makeup))
        {
            mMakeupOptionResult.Add(t_category, false);
        }

        mGameScore = GameScoreManager.SharedScore;
    }

    /// <summary>
    /// Holds off scene initialization until the dress controller has prepared all basic dress
    /// items.
    /// </summary>
    protected override bool IsSceneReadyForInitialization
    {
        get
        {
            // dress controller has been prepared
            if (!mDressController.AllBasicDressPrepareIsReady)
            {
                return false;
            }
            return base.IsSceneReadyForInitialization;
        }
    }

    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();
        // Declares UI, content and background as owned by this scene, so their Init and Clean
        // overrides run.
        mOwnedSceneElementTypes |= SceneElementType.UI | SceneElementType.Content | SceneElementType.Background;
    }

    protected override void InitBackgroundDistance()
    {
        base.InitBackgroundDistance();
        // Brings the background closer by a factor of 1.5; a base distance of 30 becomes 20.
        mBackgroundDistance /= 1.5f;
    }

    protected override void InitBackground()
    {
        base.InitBackground();
        // Builds the left (true) and right (false) mirrored halves of the same background
        // resource. CleanBackground destroys them.
        mLeftBgTexture = GenerateMirrorBackgroundUiTexture(Vector3.one, 0, true, backgroundResourceName);
        mRightBgTexture = GenerateMirrorBackgroundUiTexture(Vector3.one, 0, false, backgroundResourceName);

    }

    /// <summary>
    /// Destroys each background texture that exists and nulls its field before the base cleanup, so
    /// a second call does nothing.
    /// </summary>
    protected override void CleanBackground()
    {
        if (mBackground != null)
        {
            GameObject.Destroy(mBackground.gameObject);
            mBackground = null;
        }

        if (mLeftBgTexture != null)
        {
            GameObject.Destroy(mLeftBgTexture.gameObject);
            mLeftBgTexture = null;
        }

        if (mRightBgTexture != null)
        {
            GameObject.Destroy(mRightBgTexture.gameObject);
            mRightBgTexture = null;
        }
        base.CleanBackground();
    }

    /// <summary>
    /// Prepares the face for painting: poses the character, gives the face a collider and paint
    /// kit, hides items that would cover it, and places the character at the makeup framing.
    /// </summary>
    protected override void InitContent()
    {
        base.InitContent();

        mDressController.UpdateStyleItems(true, true, true);
        // stop idle animation of character
        mDressController.StopCharacterIdleAnimation(false);
        // set main character animation player
        mCharacterAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();

        // The first MegaMorph found under the character is taken as the paintable face.
        makeupTarget = mCharacterAnimationPlayer.GetComponentInChildren<MegaMorph>().gameObject;
        //Texture defualt
        SkinnedMeshRenderer tGetMeshRenderer = makeupTarget.GetComponent<SkinnedMeshRenderer>();
        // On the first entry the face's current texture is saved in the shared GameData; on later
        // entries that saved texture is put back on the face material.
        if (mData.mMakeupTexture == null)
        {
            mData.mMakeupTexture = tGetMeshRenderer.material.mainTexture;
        }
        else
        {
            tGetMeshRenderer.material.mainTexture = mData.mMakeupTexture;
        }
        // Physics raycasts only report textureCoord against a MeshCollider, so one is added using
        // the skinned mesh's shared mesh. CleanContent destroys it.
        mMeshCollider = makeupTarget.AddComponent<MeshCollider>();
        SkinnedMeshRenderer t_skinnedMeshRenderer = makeupTarget.GetComponent<SkinnedMeshRenderer>();
        MeshCollider t_collider = makeupTarget.GetComponent<MeshCollider>();
        t_collider.sharedMesh = t_skinnedMeshRenderer.sharedMesh;

        // The kit is kept both privately and in the public MakeupKit property. The drag and tap
        // code paints through the property, while step switching uses the field.
        mMakeupKit = new TallenorMakeupPaintKit(makeupTarget);
        MakeupKit = mMakeupKit;

        // Switches the idle player to the makeup pose data. Drag end and the icon-click path
        // switch back to it after using the spa eye pose.
        mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterMakeupPoseAnimPlayerData, true, true);

        mCurrMakeupStepData = new MakeupStepData();

        // face megamorph will change with the change of skin and the index of data will change
        //do not need to call UpdateFaceMorph -temp

        mVmaskSkinRenderer = FindCurDressedStyleMeshRenderer("vmask");
        // Vmask, accessories, wings and glasses are hidden so they do not cover the face;
        // CleanContent shows each one again.
        if (mVmaskSkinRenderer != null) mVmaskSkinRenderer.gameObject.SetActive(false);

        mAccessoriesSkinRenderer = FindCurDressedStyleMeshRenderer("accessories");
        if (mAccessoriesSkinRenderer != null) mAccessoriesSkinRenderer.gameObject.SetActive(false);

        mWingsSkinRenderer = FindCurDressedStyleMeshRenderer("wings");
        if (mWingsSkinRenderer != null) mWingsSkinRenderer.gameObject.SetActive(false);

        mGlassesSkinRenderer = FindCurDressedStyleMeshRenderer("glasses");
        if (mGlassesSkinRenderer != null) mGlassesSkinRenderer.gameObject.SetActive(false);
          //Update Character Position
        mCharacterRootTrans.transform.position = new Vector3(0.13f, -3.2f, 0f);
		// Same position and 6x scale that resetCharacterPos focuses back to; CleanContent resets
		// them to origin and unit scale.
		mCharacterRootTrans.transform.localScale = new Vector3(6f, 6f, 6f);
        mCharacterTrans.transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Scores the categories the player used, removes the scene's effects and props, restores the
    /// character's hidden items and transform, and releases the paint kit, collider and bundle
    /// textures before the base cleanup.
    /// </summary>
    protected override void CleanContent()
    {
        #region 玩法结束时式根据耗材计算分数
        // Each used category adds a fixed weight: eyeliner and eyelash 5; eyebrow, lipstick,
        // lip_gloss, eyeshadow and eyecolor 4; cheek 3; painting 2. Any other name adds nothing.
        int tScore = 0;
        foreach (var item in mMakeupOptionResult)
        {
            if (item.Value)
            {
                if (item.Key == "eyeliner" || item.Key == "eyelash")
                {
                    tScore += 5;
                }
                else if (item.Key == "eyebrow" || item.Key == "lipstick" || item.Key == "lip_gloss" || item.Key == "eyeshadow" || item.Key == "eyecolor")
                {
                    tScore += 4;
                }
                else if (item.Key == "cheek")
                {
                    tScore += 3;
                }
                else if (item.Key == "painting")
                {
                    tScore += 2;
                }
            }
        }

        //score
        if (tScore > 5)
        {
            // Only totals above 5 are stored. Cheek plus painting gives 5 and is not recorded;
            // cheek plus eyebrow gives 7 and is.
            mGameScore.setModelWithoutItem(GameSceneNames.MakeUp, tScore);
        }
        Debug.LogWarning("makeup score : " + mGameScore.SceneScore(GameSceneNames.MakeUp));
        #endregion

        #region 销毁3D特效

        // Each guide effect is destroyed here only when its own category is still the current one.
        if (mCurrItemDataName == "eyeliner")
            if (mEyelineAni != null)
                GameObject.Destroy(mEyelineAni);


        if (mCurrItemDataName == "eyeshadow")
            if (mEyeshadowAni != null)
                GameObject.Destroy(mEyeshadowAni);


        if (mCurrItemDataName == "cheek")
            if (mRougeAni != null)
                GameObject.Destroy(mRougeAni);

        #endregion

        #region Update Character Position

        // Re-shows the items InitContent hid, each one only if it was found then.
        if (mWingsSkinRenderer != null) mWingsSkinRenderer.gameObject.SetActive(true);

        if (mVmaskSkinRenderer != null) mVmaskSkinRenderer.gameObject.SetActive(true);

        if (mAccessoriesSkinRenderer != null) mAccessoriesSkinRenderer.gameObject.SetActive(true);

        if (mGlassesSkinRenderer != null) mGlassesSkinRenderer.gameObject.SetActive(true);

        // StopCharacterIdleAnimation(true) reverses the false passed in InitContent.
        if (mDressController != null)
        {
            mDressController.StopCharacterIdleAnimation(true);
        }
        if (mCharacterTrans != null)
        {
            mCharacterTrans.gameObject.SetActive(false);
        }
        // Puts the root back to origin and unit scale before deactivating it, so the next scene
        // does not inherit the makeup framing.
        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.transform.position = Vector3.zero;
			mCharacterRootTrans.transform.localScale = Vector3.one;
            mCharacterRootTrans.gameObject.SetActive(false);
        }

        #endregion

        // CleanAssets runs before the collider goes because it only unloads textures; MakeupKit
        // and makeupTarget are just released.
        MakeupKit = null;
        mMakeupKit = null;
        CleanAssets();
        // Detaches the shared mesh before destroying the collider added in InitContent.
        mMeshCollider.sharedMesh = null;
        Destroy(mMeshCollider);
        mMeshCollider = null;
        makeupTarget = null;
        mCurrUiIconItemObjectPrefab = null;

        uiIconItemObjectPrefab_eyebrows_shap = null;
        uiIconItemObjectPrefab_eyelash = null;
        uiIconItemObjectPrefab_eyeline = null;
        uiIconItemObjectPrefab_eyeshadow = null;
        uiIconItemObjectPrefab_lip_gloss = null;
        uiIconItemObjectPrefab_lipstick = null;
        uiIconItemObjectPrefab_painting = null;
        uiIconItemObjectPrefab_pupil = null;
        uiIconItemObjectPrefab_rouge = null;
        uiIconClearItemObjectPrefab = null;

        // The prop is found as any BoxCollider child of the prop root, and the whole object of
        // each is destroyed.
        if (mPropRootTrans != null)
        {
            var childColliders = mPropRootTrans.GetComponentsInChildren<BoxCollider>();
            for (int i = 0; i < childColliders.Length; i++)
            {
                Destroy(childColliders[i].gameObject);
            }
            if (resTarget != null) resTarget = null;

            TallenorGlobalDefs.CleanUnusedAssets();
        }

        // Releases the selected item's bundle textures only in makeup mode, matching the
        // UseTexture taken for makeup steps.
        if (mCurStyleItemData != null && mMakeUpMode)
        {
            TallenorDressModelPackBundleRefData packBundleData = mCurStyleItemData.linkedModelPackBundleData;
            var materialInfos=mCurStyleItemData.linkedModelItemInfo.materialInfos;
            foreach (var materialInfo in materialInfos)
            {
                packBundleData.UnuseTexture(materialInfo.commonPropertyInfo.textures[0]);
            }
            packBundleData.CleanAllUnusedDatas();
            mDressAssetManager.CleanAllUnusedModelDatas();
        }
        mCurStyleItemData = null;

        base.CleanContent();
    }

    /// <summary>
    /// Finds and wires the category and icon panels, fills in missing sprite atlases, hooks the
    /// sprite and switch buttons with sound following the music setting, and subscribes to store
    /// events.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();

        /**
         * uiRoot
         */
        mUiRootTrans.gameObject.name = "UI Root (2D) - MakeUp";
        // Loads the device-matched atlas that is given to sprites with no atlas and to the
        // category buttons.
        mNeedMatchedUIAtlas = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<UIAtlas>(needMatchedUIAtlasResourceName);

        var uiSprites = mUiRootTrans.GetComponentsInChildren<UISprite>(true);
        if (uiSprites != null && uiSprites.Length > 0)
        {
            foreach (var uiSprite in uiSprites)
            {
                // hack: some sprites can't be matched the corresponding UIAtlas, we use mNeedMatchedUIAtlas to do this
                if (uiSprite.atlas == null)
                {
                    // Only sprites with no atlas at all get this one; sprites that already have an
                    // atlas are left alone.
                    uiSprite.atlas = mNeedMatchedUIAtlas;
                }
            }
        }

        /**
         * dress category
         */
        var tObjectUiCategory = GameObject.FindWithTag("UIPanel_DressCategory");
        // category panel
        mUiDressCategoryPanel = tObjectUiCategory.GetComponent<UIPanel>();
        // Remembered so panel rebuilds can return the panels to their resting y after scrolling.
        mUiDressCategoryPanelOriginPosY = mUiDressCategoryPanel.transform.localPosition.y;

        /**
         * dress icon
         */
        var tObjectUiPanel = GameObject.FindWithTag("UIPanel_DressIcon");
        // icon panel
        mUiDressIconPanel = tObjectUiPanel.GetComponentInChildren<UIPanel>();
        mUiDressIconPanelOriginPosY = mUiDressIconPanel.transform.localPosition.y;
        // The icon panel's transition player drives show and hide through DressIconPanelAppear and
        // DressIconPanelDisappear, whose end actions let it fire the appeared and disappeared
        // events.
        mUiDressIconTransition = tObjectUiPanel.GetComponent<TallenorUITransitionPlayer>();
		mUiDressIconTransition.onUIAppeared += OnDressIconPanelAppeared;
		mUiDressIconTransition.onUIDisappeared += OnDressIconPanelDisappeared;
		mUiDressIconTransition.appearCoroutneFunc = DressIconPanelAppear;
		mUiDressIconTransition.disappearCoroutneFunc = DressIconPanelDisappear;

        // The music flag is read once here, so button sounds keep this state until the buttons are
        // rebuilt.
        bool tMusicOn = mMainController.MusicIsOn;

        var tSpriteButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (var tSpriteButton in tSpriteButtons)
        {
            tSpriteButton.onWidgetClicked += OnSpriteButtonClicked;
            tSpriteButton.onWidgetPressed += OnSpriteButtonPressed;

            UIPlaySound tPlaySound = tSpriteButton.GetComponent<UIPlaySound>();
            if (tPlaySound != null)
            {
                tPlaySound.enabled = tMusicOn;
            }
        }

        var tSwitchButtons = mUiRootTrans.GetComponentsInChildren<GameUISwitchSpriteIDButton>();
        foreach (var tSwitchButton in tSwitchButtons)
        {
            tSwitchButton.onWidgetClicked += OnSwitchSpriteButtonClicked;
            tSwitchButton.onWidgetPressed += OnSwitchSpriteButtonPressed;

            UIPlaySound tPlaySound = tSwitchButton.GetComponent<UIPlaySound>();
            if (tPlaySound != null)
            {
                tPlaySound.enabled = tMusicOn;
            }
        }

        // CleanUI removes this handler again.
        mStoreController.onStoreEvent += OnMiniStoreFinished;
    }

    /// <summary>
    /// Tears down the icon and category buttons by running the rebuild methods with nothing to
    /// build, then unsubscribes from the store.
    /// </summary>
    protected override void CleanUI()
    {
        if (mNeedMatchedUIAtlas != null)
        {
            mNeedMatchedUIAtlas = null;
        }

        if (mUiDressIconPanel != null)
        {
            // A null category makes SwitchUiDressIconButtons only release textures and destroy the
            // old icons.
            SwitchUiDressIconButtons(mUiDressIconPanel, null);
            mUiDressIconPanel = null;
        }

        if (mUiDressCategoryPanel != null)
        {
            // By the time PlayEnd has run, the step index is -1, so this only destroys the
            // existing category buttons.
            SwitchDressUiCategoryButtons(mUiDressCategoryPanel);
            mUiDressCategoryPanel = null;
        }

        mStoreController.onStoreEvent -= OnMiniStoreFinished;

        base.CleanUI();
    }

    /// <summary>
    /// Adds no condition beyond the base check.
    /// </summary>
    protected override bool IsSceneReadyForExit
    {
        get
        {
            if (!base.IsSceneReadyForExit)
            {
                return false;
            }
            return true;
        }
    }

    protected override void ProcessWhenSceneInited()
    {
        base.ProcessWhenSceneInited();
    }

    public override void SwitchSceneSound(bool pEnabled)
    {
        base.SwitchSceneSound(pEnabled);
    }

    /// <summary>
    /// Starts the makeup music and moves from index -1 to the first category step.
    /// </summary>
    protected override void PlayStart()
    {
        base.PlayStart();

        GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceName(GameBgMusicType.MakeUpScene));

        // SwitchDressUICategoryStep(true) increments first, so -1 makes it enter step 0.
        mCurrDressUICategoryStepIndex = -1;
        SwitchDressUICategoryStep(true);
    }

    /// <summary>
    /// Polls the waiting states once per frame. Each state stays until its readiness check passes
    /// and then returns to DressPlay; other states do nothing here.
    /// </summary>
    protected override void PlayUpdate()
    {
        switch (mPlayStatus)
        {
            // Rebuilds the icon panel for the new category, but only after that category's icon
            // atlases are loaded and the old panel has fully hidden.
            case PlayStatus.DressIconPrepare:
                if (!mDressController.UiCategoryIconUiAtlasesIsReady(mCurrUICategoryData))
                {
                    break;
                }
                if (!mUiDressIconTransition.IsHided)
                {
                    break;
                }
                // Unloads the previous step's masks and sets the step index to -1 before the new
                // icons may set up a new step.
                CleanAssets();
                SwitchUiDressIconButtons(mUiDressIconPanel, mCurrUICategoryData);

                if (mUICategoryPanelShouldUpdated)
                {
                    SwitchDressUiCategoryButtons(mUiDressCategoryPanel);
                    mUICategoryPanelShouldUpdated = false;
                }
                mUiDressIconTransition.Appear();

                // Only style categories refocus on the default framing; skin categories keep the
                // current one.
                if (mCurrUICategoryData is TallenorUIDressStyleCategoryData)
                {
                    resetCharacterPos();
                }

                ResumeDressPlayStatus();
                break;

            // Waits until every queued style item is loaded before applying it.
            case PlayStatus.DressPrepare:
                if (!mDressController.AllWillAddedStyleItemsIsReady)
                {
                    break;
                }

                // Runs up to its first yield now, capturing the face morph values, and finishes at
                // frame end after the dress changes below.
                StartCoroutine(ResetEyelashAndEyeMorph());

                if (mMakeUpMode)
                {
                    // 化妆依赖于贴图，贴图在完成下载之后才设置
                    iconClick();
                }
                else
                {
                    // Outside makeup mode the queued items are applied as ordinary dress changes;
                    // in makeup mode iconClick paints them instead.
                    mDressController.UpdateStyleItems(true, false, true);
                }

                // Lets the main controller free assets that the finished change no longer uses.
                mGameMainController.RequestCleanAssets();

                // switch status
                ResumeDressPlayStatus();
                break;
            // Applies a queued skin once all its items are loaded.
            case PlayStatus.DressSkinSwitch:
                if (!mDressController.AllWillSwitchSkinItemsIsReady)
                {
                    break;
                }
                mDressController.UpdateDressSkin();
                mGameMainController.RequestCleanAssets();

                ResumeDressPlayStatus();
                break;
        }
    }

    /// <summary>
    /// Unloads the four textures of the active makeup step, if any, and marks that no step is
    /// loaded. It is safe to call repeatedly.
    /// </summary>
    private void CleanAssets()
    {
        if (mCurrMakeupStepIndex != -1)
        {
            Resources.UnloadAsset(mCurrMakeupStepData.brushMask);
            mCurrMakeupStepData.brushMask = null;

            Resources.UnloadAsset(mCurrMakeupStepData.eraseMask);
            mCurrMakeupStepData.eraseMask = null;

            Resources.UnloadAsset(mCurrMakeupStepData.canvasMask);
            mCurrMakeupStepData.canvasMask = null;

            Resources.UnloadAsset(mCurrMakeupStepData.patternMask);
            mCurrMakeupStepData.patternMask = null;
        }

        // not makeup
        mCurrMakeupStepIndex = -1;
    }

    /// <summary>
    /// Completes a makeup selection once its pattern texture is loaded. The step is set up again
    /// with the current index (nothing happens if it is -1), once-only categories are painted at
    /// once, and the queued add is dropped.
    /// </summary>
    private void iconClick()
    {
        // Reloads the step data, which now takes the pattern texture from the item's bundle.
        SwitchMakeupStep(mCurrMakeupStepIndex);

        // on brush defualt
        if (mData.DressUICategoryAllowOnceMakeup(mCurrUICategoryData.Name))
        {
            // For once-only categories a screen-width brush and a single dab at UV (0.4, 0.3)
            // cover the whole canvas mask in one stroke.
            mMakeupKit.CurrentBrush.Size = Screen.width;
        }
        if (mData.DressUICategoryAllowOnceMakeup(mCurrUICategoryData.Name))
        {
            MakeupKit.Paint(new Vector2(0.4f, 0.3f));
            MakeupKit.PaintEnd();

        }

        // The item is not kept as a dress addition because it was painted onto the face instead.
        mDressController.removePrepareAddStyleItem(mCurItemDataKey);
        mCurItemDataKey = null;
    }

    /// <summary>
    /// Leaves play: clears the step and category, sets status None and hides the icon panel with a
    /// category rebuild pending.
    /// </summary>
    protected override void PlayEnd()
    {
        mCurrDressUICategoryStepIndex = -1;
        mCurrUICategoryData = null;
        mPlayStatus = PlayStatus.None;

        UpdateDressPanel(true);
        base.PlayEnd();
    }

    /// <summary>
    /// Enables tap, drag, pinch and two-finger drag for this scene.
    /// </summary>
    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();
        mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag | TallenorGestureType.Pinch | TallenorGestureType.TwoFingerDrag;
    }

    protected override void InitSceneGestureMaps()
    {
        base.InitSceneGestureMaps();
        // Lists two-finger drag under pinch in the base class's inferiority map.
        mInferiorityGestureMaps.Add(TallenorGestureType.Pinch, new TallenorGestureType[] { TallenorGestureType.TwoFingerDrag });
    }

	/// <summary>
	/// Category name to whether the player chose an item in it this visit; CleanContent turns it
	/// into the score.
	/// </summary>
	private Dictionary<string, bool> mMakeupOptionResult = null;
	private GameScoreManager mGameScore = null;
    public GameObject unlockEffectPrefab = null;
    /// <summary>
    /// Blocks scene touches outside DressPlay and while store product info is updating.
    /// </summary>
    protected override bool AllowSceneTouch
    {
        get
        {
            if (mPlayStatus != PlayStatus.DressPlay || mStoreController.StoreProductInfoIsUpdating)
            {
                return false;
            }
            return base.AllowSceneTouch;
        }
    }

    /// <summary>
    /// On press, plays the prop's AudioSource if the touch ray hits the prop, makeup mode is on and
    /// music is enabled. It returns true whenever touches are allowed.
    /// </summary>
    protected override bool ProcessScenePress(FingerDownEvent pDownEvent)
    {
        if (!AllowSceneTouch)
        {
            return false;
        }

        // The ray comes from the mouse position, which on touch devices Unity fills from the first
        // touch.
        Ray tRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (resTarget != null
            && mData.DressUICategoryAllowMakeup(mCurrItemDataName)
            && !mData.DressUICategoryAllowOnceMakeup(mCurrItemDataName))
        {
            RaycastHit tHit;
            // tiao
            Collider resTargetCollider = resTarget.GetComponent<Collider>();
            // The prop prefab is expected to carry an AudioSource next to its collider.
            if (mMakeUpMode && resTargetCollider.Raycast(tRay, out tHit, Mathf.Infinity) && mMainController.MusicIsOn)
            {
                resTargetCollider.gameObject.GetComponent<AudioSource>().Play();
            }
        }
        return true;
    }

    /// <summary>
    /// A tap that misses both the prop and the face removes the prop and refocuses the character. A
    /// tap on the face in makeup mode moves the prop to the tapped point.
    /// </summary>
    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        if (base.ProcessSceneTapAfterBase(pTapGesture))
        {
            return true;
        }

        Ray tRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit tHit;
        // Only categories that allow makeup but not once-only makeup have a draggable prop.
        if (resTarget != null
            && mData.DressUICategoryAllowMakeup(mCurrItemDataName)
            && !mData.DressUICategoryAllowOnceMakeup(mCurrItemDataName))
        {
            Collider resTargetCollider = resTarget.GetComponent<Collider>();
            Collider t_target = makeupTarget.GetComponent<Collider>();
            // The same hit struct is reused; only whether either collider was hit matters here.
            if (!resTargetCollider.Raycast(tRay, out tHit, Mathf.Infinity)
                && !t_target.Raycast(tRay, out tHit, Mathf.Infinity))
            {
                if (mCurStyleItemData != null) { mCurStyleItemData.linkedUiIconItem.Selected = false; }
                var childColliders = mPropRootTrans.GetComponentsInChildren<BoxCollider>();
                for (int i = 0; i < childColliders.Length; i++)
                {
                    Destroy(childColliders[i].gameObject);
                }
                if (resTarget != null) resTarget = null;
                TallenorGlobalDefs.CleanUnusedAssets();
                resetCharacterPos();
            }
        }

        // A category with no tool on the face (once-only, or nothing chosen yet) has no prop to move.
        if (mMakeUpMode && resTarget != null)
        {
            // Uses the gesture's own 3D hit. Returns false when it did not land on the paint kit's
            // target, leaving the tap unhandled.
            RaycastHit hit = pTapGesture.Raycast.Hit3D;
            if (hit.collider == null || hit.collider.gameObject != (MakeupKit.Target))
            {
                return false;
            }

            // The prop keeps its depth and only moves in the screen plane.
            Vector3 orgPos = resTarget.transform.position;
            Vector3 fingerPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, pTapGesture.Position, orgPos.z);
            resTarget.transform.position = fingerPos;
        }
        return true;
    }

    /// <summary>
    /// Name of the item waiting to be added; iconClick removes it from the prepare-add queue and
    /// clears it.
    /// </summary>
    private string mCurItemDataKey = null;

    /// <summary>
    /// Collider added to the face in InitContent and destroyed in CleanContent.
    /// </summary>
    private MeshCollider mMeshCollider = null;

    /// <summary>
    /// Handles face painting and character posing by drag phase. A drag starting on the prop paints
    /// through the prop's tip point; any other drag rotates the character when mostly horizontal,
    /// or plays a look-up or bow animation when mostly vertical.
    /// </summary>
    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        if (base.ProcessSceneDragAfterBase(pDragGesture))
        {
            return true;
        }

        Ray tRay = Camera.main.ScreenPointToRay(Input.mousePosition);

        // Requires an eyelash item to be dressed, since .material is read from the search result.
        // Renderer.material gives the renderer its own material instance.
        eyeLashMaterial = FindCurDressedStyleMeshRenderer(mData.GetCategoryName(GameDressSubCategory.eyelash)).material;
        // Started picks the mode and poses the face, Updated moves or paints, and Ended finishes
        // the stroke or plays the return animation.
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:


                // These five categories use the spa eye pose while drawing; Ended restores the
                // makeup pose.
                if (mCurrItemDataName == "eyeliner" || mCurrItemDataName == "eyeshadow" || mCurrItemDataName == "cheek" || mCurrItemDataName == "lipstick" || mCurrItemDataName == "lip_gloss")
                {
                    mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterSpaEyeAnimPlayerData, true, true);
                }

                if (mCurrItemDataName == "eyeliner")
                {
                    mCharacterAnimationPlayer.enabled = true;
                    Destroy(mEyelineAni);

                    // Drops the lashes to 0.3 alpha so they do not hide the lid while eyeliner or
                    // eyeshadow is drawn.
                    Color lashColor = eyeLashMaterial.color;
                    lashColor.a = 0.3f;
                    eyeLashMaterial.color = lashColor;
                }
                else if (mCurrItemDataName == "eyeshadow")
                {
                    mCharacterAnimationPlayer.enabled = true;
                    Destroy(mEyeshadowAni);

                    Color lashColor = eyeLashMaterial.color;
                    lashColor.a = 0.3f;
                    eyeLashMaterial.color = lashColor;
                }
                else if (mCurrItemDataName == "cheek")
                {
                    mCharacterAnimationPlayer.enabled = true;
                    Destroy(mRougeAni);
                }

                // Painting starts only when a prop exists, the category allows repeated makeup and
                // the drag starts on the prop.
                if (resTarget != null
                    && mData.DressUICategoryAllowMakeup(mCurrItemDataName)
                    && !mData.DressUICategoryAllowOnceMakeup(mCurrItemDataName))
                {

                    RaycastHit tHit;
                    // tiao
                    Collider resTargetCollider = resTarget.GetComponent<Collider>();
                    if (mMakeUpMode && resTargetCollider.Raycast(tRay, out tHit, Mathf.Infinity))
                    {
                        mIsMakeuping = true;
                        Vector3 orgPos = resTarget.transform.position;
                        Vector3 fingerPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, pDragGesture.Position, orgPos.z);
                        // Example: finger at (1.0, 0.5) and prop at (0.8, 0.4) give an offset of
                        // (0.2, 0.1); the prop stays put now and later follows the finger at that
                        // distance.
                        mResTargetOffestX = fingerPos.x - orgPos.x;
                        mResTargetOffestY = fingerPos.y - orgPos.y;
                        resTarget.transform.position = new Vector3(fingerPos.x - mResTargetOffestX, fingerPos.y - mResTargetOffestY, fingerPos.z);

                        // The tip's screen position is cast onto the face collider, and the hit's
                        // texture coordinate is what gets painted.
                        Vector3 t_dragResPos = resPoint.transform.position;
                        Vector3 t_dragResScreenPos = mMainCamera.WorldToScreenPoint(t_dragResPos);
                        MeshCollider t_faceCollider = makeupTarget.GetComponent<MeshCollider>();
                        Ray t_dragRay = Camera.main.ScreenPointToRay(t_dragResScreenPos);
                        if (t_faceCollider.Raycast(t_dragRay, out tHit, Mathf.Infinity))
                        {
                            MakeupKit.Paint(tHit.textureCoord);
                        }
                    }
                    else
                    {
                        // Any running camera focus is cut short so it does not fight the drag.
                        if (mContentIsFocusing)
                        {
                            mContentFocusForceStop = true;
                        }

                        // The first movement decides the mode: a larger horizontal component
                        // rotates, otherwise a vertical animation plays.
                        mIsDragRotating = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y);
                        mDelataMoveY = pDragGesture.DeltaMove.y;

                        mAniPlayed = false;
                    }
                }
                else
                {
                    // only refocus while drag end instead of drag started
                    if (mContentIsFocusing)
                    {
                        mContentFocusForceStop = true;
                    }

                    mIsDragRotating = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y);
                    mDelataMoveY = pDragGesture.DeltaMove.y;

                    mAniPlayed = false;
                }
                break;

            case ContinuousGesturePhase.Updated:
                // Only a drag that began on the prop paints; anything else rotates or animates the
                // character.
                if (mMakeUpMode && mIsMakeuping)
                {
                    // With the Started offset, a finger later at (1.3, 0.6) places the prop at
                    // (1.1, 0.5).
                    Vector3 orgPos = resTarget.transform.position;
                    Vector3 fingerPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, pDragGesture.Position, orgPos.z);
                    resTarget.transform.position = new Vector3(fingerPos.x - mResTargetOffestX, fingerPos.y - mResTargetOffestY, fingerPos.z);

                    Vector3 t_dragResPos = resPoint.transform.position;
                    Vector3 t_dragResScreenPos = mMainCamera.WorldToScreenPoint(t_dragResPos);
                    RaycastHit tHit;
                    // tiao
                    MeshCollider t_faceCollider = makeupTarget.GetComponent<MeshCollider>();
                    Ray t_dragRay = Camera.main.ScreenPointToRay(t_dragResScreenPos);
                    if (t_faceCollider.Raycast(t_dragRay, out tHit, Mathf.Infinity))
                    {
                        MakeupKit.Paint(tHit.textureCoord);
                    }
                    else
                    {
                        // Ends the stroke while the tip is off the face; later hits paint again.
                        MakeupKit.PaintEnd();
                    }
                }
                else
                {
                    if (mIsDragRotating)
                    {
                        // Half a degree of yaw per pixel of horizontal movement, reversed so the
                        // character follows the finger.
                        mCharacterTrans.Rotate(0, -pDragGesture.DeltaMove.x / 2f, 0);
                    }
                    else
                    {
                        // The pose animation starts once per drag, and the idle player is stopped
                        // until Ended plays the return animation.
                        if (!mAniPlayed)
                        {
                            if (mDelataMoveY >= 0)
                            {
                                StopAniPlayOperationAni(mData.mCharacterLookUp.AnimName);
                            }
                            else
                            {
                                StopAniPlayOperationAni(mData.mCharacterBow.AnimName);
                            }
                            mAniPlayed = true;
                        }
                    }
                }
                break;

            case ContinuousGesturePhase.Ended:

                // Returns the five drawing categories to the makeup pose.
                if (mCurrItemDataName == "eyeliner" || mCurrItemDataName == "eyeshadow" || mCurrItemDataName == "cheek" || mCurrItemDataName == "lipstick" || mCurrItemDataName == "lip_gloss")
                {
                    //点击反应
                    mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterMakeupPoseAnimPlayerData, true, true);
                }

                if (mCurrItemDataName == "eyeliner")
                {
                    // Restores full lash opacity after eyeliner or eyeshadow.
                    Color lashColor = eyeLashMaterial.color;
                    lashColor.a = 1.0f;
                    eyeLashMaterial.color = lashColor;

                }
                else if (mCurrItemDataName == "eyeshadow")
                {
                    Color lashColor = eyeLashMaterial.color;
                    lashColor.a = 1.0f;
                    eyeLashMaterial.color = lashColor;
                }


                // Ends the stroke and eases the prop back to its resting local spot in half a
                // second.
                if (mMakeUpMode && mIsMakeuping)
                {
                    MakeupKit.PaintEnd();
                    mIsMakeuping = false;
                    iTween.MoveTo(resTarget, iTween.Hash("position", new Vector3(-0.06f, -0.018f, 0f), "movetopath", false, "islocal", true, "time", 0.5f));
                }
                else
                {
                    // Vertical drags play the matching return animation, which re-enables the idle
                    // player after its clip length.
                    if (!mIsDragRotating)
                    {
                        if (mDelataMoveY >= 0)
                        {
                            StartCoroutine(PalyOperationAnimation(mData.mCharacterReLookUp.AnimName));
                        }
                        else
                        {

                            StartCoroutine(PalyOperationAnimation(mData.mCharacterReBow.AnimName));
                        }
                    }

                    // gesture prompt
                    mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Drag);
                }
                break;
        }

        return true;
    }

    /// <summary>
    /// Pinch is accepted and consumed whatever the base returns.
    /// </summary>
    protected override bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture)
    {
        if (base.ProcessScenePinchAfterBase(pPinchGesture))
        {
            return true;
        }

        return true;
    }

    /// <summary>
    /// The paint kit the drag and tap code works through; InitContent sets it and CleanContent
    /// clears it.
    /// </summary>
    public TallenorMakeupPaintKit MakeupKit { get; set; }

    /// <summary>
    /// UI input is accepted only in DressPlay, so icon and category clicks are ignored while assets
    /// load.
    /// </summary>
    protected override bool AllowUITouch
    {
        get
        {
            if (mPlayStatus != PlayStatus.DressPlay)
            {
                return false;
            }
            return base.AllowUITouch;
        }
    }

	private void onMakeUpBGPanelAppeared(TallenorUITransitionPlayer pPanel)
	{
	}
	
	private void onMakeUpBGPanelDisappeared(TallenorUITransitionPlayer pPanel)
	{
	}

    /// <summary>
    /// Shows the icon panel once the category panel has appeared, unless the icon panel is already
    /// showing.
    /// </summary>
    private void OnDressCategoryPanelAppeared(TallenorUITransitionPlayer pPanel)
    {
        if (mUiDressIconTransition.IsHided)
        {
            mUiDressIconTransition.Appear();
        }
    }

    private void OnDressCategoryPanelDisappeared(TallenorUITransitionPlayer pPanel)
    {
    }

    /// <summary>
    /// Selecting a different category hides the icon panel without rebuilding categories;
    /// PlayUpdate builds the new icons once the panel is hidden and atlases are ready.
    /// </summary>
    private void OnDressCategoryButtonClicked(TallenorUIWidget<TallenorUIFrameSpriteButtonData> pItem)
    {
        if (!AllowUITouch)
        {
            return;
        }
        // Re-clicking the selected category does nothing.
        if (pItem == mCurrSelectedCategoryButton)
        {
            return;
        }

        SwitchUICategoryButton((GameUIDressCategoryFrameSpriteButton)pItem);
        UpdateDressPanel(false);

        // switch status
        mPlayStatus = PlayStatus.DressIconPrepare;
    }

    private void OnDressCategoryButtonPressed(TallenorUIWidget<TallenorUIFrameSpriteButtonData> pItem, bool pIsDown)
    {
    }

    private void OnDressIconPanelAppeared(TallenorUITransitionPlayer pPanel)
    {
    }

    private void OnDressIconPanelDisappeared(TallenorUITransitionPlayer pPanel)
    {

    }

    private float[] mFaceMegaMorphVal;

    /// <summary>
    /// Handles an icon tap. A locked item offers a rewarded unlock or the store. An unlocked style
    /// item is queued for add or removal and sets up the makeup step and prop; a skin is queued for
    /// switching. The character is then refocused on the category.
    /// </summary>
    private void OnDressIconItemClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
    {
        if (!AllowUITouch)
        {
            return;
        }
        if (!mUiDressIconTransition.IsShowed)
        {
            return;
        }

        GameUIDressIconSpriteButton iconItem = (GameUIDressIconSpriteButton)pItem;
        // Locked items are never dressed here; the handler returns after starting the unlock or
        // store flow.
        if (iconItem.Locked)
        {
            if (iconItem.IsGetFreeShowed)//.locked.get free tipcontroller
            {
                // The unlock controller is added on first use and kept on the icon, so later taps
                // reuse it.
                GameUnlockItemController unlockController = iconItem.GetComponent<GameUnlockItemController>();
                if (unlockController == null)
                {
                    unlockController = iconItem.gameObject.AddComponent<GameUnlockItemController>();
                    unlockController.unlockEffectObjectPrefab = unlockEffectPrefab;
                }
                // Whatever the outcome, every icon in the grid refreshes its lock flag; on success
                // this item is unlocked and recorded as reward-unlocked.
                StartCoroutine(unlockController.ShowRewardAdsUnlockItem(isUnlockSucceed =>
                {
                    var tGrid = iconItem.GetComponentInParent<UIGrid>();
                    if (tGrid != null)
                    {
                        var iconButtons = tGrid.GetComponentsInChildren<GameUIDressIconSpriteButton>();
                        foreach (var iconButton in iconButtons)
                        {
                            iconButton.UpdateLockFlag();
                        }
                    }

                    if (isUnlockSucceed)
                    {
                        //has got free
                        iconItem.Locked = false;
                        TallenorDressStyleCategoryItemData tDressStyleData = (TallenorDressStyleCategoryItemData)iconItem.ItemData;
                        mDressController.AddRewardUnlockDressItem(tDressStyleData.StyleItemInfo.modelItem);
                    }
                }));

            }
            else
            {
                // Without the free option, the mini store opens for the dress products;
                // OnMiniStoreFinished refreshes the locks after a purchase.
                StartCoroutine(mStoreController.UpdateProductInfosAndShowMiniStore(GameStoreProductId.Dresses));
            }

            return;
        }

        // icon item is not locked

        if (iconItem.ItemData is TallenorDressStyleCategoryItemData)
        {
            TallenorDressStyleCategoryItemData tDressStyleData = (TallenorDressStyleCategoryItemData)iconItem.ItemData;

            if (mCurStyleItemData != null) { mCurStyleItemData.linkedUiIconItem.Selected = false; }

            // In makeup mode, the previously selected item's bundle textures are released before
            // the new item takes over the selection.
            if (mCurStyleItemData != null && mMakeUpMode)
            {
                TallenorDressModelPackBundleRefData packBundleData = mCurStyleItemData.linkedModelPackBundleData;
                var materialInfos = mCurStyleItemData.linkedModelItemInfo.materialInfos;

                foreach (var materialInfo in materialInfos)
                {
                    packBundleData.UnuseTexture(materialInfo.commonPropertyInfo.textures[0]);
                }
                packBundleData.CleanAllUnusedDatas();
                mDressAssetManager.CleanAllUnusedModelDatas();
            }


            // The new item becomes the source of the makeup pattern for initMakeUpStepData.
            mCurStyleItemData = tDressStyleData;
            mCurStyleItemData.linkedUiIconItem.Selected = true;

            // Unlocked buttons are named "_" plus the item name; removing the prefix gives the
            // model item name the dress controller uses.
            string tItemDataKeyName = pItem.name;

            //hack - 3 asset icon boutique connot display in one time

            if (tItemDataKeyName.StartsWith("_"))
            {
                tItemDataKeyName = tItemDataKeyName.Remove(0, 1);
            }

            // the data key name as same as model item name

            if (mDressController.StyleItemIsDressed(tItemDataKeyName))
            {
                // Tapping an item that is already dressed queues its removal instead of adding it
                // again.
                mDressController.PrepareRemoveStyleItem(tItemDataKeyName, tDressStyleData);
            }
            else
            {
                // Choosing an item clears its "new" flag in the pack and on the button.
                mDressAssetManager.DressStylePackCancelNewUnlockFlag(tDressStyleData.linkedIconPackBundleData.IconPackInfo, tDressStyleData.StyleItemInfo.id);
                iconItem.IsNew = false;

                mCurItemDataKey = tItemDataKeyName;
                mDressController.PrepareAddStyleItem(tItemDataKeyName, tDressStyleData);
            }

            // The category counts as used on both the add and the remove path.
            if (mMakeupOptionResult.ContainsKey(tDressStyleData.StyleItemInfo.category))
                if (!mMakeupOptionResult[tDressStyleData.StyleItemInfo.category])
                    mMakeupOptionResult[tDressStyleData.StyleItemInfo.category] = true;
            // switch status
            mPlayStatus = PlayStatus.DressPrepare;
        }
        else if (iconItem.ItemData is TallenorDressSkinCategoryItemData)
        {
            // A skin that is already applied is ignored without any refocus or prop cleanup.
            TallenorDressSkinCategoryItemData tDressSkinData = (TallenorDressSkinCategoryItemData)iconItem.ItemData;

            // skin item is not dressed
            if (mDressController.StyleItemIsSkinned(tDressSkinData.SkinItemInfo.name))
            {
                return;
            }

            mDressController.PrepareSwitchSkin(tDressSkinData);
            // switch status
            mPlayStatus = PlayStatus.DressSkinSwitch;
        }

        // Every click that gets this far bumps the category's popularity.
        mData.AddPopularValue(SceneId, mCurrItemDataName);
        
        // Any previous prop is destroyed before a new one may be created.
        var childColliders = mPropRootTrans.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < childColliders.Length; i++ )
        {
            Destroy(childColliders[i].gameObject);
        }
        if (resTarget != null) resTarget = null;

        TallenorGlobalDefs.CleanUnusedAssets();


        // Makeup categories load their step data now; once-only ones are painted later by
        // iconClick when PlayUpdate finds the item ready.
        if (mData.DressUICategoryAllowMakeup(mCurrItemDataName))
        {
            // GetDressMakeUpIndex chooses which case of initMakeUpStepData runs; a negative index
            // makes SwitchMakeupStep do nothing.
            SwitchMakeupStep(mData.GetDressMakeUpIndex(mCurrItemDataName));

            if (!mData.DressUICategoryAllowOnceMakeup(mCurrItemDataName))
            {
                //add dress
                if (mCurrItemDataName == "eyeliner" || mCurrItemDataName == "eyeshadow" || mCurrItemDataName == "cheek" || mCurrItemDataName == "lipstick" || mCurrItemDataName == "lip_gloss")
                {
                    mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterSpaEyeAnimPlayerData, true, true);
                }

                // The prop prefab comes from Resources under the path GetDressMakeUpPropName gives
                // for the category.
                resTarget = TallenorGlobalDefs.AddChild(mPropRootTrans.gameObject, Resources.Load(mData.GetDressMakeUpPropName(mCurrItemDataName)) as GameObject);

                // The prop is tinted with the item's first material texture if a matching texture
                // exists under Prop/textures; otherwise it keeps its prefab texture.
                var tMaterialInfo = mCurStyleItemData.linkedModelItemInfo.materialInfos[0];
                Debug.LogWarning("Prop/textures/" + tMaterialInfo.commonPropertyInfo.textures[0]);
				Texture tTargetPropTx2d =Resources.Load("Prop/textures/" + tMaterialInfo.commonPropertyInfo.textures[0]) as Texture2D;
                if(tTargetPropTx2d != null)
                {
                    resTarget.GetComponent<Renderer>().material.mainTexture = tTargetPropTx2d;
                }

                // The prop starts at local (-0.2, 0, 0), is turned 90 degrees about x, and is
                // tweened to its resting spot.
                resTarget.transform.localPosition = new Vector3(-0.2f, 0f, 0f);
                // effect
                resTarget.transform.Rotate(new Vector3(90f, 0f, 0f));
               

                // If several children carry the tag, the last one found becomes the tip.
                var tPropTransforms = resTarget.GetComponentsInChildren<Transform>();
                for (int i = 0; i < tPropTransforms.Length; i++)
                {
                    if (tPropTransforms[i].tag == "Res_Point")
                    {
                        resPoint = tPropTransforms[i].gameObject;
                    }
                }

                //Create 3D Effect
                if (mCurrItemDataName == "eyeliner" && !mEyelineCourse)
                {
                    // The guide effect plays only the first time each of these categories is
                    // chosen. The idle player is disabled so it does not override the effect; a
                    // drag start re-enables it.
                    mEyelineCourse = true;
                    mEyelineAni = TallenorGlobalDefs.AddChild(mCharacterTrans.gameObject, Resources.Load("Prop/spa@yanxian") as GameObject);
                    mCharacterAnimationPlayer.enabled = false;
                }
                else if (mCurrItemDataName == "eyeshadow" && !mEyeshadowCourse)
                {
                    mEyeshadowCourse = true;
                    mEyeshadowAni = TallenorGlobalDefs.AddChild(mCharacterTrans.gameObject, Resources.Load("Prop/spa@yanying") as GameObject);
                    mCharacterAnimationPlayer.enabled = false;
                }
                else if (mCurrItemDataName == "cheek" && !mRougeCourse)
                {
                    mRougeCourse = true;
                    mRougeAni = TallenorGlobalDefs.AddChild(mCharacterTrans.gameObject, Resources.Load("Prop/spa@saihong") as GameObject);
                    mCharacterAnimationPlayer.enabled = false;
                }

                // Half-second tween from the spawn spot to the same resting spot the prop returns
                // to after each stroke.
                Vector3[] t_path = { new Vector3(-0.2f, 0f, 0f), new Vector3(-0.06f, -0.018f, 0f) };
                iTween.MoveTo(resTarget, iTween.Hash("path", t_path, "movetopath", false, "islocal", true, "time", 0.5f));
            }
            mMakeUpMode = true;
        }
        else
        {
            // Non-makeup categories leave makeup mode; painting also plays a left-or-right
            // animation.
            if (mCurrItemDataName == "painting")
            {
                // Started by name so StopCoroutine(string) can cancel a previous run before this
                // one starts.
                StopCoroutine("StopPalyOperationAnimation");
                StartCoroutine("StopPalyOperationAnimation", mData.mCharacterLeftORRight.AnimName);
                PlayAudio(mData.mCharacterLeftORRight.AnimAudioData);
            }
            mMakeUpMode = false;
        }

        // The focus target comes from the category info of the current UI category's first
        // category.
        string tCategory = mCurrUICategoryData.Categories[0];
        TallenorDressGlobalCatetoryInfo tDressCategoryInfo = mDressAssetManager.GetDressCategoryInfo(tCategory);
        // content focus
        StartCoroutine(FocusSceneContent(tDressCategoryInfo.focusPos, Vector3.one * tDressCategoryInfo.focusScale, tDressCategoryInfo.focusAngle));
    }

    /// <summary>
    /// After a successful purchase, recomputes every icon's lock from pack locks and reward
    /// unlocks; other store results are ignored.
    /// </summary>
    private void OnMiniStoreFinished(GameStoreController.EventState pState)
    {
        if (pState != GameStoreController.EventState.BuySuccessful)
        {
            return;
        }
        // reset items's locked properties
        UIGrid tGrid = mUiDressIconPanel.GetComponentInChildren<UIGrid>();
        if (tGrid != null)
        {
            var iconButtons = tGrid.GetComponentsInChildren<GameUIDressIconSpriteButton>();
            foreach (var iconButton in iconButtons)
            {
                var tDressItemData = iconButton.ItemData;
                if (tDressItemData is TallenorDressStyleCategoryItemData)
                {
                    TallenorDressStyleCategoryItemData tDressStyleData = (TallenorDressStyleCategoryItemData)tDressItemData;
                    TallenorDressStyleItemInfo tStyleItemInfo = tDressStyleData.StyleItemInfo;
                    // Locked only if the pack is locked and the item has not been reward-unlocked.
                    iconButton.Locked = mDressAssetManager.DressModelPackIsLocked(tStyleItemInfo.modelPack) && !mDressController.DressItemIsRewardUnlocked(tDressStyleData.StyleItemInfo.modelItem);
                }
            }
        }
    }

    /// <summary>
    /// Refocuses on the default makeup framing at y -3.2 and 6x scale. FocusSceneContent keeps the
    /// current x.
    /// </summary>
    private void resetCharacterPos()
    {
        StartCoroutine(FocusSceneContent(new Vector3(0.13f, -3.2f, 0f), Vector3.one * 6f, 0f));
    }

    /// <summary>
    /// Mirrors the press state on the icon button while UI touch is allowed and the icon panel is
    /// fully shown.
    /// </summary>
    private void OnDressIconItemPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown)
    {
        if (!AllowUITouch)
        {
            return;
        }
        if (!mUiDressIconTransition.IsShowed)
        {
            return;
        }
        if (pItem is GameUIDressIconSpriteButton)
        {
            GameUIDressIconSpriteButton tButton = (GameUIDressIconSpriteButton)pItem;
            tButton.Pressed = pIsDown;
        }
    }

    /// <summary>
    /// Same press feedback for the clear button.
    /// </summary>
    private void OnDressIconClearItemPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown)
    {
        if (!AllowUITouch)
        {
            return;
        }
        if (!mUiDressIconTransition.IsShowed)
        {
            return;
        }
        if (pItem is GameUIDressIconSpriteButton)
        {
            GameUIDressIconSpriteButton tButton = (GameUIDressIconSpriteButton)pItem;
            tButton.Pressed = pIsDown;
        }
    }

    /// <summary>
    /// Queues removal of every item of the current UI category and leaves makeup mode; PlayUpdate
    /// applies it as a dress update in DressPrepare.
    /// </summary>
    private void OnDressIconClearItemClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
    {
        if (!AllowUITouch)
        {
            return;
        }
        if (!mUiDressIconTransition.IsShowed)
        {
            return;
        }

        mDressController.PrepareRemoveStyleItemsByUICategory(mCurrUICategoryData);

        mMakeUpMode = false;

        // switch status
        mPlayStatus = PlayStatus.DressPrepare;
    }

    /// <summary>
    /// Back returns to the dress scene and Next moves to the photo scene, both ending play; other
    /// ids go to the base class.
    /// </summary>
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        bool tProcessed = true;
        switch (pButton.ButtonId)
        {
            case GameButtonId.Common_Back:
                {
                    GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Dress);
                    PlayEnd();
                    break;
                }
            case GameButtonId.Common_Next:
                {
                    GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Photo);
                    PlayEnd();
                    break;
                }
            default:
                tProcessed = false;
                break;
        }
        if (!tProcessed)
        {
            tProcessed = base.ProcessButtonClick(pButton);
        }
        return tProcessed;
    }

    /// <summary>
    /// After the base gets the first chance, back only works in DressPlay and steps back one
    /// category step, which from the first step leaves for the map.
    /// </summary>
    public override bool ProcessBackEvent()
    {
        if (base.ProcessBackEvent())
        {
            return true;
        }

        if (mPlayStatus != PlayStatus.DressPlay)
        {
            return false;
        }

        SwitchDressUICategoryStep(false);

        return true;
    }

    /// <summary>
    /// Builds the data for the current category step. It carries over the previous step's dressed
    /// slots and collects, for each makeup sub-category shown in the panel, the compatible icon
    /// items that have icons and are not in hidden packs.
    /// </summary>
    private void InitUICategoryStepData()
    {
        // Does nothing once the index is past the last step.
        if (mCurrDressUICategoryStepIndex >= mData.DressCategoryStepOrders.Length)
        {
            return;
        }

        // The array is allocated once and sized to the number of steps.
        if (mDressUICategoryStepDatas == null)
        {
            mDressUICategoryStepDatas = new GameDressUICategoryStepData[mData.DressCategoryStepOrders.Length];
        }

        GameDressUICategoryStepData tStepData = new GameDressUICategoryStepData();
        // Step 0 has no previous step; later steps inherit what was dressed before.
        if (mCurrDressUICategoryStepIndex > 0)
        {
            tStepData.AddDressedSlotInfo(mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex - 1].DressedSlotInfo);
        }

        // Categories with no UI data, hidden from the panel, or with no packs are skipped.
        var tSubCategories = mData.DressUISubCategoryInfos(GameDressMainCategory.Makeup);
        foreach (var tSubCategory in tSubCategories.Values)
        {
            var tUiCategoryData = mDressAssetManager.DressUICategoryData(tSubCategory);
            if (tUiCategoryData == null || !tUiCategoryData.ShouldShowInPanel)
            {
                continue;
            }
            var tCategoryItemPackDatas = tUiCategoryData.CategoryItemPackDatas;
            if (tCategoryItemPackDatas == null || tCategoryItemPackDatas.Count <= 0)
            {
                continue;
            }

            // One list per UI category, collecting items across that category's packs.
            List<TallenorDressIconCategoryItemData> tAvailableIconItemDatas = new List<TallenorDressIconCategoryItemData>();
            foreach (var tCategoryItemPackData in tCategoryItemPackDatas)
            {
                if (!tStepData.IsCompatibleWithCategoryData(tCategoryItemPackData))
                {
                    continue;
                }

                var tIconItemDatas = tCategoryItemPackData.ItemDatas;
                foreach (var tIconItemData in tIconItemDatas.Values)
                {
                    // Items without an icon name or an atlas sprite name cannot be shown, so they
                    // are skipped.
                    if (String.IsNullOrEmpty(tIconItemData.itemInfo.icon) || String.IsNullOrEmpty(tIconItemData.itemInfo.iconInUiAtlas))
                    {
                        continue;
                    }
                    if (!tStepData.IsCompatibleWithIconItemData(tIconItemData))
                    {
                        continue;
                    }
                    // Style items from hidden model packs are left out.
                    if (tIconItemData is TallenorDressStyleCategoryItemData && mDressAssetManager.DressModelPackIsHidden(((TallenorDressStyleCategoryItemData)tIconItemData).StyleItemInfo.modelPack))
                    {
                        continue;
                    }
                    tAvailableIconItemDatas.Add(tIconItemData);
                }
                // Called after each compatible pack with the list gathered so far for this
                // category.
                tStepData.AddAvailableIconItemDatas(tUiCategoryData, tAvailableIconItemDatas);
            }
        }

        // Replaces any earlier data for this step, so returning to a step rebuilds it.
        mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex] = tStepData;
    }

    /// <summary>
    /// Destroys the category buttons and, when the step index is valid, creates one per available
    /// category of that step, reselects the current one and resets the panel's scroll.
    /// </summary>
    private void SwitchDressUiCategoryButtons(UIPanel pUIPanel)
    {
        UIGrid tGrid = pUIPanel.GetComponentInChildren<UIGrid>();

        // remove old category buttons
        GameUIDressCategoryFrameSpriteButton[] t_categorys = tGrid.GetComponentsInChildren<GameUIDressCategoryFrameSpriteButton>();

        foreach (GameUIDressCategoryFrameSpriteButton t_category in t_categorys)
        {
            // Deactivated first so the button disappears at once, since Destroy only takes effect
            // at the end of the frame.
            t_category.gameObject.SetActive(false);
            GameObject.Destroy(t_category.gameObject);
        }

        // create new category buttons
        if (mCurrDressUICategoryStepIndex >= 0 && mCurrDressUICategoryStepIndex < mData.DressCategoryStepOrders.Length)
        {
            // With index -1 (after PlayEnd) or past the end, only the destruction above happens.
            bool tMusicOn = mMainController.MusicIsOn;
            List<TallenorUIDressCategoryData> tUiCategoryDatas = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].AvailableUICategoryDatas;
            foreach (var tUiCategoryData in tUiCategoryDatas)
            {
                GameObject tButtonObject = TallenorGlobalDefs.AddChild(tGrid.gameObject, uiCategoryButtonObjectPrefab);
                if (tButtonObject == null)
                {
                    continue;
                }

                GameUIDressCategoryFrameSpriteButton tButtonItem = tButtonObject.GetComponent<GameUIDressCategoryFrameSpriteButton>();
                tButtonItem.onWidgetClicked += OnDressCategoryButtonClicked;
                tButtonItem.onWidgetPressed += OnDressCategoryButtonPressed;
                tButtonItem.ItemUiAtlas = mNeedMatchedUIAtlas;
                tButtonItem.ItemData = tUiCategoryData;
                UIPlaySound tPlaySound = tButtonItem.GetComponent<UIPlaySound>();
                if (tPlaySound != null)
                {
                    tPlaySound.enabled = tMusicOn;
                }

                // The button of the current category data is marked selected again.
                if (mCurrUICategoryData == tUiCategoryData)
                {
                    SwitchUICategoryButton(tButtonItem);
                }
            }

            // reset position
            Vector3 tPanelPosition = pUIPanel.transform.localPosition;
            // Resets both the panel position and the clip offset, which together undo any
            // scrolling.
            tPanelPosition.y = mUiDressCategoryPanelOriginPosY;
            pUIPanel.transform.localPosition = tPanelPosition;
            pUIPanel.clipOffset = Vector2.zero;

            tGrid.repositionNow = true;
        }
    }

    /// <summary>
    /// Rebuilds the icon grid for a category. It releases the selected item's textures, destroys
    /// the old icons, removes any prop or guide effect, and creates one button per available item,
    /// restoring the makeup step and prop for an item already dressed. A null category only cleans
    /// up.
    /// </summary>
    private void SwitchUiDressIconButtons(UIPanel pUIPanel, TallenorUIDressCategoryData pUICategoryData)
    {
        // Runs before the old icons go, because the selection is cleared here and may be set again
        // by a dressed icon below.
        if (mCurStyleItemData != null && mMakeUpMode)
        {
            TallenorDressModelPackBundleRefData packBundleData = mCurStyleItemData.linkedModelPackBundleData;
            var materialInfos=mCurStyleItemData.linkedModelItemInfo.materialInfos;

            foreach (var materialInfo in materialInfos)
            {
                packBundleData.UnuseTexture(materialInfo.commonPropertyInfo.textures[0]);
            }
            packBundleData.CleanAllUnusedDatas();
            mDressAssetManager.CleanAllUnusedModelDatas();
        }
        mCurStyleItemData = null;

        UIGrid tGrid = pUIPanel.GetComponentInChildren<UIGrid>();

        // icon item of icon pack bundle reference data
        List<TallenorAssetBundleRefData> tDressIconPackBundleDatas = new List<TallenorAssetBundleRefData>();

        // destroy old widgets
        GameUIDressIconSpriteButton[] tIconItem = tGrid.GetComponentsInChildren<GameUIDressIconSpriteButton>();
        // The old icons' icon packs are remembered so their unused data can be cleaned once the
        // new grid exists.
        foreach (var tIcon in tIconItem)
        {
            if (tIcon.ItemData != null && tIcon.ItemData.linkedIconPackBundleData != null)
            {
                tDressIconPackBundleDatas.Add(tIcon.ItemData.linkedIconPackBundleData);
                tIcon.ItemData = null;
            }
            tIcon.gameObject.SetActive(false);
            GameObject.Destroy(tIcon.gameObject);
        }

        if (pUICategoryData != null)
        {
            // Lipstick, lip gloss and eyeliner grids sit at x -205; all others sit at x -215.
            if (pUICategoryData.Categories[0] == "lipstick" || pUICategoryData.Categories[0] == "lip_gloss" || pUICategoryData.Categories[0] == "eyeliner")
            {
                Vector3 tPanelPosition1 = pUIPanel.transform.localPosition;
                tPanelPosition1.x = -205f;
                pUIPanel.transform.localPosition = tPanelPosition1;
            }
            else
            {
                Vector3 tPanelPosition1 = pUIPanel.transform.localPosition;
                tPanelPosition1.x = -215f;
                pUIPanel.transform.localPosition = tPanelPosition1;
            }
        }
        //clear button
        if (pUICategoryData != null)
        {
            bool tMusicOn = mMainController.MusicIsOn;
            // Categories that allow clearing get a "__Clear" button wired to the clear handlers.
            if (mData.DressUICategoryAllowCleaned(pUICategoryData.Name))
            {
                GameObject tButtonObject = TallenorGlobalDefs.AddChild(tGrid.gameObject, uiIconClearItemObjectPrefab);
                tButtonObject.name = "__Clear";
                GameUIDressIconSpriteButton tButtonItem = tButtonObject.GetComponent<GameUIDressIconSpriteButton>();
                Vector3 tButtonPosition = tButtonObject.transform.position;
                tButtonPosition.y = 50f;
                tButtonItem.onWidgetClicked += OnDressIconClearItemClicked;
                tButtonItem.onWidgetPressed += OnDressIconClearItemPressed;
                UIPlaySound tPlaySound = tButtonItem.GetComponent<UIPlaySound>();
                if (tPlaySound != null)
                {
                    tPlaySound.enabled = tMusicOn;
                }
            }

            // Removes the previous category's guide effect and re-enables the idle player it
            // disabled.
            if (mCurrItemDataName == "eyeliner")
            {
                mCharacterAnimationPlayer.enabled = true;
                if (mEyelineAni != null)
                {
                    Destroy(mEyelineAni);
                }
            }
            else if (mCurrItemDataName == "eyeshadow")
            {
                mCharacterAnimationPlayer.enabled = true;
                if (mEyeshadowAni != null)
                {

                    Destroy(mEyeshadowAni);
                }

            }
            else if (mCurrItemDataName == "cheek")
            {
                mCharacterAnimationPlayer.enabled = true;
                if (mRougeAni != null)
                {
                    Destroy(mRougeAni);
                }
            }

            // updata current item name
            mCurrItemDataName = pUICategoryData.Name;
            // From here on, mCurrItemDataName refers to the new category.
            Debug.LogWarning(mCurrItemDataName);

            // Destroys the previous category's prop before the icons may create a new one.
            var childColliders = mPropRootTrans.GetComponentsInChildren<BoxCollider>();
            for (int i = 0; i < childColliders.Length; i++)
            {
                Destroy(childColliders[i].gameObject);
            }
            if (resTarget != null) resTarget = null;
            mCurrUiIconItemObjectPrefab = null;
            TallenorGlobalDefs.CleanUnusedAssets();

            // avilable button

            getCurUiIconItemObject(mCurrItemDataName);

            // Items come from the current step's data, so InitUICategoryStepData must have run for
            // this step.
            List<TallenorDressIconCategoryItemData> tIconItemDatas = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].GetAvailableIconItemDatas(pUICategoryData);
            foreach (var tIconItemData in tIconItemDatas)
            {

                GameObject tButtonObject = TallenorGlobalDefs.AddChild(tGrid.gameObject, mCurrUiIconItemObjectPrefab);

                if (tButtonObject == null)
                {
                    continue;
                }
                GameUIDressIconSpriteButton tButtonItem = tButtonObject.GetComponent<GameUIDressIconSpriteButton>();
                tButtonItem.onWidgetClicked += OnDressIconItemClicked;
                tButtonItem.onWidgetPressed += OnDressIconItemPressed;
                tButtonItem.ItemData = tIconItemData;

                // check selected status
                if (tIconItemData is TallenorDressStyleCategoryItemData)
                {
                    TallenorDressStyleCategoryItemData tDressStyleData = (TallenorDressStyleCategoryItemData)tIconItemData;
                    TallenorDressStyleItemInfo tStyleItemInfo = tDressStyleData.StyleItemInfo;
                    // The selection follows what is already dressed on the character.
                    tButtonItem.Selected = mDressController.StyleItemIsDressed(tIconItemData.itemInfo.name);

                    #region 切换服装过程反馈
                    if (tButtonItem.Selected)
                    {
                        // A dressed item in a makeup category sets up its step and prop as if just
                        // tapped, without the texture, rotation, pose or guide effect.
                        mCurStyleItemData = tDressStyleData;
                        //添加过程 从tButtonItem.Selected所以不用添加点击时的判断

                        if (mData.DressUICategoryAllowMakeup(mCurrItemDataName))
                        {
                            SwitchMakeupStep(mData.GetDressMakeUpIndex(mCurrItemDataName));
                            if (!mData.DressUICategoryAllowOnceMakeup(mCurrItemDataName))
                            {
                                // The prop is spawned and tweened the same way as in
                                // OnDressIconItemClicked.
                                resTarget = TallenorGlobalDefs.AddChild(mPropRootTrans.gameObject, Resources.Load(mData.GetDressMakeUpPropName(pUICategoryData.Name)) as GameObject);
                                resTarget.transform.localPosition = new Vector3(-0.2f, 0f, 0f);
                                var tPropTransforms = resTarget.GetComponentsInChildren<Transform>();
                                for (int i = 0; i < tPropTransforms.Length; i++)
                                {
                                    if (tPropTransforms[i].tag == "Res_Point")
                                    {
                                        resPoint = tPropTransforms[i].gameObject;
                                    }
                                }
                                Vector3[] t_path = { new Vector3(-0.2f, 0f, 0f), new Vector3(-0.06f, -0.018f, 0f) };
                                iTween.MoveTo(resTarget, iTween.Hash("path", t_path, "movetopath", false, "islocal", true, "time", 0.5f));
                            }
                            mMakeUpMode = true;

                        }
                        else
                        {
                            mMakeUpMode = false;
                        }

                    }
                    #endregion
                    // Locked only if the pack is locked and the item is not reward-unlocked;
                    // locked items are never marked new.
                    tButtonItem.Locked = mDressAssetManager.DressModelPackIsLocked(tStyleItemInfo.modelPack) && !mDressController.DressItemIsRewardUnlocked(tDressStyleData.StyleItemInfo.modelItem);

                    tButtonItem.IsNew = !tButtonItem.Locked && mDressAssetManager.DressStylePackIsItemNewUnlocked(tDressStyleData.linkedIconPackBundleData.IconPackInfo, tStyleItemInfo.id);

                }
                else if (tIconItemData is TallenorDressSkinCategoryItemData)
                {

                    // Skin items are selected when that skin is applied.
                    tButtonItem.Selected = mDressController.StyleItemIsSkinned(tIconItemData.itemInfo.name);
                }
                // Unlocked buttons get a "_" prefix, which the click handler strips to recover the
                // item name.
                tButtonObject.name = (tButtonItem.Locked ? String.Empty : "_") + tIconItemData.itemInfo.name;
                //button size
                BoxCollider t_collider = tButtonItem.gameObject.GetComponent<BoxCollider>();
                // Every icon gets a fixed 200 by 114 hit box centered on the button.
                t_collider.center = Vector3.zero;
                t_collider.size = new Vector3(200, 114, 0);

                UIPlaySound tPlaySound = tButtonItem.GetComponent<UIPlaySound>();
                if (tPlaySound != null)
                {
                    tPlaySound.enabled = tMusicOn;
                }
            }
            // The grid sorts alphabetically by these object names and repositions on its next
            // update.
            tGrid.sorting = UIGrid.Sorting.Alphabetic;
            tGrid.repositionNow = true;

            // reset position
            Vector3 tPanelPosition = pUIPanel.transform.localPosition;
            tPanelPosition.y = mUiDressIconPanelOriginPosY;
            pUIPanel.transform.localPosition = tPanelPosition;
            pUIPanel.clipOffset = Vector2.zero;

            // scroll from downside
            if (pUICategoryData.IsNew)
            {
                // determine the lines first
                int tLinesCount = (tIconItemDatas.Count + tGrid.maxPerLine - 1) / tGrid.maxPerLine;
                // Example: 7 items with 3 per line give (7 + 2) / 3 = 3 rows, so the panel moves
                // up and the clip offset moves down by 3 cell heights.
                float tVerticalOffset = tLinesCount * tGrid.cellHeight;
                pUIPanel.transform.localPosition += new Vector3(0f, tVerticalOffset, 0f);
                pUIPanel.clipOffset -= new Vector2(0f, tVerticalOffset);
            }
        }

        // Clean-up runs after the new icons exist, so data the new icons still use is not freed as
        // unused.
        foreach (var tDressIconPackBundleData in tDressIconPackBundleDatas)
        {
            tDressIconPackBundleData.CleanAllUnusedDatas();
        }
        mDressAssetManager.CleanAllUnusedUiAtlasDatas();
        mGameMainController.RequestCleanAssets();
    }

    /// <summary>
    /// Chooses the icon prefab by category name. An unlisted name leaves it null, as
    /// SwitchUiDressIconButtons cleared it just before.
    /// </summary>
    private void getCurUiIconItemObject(string pItemDataName)
    {
        switch (pItemDataName)
        {
            case "eyebrow":
                mCurrUiIconItemObjectPrefab = uiIconItemObjectPrefab_eyebrows_shap;
                break;
            case "eyelash":
                mCurrUiIconItemObjectPrefab = uiIconItemObjectPrefab_eyelash;
                break;
            case "eyeliner":
                mCurrUiIconItemObjectPrefab = uiIconItemObjectPrefab_eyeline;
                break;
            case "eyeshadow":
                mCurrUiIconItemObjectPrefab = uiIconItemObjectPrefab_eyeshadow;
                break;
            case "lip_gloss":
                mCurrUiIconItemObjectPrefab = uiIconItemObjectPrefab_lip_gloss;
                break;
            case "lipstick":
                mCurrUiIconItemObjectPrefab = uiIconItemObjectPrefab_lipstick;
                break;
            case "painting":
                mCurrUiIconItemObjectPrefab = uiIconItemObjectPrefab_painting;
                break;
            case "eyecolor":
                mCurrUiIconItemObjectPrefab = uiIconItemObjectPrefab_pupil;
                break;
            case "cheek":
                mCurrUiIconItemObjectPrefab = uiIconItemObjectPrefab_rouge;

                break;
        }
    }

    /// <summary>
    /// Deselects the previous category button, selects the given one, and makes its data current;
    /// null clears the selection. It always returns true.
    /// </summary>
    private bool SwitchUICategoryButton(GameUIDressCategoryFrameSpriteButton pCategoryButton)
    {
        // reset old category
        if (mCurrSelectedCategoryButton != null)
        {
            mCurrSelectedCategoryButton.Selected = false;
            mCurrUICategoryData = null;
        }

        // massage new category
        mCurrSelectedCategoryButton = pCategoryButton;
        if (mCurrSelectedCategoryButton != null)
        {

            mCurrSelectedCategoryButton.Selected = true;
            mCurrUICategoryData = mCurrSelectedCategoryButton.ItemData;
        }

        return true;
    }

    private void UpdateIdleAnimation()
    {
    }

    /// <summary>
    /// Moves one category step forward or back. Forward builds the step data and, past the last
    /// step, ends play; back below step 0 heads for the map. Otherwise it selects the step's first
    /// category and hides the icon panel for a full rebuild.
    /// </summary>
    private void SwitchDressUICategoryStep(bool pToNext)
    {
        if (pToNext)
        {
            // When moving forward, step data is built only for valid indices; past the end, the
            // check below ends play.
            mCurrDressUICategoryStepIndex++;
            if (mCurrDressUICategoryStepIndex < mData.DressCategoryStepOrders.Length)
            {
                InitUICategoryStepData();
            }

            // all steps are handled
            if (mCurrDressUICategoryStepIndex >= mData.DressCategoryStepOrders.Length)
            {
                PlayEnd();
                return;
            }
        }
        else
        {
            // Stepping back reuses that step's existing data without rebuilding it.
            mCurrDressUICategoryStepIndex--;
            if (mCurrDressUICategoryStepIndex < 0)
            {
                // back to previous scene
                mGameMainController.WillSwitchNextScene(GameSceneId.Map);
                PlayEnd();
                return;
            }
        }

        // set current ui category data
        List<TallenorUIDressCategoryData> tUiCategoryDatas = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].AvailableUICategoryDatas;
        // Assumes the step offers at least one category; its first one becomes current with no
        // button selected yet.
        mCurrUICategoryData = tUiCategoryDatas[0];
        mCurrSelectedCategoryButton = null;

        // switch status
        mPlayStatus = PlayStatus.DressIconPrepare;

        // Hides the icon panel with a category rebuild pending; PlayUpdate finishes the switch in
        // DressIconPrepare.
        UpdateDressPanel(true);

        UpdateIdleAnimation();
    }

    /// <summary>
    /// Hides the icon panel and records whether the category buttons must also be rebuilt when
    /// PlayUpdate brings it back.
    /// </summary>
    private void UpdateDressPanel(bool pUpdateCategory)
    {
        mUICategoryPanelShouldUpdated = pUpdateCategory;
        mUiDressIconTransition.Disappear();
    }

    /// <summary>
    /// Show animation of the icon panel: springs it to where its clip offset puts the content's top
    /// in view, then calls the end action. Scrolling is off during the move.
    /// </summary>
    private IEnumerator DressIconPanelAppear(float pNormalizedTime, Action pEndAction)
    {
        UIScrollView tScrollView = mUiDressIconTransition.GetComponent<UIScrollView>();
        tScrollView.enabled = false;

        // move to the top side
        UIPanel tPanel = mUiDressIconTransition.GetComponent<UIPanel>();
        Vector3 tPos = tPanel.transform.localPosition;
        // Adding the clip offset cancels the scroll amount, so the first row ends up at the
        // panel's top edge.
        tPos.y += tPanel.clipOffset.y;
        // Strength 13 sets how fast SpringPanel closes the distance each frame.
        SpringPanel tSpringPanel = SpringPanel.Begin(mUiDressIconTransition.gameObject, tPos, 13f);
        bool tFinished = false;
        tSpringPanel.onFinished = () => { tFinished = true; };
        // Polls once per frame until SpringPanel reports it has arrived.
        while (!tFinished)
        {
            yield return new WaitForEndOfFrame();
        }

        // The transition player's end action is called before scrolling is turned back on.
        if (pEndAction != null)
        {
            pEndAction();
        }

        tScrollView.enabled = true;
    }

    /// <summary>
    /// Hide animation of the icon panel: like the appear, but also moves it by the clip region's
    /// height so the content leaves the visible area.
    /// </summary>
    private IEnumerator DressIconPanelDisappear(float pNormalizedTime, Action pEndAction)
    {
        UIScrollView tScrollView = mUiDressIconTransition.GetComponent<UIScrollView>();
        tScrollView.enabled = false;

        // move to the top side
        UIPanel tPanel = mUiDressIconTransition.GetComponent<UIPanel>();
        Vector3 tPos = tPanel.transform.localPosition;
        // Subtracting baseClipRegion.w (the clip height) moves the panel one full view height past
        // its shown position.
        tPos.y += tPanel.clipOffset.y - tPanel.baseClipRegion.w;
        SpringPanel tSpringPanel = SpringPanel.Begin(mUiDressIconTransition.gameObject, tPos, 13f);
        bool tFinished = false;
        tSpringPanel.onFinished = () => { tFinished = true; };
        while (!tFinished)
        {
            yield return new WaitForEndOfFrame();
        }

        if (pEndAction != null)
        {
            pEndAction();
        }

        tScrollView.enabled = true;
    }

    /// <summary>
    /// Eases the character root to a position, scale and yaw, keeping its x, and refits it to the
    /// background each frame. A newer call first stops the running one. A negative duration means
    /// derive one from how far there is to go.
    /// </summary>
    private IEnumerator FocusSceneContent(Vector3 pPosition, Vector3 pScale, float pCharacterAngle, float pDuration = -1f)
    {
        // Flags the running focus to stop and waits until it has, so only one focus moves the
        // character at a time.
        if (mContentIsFocusing)
        {
            mContentFocusForceStop = true;
        }
        while (mContentIsFocusing)
        {
            yield return new WaitForEndOfFrame();
        }

        mContentIsFocusing = true;

        // The x coordinate is replaced with the current one, so focusing only moves y and z.
        pPosition.x = mCharacterRootTrans.localPosition.x;

        float tTimer = 0f;

        // Both angles go through WrapAngle before the difference is taken, so the duration uses
        // the wrapped yaw change.
        Vector3 tCharacterEulerAngles = mCharacterTrans.localEulerAngles;
        tCharacterEulerAngles.y = TallenorGlobalDefs.WrapAngle(tCharacterEulerAngles.y);
        pCharacterAngle = TallenorGlobalDefs.WrapAngle(pCharacterAngle);
        float tDeltaAngle = TallenorGlobalDefs.WrapAngle(pCharacterAngle - tCharacterEulerAngles.y);

        // Duration is distance / 4 + scale change + yaw change / 90, clamped to 1 to 2 seconds.
        // Moving 0.4 units with no scale change and 45 degrees gives 0.1 + 0 + 0.5 = 0.6, clamped
        // up to 1.
        if (pDuration < 0f)
        {
            pDuration = Vector3.Distance(pPosition, mCharacterRootTrans.localPosition) / 4f;
            pDuration += Vector3.Distance(pScale, mCharacterRootTrans.localScale);
            pDuration += Mathf.Abs(tDeltaAngle) / 90f;
            pDuration = Mathf.Clamp(pDuration, 1f, 2f);
        }
        // focus
        while (tTimer < pDuration)
        {
            yield return new WaitForEndOfFrame();

            tTimer += Time.deltaTime;

            pPosition.x = mCharacterRootTrans.localPosition.x;

            // Each frame lerps from the current value by timer / duration, so motion slows near
            // the end and reaches the target once the timer reaches the duration.
            mCharacterRootTrans.localPosition = Vector3.Lerp(mCharacterRootTrans.localPosition, pPosition, tTimer / pDuration);
            mCharacterRootTrans.localScale = Vector3.Lerp(mCharacterRootTrans.localScale, pScale, tTimer / pDuration);
            tCharacterEulerAngles.y = Mathf.Lerp(tCharacterEulerAngles.y, pCharacterAngle, tTimer / pDuration);
            tCharacterEulerAngles.x = mCharacterTrans.localEulerAngles.x;
            tCharacterEulerAngles.z = mCharacterTrans.localEulerAngles.z;
            mCharacterTrans.localEulerAngles = tCharacterEulerAngles;

            FitToBackgroundEdges();

            // A drag or a newer focus can cut this short; the flags are cleared and the character
            // stays where it is.
            if (mContentFocusForceStop)
            {
                mContentFocusForceStop = false;
                mContentIsFocusing = false;
                yield break;
            }
        }
        pPosition.x = mCharacterRootTrans.localPosition.x;

        // final
        mCharacterRootTrans.localPosition = pPosition;
        // Snaps to the exact target and refits, then releases the focus lock.
        mCharacterRootTrans.localScale = pScale;
        tCharacterEulerAngles.y = pCharacterAngle;
        tCharacterEulerAngles.x = mCharacterTrans.localEulerAngles.x;
        tCharacterEulerAngles.z = mCharacterTrans.localEulerAngles.z;
        mCharacterTrans.localEulerAngles = tCharacterEulerAngles;
        FitToBackgroundEdges();

        mContentIsFocusing = false;
    }

    /// <summary>
    /// Keeps the background edges at their screen limits while the character root moves. If the
    /// background's top edge is below the upper limit, the root is shifted up by the gap; otherwise
    /// the bottom edge is checked against the lower limit. Only y changes.
    /// </summary>
    private void FitToBackgroundEdges()
    {
        if (mBackgroundTrans == null || mCharacterRootTrans == null)
        {
            return;
        }

        // Half of the background's scaled height, reduced by the edge ratio, measured from its
        // center.
        float tDistance = mBackgroundTrans.localScale.y * mBackground.height * mBackgroundEdgeRatio / 2f;

        Vector3 tLocalPoint = mBackgroundTrans.localPosition;

        tLocalPoint.y += tDistance;
        tLocalPoint = mBackgroundRootTrans.TransformPoint(tLocalPoint);
        Vector3 tScreenPos = mMainCamera.WorldToScreenPoint(tLocalPoint);

        // Screen y grows upward, so a top edge below the limit means a gap at the top.
        if (tScreenPos.y < mBackgroundUpperEdgeScreenPosY)
        {
            Vector3 t_deltaPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, new Vector2(Screen.width / 2, mBackgroundUpperEdgeScreenPosY), tLocalPoint.z) - tLocalPoint;
            t_deltaPos.x = 0f;
            t_deltaPos.z = 0f;
            mCharacterRootTrans.position += t_deltaPos;

            return;
        }
        // The bottom edge is checked only when the top needed no correction.
        tLocalPoint = mBackgroundTrans.localPosition;
        tLocalPoint.y -= tDistance;
        tLocalPoint = mBackgroundRootTrans.TransformPoint(tLocalPoint);
        tScreenPos = mMainCamera.WorldToScreenPoint(tLocalPoint);

        if (tScreenPos.y > mBackgroundLowerEdgeScreenPosY)
        {
            Vector3 t_deltaPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, new Vector2(Screen.width / 2, mBackgroundLowerEdgeScreenPosY), tLocalPoint.z) - tLocalPoint;
            t_deltaPos.x = 0f;
            t_deltaPos.z = 0f;
            mCharacterRootTrans.position += t_deltaPos;
        }
    }

    /// <summary>
    /// Returns to the interactive state that AllowSceneTouch and AllowUITouch require.
    /// </summary>
    private void ResumeDressPlayStatus()
    {
        mPlayStatus = PlayStatus.DressPlay;
    }

    /// <summary>
    /// Loads the step's masks and pattern and gives them to the paint kit as layer, brush, canvas
    /// mask and pattern, then sets the brush size. Negative indices are ignored.
    /// </summary>
    private void SwitchMakeupStep(int pStepIndex)
    {
        if (pStepIndex < 0)
        {
            return;
        }

        // Unloads the previous step's textures before loading this one's.
        initMakeUpStepData(pStepIndex);

        // switch make up step
        mCurrMakeupStepIndex = pStepIndex;
        // switch related code of paint class
        mMakeupKit.SetCurrentCanvasLayer(mCurrMakeupStepData.layerId);
        mMakeupKit.CurrentBrush = new TallenorMakeupBrush(mCurrMakeupStepData.brushMask);
        // Default size of half the mask width divided by 4; a mask width of 63 gives 64 / 2 / 4 =
        // 8. initMakeUpBrushSize overrides it for most steps.
        mMakeupKit.CurrentBrush.Size = (mMakeupKit.CurrentBrush.MaskWidth + 1) / 2/4;
        mMakeupKit.CurrentPaintMask = new TallenorMakeupMask(mCurrMakeupStepData.canvasMask);
        mMakeupKit.CurrentPattern = new TallenorMakeupPattern(mCurrMakeupStepData.patternMask, mCurrMakeupStepData.patternFillMode);
        // Must run after CurrentBrush is replaced, since it sizes the new brush.
        initMakeUpBrushSize(pStepIndex);

    }

    /// <summary>
    /// Sets the brush size from the mask width per step. Steps 0, 2, 3 and 4 use half the width
    /// rounded up, steps 1 and 7 the full width, and steps 5 and 6 keep the default from
    /// SwitchMakeupStep.
    /// </summary>
    private void initMakeUpBrushSize(int pStepIndex)
    {
        Debug.LogWarning("pStepIndex" + pStepIndex);
        switch (pStepIndex)
        {
            case 0://lip_gloss
                mMakeupKit.CurrentBrush.Size = (mMakeupKit.CurrentBrush.MaskWidth + 1) / 2;
                break;
            case 1://pantiao
                mMakeupKit.CurrentBrush.Size = mMakeupKit.CurrentBrush.MaskWidth;
                break;
            case 2://eyeshadow
                mMakeupKit.CurrentBrush.Size = (mMakeupKit.CurrentBrush.MaskWidth + 1) / 2;
                break;
            case 3://lipstick
                mMakeupKit.CurrentBrush.Size = (mMakeupKit.CurrentBrush.MaskWidth + 1) / 2;
                break;
            case 4://eyeline
                mMakeupKit.CurrentBrush.Size = (mMakeupKit.CurrentBrush.MaskWidth + 1) / 2;
                break;
            case 5:
                break;
            case 6:
                break;
            case 7://foundation
                mMakeupKit.CurrentBrush.Size = mMakeupKit.CurrentBrush.MaskWidth;
                break;
        }
    }

    /// <summary>
    /// Fills the shared step data for one step index: kind, layer, brush and erase masks, the
    /// canvas mask from Resources, and the pattern from the selected item's bundle. Steps 0 to 4
    /// need mCurStyleItemData to be set.
    /// </summary>
    private void initMakeUpStepData(int pStepIndex)
    {

        // The previous step's textures are unloaded only when a step was active.
        if (mCurrMakeupStepIndex != -1)
        {
            Resources.UnloadAsset(mCurrMakeupStepData.brushMask);
            mCurrMakeupStepData.brushMask = null;

            Resources.UnloadAsset(mCurrMakeupStepData.eraseMask);
            mCurrMakeupStepData.eraseMask = null;

            Resources.UnloadAsset(mCurrMakeupStepData.canvasMask);
            mCurrMakeupStepData.canvasMask = null;

            Resources.UnloadAsset(mCurrMakeupStepData.patternMask);
            mCurrMakeupStepData.patternMask = null;
        }
        // Indices outside 0 to 4 leave the step data as it stands after the unloading above.
        switch (pStepIndex)
        {
            // Lip gloss and lipstick (cases 0 and 3) share the lipstick canvas mask and, through
            // the enum, canvas layer 1.
            case 0:
                mCurrMakeupStepData.stepType = MakeupStepType.LipGloss;
                mCurrMakeupStepData.layerId = (int)MakeupLayerId.LayerId_LipGloss;
                mCurrMakeupStepData.brushMask = Resources.Load("brush/brush") as Texture2D;
                mCurrMakeupStepData.eraseMask = Resources.Load("brush/brush") as Texture2D;
                mCurrMakeupStepData.canvasMask = Resources.Load("Makeup/lipstick_mask") as Texture2D;

                // The pattern is the first texture of the item's first material, taken from its
                // bundle with UseTexture; item switches and cleanup release it with UnuseTexture.
                TallenorDressModelPackBundleRefData packBundleData = mCurStyleItemData.linkedModelPackBundleData;
                var materialInfo = mCurStyleItemData.linkedModelItemInfo.materialInfos[0];
                mCurrMakeupStepData.patternMask = (Texture2D)packBundleData.UseTexture(materialInfo.commonPropertyInfo.textures[0]);
                mCurrMakeupStepData.patternFillMode = TallenorMakeupPattern.FillMode.CanvasArea;
                break;
            case 1:
                mCurrMakeupStepData.stepType = MakeupStepType.Rouge;
                mCurrMakeupStepData.layerId = (int)MakeupLayerId.LayerId_Rouge;
                mCurrMakeupStepData.brushMask = Resources.Load("brush/brush") as Texture2D;
                mCurrMakeupStepData.eraseMask = Resources.Load("brush/brush") as Texture2D;
                mCurrMakeupStepData.canvasMask = Resources.Load("Makeup/cheek_mask") as Texture2D;

               packBundleData = mCurStyleItemData.linkedModelPackBundleData;
                materialInfo = mCurStyleItemData.linkedModelItemInfo.materialInfos[0];
                mCurrMakeupStepData.patternMask = (Texture2D)packBundleData.UseTexture(materialInfo.commonPropertyInfo.textures[0]);
                mCurrMakeupStepData.patternFillMode = TallenorMakeupPattern.FillMode.CanvasArea;
                break;
            case 2:
                mCurrMakeupStepData.stepType = MakeupStepType.EyeShadow;
                mCurrMakeupStepData.layerId = (int)MakeupLayerId.LayerId_EyeShadow;
                mCurrMakeupStepData.brushMask = Resources.Load("brush/brush_a10") as Texture2D;
                mCurrMakeupStepData.eraseMask = Resources.Load("brush/brush_a10") as Texture2D;
                mCurrMakeupStepData.canvasMask = Resources.Load("Makeup/eyeshadow_mask") as Texture2D;

                 packBundleData = mCurStyleItemData.linkedModelPackBundleData;
                 materialInfo = mCurStyleItemData.linkedModelItemInfo.materialInfos[0];
                mCurrMakeupStepData.patternMask = (Texture2D)packBundleData.UseTexture(materialInfo.commonPropertyInfo.textures[0]);
                mCurrMakeupStepData.patternFillMode = TallenorMakeupPattern.FillMode.CanvasArea;
                break;
            case 3:
                mCurrMakeupStepData.stepType = MakeupStepType.LipStick;
                mCurrMakeupStepData.layerId = (int)MakeupLayerId.LayerId_LipStick;
                mCurrMakeupStepData.brushMask = Resources.Load("brush/brush") as Texture2D;
                mCurrMakeupStepData.eraseMask = Resources.Load("brush/brush") as Texture2D;
                mCurrMakeupStepData.canvasMask = Resources.Load("Makeup/lipstick_mask") as Texture2D;

                 packBundleData = mCurStyleItemData.linkedModelPackBundleData;
                 materialInfo = mCurStyleItemData.linkedModelItemInfo.materialInfos[0];
                mCurrMakeupStepData.patternMask = (Texture2D)packBundleData.UseTexture(materialInfo.commonPropertyInfo.textures[0]);
                mCurrMakeupStepData.patternFillMode = TallenorMakeupPattern.FillMode.CanvasArea;
                break;
            case 4:
                mCurrMakeupStepData.stepType = MakeupStepType.EyeLine;
                mCurrMakeupStepData.layerId = (int)MakeupLayerId.LayerId_EyeLine;
                mCurrMakeupStepData.brushMask = Resources.Load("brush/brush") as Texture2D;
                mCurrMakeupStepData.eraseMask = Resources.Load("brush/brush") as Texture2D;
                mCurrMakeupStepData.canvasMask = Resources.Load("Makeup/eyeline_mask") as Texture2D;

                 packBundleData = mCurStyleItemData.linkedModelPackBundleData;
                 materialInfo = mCurStyleItemData.linkedModelItemInfo.materialInfos[0];
                mCurrMakeupStepData.patternMask = (Texture2D)packBundleData.UseTexture(materialInfo.commonPropertyInfo.textures[0]);

                mCurrMakeupStepData.patternFillMode = TallenorMakeupPattern.FillMode.CanvasArea;
                break;
        }
    }

    /// <summary>
    /// Plays a clip on the character's legacy Animation, waits its length, then re-enables and
    /// restarts the idle player. Drag end uses it to leave the look-up or bow pose.
    /// </summary>
    private IEnumerator PalyOperationAnimation(string pAnimationName)
    {
        Debug.LogWarning("PalyOperationAnimation");
        mCharacterTrans.GetComponent<Animation>().Play(pAnimationName);
        AnimationClip tAnimationClip = mCharacterTrans.GetComponent<Animation>().GetClip(pAnimationName);
        yield return new WaitForSeconds(tAnimationClip.length);
        mCharacterAnimationPlayer.enabled = true;
        mCharacterAnimationPlayer.SwitchAnimation(true);

    }

    /// <summary>
    /// Stops and disables the idle player and plays the clip without restoring anything; the
    /// matching return animation at drag end does that.
    /// </summary>
    private void StopAniPlayOperationAni(string pAnimationName)
    {
        mCharacterAnimationPlayer.StopAnimation();
        mCharacterAnimationPlayer.enabled = false;
        mCharacterTrans.GetComponent<Animation>().Play(pAnimationName);
    }

    /// <summary>
    /// Stop-play-restore in one coroutine. It is started by name so a new call can cancel a running
    /// one through StopCoroutine(string).
    /// </summary>
    private IEnumerator StopPalyOperationAnimation(string pAnimationName)
    {
        Debug.LogWarning("StopPalyOperationAnimation");
        mCharacterAnimationPlayer.StopAnimation();
        mCharacterAnimationPlayer.enabled = false;
        mCharacterTrans.GetComponent<Animation>().Play(pAnimationName);
        AnimationClip tAnimationClip = mCharacterTrans.GetComponent<Animation>().GetClip(pAnimationName);
        yield return new WaitForSeconds(tAnimationClip.length);
        mCharacterAnimationPlayer.enabled = true;
        mCharacterAnimationPlayer.SwitchAnimation(true);
    }


    /// <summary>
    /// Returns the first dressed item's renderer whose category matches the name, ignoring case, or
    /// null for an empty name or no match.
    /// </summary>
    private SkinnedMeshRenderer FindCurDressedStyleMeshRenderer(string categoryName)
    {
        if (String.IsNullOrEmpty(categoryName))
        {
            return null;
        }

        foreach (KeyValuePair<string, SkinnedMeshRenderer> tItem in mDressController.mDressedSytleItemLinkedRenderers)
        {
            SkinnedMeshRenderer tRenderer = tItem.Value;
            if (tRenderer != null)
            {
                TallenorDressStyleCategoryItemData tItemData = mDressController.GetDressStyleCategoryItemData(tRenderer.gameObject);
                // Items whose category data cannot be found from the renderer's object are
                // skipped.
                if (tItemData != null && tItemData.StyleItemInfo.category.Equals(categoryName, StringComparison.OrdinalIgnoreCase))
                {
                    return tRenderer;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Copies four face morph values onto the eye and eyelash morphs so newly dressed eyes and
    /// lashes match the face shape. The face values are read once and kept for later calls.
    /// </summary>
    private IEnumerator ResetEyelashAndEyeMorph()
    {
        // Reads face channels 2 to 5 the first time only; later calls reuse these values even if
        // the face changes. A face item must be dressed.
        if (mFaceMegaMorphVal == null)
        {
            GameObject tFaceObj = FindCurDressedStyleMeshRenderer("face").gameObject;
            MegaMorph tFaceMegaMorph = tFaceObj.GetComponent<MegaMorph>();
            mFaceMegaMorphVal = new float[4];

            for (int i = 0; i < mFaceMegaMorphVal.Length; i++)
            {
                mFaceMegaMorphVal[i] = tFaceMegaMorph.GetPercent(i + 2);
            }
        }
        // Continues after the rest of the frame, so the dress changes made after this coroutine
        // was started are in place.
        yield return new WaitForEndOfFrame();

        GameObject tEyeObj = FindCurDressedStyleMeshRenderer(mData.GetCategoryName(GameDressSubCategory.eyecolor)).gameObject;
        GameObject tEyelashObj = FindCurDressedStyleMeshRenderer(mData.GetCategoryName(GameDressSubCategory.eyelash)).gameObject;
        MegaMorph tEyeMegaMorph = tEyeObj.GetComponent<MegaMorph>();
        MegaMorph tEyelashMegaMorph = tEyelashObj.GetComponent<MegaMorph>();

        // Face channel i + 2 goes to channel i of both eye and eyelash, so face channel 2 drives
        // their channel 0.
        for (int i = 0; i < mFaceMegaMorphVal.Length; i++)
        {
            Debug.LogWarning("mFaceMegaMorphVal[i] : " + mFaceMegaMorphVal[i]);
            tEyeMegaMorph.SetPercent(i, mFaceMegaMorphVal[i]);
            tEyelashMegaMorph.SetPercent(i, mFaceMegaMorphVal[i]);
        }

    }
}
