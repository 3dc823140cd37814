/*
 * Runs the map scene. InitUI loads a background texture matched to the device, wires every
 * sprite-ID button on the UI root, marks locked destinations and starts a scene transition; when
 * that transition appears, the status becomes Play. Clicking a destination zooms the map toward
 * that button (when the plugin manager allows map gestures) and then passes the next scene id to
 * the main controller, while the two parent-facing buttons first go through a parental gate. On a
 * first run, a coroutine opens the select-face popup or the second tutorial, and the tutorial
 * buttons and the back key save the first-run flag. Drag and pinch pan and zoom the map panel
 * inside screen bounds measured once at init, and store purchase events refresh the lock marks.
 */
using System.Collections;
using UnityEngine;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;
using RenreRia.SceneManagement;

[AddComponentMenu("Game/Global/Scene Manager - Map")]
public class GameMapSceneManager : GameSceneManagerBase
{
    #region Private Members

    /// <summary>
    /// Gates input. Only Play lets touches and back handling through. Animationing is set during
    /// the zoom transition, and VerifyParentalGate is set while the gate coroutine runs.
    /// </summary>
    private PlayStatus mPlayStatus = PlayStatus.None;
    private TallenorDressController mDressController;
    private Transform mCharacterTrans;
    private GameData mData;
    private Transform mCharacterRootTrans;

    #endregion

    #region Public Constant
    #endregion

    #region Override Properties

    /// <summary>
    /// Setting the controller also caches the character root and character transforms, which InitUI
    /// shows and CleanUI hides. If mGameMainController is null after the base setter, the cached
    /// transforms keep their earlier values.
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
            }
        }
    }

    #endregion

    #region Private Properties

    private GameUISpriteIDButton mForParentsButton;
    private GameUISpriteIDButton mTermsOfUseButton;
    private TallenorUITransitionPlayer mSceneTransPlayer;
    private GameInvitationController mInvitationController;
    private IGameUIButtonIdentifier mRedCarpetButton;

    /// <summary>
    /// The transform that drag and pinch move and scale. InitUI sets it to the transition player's
    /// transform.
    /// </summary>
    private Transform mFingerGestureTrans;
    /// <summary>
    /// Screen-pixel size of the gesture transform's widget bounds at init, used with the clamp
    /// scales below so that the scaled map always covers the screen.
    /// </summary>
    private float mLimitWidth;
    private float mLimitHeight;
    private float mClampScaleX;
    private float mClampScaleY;

    public GameObject PopupTutorial;
    private GameObject mTutorialObj;
    private Transform mSelectFaceTrans;
    private GameUISelectFaceButton mSelectFaceButton;
	/// <summary>
	/// Stays false during the first-run popup flow. Until it becomes true, UI and scene touches are
	/// refused and the back key is swallowed on the map.
	/// </summary>
	private bool mPopupFinished = false;

	/// <summary>
	/// True from showing the retaus object until its finished callback fires. While it is set, the
	/// back key is forwarded to that object.
	/// </summary>
	private bool mRetausIsProcessing = false;

	private GameRetaus mGameRetaus;

    #endregion

    #region Override Methods

    /// <summary>
    /// Caches the shared dress controller and the game data singletons that the rest of the scene
    /// reads.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        mDressController = TallenorDressController.SharedController;
        mData = GameData.SharedData;
    }

    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();
        // Adds UI to the element types this scene owns, on top of the ones the base declares.
        mOwnedSceneElementTypes |= SceneElementType.UI;
    }

	public string backgroundResourceName = "princess_map_bg";
    protected override void InitUI()
    {
        base.InitUI();



		// Replaces the texture on the object named BackGround with the device-matched resource,
		// resets the UV rect to the full texture and sizes the widget to 1366 by 768.
		Transform tBgTrans = GameObject.Find ("BackGround").transform;
		if (tBgTrans != null) {
			Texture tBgTexture = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<Texture> (backgroundResourceName);

			if (tBgTexture != null) {
				tBgTrans.GetComponent<UITexture> ().mainTexture = tBgTexture;

				tBgTrans.GetComponent<UITexture> ().uvRect = new Rect (0, 0, 1, 1);
				tBgTrans.GetComponent<UITexture> ().SetDimensions (1366, 768);
			}
		}

        // The invitation controller must sit on the same GameObject. Its finished event starts the
        // zoom into SelectPlace through OnInvitationFinished.
        mInvitationController = GetComponent<GameInvitationController>();
        mInvitationController.Init();
        mInvitationController.onInvitationFinished += OnInvitationFinished;

        // A button is locked when GameData says its scene may not be entered. Role, Makeup,
        // Dressup and Store are always shown unlocked.
        bool showLockFlag = false;
        GameUISpriteIDButton[] buttonItems = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();

        foreach (GameUISpriteIDButton buttonItem in buttonItems)
        {
            switch ( buttonItem.buttonId )
            {
			case GameButtonId.Map_Role:
			case GameButtonId.Map_Makeup:
			case GameButtonId.Map_Dressup:
			case GameButtonId.Map_Store:
                ShowLockFlag(buttonItem, false);
                break;
            case GameButtonId.Map_Photo:
                showLockFlag = GameData.SharedData.IsSceneAllowEnter(GameSceneId.Photo);
                ShowLockFlag(buttonItem, !showLockFlag);
                break;
            case GameButtonId.Map_SPA:
                showLockFlag = GameData.SharedData.IsSceneAllowEnter(GameSceneId.Spa);
                ShowLockFlag(buttonItem, !showLockFlag);
                break;
            case GameButtonId.Map_Prince:
                showLockFlag = GameData.SharedData.IsSceneAllowEnter(GameSceneId.SelectPlace);
                ShowLockFlag(buttonItem, !showLockFlag);
                // invitation
                mInvitationController.InvitationParentObject = buttonItem.gameObject;
                mRedCarpetButton = buttonItem;
                // invitation
                break;
            // The parent and terms buttons stay hidden until the scene transition has appeared,
            // and again during a zoom transition.
            case GameButtonId.Main_ForParents:
                mForParentsButton = buttonItem.GetComponent<GameUISpriteIDButton>();
                mForParentsButton.gameObject.SetActive(false);
                break;
            case GameButtonId.Main_TermsOfUse:
                mTermsOfUseButton = buttonItem.GetComponent<GameUISpriteIDButton>();
                mTermsOfUseButton.gameObject.SetActive(false);
                break;
            // Role_Plastic identifies the select-face button. Its popup-finished event leads to
            // the first tutorial.
            case GameButtonId.Role_Plastic:
                mSelectFaceButton = buttonItem.GetComponent<GameUISelectFaceButton>();
                mSelectFaceButton.onSelectFacePopupFinished += OnSelectFacePopupFinished;
                break;
            }
            // Every sprite-ID button, matched above or not, gets the base click and press
            // handlers. CleanUI removes them again.
            buttonItem.onWidgetClicked += this.OnSpriteButtonClicked;
            buttonItem.onWidgetPressed += this.OnSpriteButtonPressed;
        }

        // The appear event sets the status to Play and reveals the parent buttons, so input stays
        // blocked until it fires.
        mSceneTransPlayer = mUiRootTrans.GetComponentInChildren<TallenorUITransitionPlayer>();
        if (mSceneTransPlayer != null)
        {
            mSceneTransPlayer.onUIAppeared += OnSceneTransitionAppeared;
            mSceneTransPlayer.Appear();
        }

        // Gesture bounds are measured from the transition player's transform, so they reflect that
        // transform's scale and position at this moment.
        mFingerGestureTrans = mSceneTransPlayer.transform;
        InitFingerGesture();

		// Shows the shared character objects cached in the MainController setter. CleanUI hides
		// them.
		mCharacterRootTrans.gameObject.SetActive(true);
		mCharacterTrans.gameObject.SetActive(true);
        mDressController.UpdateStyleItems(false, false, true);

        // Purchases and restores re-evaluate the lock marks through OnStoreProcessEvent. CleanUI
        // unsubscribes this handler.
        mStoreController.onStoreEvent += this.OnStoreProcessEvent;

        if (mSelectFaceTrans == null)
        {
            // The tutorial popup is created under the object tagged SelectFace and grows out from
            // that object's position.
            mSelectFaceTrans = GameObject.FindWithTag("SelectFace").transform;
        }

        StartCoroutine(mSelectFaceButton.UpdateCharacterInfo());
    }

    /// <summary>
    /// Reverses InitUI before the base cleanup runs. It detaches the button handlers, hides the
    /// character objects and unsubscribes from store events.
    /// </summary>
    protected override void CleanUI()
    {
        if (mUiRootTrans != null)
        {
            GameUISpriteIDButton[] buttonItems = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();

            foreach (GameUISpriteIDButton buttonItem in buttonItems)
            {
                buttonItem.onWidgetClicked -= this.OnSpriteButtonClicked;
                buttonItem.onWidgetPressed -= this.OnSpriteButtonPressed;
            }
        }

        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.gameObject.SetActive(false);
        }
        if (mCharacterTrans != null)
        {
            mCharacterTrans.gameObject.SetActive(false);
        }

        mStoreController.onStoreEvent -= this.OnStoreProcessEvent;

        base.CleanUI();
    }

    protected override void PlayStart()
    {
        base.PlayStart();

        // The status is set to Play here, and it is also set when the transition appears.
        mPlayStatus = PlayStatus.Play;

        GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceName(GameBgMusicType.MapAndHome), true);

        mGameMainController.ShowOrHideAppShelf(true);

        // 界面初启动
        if (mData.isFristOpenGame == 0)
        {
            // A zero flag means a first run. mPopupFinished stays false until a tutorial is
            // closed, so touches remain blocked during the popup flow.
            StartCoroutine(FirstPopupSelectFace());
        }
        else
        {
            // On later runs the popup flow is skipped. The retaus popup shows once for each time
            // CanShowRetausPopup is set, because the flag is cleared before showing it.
            mPopupFinished = true;
            Debug.LogWarning("mData.CanShowRetausPopup :" + mData.CanShowRetausPopup);
            if (mData.CanShowRetausPopup)
            {
                mData.CanShowRetausPopup = false;
                showRetaus();
            }
        }

    }

    protected override void PlayEnd()
    {
        // Drops the status before the base ends play, so touch and back handling stop immediately.
        mPlayStatus = PlayStatus.None;

        base.PlayEnd();
    }

    /// <summary>
    /// On each frame while the scene is idle and past the first run, this asks the invitation
    /// controller to check the daily present.
    /// </summary>
    protected override void PlayUpdate()
    {
        base.PlayUpdate();
        if (SceneIsIdling)
        {
            if (mData.isFristOpenGame != 0 && mInvitationController != null)
            {
                mInvitationController.CheckDailyPresentAndSwitchToPlayStatus();
            }
        }
    }

    /// <summary>
    /// Polls every frame until the scene switch transition finishes, then waits half a second more.
    /// If the first tutorial was already shown in this session, the second tutorial opens.
    /// Otherwise the select-face popup opens, and its finished event brings up the first tutorial.
    /// </summary>
    IEnumerator FirstPopupSelectFace()
    {
        while (!mGameMainController.SceneSwitchTransitionFinished)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.5f);
        if (mData.mFristTutorialShowed)
        {
            ShowTutorial(GameTutorialType.Tutorial_2);
        }
        else
        {
            mSelectFaceButton.ShowSelectFacePopup();
        }
    }

    /// <summary>
    /// Returns true when the back key is consumed. Checks run in this order: base, non-Play status
    /// (not consumed), retaus, select-face popup, daily present, open tutorial, and finally leaving
    /// for the Main scene.
    /// </summary>
    public override bool ProcessBackEvent()
    {
        if (base.ProcessBackEvent())
        {
            return true;
        }

        // play status
        if (mPlayStatus != PlayStatus.Play)
        {
            return false;
        }
		// retaus
		if (mRetausIsProcessing && mGameRetaus != null) {
			mGameRetaus.ProcessBackEvent ();
			return true;
		}
        // select face button
        if (mSelectFaceButton != null && mSelectFaceButton.ProcessBackEvent())
        {
            return true;
        }
        // invitation controller
        if (mInvitationController != null && mInvitationController.DailyPresentIsProcessing)
        {
            if (mInvitationController != null)
            {
                mInvitationController.ProcessBackEvent();
            }
        }
        else if (mTutorialObj != null)
        {
            GameUITutorialPopupData tData = mTutorialObj.GetComponentInChildren<GameUITutorialPopupData>();
            // Back on the first tutorial acts like its GoDance button. Back on the second tutorial
            // acts like its close button and saves the first-run flag.
            if (tData.TutorialType == GameTutorialType.Tutorial_1)
            {
                HideTutorial();
                mGameMainController.ShowOrHideAppShelf(false);
                EnterGameScene(GameSceneId.SelectPlace);
            }
            else if (tData.TutorialType == GameTutorialType.Tutorial_2)
            {
                HideTutorial();
                mData.isFristOpenGame = 1;
                PlayerPrefs.SetInt("isFristOpenGame", mData.isFristOpenGame);
                mData.SaveRecord();
                mPopupFinished = true;
            }
        }
        else
        {
            // While the first-run flow is unfinished, the key is consumed without leaving the map.
            if (!mPopupFinished)
            {
                return true;
            }
            EnterGameScene(GameSceneId.Main);
        }
        return true;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Projects the bottom-left and top-right corners of the widget bounds, centred on the
    /// transform's position, through the UI camera to get a size in pixels. Each clamp scale is the
    /// screen size divided by that size. For example, a map of 1024 by 576 pixels on a 2048 by 1536
    /// screen gives 2 and about 2.67, so later pans and pinches never go below 2.67.
    /// </summary>
    private void InitFingerGesture()
    {
        Camera cam = NGUITools.FindCameraForLayer(mFingerGestureTrans.gameObject.layer);
        Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(mFingerGestureTrans);

        Vector3 minPost = new Vector3(
        mFingerGestureTrans.position.x - (bounds.size.x / 2),
        mFingerGestureTrans.position.y - (bounds.size.y / 2), 0);
        Vector3 minScreenPost = cam.WorldToScreenPoint(minPost);

        Vector3 maxPost = new Vector3(
        mFingerGestureTrans.position.x + (bounds.size.x / 2),
        mFingerGestureTrans.position.y + (bounds.size.y / 2), 0);
        Vector3 maxScreenPost = cam.WorldToScreenPoint(maxPost);

        mLimitWidth = maxScreenPost.x - minScreenPost.x;
        mLimitHeight = maxScreenPost.y - minScreenPost.y;

        mClampScaleX = Screen.width / mLimitWidth;
        mClampScaleY = Screen.height / mLimitHeight;
    }

    /// <summary>
    /// Locks or unlocks by sprite name. Locking appends _locked once, and unlocking removes every
    /// occurrence of it. The result also becomes the button's normal sprite, so press states
    /// restore the right image, and child sprite animations are hidden while the button is locked.
    /// </summary>
    private void ShowLockFlag(GameUISpriteIDButton pButton, bool pShow)
    {
        UISprite buttonSprite = pButton.GetComponent<UISprite>();
        if (buttonSprite != null)
        {
            string spriteName = buttonSprite.spriteName;
            if (pShow)
            {
                if (!spriteName.EndsWith("_locked"))
                {
                    spriteName += "_locked";
                }
            }
            else
            {
                spriteName = spriteName.Replace("_locked", string.Empty);
            }
            buttonSprite.spriteName = spriteName;
            buttonSprite.MakePixelPerfect();
            pButton.contentData.normalSprite = spriteName;
        }

        UISpriteAnimation[] animations = pButton.GetComponentsInChildren<UISpriteAnimation>();
        foreach (UISpriteAnimation animation in animations)
        {
            UISprite animationSprite = animation.GetComponent<UISprite>();
            animationSprite.enabled = !pShow;
        }
    }
    /// <summary>
    /// Handles map destinations and the parent buttons and returns true for them; any other id
    /// falls through to the base. Each destination zooms toward its own button with its own target
    /// scale, and the Prince button leads to SelectPlace. Store skips the zoom and updates product
    /// info before entering the store.
    /// </summary>
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        bool ret = true;
        switch (pButton.ButtonId)
        {
		case GameButtonId.Map_Role:
			AddButtonActivitesNumberCount (GameData.SharedData.mSceneName [GameSceneId.Role]);
			StartCoroutine (TransitionEnterScene(GameSceneId.Role, pButton, new Vector3(3.5f, 3.5f, 3.5f)));
			break;
        case GameButtonId.Map_SPA:
			AddButtonActivitesNumberCount (GameData.SharedData.mSceneName [GameSceneId.Spa]);
            StartCoroutine(TransitionEnterScene(GameSceneId.Spa, pButton, new Vector3(3, 3, 3)));
            break;
        case GameButtonId.Map_Makeup:
			AddButtonActivitesNumberCount (GameData.SharedData.mSceneName [GameSceneId.MakeUp]);
            StartCoroutine(TransitionEnterScene(GameSceneId.MakeUp, pButton, new Vector3(3, 3, 3)));
            break;
        case GameButtonId.Map_Dressup:
			AddButtonActivitesNumberCount (GameData.SharedData.mSceneName [GameSceneId.Dress]);
            StartCoroutine(TransitionEnterScene(GameSceneId.Dress, pButton, new Vector3(3, 3, 3)));
            break;
        case GameButtonId.Map_Prince:
			AddButtonActivitesNumberCount (GameData.SharedData.mSceneName [GameSceneId.Dance]);
            StartCoroutine(TransitionEnterScene(GameSceneId.SelectPlace, pButton, new Vector3(2.5f, 2.5f, 2.5f)));
            break;
        case GameButtonId.Map_Store:
			AddButtonActivitesNumberCount (GameData.SharedData.mSceneName [GameSceneId.Store]);
            StartCoroutine(mStoreController.UpdateProductInfosAndEnterStore(true));
            break;
        case GameButtonId.Map_Photo:
			AddButtonActivitesNumberCount (GameData.SharedData.mSceneName [GameSceneId.Photo]);
            StartCoroutine(TransitionEnterScene(GameSceneId.Photo, pButton, new Vector3(3, 3, 3)));
            break;
        case GameButtonId.Main_ForParents:
            // Both actions run only if the parental gate is disabled or passed.
            StartCoroutine(VerifyParentalGateAndProcessAction(GamePluginManager.ShareManager.ShowForParents));
            break;
        case GameButtonId.Main_TermsOfUse:
            StartCoroutine(VerifyParentalGateAndProcessAction(GamePluginManager.ShareManager.ShowTermsOfUse));
            break;
        default:
            ret = false;
            break;
        }
        if (!ret)
        {
            ret = base.ProcessButtonClick(pButton);
        }
        return ret;
    }

    /// <summary>
    /// Hides the app shelf and the side buttons. When map gestures are allowed, it zooms the
    /// transition panel toward the pressed button before switching scene.
    /// </summary>
    private IEnumerator TransitionEnterScene(GameSceneId pEnterSceneId, IGameUIButtonIdentifier pButton, Vector3 targetScale)
    {
        mGameMainController.ShowOrHideAppShelf(false);

        mSelectFaceButton.gameObject.SetActive(false);
        mForParentsButton.gameObject.SetActive(false);
        mTermsOfUseButton.gameObject.SetActive(false);

        if (GamePluginManager.ShareManager.MapSceneAllowGesture)
        {
            mPlayStatus = PlayStatus.Animationing;
            float targetTime = 4.0f;
            Vector3 targetPosition = Vector3.zero;

            if (pButton != null)
            {
                GameUISpriteIDButton buttonItem = (GameUISpriteIDButton)pButton;
                targetPosition = buttonItem.transform.localPosition;
                // Scaling the button's local position by the negated target scale moves the panel
                // so that the button ends near the centre. For example, a button at (100, 40) with
                // scale 3 gives a target of (-300, -120).
                targetPosition.Scale(targetScale * -1);
            }

            float passedTime = 0;
            // The lerp factor passedTime / 4 reaches 1 after four seconds, and Vector3.Lerp then
            // returns the exact target, so the loop ends by then at the latest. Because each frame
            // eases from the current value, most of the motion happens early.
            while (mSceneTransPlayer.transform.localScale != targetScale)
            {
                passedTime += Time.deltaTime;

                mSceneTransPlayer.transform.localScale = Vector3.Lerp(mSceneTransPlayer.transform.localScale, targetScale, passedTime / targetTime);

                mSceneTransPlayer.transform.localPosition = Vector3.Lerp(mSceneTransPlayer.transform.localPosition, targetPosition, passedTime / targetTime);
                yield return new WaitForEndOfFrame();
            }
        }

        // Scenes other than Store are announced to the main controller, and play ends, which stops
        // input on the map.
        if (pEnterSceneId == GameSceneId.Store)
        {
            StartCoroutine(mStoreController.UpdateProductInfosAndEnterStore(true));
        }
        else
        {
            GameMainController.SharedController.WillSwitchNextScene(pEnterSceneId);
            PlayEnd();
        }
    }

    /// <summary>
    /// Runs when the invitation finishes and zooms toward the Prince button, as a click on it
    /// would.
    /// </summary>
    private void OnInvitationFinished()
    {
        StartCoroutine(TransitionEnterScene(GameSceneId.SelectPlace, mRedCarpetButton, new Vector3(2.5f, 2.5f, 2.5f)));
    }

    /// <summary>
    /// Does nothing for a null action. Otherwise it blocks input with VerifyParentalGate, waits for
    /// the gate coroutine if the gate is enabled (its callback stores the result), runs the action
    /// only on success, and returns to Play either way.
    /// </summary>
    private IEnumerator VerifyParentalGateAndProcessAction(System.Action pAction)
    {
        if (null == pAction)
        {
            yield break;
        }

        mPlayStatus = PlayStatus.VerifyParentalGate;
        bool isVerifyed = !GamePluginManager.ShareManager.IsParentalGateEnabled;
        if (!isVerifyed)
        {
            yield return StartCoroutine(GamePluginManager.ShareManager.ShowParentalGate(isverified => { isVerifyed = isverified; }));
        }

        if (isVerifyed)
        {
            pAction();
        }

        mPlayStatus = PlayStatus.Play;
    }

    private void AddButtonActivitesNumberCount(string pButtonParam)
    {
        if (string.IsNullOrEmpty(pButtonParam))
        {
            return;
        }
    }

    #region UI Callback
    /// <summary>
    /// UI touches require Play status, no daily present in progress and a finished popup flow
    /// before the base is consulted.
    /// </summary>
    protected override bool AllowUITouch
    {
        get
        {
            if (mPlayStatus != PlayStatus.Play)
            {
                return false;
            }
            if (mInvitationController != null && mInvitationController.DailyPresentIsProcessing)
            {
                return false;
            }
            if (!mPopupFinished)
            {
                return false;
            }
            return base.AllowUITouch;
        }
    }

    /// <summary>
    /// Runs when the transition has appeared. It shows the parent buttons and the invitation card
    /// or remaining time, then opens input by setting Play.
    /// </summary>
    private void OnSceneTransitionAppeared(TallenorUITransitionPlayer pPanel)
    {
        mForParentsButton.gameObject.SetActive(true);
        mTermsOfUseButton.gameObject.SetActive(true);
        mInvitationController.ShowInvitationCardOrRemainTime();
        mPlayStatus = PlayStatus.Play;
    }

    /// <summary>
    /// Unlike the touch checks, this ignores mPopupFinished but also waits until store product info
    /// has finished updating.
    /// </summary>
    private bool SceneIsIdling
    {
        get
        {
            if (mPlayStatus != PlayStatus.Play)
            {
                return false;
            }
            if (mStoreController.StoreProductInfoIsUpdating)
            {
                return false;
            }
            if (mInvitationController != null && mInvitationController.DailyPresentIsProcessing)
            {
                return false;
            }
            return true;
        }
    }

    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();
        // Adds tap, drag and pinch to the base gesture types.
        mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag | TallenorGestureType.Pinch;
    }

    /// <summary>
    /// Uses the same gates as AllowUITouch, but returns true once they pass without consulting the
    /// base.
    /// </summary>
    protected override bool AllowSceneTouch
    {
        get
        {
            if (mPlayStatus != PlayStatus.Play)
            {
                return false;
            }
            if (mInvitationController != null && mInvitationController.DailyPresentIsProcessing)
            {
                return false;
            }
            if (!mPopupFinished)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Adds nothing to the base tap handling and returns the base's result.
    /// </summary>
    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        if (base.ProcessSceneTapAfterBase(pTapGesture))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Last screen position of the current drag or pinch. Each update pans by the difference from
    /// this position and then stores the new one.
    /// </summary>
    private Vector3 mHitPointPos;
    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        if (base.ProcessSceneDragAfterBase(pDragGesture))
        {
            return true;
        }
        // allow
        if (!GamePluginManager.ShareManager.MapSceneAllowGesture)
        {
            // With map gestures disabled, the drag is still reported as handled, so nothing else
            // reacts to it.
            return true;
        }
        // procress inspire
        switch (pDragGesture.Phase)
        {
        case ContinuousGesturePhase.Started:
            {
                mHitPointPos = pDragGesture.Position;
            }
            break;
        case ContinuousGesturePhase.Updated:
            {
                Vector3 screenHitPointPos = pDragGesture.Position;
                Vector3 offset = screenHitPointPos - mHitPointPos;

                mHitPointPos = screenHitPointPos;

                // Drag pans at the current scale, read from the x component because the scale is
                // kept uniform.
                UpdateFingerGestureTransform(offset, mFingerGestureTrans.localScale.x);
            }
            break;
        case ContinuousGesturePhase.Ended:
            {
                // Reports the finished drag so the gesture prompt knows it was used.
                mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Drag);
            }
            break;
        }
        return true;
    }

    protected override bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture)
    {
        if (base.ProcessScenePinchAfterBase(pPinchGesture))
        {
            return true;
        }
        // allow
        if (!GamePluginManager.ShareManager.MapSceneAllowGesture)
        {
            return true;
        }
        // procress inspire
        switch (pPinchGesture.Phase)
        {
        case ContinuousGesturePhase.Started:
            {
                mHitPointPos = pPinchGesture.Position;
            }
            break;
        case ContinuousGesturePhase.Updated:
            {
                // Pinch changes the scale multiplicatively. A delta of 50 at scale 1 gives 1 * (1
                // + 0.1) = 1.1. The result is kept between 0.5 and 2, and
                // UpdateFingerGestureTransform may raise it further so the map covers the screen.
                float deltaScale = mFingerGestureTrans.localScale.x * (1 + pPinchGesture.Delta * 0.002f);
                deltaScale = Mathf.Clamp(deltaScale, 0.5f, 2.0f);

                Vector3 screenHitPointPos = pPinchGesture.Position;
                Vector3 offset = screenHitPointPos - mHitPointPos;

                mHitPointPos = screenHitPointPos;

                // Unlike drag, the pan offset here is multiplied by the new scale.
                UpdateFingerGestureTransform(offset * deltaScale, deltaScale);
            }
            break;
        case ContinuousGesturePhase.Ended:
            {
                mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Pinch);
            }
            break;
        }
        return true;
    }

    /// <summary>
    /// Applies a uniform scale no smaller than the clamp scales, then moves the transform by the
    /// screen offset. Its screen centre is clamped so the scaled map's edges stay at or beyond the
    /// screen edges. For example, on a 1000 px wide screen with a map 1200 px wide after scaling,
    /// the centre may range from 400 to 600 px.
    /// </summary>
    private void UpdateFingerGestureTransform(Vector3 pOffset, float pScale)
    {
        Camera cam = NGUITools.FindCameraForLayer(mFingerGestureTrans.gameObject.layer);
        // clamp
        float scale = Mathf.Max(pScale, mClampScaleX, mClampScaleY);
        float scaleWidth = mLimitWidth * scale;
        float scaleHeight = mLimitHeight * scale;

        Vector3 adjustBottomScreenPost = new Vector3(Screen.width / 2 - (scaleWidth - Screen.width) / 2, Screen.height / 2 - (scaleHeight - Screen.height) / 2, 0);
        Vector3 adjustTopScreenPost = new Vector3(Screen.width / 2 + (scaleWidth - Screen.width) / 2, Screen.height / 2 + (scaleHeight - Screen.height) / 2, 0);

        Vector3 fingerScreenPost = cam.WorldToScreenPoint(mFingerGestureTrans.position) + pOffset;
        fingerScreenPost.x = Mathf.Clamp(fingerScreenPost.x, adjustBottomScreenPost.x, adjustTopScreenPost.x);
        fingerScreenPost.y = Mathf.Clamp(fingerScreenPost.y, adjustBottomScreenPost.y, adjustTopScreenPost.y);

        mFingerGestureTrans.localScale = Vector3.one * scale;
        mFingerGestureTrans.position = cam.ScreenToWorldPoint(fingerScreenPost);
    }

    /// <summary>
    /// Marks the first tutorial as shown when that type is requested, then creates the popup under
    /// the select-face object at zero scale and at that object's position. Over one second it
    /// tweens to full size and toward a new local x. Popup sounds follow the music setting, the
    /// popup's buttons go to the tutorial handlers, and a screen mask stays up until HideTutorial
    /// runs.
    /// </summary>
    private void ShowTutorial(GameTutorialType pType)
    {
        if (pType == GameTutorialType.Tutorial_1)
        {
            mData.mFristTutorialShowed = true;
        }

        mTutorialObj = TallenorGlobalDefs.AddChild(mSelectFaceTrans.gameObject, PopupTutorial);     
        mTutorialObj.transform.localScale = Vector3.zero;
        mTutorialObj.transform.position = mSelectFaceTrans.position;
           
        UIPlaySound[] sounds = mTutorialObj.GetComponentsInChildren<UIPlaySound>();
		foreach (UIPlaySound sound in sounds)
		{
			sound.enabled = TallenorGlobalDefs.Settings_MusicIsOn;
		}

        Vector3 targetPosition = mTutorialObj.transform.localPosition;
        targetPosition.x = -mSelectFaceTrans.localPosition.x;
        
		iTween.ScaleTo(mTutorialObj, iTween.Hash("scale", Vector3.one, "time", 1f, "easetype", iTween.EaseType.easeOutBack));
        iTween.MoveTo(mTutorialObj, iTween.Hash("position", targetPosition, "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeOutBack));
        GameUITutorialPopupData data = mTutorialObj.GetComponentInChildren<GameUITutorialPopupData>();
        data.TutorialType = pType;

        GameUISpriteIDButton[] buttons = mTutorialObj.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton button in buttons)
        {
            button.onWidgetClicked += OnTutorialButtonClicked;
            button.onWidgetPressed += OnTutorialButtonPressed;
        }

        mGameMainController.ShowScreenMask(true);
    }

    /// <summary>
    /// Destroys any open popup and clears the reference, which ProcessBackEvent uses to tell
    /// whether a tutorial is open. The screen mask is hidden in every case.
    /// </summary>
    private void HideTutorial()
    {
        if (mTutorialObj != null)
        {
            Destroy(mTutorialObj);
			mTutorialObj = null;
        }
        mGameMainController.ShowScreenMask(false);
    }

    /// <summary>
    /// On a first run, the first tutorial follows the closing of the select-face popup.
    /// </summary>
    private void OnSelectFacePopupFinished()
    {
        if (mData.isFristOpenGame == 0)
        {
            ShowTutorial(GameTutorialType.Tutorial_1);
        }
    }

    /// <summary>
    /// GoDance leaves the first-run flag at zero, so the next PlayStart on the map runs the flow
    /// again; since mFristTutorialShowed is already set, it then opens the second tutorial. GoFace
    /// and Colse save the flag to PlayerPrefs and the game record, and only Colse stays on the map
    /// and unblocks input.
    /// </summary>
    private void OnTutorialButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        IGameUIButtonIdentifier button = pButton as IGameUIButtonIdentifier;

        switch (button.ButtonId)
        {
        case GameButtonId.Tutorial_GoDance:
            HideTutorial();
            mGameMainController.ShowOrHideAppShelf(false);
            EnterGameScene(GameSceneId.SelectPlace);
            break;
        case GameButtonId.Tutorial_GoFace:
            HideTutorial();
            mData.isFristOpenGame = 1;
            PlayerPrefs.SetInt("isFristOpenGame", mData.isFristOpenGame);
            mData.SaveRecord();
            mGameMainController.ShowOrHideAppShelf(false);
            EnterGameScene(GameSceneId.Dress);
            break;
        case GameButtonId.Tutorial_Colse:
            HideTutorial();
            mData.isFristOpenGame = 1;
            PlayerPrefs.SetInt("isFristOpenGame", mData.isFristOpenGame);
            mData.SaveRecord();
            mPopupFinished = true;
            break;
        }
    }
    /// <summary>
    /// Mirrors the press state onto the tutorial button.
    /// </summary>
    private void OnTutorialButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
    {
        pButton.Pressed = pIsDown;
    }

    /// <summary>
    /// Freezes scaled time while the app is paused. This also stalls the zoom loop, which is driven
    /// by Time.deltaTime, and WaitForSeconds delays.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    #endregion
    #region Store purchase
    /// <summary>
    /// Only successful purchases and restores re-check the locks, and only for Photo, SPA and
    /// Prince. The invitation display is refreshed afterwards.
    /// </summary>
    private void OnStoreProcessEvent(GameStoreController.EventState pState)
    {
        if (pState == GameStoreController.EventState.BuySuccessful || pState == GameStoreController.EventState.Restored)
        {
            bool showLockFlag = false;
            GameUISpriteIDButton[] buttonItems = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
            foreach (GameUISpriteIDButton buttonItem in buttonItems)
            {
                switch (buttonItem.buttonId)
                {
                case GameButtonId.Map_Photo:
                    showLockFlag = GameData.SharedData.IsSceneAllowEnter(GameSceneId.Photo);
                    ShowLockFlag(buttonItem, !showLockFlag);
                    break;
                case GameButtonId.Map_SPA:
                    showLockFlag = GameData.SharedData.IsSceneAllowEnter(GameSceneId.Spa);
                    ShowLockFlag(buttonItem, !showLockFlag);
                    break;
                case GameButtonId.Map_Prince:
                    showLockFlag = GameData.SharedData.IsSceneAllowEnter(GameSceneId.SelectPlace);
                    ShowLockFlag(buttonItem, !showLockFlag);
                    break;
                }
            }
            mInvitationController.UpdateInvitationCardOrRemainTime();
        }
    }
    #endregion

    /// <summary>
    /// Reuses the purchase path to refresh the locks and the invitation after the price labels
    /// update.
    /// </summary>
    public override void UpdateStoreProductItemPriceLabels()
    {
        base.UpdateStoreProductItemPriceLabels();
        OnStoreProcessEvent(GameStoreController.EventState.BuySuccessful);
    }

	/// <summary>
	/// Loads and instantiates the retaus prefab from Resources. Only when the result is a
	/// GameObject does it hook the finished callback and mark retaus as processing, so that the
	/// back key is routed to it.
	/// </summary>
	private void showRetaus()
	{
		GameObject tRetausObj = Instantiate (Resources.Load ("common_retaus")) as GameObject;
		if (tRetausObj != null) {
			mGameRetaus = tRetausObj.GetComponent<GameRetaus>();
			mGameRetaus.onRetausProcessFinished += OnRetausProcessFinished;
			mRetausIsProcessing = true;
		}

	}

	/// <summary>
	/// Clears the flag so the back key returns to the map's own handling.
	/// </summary>
	private void OnRetausProcessFinished()
	{
		mRetausIsProcessing = false;
	}
    #endregion

    /// <summary>
    /// None is the state before the transition appears and after PlayEnd.
    /// </summary>
    private enum PlayStatus
    {
        None = 0,
        Play = 1,
        Animationing = 2,
        VerifyParentalGate = 3,
    }
}
