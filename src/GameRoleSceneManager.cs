/*
 * Runs a character dress-up and face-editing scene on top of GameSceneManagerBase. The
 * MainController setter caches the character transforms and idle-animation player, and it must run
 * before Init, because Init and InitContent use those fields without null checks. The base class's
 * Init, Clean and Play overrides show the character, build mirrored backgrounds, set up the
 * sliders and switch music. Touch input is accepted only while mPlayStatus is DressPlay, which
 * lasts from PlayStart to PlayEnd. Drags rotate or pose the character, and face edits reported
 * through GameFaceController.ChangeFaceEnd are mapped back onto the slider values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using TallenorPlay;

using RenreRia.SceneManagement;
using RenreRia.SystemUtils;
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;
using TallenorPalette;

/// <summary>
/// 妆扮场景管理器
/// </summary>

public class GameRoleSceneManager : GameSceneManagerBase{
    /// <summary>
    /// AllowSceneTouch and AllowUITouch both read this; PlayStart sets DressPlay and PlayEnd sets
    /// None, so input is refused before the scene starts and after Next is pressed.
    /// </summary>
    private PlayStatus mPlayStatus;
    private GameData mData;

    private TallenorDressController mDressController;

    private Transform mCharacterRootTrans;
    private Transform mCharacterTrans;
    private TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;

    public string backgroundResourceName;
    private UITexture mBackground;
    private Transform mBackgroundTrans;
    private float    mBackgroundEdgeRatio;               // 背景图片长宽比
    private float    mBackgroundUpperEdgeScreenPosY;     // 背景图片上边缘屏幕Y位置
    private float    mBackgroundLowerEdgeScreenPosY;     // 背景图片下边缘屏幕Y位置
    #region 分类按钮
    private bool mContentIsFocusing;     // 正在聚焦
    private bool mContentFocusForceStop; // 强制停止聚焦
    #endregion

    private UISlider[] mUiSliders;
    private GameSliderDrag[] mSliderDrags;

    /// <summary>
    /// Holds the vertical delta from the first frame of a drag. Its sign picks the pose (zero or
    /// above looks up, below bows), and on release the same sign picks the matching reverse
    /// animation.
    /// </summary>
    private float mDelataMoveY=0;
    /// <summary>
    /// Becomes true once a vertical drag has started a pose, so the pose starts only once per drag.
    /// It is cleared on drag start and drag end.
    /// </summary>
    private bool mAniPlayed=false;
    /// <summary>
    /// Set once when a drag starts and kept for the whole drag, so a drag cannot switch between
    /// rotating and posing partway through.
    /// </summary>
    private bool mIsDragRotating=false;

    private Vector3 mHitPointPos;
    private Vector3 mHitPointOffset;

    GameObject mSliderPanelObj;
    GameChangeFace[] mGameChangeFace;

    private GameUISelectFaceButton mSelectFaceButton;
    private UITexture mLeftBgTexture;
    private UITexture mRightBgTexture;
    /// <summary>
    /// Marks the right-hand UI strip: 376 units wide on a 768-high reference, scaled by screen
    /// height. For example, a 2048x1536 screen gives a scale of 2, a width of 752 and a left edge
    /// at x=1296. The rect is computed once, when the object is constructed.
    /// </summary>
    Rect uiRect = new Rect(Screen.width - 376 * (Screen.height / 768f),0,376*(Screen.height/768f), Screen.height);

    private enum PlayStatus {
        None,
        DressPlay
    }

    /// <summary>
    /// The cached fields are filled only when the base setter leaves mGameMainController non-null.
    /// The idle player is looked up on the character transform and is not checked for null.
    /// </summary>
    public override RenreRia.SceneManagement.ITallenorSceneManagerController MainController{
        set{
            base.MainController = value;
            if (mGameMainController != null){
                mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
                mCharacterTrans = mGameMainController.SceneCharacterTrans;

                mCharacterAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();

            }
        }
    }

    #region 初始化
    protected override void Init (){

        // 先调用基类的部分
        base.Init ();

        mDressController = TallenorDressController.SharedController;

        mData = GameData.SharedData;

        // 显示角色
        mCharacterRootTrans.gameObject.SetActive(true );
        mCharacterTrans.gameObject.SetActive(true );
    }

    protected override void InitSceneElementTypes (){
        base.InitSceneElementTypes ();
        // The flags are OR-ed onto the base set, so any element types the base class already owns
        // are kept.
        mOwnedSceneElementTypes |= SceneElementType.UI |
            SceneElementType.Content |
            SceneElementType.Background;
    }

    #region Viewport
    #endregion Viewport

    protected override void InitBackgroundDistance(){
        base.InitBackgroundDistance();
        // Brings the background closer than the base value by dividing it by 1.5. For example, a
        // base distance of 15 becomes 10.
        mBackgroundDistance /= 1.5f;
    }

    protected override void InitBackground () {
        // A missing name is only logged; setup continues and the mirrored textures are built with
        // the same empty name.
        if (string.IsNullOrEmpty(backgroundResourceName))
            Debug.LogError("Background image is not set!!!");

        base.InitBackground ();
        mLeftBgTexture = GenerateMirrorBackgroundUiTexture(Vector3.one, 0, true, backgroundResourceName);
        mRightBgTexture = GenerateMirrorBackgroundUiTexture(Vector3.one, 0, false, backgroundResourceName);
    }

    /// <summary>
    /// Each destroyed texture field is set to null, so a second cleanup call skips it. The base
    /// cleanup runs last.
    /// </summary>
    protected override void CleanBackground () {
        if(mBackground != null) {
            UnityEngine.Object.Destroy(mBackground.gameObject);
            mBackground = null;
        }
        if (mLeftBgTexture != null)
        {
            UnityEngine.Object.Destroy(mLeftBgTexture.gameObject);
            mLeftBgTexture = null;
        }
        if (mRightBgTexture != null)
        {
            UnityEngine.Object.Destroy(mRightBgTexture.gameObject);
            mRightBgTexture = null;
        }
        base.CleanBackground ();
    }    



    #endregion

    #region Content

    protected override void InitContent () {
        base.InitContent ();

        // Refreshes the dressed style items. It then stops the idle animation and loads the
        // makeup-pose animation data into the idle player.
        mDressController.UpdateStyleItems(true, true, true);

        mDressController.StopCharacterIdleAnimation(false );
        mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterMakeupPoseAnimPlayerData, true, true);

        // 与分类单品容器背景同样策略
        mCharacterRootTrans.transform.position = new Vector3(0.2f, -3.2f, 0);
        // CleanContent puts the position and scale back to zero and one, so entering this scene
        // again starts from the same pose.
        mCharacterRootTrans.transform.localScale = new Vector3(6, 6, 6);
        mCharacterTrans.transform.localEulerAngles = Vector3.zero;

        // This subscribes to a static event. The matching unsubscribe in CleanContent is needed;
        // without it the event keeps calling SetProgressBarValue on a manager that has left the
        // scene.
        GameFaceController.ChangeFaceEnd += SetProgressBarValue;
    }

    protected override void CleanContent () {
        #region 容器中的内容
        // 结束角色待机动作
        if (mDressController != null) mDressController.StopCharacterIdleAnimation(true );
        #endregion
        // 资源省着点用，离开模块时隐藏
        if(mCharacterTrans != null) mCharacterTrans.gameObject.SetActive(false );

        if(mCharacterRootTrans != null) {
            mCharacterRootTrans.transform.position = Vector3.zero;
            mCharacterRootTrans.transform.localScale = Vector3.one;
            mCharacterRootTrans.gameObject.SetActive(false );
        }

        GameFaceController.ChangeFaceEnd -= SetProgressBarValue;

        base.CleanContent ();
    }
    #endregion

    #region UI
    protected override void InitUI () {
        base.InitUI ();
        mUiRootTrans.gameObject.name = "UI Root (2D) - Role";

        // The music flag is read once here. Every button and slider sound component is enabled or
        // disabled to match it.
        bool ttempMusicIsOn = mMainController.MusicIsOn;

        mSliderPanelObj = GameObject.FindWithTag("UIPanel_Slider");


        // The slider order returned here is the index shared by mUiSliders, mSliderDrags and
        // mData.mUisliderValue.
        mUiSliders = mSliderPanelObj.GetComponentsInChildren<UISlider>();

        mSliderDrags = new GameSliderDrag[mUiSliders.Length];

        GameUISpriteIDButton[] spriteButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton tempButton in spriteButtons) {
			// Only the Role_Plastic button carries the select-face popup. Its completion handler
			// turns the colour slider back on.
			if(tempButton.buttonId == GameButtonId.Role_Plastic) {
                mSelectFaceButton = tempButton.GetComponent<GameUISelectFaceButton>();
                mSelectFaceButton.onSelectFacePopupFinished += OnSelectFacePopupFinished;
            }

            tempButton.onWidgetClicked += OnSpriteButtonClicked;
            tempButton.onWidgetPressed += OnSpriteButtonPressed;

			UIPlaySound thisPlaySound = tempButton.GetComponent<UIPlaySound>();
			if(thisPlaySound != null) {
				thisPlaySound.enabled = ttempMusicIsOn;
			}
        }

		// Restores the first 11 sliders from saved data. There must be at least 11 sliders and at
		// least 11 saved values, or indexing throws.
		for(int i=0;i<11;i++)
		{
			mUiSliders[i].value = mData.mUisliderValue[i];
		}

	    //控制整体滑动的
	    for (int i = 0; i < mUiSliders.Length; i++)
	    {
	        mSliderDrags[i] = mUiSliders[i].GetComponentInChildren<GameSliderDrag>();

	        //用于初始化进度条
	        float tempDesX = 280*mUiSliders[i].value+12;
	        float temp_desY = mSliderDrags[i].transform.localPosition.y;
	        mSliderDrags[i].mDragDisValue = tempDesX;
	        mSliderDrags[i].transform.localPosition = new Vector3(tempDesX, temp_desY);      

			//滑动条按钮声音控制
			mSliderDrags[i].gameObject.GetComponentInChildren<UIPlaySound>().enabled = ttempMusicIsOn;
	    }

        // The SkinnedMeshRenderer result is used as a bool. When a Suit item is worn, the first
        // slider (the colour slider) is disabled once the face controller reaches Playing.
        if (FindCurDressedStyleMeshRenderer(mData.GetCategoryName(GameDressSubCategory.Suit)))
        {
            StartCoroutine(SetColorProgressBarEnable(mUiSliders[0].gameObject, false));   
        }       
    }

    protected override void CleanUI () {
        base.CleanUI ();
        #region 分类弹出框

        #endregion
    }

    #endregion

    #region 播放控制
    protected override void PlayStart () {
        base.PlayStart ();
		GameMainController.SharedController.PlayBgMusic (GameData.SharedData.BgMusicResourceName (GameBgMusicType.Spa), true);
        mPlayStatus = PlayStatus.DressPlay;
    }

    protected override void PlayUpdate () {

    }

    protected override void PlayEnd () {
        mPlayStatus = PlayStatus.None;
        base.PlayEnd ();
    }
    #endregion

    #region 逻辑实现

    protected override void InitSceneGestureTypes (){
        base.InitSceneGestureTypes ();
        mValidGestureTypes |= TallenorGestureType.Tap | 
            TallenorGestureType.Drag |
            TallenorGestureType.Pinch;
    }

    protected override bool AllowSceneTouch{
        get{
            Debug.Log("mPlayStatus is:" + mPlayStatus);
            if (mPlayStatus != PlayStatus.DressPlay) {
                return false;
            }
            
            // Scene touches are also refused while store product info is being updated.
            if (mStoreController.StoreProductInfoIsUpdating) return false;

            return base.AllowSceneTouch;
        }
    }

    protected override bool AllowUITouch{
        get{
            if(mPlayStatus != PlayStatus.DressPlay) {
                return false;
            }
            return base.AllowUITouch;
        }
    }

    #region Scene
    /// <summary>
    /// Every tap is reported as handled, whatever the base returns.
    /// </summary>
    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture){
        if (base.ProcessSceneTapAfterBase(pTapGesture)) return true;

        return true;
	}

    protected override bool ProcessSceneDragAfterBase (DragGesture pDragGesture) {
        if (base.ProcessSceneDragAfterBase(pDragGesture)) return true;

        // Each drag phase inside the UI strip is left unhandled, so the sliders there get the
        // finger instead of the character; only the end of a drag that began a pose is taken,
        // so the pose returns wherever the finger is released.
        if (uiRect.Contains(pDragGesture.Position)
            && !(pDragGesture.Phase == ContinuousGesturePhase.Ended && mAniPlayed))
        {
            return false;
        }

        switch (pDragGesture.Phase) {
            case ContinuousGesturePhase.Started:
                if (mContentIsFocusing) {
                    mContentFocusForceStop = true;
                }

                // The direction comes from the first delta only. A delta of (5,-2) means rotate; a
                // delta of (1,-4) means a vertical pose, here a bow because y is negative.
                mIsDragRotating = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y);
                mDelataMoveY = pDragGesture.DeltaMove.y;

                mAniPlayed = false;
                break;
            case ContinuousGesturePhase.Updated:
                if (mIsDragRotating)
                {
                    // Turns the character about Y by minus half the horizontal delta; for example,
                    // dx=10 turns it by -5 degrees.
                    mCharacterTrans.Rotate(0, -pDragGesture.DeltaMove.x / 2, 0);
                }
                else
                {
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
                break;
            case ContinuousGesturePhase.Ended:
                // The drag is reported as used to the gesture prompt on every drag end, whether it
                // rotated, posed or did neither.
                mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Drag);
                if (!mIsDragRotating && mAniPlayed)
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
                mAniPlayed = false;
                break;
        }       

        return true;
    }

    /// <summary>
    /// Plays the reverse clip and waits for its length. It then re-enables the idle player that
    /// StopAniPlayOperationAni turned off and switches it back to idle animation.
    /// </summary>
    IEnumerator PalyOperationAnimation(string pAnimationName)
    {
        mCharacterTrans.GetComponent<Animation>().Play(pAnimationName);
        AnimationClip tAnimationClip = mCharacterTrans.GetComponent<Animation>().GetClip(pAnimationName);
        yield return new WaitForSeconds(tAnimationClip.length);
        mCharacterAnimationPlayer.enabled = true;
        mCharacterAnimationPlayer.SwitchAnimation(true);
    }

    /// <summary>
    /// The idle player is stopped and disabled so it cannot override the pose clip while the finger
    /// is still down.
    /// </summary>
    void StopAniPlayOperationAni(string pAnimationName)
    {
        mCharacterAnimationPlayer.StopAnimation();
        mCharacterAnimationPlayer.enabled = false;
        mCharacterTrans.GetComponent<Animation>().Play(pAnimationName);
    }
    #endregion

    #region 按键流程
    /// <summary>
    /// The base handler goes first, then the face popup. If neither takes the event, the scene goes
    /// back to the map; the event is always reported as handled.
    /// </summary>
    public override bool ProcessBackEvent (){
        if (base.ProcessBackEvent ()) return true;

        if (mSelectFaceButton != null && mSelectFaceButton.ProcessBackEvent()) return true;

		EnterGameScene (GameSceneId.Map);
        return true;
    }

    /// <summary>
    /// Next and Reset are handled here; any other button id falls through to the base handler.
    /// </summary>
    protected override bool ProcessButtonClick (IGameUIButtonIdentifier pButton) {

        bool ttempProcessResult = true;

        switch (pButton.ButtonId) {
			case GameButtonId.Common_Next:
				GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Spa);
				// Ending play here sets mPlayStatus to None, so touches are refused while the
				// switch to the Spa scene is pending.
				PlayEnd();
				break;
			case GameButtonId.Role_Reset:			
				RandRoleStatus();
				break;
			default: {
				ttempProcessResult = false;
				break;
				}
        }

        if (!ttempProcessResult) {
            ttempProcessResult = base.ProcessButtonClick (pButton);
        }

        return ttempProcessResult;
    }
    #endregion 按键流程
    #endregion 逻辑实现

    /// <summary>
    /// Asks to re-enable the colour slider. SetColorProgressBarEnable still keeps it disabled if a
    /// Suit is worn.
    /// </summary>
    private void OnSelectFacePopupFinished()
    {
        StartCoroutine(SetColorProgressBarEnable(mUiSliders[0].gameObject,true));
    }

    #region 控制滑动条滑动
    //整体控制

    private void RandRoleStatus()
	{
		// Gives every slider a random value and moves its handle using the same 280*v+12 rule.
		// mData.mUisliderValue is not written here.
		for(int i = 0; i< mUiSliders.Length; i++)
		{
			mUiSliders[i].value = UnityEngine.Random.Range(0.0f, 1.0f);

	        //用于初始化进度条
	        float tempDesX = 280 * mUiSliders[i].value + 12;
	        float temp_desY = mSliderDrags[i].transform.localPosition.y;
	        mSliderDrags[i].mDragDisValue = tempDesX;
	        mSliderDrags[i].transform.localPosition = new Vector3(tempDesX, temp_desY);
		}
	}

    void SetProgressBarValue()
    {
        // The GameChangeFace components are looked up on the first event only and reused after
        // that.
        if (mGameChangeFace == null)
        {
            mGameChangeFace = mSliderPanelObj.GetComponentsInChildren<GameChangeFace>();          
        }  

        for (int i = 0; i < mGameChangeFace.Length; i++)
        {
            UISlider currentUISlider = mGameChangeFace[i].gameObject.GetComponent<UISlider>();
            ChangeProgressBarValue(mGameChangeFace[i].index, currentUISlider, GameFaceController.SharedController.SelectFaceMode);
        }
    }

    /// <summary>
    /// Maps each slider's index to a field of the current face mode. Hair and skin colour use their
    /// progressValue directly; the other indices combine a pair of values through
    /// GetProgressBarValue. Any index outside 0 to 10 leaves the slider at 0.5.
    /// </summary>
    void ChangeProgressBarValue(int pGameChangeFaceIndex,UISlider pCurrentUISlider,SelectFaceModes pSelectFaceMode)
    {
        float tUISliderValue=0.5f;
        switch (pGameChangeFaceIndex)
        {
            case 0:
                tUISliderValue = pSelectFaceMode.hairColor.progressValue;
                break;
            case 1:
                tUISliderValue = pSelectFaceMode.skinColor.progressValue;
                break;
            case 2:
                tUISliderValue = GetProgressBarValue(pSelectFaceMode.faceBig, pSelectFaceMode.faceLitte);
                break;
            case 3:
                tUISliderValue = GetProgressBarValue(pSelectFaceMode.eyeUp, pSelectFaceMode.eyeDown);
                break;
            case 4:
                tUISliderValue = GetProgressBarValue(pSelectFaceMode.eyeWidth, pSelectFaceMode.eyeNarrow);
                break;
            case 5:
                tUISliderValue = GetProgressBarValue(pSelectFaceMode.noseDown, pSelectFaceMode.noseUp);
                break;
            case 6:
                tUISliderValue = GetProgressBarValue(pSelectFaceMode.noseWidth, pSelectFaceMode.noseNarrow);
                break;
            case 7:
                tUISliderValue = GetProgressBarValue(pSelectFaceMode.noseHigh, pSelectFaceMode.noseLow);
                break;
            case 8:
                tUISliderValue = GetProgressBarValue(pSelectFaceMode.mouthThick, pSelectFaceMode.mouthThin);
                break;
            case 9:
                tUISliderValue = GetProgressBarValue(pSelectFaceMode.mouthWidth, pSelectFaceMode.mouthNarrow);
                break;
            case 10:
                tUISliderValue = GetProgressBarValue(pSelectFaceMode.chinLong, pSelectFaceMode.chinShort);
                break;
        }

        pCurrentUISlider.value = tUISliderValue;
    }

    /// <summary>
    /// A non-zero first argument wins: 0.5 - first/200, so 40 gives 0.3 and -40 gives 0.7.
    /// Otherwise the result is (second+100)/200, so 60 gives 0.8 and 0 gives 0.5. The result is
    /// clamped to the range 0 to 1.
    /// </summary>
    float GetProgressBarValue(float pLittleValue,float pBigValue)
    {
        float tValue;
        if (pLittleValue!=0)
        {
            tValue = 0.5f - pLittleValue / 200;
        }
        else
        {
            tValue = (pBigValue + 100) / 200f;
        }
        if (tValue > 1)
        {
            return 1;
        }
        if(tValue < 0)
        {
            return 0;
        }
        return tValue;
    }

    IEnumerator SetColorProgressBarEnable(GameObject pGo,bool pStatus)
    {
        // Polls at the end of each frame until the face controller is Playing, so the colours set
        // below are not applied too early.
        while (GameFaceController.SharedController.mPlayStatus != GameFaceController.PlayStatus.Playing)
        {
            yield return new WaitForEndOfFrame();
        }

        // When enabling while a Suit is still worn, the coroutine exits and the slider stays
        // disabled.
        if (FindCurDressedStyleMeshRenderer(mData.GetCategoryName(GameDressSubCategory.Suit)) && pStatus)
        {
            yield break;
        }

        // Turns the colliders off or on so a disabled slider cannot be touched.
        BoxCollider[] tBoxColliders=pGo.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider tBoxCollider in tBoxColliders)
        {
            tBoxCollider.enabled = pStatus;
        }

        Color tSpriteColor;
        if (pStatus)
        {
            tSpriteColor = Color.white;
        }
        else
        {
            tSpriteColor = Color.gray;
        }

   

        UISprite[] tUISprites = pGo.GetComponentsInChildren<UISprite>();
        foreach (UISprite tUISprite in tUISprites)
        {
            // When enabling, the sprite tagged HairSliderColor gets a blue tint (65,176,240) and
            // the others go back to white. When disabling, sprites turn gray. Sprites that carry a
            // Collider keep their colour in both cases.
            if (pStatus && tUISprite.gameObject.tag == "HairSliderColor")
            {    
                tUISprite.color = new Color(65 / 255f, 176 / 255f, 240 / 255f, 1);
            }
            else
            {
                if (tUISprite.gameObject.GetComponent<Collider>()==null)
                {
                    tUISprite.color = tSpriteColor;
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Returns the first dressed item's renderer whose category matches the name, ignoring case. It
    /// returns null for an empty name or when nothing matches; callers use it as a bool through
    /// UnityEngine.Object's implicit conversion.
    /// </summary>
    private SkinnedMeshRenderer FindCurDressedStyleMeshRenderer(string categoryName)
    {
        if (string.IsNullOrEmpty(categoryName))
        {
            return null;
        }

        foreach (var item in mDressController.mDressedSytleItemLinkedRenderers)
        {
            SkinnedMeshRenderer tempMeshRenderer = item.Value;
            if (tempMeshRenderer != null)
            {
                var tempCategoryItemData = mDressController.GetDressStyleCategoryItemData(tempMeshRenderer.gameObject);
                if (tempCategoryItemData != null && tempCategoryItemData.StyleItemInfo.category.Equals(categoryName, StringComparison.OrdinalIgnoreCase))
                {
                    return tempMeshRenderer;
                }
            }
        }

        return null;
    }
}  
