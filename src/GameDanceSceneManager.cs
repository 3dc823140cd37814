/*
 * Runs the dance scene from loading to the award. Init loads the dance level, and InitContent
 * places the player's character, spawns two extra dancers from mDollPrefab and hooks addScore to
 * DanceSceneButton.sendScore. After that, each phase hands over to the next through
 * ChangePlayStatus. A normal run goes CreateDancer, StartEntrance, SelectDaceHard, a difficulty
 * button, initDanceData and its download callback, StartDance, ShowDressScore and showAward, and
 * each coroutine switches to the next state when it finishes. Dancer index 0 is the player's
 * character and 1 and 2 are the spawned dancers; mAnimFlowRoles, mCharacterAnimPlayers,
 * mDanceNames, mPlayerName, mDanceScoreObj and mDancerScores all share this index. Pausing sets
 * Time.timeScale to 0, which freezes the timed dance loop, and every resume path sets it back to
 * 1.
 */
using RenreRia.DressOrganization;
using RenreRia.EmbeddedAdvertising;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[AddComponentMenu("Game/Global/Scene Manager - Main")]
public class GameDanceSceneManager : GameSceneManagerBase
{
    /// <summary>
    /// Unity level that Init loads when the scene starts; Clean replaces it by loading the level
    /// "Empty", so the dance level's objects exist only between the two.
    /// </summary>
    public string DanceLevelName = "Dance";

    /// <summary>
    /// Resources path of the prefab that showAward instantiates when the player's character wins;
    /// the GameScreenshotCapture on it reports back through OnScreenshotProcessFinished.
    /// </summary>
    public string screenshotCaptureObjectPrefabName = "common_screenshot_capture";

    /// <summary>
    /// Popup prefab that showDanceTutorial adds under the screen root; the live copy is held in
    /// mDanceTutorialObj.
    /// </summary>
    public GameObject mPopupDanceTutorial;
    /// <summary>
    /// Popup prefab that showPausePopup adds under the screen root; the live copy is held in
    /// mDancePauseObj.
    /// </summary>
    public GameObject mPopupDancePause;
    /// <summary>
    /// Non-null only while the tutorial popup is open; ProcessBackEvent checks this to decide that
    /// the back key should close it and start the dance.
    /// </summary>
    private GameObject mDanceTutorialObj;
    /// <summary>
    /// Non-null only while the pause popup is open; ProcessBackEvent checks this to resume instead
    /// of pausing again.
    /// </summary>
    private GameObject mDancePauseObj;

    // Entrance
    private bool mIsShowTimed = false;
    /// <summary>
    /// Blocks showPausePopup from stacking a second popup. Continue, Map and the back key clear it
    /// and restore Time.timeScale together.
    /// </summary>
    private bool mPaused = false;
    /// <summary>
    /// Camera rig found by tag in initDanceData. StartDance plays the rig's animation and eases the
    /// main camera toward the position child while looking at the focus child.
    /// </summary>
    private Transform mCameraDanceTrans;
    private Transform mCameraDancePosTrans;
    private Transform mCameraDanceFocusTrans;


    /// Dance

    private TallenorDanceButtonIndexData mDanceIndexData;
    /// <summary>
    /// Number of dancers, the player's character included. Several arrays are sized from it, while
    /// mDancerScores is fixed at three entries and the ranking code indexes three slots.
    /// </summary>
    private int mDancerNumber = 3;
    /// <summary>
    /// Guards the one-time setup block at the top of StartDance. DanceDataDownloadFinished resets
    /// it to false, so every fresh or retried run goes through that setup again.
    /// </summary>
    private bool mIsDancing = false;
    /// <summary>
    /// Index into mDanceIndexData.AppDatas of the next button entry to spawn. StartDance advances
    /// it, and it is reset to 0 on each new download.
    /// </summary>
    private int mCurDanceBtnIndex = 0;
    /// <summary>
    /// Time.time when the dance began. Every timed cue and button spawn compares Time.time minus
    /// this value against a number of seconds.
    /// </summary>
    private float mStartDanceTime = 0f;
    private GameObject mDancePositionObj;
    /// <summary>
    /// Exclusive upper bound for the random spa score given to the spawned dancers
    /// (Random.Range(15, 40) yields 15 to 39). It is also part of the star-rating denominator.
    /// </summary>
    private int mSpaHighScore = 40;

    /// <summary>
    /// Exclusive upper bound for the spawned dancers' random makeup score (10 to 34), and part of
    /// the star-rating denominator.
    /// </summary>
    private int mMakeupHighScore = 35;

    /// <summary>
    /// Exclusive upper bound for the spawned dancers' random dress-up score (25 to 69), and part of
    /// the star-rating denominator.
    /// </summary>
    private int mDressupHighScore = 70;

    /// <summary>
    /// Maximum dance score used in the star rating. DanceDataDownloadFinished overwrites it with
    /// three per button entry, for example 80 entries gives 240.
    /// </summary>
    public int mDanceHighScore = 240;

    /// <summary>
    /// File name under StreamingAssets that initDanceData loads. Beginner and the back key set
    /// "dance.json" and Master sets "dance_hard.json". Because it is a field, Try Again reuses the
    /// last choice.
    /// </summary>
    private string mDanceBtnStr = "dance.json";

    /// <summary>
    /// Ranking object found by tag in ShowDressScore; the score panels are added under it.
    /// </summary>
    private GameObject mScorePositionObj;
    /// <summary>
    /// RoleObject of the dancer placed first by ShowDressScore. showAward centres the award camera,
    /// the effects and the marker on it, and compares it with mAnimFlowRoles[0] to tell whether the
    /// player's character won.
    /// </summary>
    private GameObject mFirstScore;
    /// <summary>
    /// RoleObject placed second by ShowDressScore; showAward plays "angery" on it.
    /// </summary>
    private GameObject mScondScore;
    /// <summary>
    /// RoleObject placed third by ShowDressScore; showAward plays "angery" on it.
    /// </summary>
    private GameObject mThirdScore;

    /// <summary>
    /// Dance-phase score per dancer, index 0 being the player's character. addScore raises all
    /// three on each button result, and both Try Again and CleanUI zero them.
    /// </summary>
    private int[] mDancerScores = new int[3];

    /// <summary>
    /// Score labels looked up in initDanceData and rewritten on every addScore call.
    /// </summary>
    private UILabel mTallenorScoreLabel;
    private UILabel mDancer1ScoreLabel;
    private UILabel mDancer2ScoreLabel;
    private GameObject mShowTime;
    /// <summary>
    /// Particle systems under the show-time object, started at each of the two show-time cues.
    /// </summary>
    private ParticleSystem[] mShowTimeParticles;

    private UILabel mTallenorName;
    private UILabel mDance1Name;
    private UILabel mDance2Name;

    /// <summary>
    /// Pool of display names for the two spawned dancers; InitContent draws two different ones.
    /// </summary>
    public string[] mDanceName = new string[11] { "Anna", "Betty", "Diana", "Emily", "Grace", "Jenny", "Kate", "Lisa", "Susan", "Tracy", "Wendy" };

    /// <summary>
    /// Name-label objects that addScore moves between ranking slots, indexed the same way as
    /// mDancerScores.
    /// </summary>
    private GameObject[] mDanceScoreObj;



    /// <summary>
    /// Current phase. ChangePlayStatus is the only method that writes it; other code reads it to
    /// decide between pausing and leaving, or whether a tap or timer may start the award.
    /// </summary>
    private PlayStatus mPlayStatus = PlayStatus.None;

    private GameData mData;

    // Character
    private Transform mCharacterRootTrans;
    private Transform mCharacterTrans;
    public GameObject mDollPrefab;
    /// <summary>
    /// One idle animation player per dancer. Each is stopped and disabled whenever a scripted clip
    /// must play on that dancer's Animation, and re-enabled with the pose data afterwards, so the
    /// two do not fight over the same component.
    /// </summary>
    private TallenorRoleIdleAnimationPlayer[] mCharacterAnimPlayers;
    private GameObject mRoleRingObj;
    private TallenorSceneRoleAnimationFlowController mAnimFlowController;

    /// <summary>
    /// List of animation-flow clip arrays.
    /// </summary>
    private List<TallenorSceneRoleAnimFlowClipInfo[]> mCurrAnimFlowInfos;

    /// <summary>
    /// Role wrappers per dancer. RoleObject carries the Animation component that StartDance drives;
    /// index 0 wraps the player's character and is never destroyed here, while indices 1 and up are
    /// destroyed in CleanContent.
    /// </summary>
    private TallenorAnimationFlowRole[] mAnimFlowRoles;

    // Ring
    private TallenorSceneObjectFollow mCameraFollow;

    private NavMeshAgent mCharacterRootAgent;

    private bool mCharacterIsWalking = false;

    private bool mCharacterIsStoping = false;

    private UIAtlas mNeedMatchedUIAtlas;

    private TallenorUILockSwitchSpriteButtonWithStringID[] mRingButtons;
    private GameUISpriteIDButton mRingNextButton;

    // Init status for resume.
    private Vector3 mMainCameraOriginPos;
    private Quaternion mMainCameraOriginRotation;
    private Vector3 mCharacterRootOriginPos;
    private Vector3 mCharacterRootOriginScale;

    // Screenshot process.
    private GameScreenshotCapture mGameScreenshotCapture;
    /// <summary>
    /// True from the moment showAward spawns the screenshot capture until
    /// OnScreenshotProcessFinished; during that time ProcessBackEvent forwards the back key to the
    /// capture.
    /// </summary>
    private bool mIsScreenshotCapturing = false;

    // For interaction.
    private GameObject mEnvironmentRootObj;
    /// <summary>
    /// While true, IsSceneReadyForExit reports false whatever the base says.
    /// </summary>
    private bool mInteractionIsProcessing = false;
    private bool mHasWaitingContent = false;

    private Vector3 mExpectedMovePoint;

    private TallenorDressController mDressController;

    private Transform mCamera1Trans;

    private Transform mCamera2Trans;

    private Transform mCamera1PosTrans;

    private Transform mCamera2PosTrans;

    private Transform mCamera1FocusTrans;

    private Transform mCamera2FocusTrans;

    private Transform mCurCameraPosTrans;

    private Transform mCurCameraFocusTrans;

    private Transform mDanceStarTrans;
    private GameObject mBackground;
    private GameObject mBackground2;
    private GameObject mHall;

    private GameObject mDanceDragEffect;

    private Mesh mCurLongDressMesh;

    private SkinnedMeshRenderer mCurSkinMeshRender;
    private ParticleSystem[] mParticles;

    private AudioSource mCharacterAudio;

    private GameObject mExplosionParticlesParentObj;
    private ParticleSystem[] mExplosionParticles;

    private GameObject mHeartsPartticleParentObj;
    private ParticleSystem[] mHeartParticles;

    public GameObject mShadowObjectPrefab;
    public GameObject mDanceNamePrefab;

    public GameObject mDancePartyQueenPrefab;
    private string[] mPlayerName;
    private GameObject[] mDanceNames;
    /// <summary>
    /// Shadow created at the start of each dance and destroyed by CleanDanceShadow at the end of
    /// the dance or in CleanContent.
    /// </summary>
    private GameObject shadowObj;
    /// <summary>
    /// Marker shown over the winner during the award; removed by CleanPartyQueen on Try Again or
    /// cleanup.
    /// </summary>
    private GameObject mPartyQueen;
    /// <summary>
    /// Live ranking panel; its animation is switched between the appear and disappear clips around
    /// show time and at the end of the dance.
    /// </summary>
    private GameObject mDanceRanking;

    /// <summary>
    /// Continue popup shown after a lost award; the _01 variant is used instead on first open or
    /// when no rewarded ad is ready.
    /// </summary>
    private GameObject mFinalScoreMenuObj;
    private GameObject mFinalScoreMenuObj_01;
    /// <summary>
    /// Difficulty popup; the _Tutorial variant is shown instead when isFristOpenGame is 0.
    /// </summary>
    private GameObject mSelectHardPopupObj;
    private GameObject mSelectHardPopupObj_Tutorial;

    /// <summary>
    /// Effect roots found by tag in InitContent and hidden there; the show-time cues and showAward
    /// switch them on.
    /// </summary>
    private GameObject mShowTimeEffects;
    private GameObject mAwardEffects;

    /// <summary>
    /// Ready-go and countdown banners. StartDance activates them at their cues and hides each again
    /// once its animation stops playing.
    /// </summary>
    private GameObject mReadGoObj;
    private GameObject mRead321Obj;

    /// <summary>
    /// One-shot flags for the timed cues in StartDance. Each is set when its cue fires, so the cue
    /// runs once, and all are reset at the start of every dance.
    /// </summary>
    private bool mFristShowTime = false;
    private bool mFristShowTimeEnd = false;
    private bool mSecondShowTime = false;
    private bool mSecondShowTimeEnd = false;
    private bool mReadGo = false;
    private bool mFristRead321 = false;
    private bool mSecondShowRead321 = false;

    /// <summary>
    /// Animation clip names that every dancer plays in sequence; StartDance copies it into
    /// mCurDanceOrder when the dance begins.
    /// </summary>
    public string[] mDanceOrder1;
    public string[] mCurDanceOrder;
    /// <summary>
    /// Set once three misses in a row are counted. The player's character then plays "angery", the
    /// hand trails are hidden, and StartDance resyncs the dance when that clip ends.
    /// </summary>
    private bool isAngery = false;
    /// <summary>
    /// Consecutive misses. addScore resets it on any hit, and StartDance resets it after recovering
    /// from the angry state.
    /// </summary>
    private int mMissCount = 0;

    private int mPerfectCount = 0;
    private int mCoolCount = 0;
    private int mGoodCount = 0;

    /// <summary>
    /// Cleared by any miss. At a show-time cue the all-combo banner appears only if it is still
    /// true, and the show-time end sets it back to true so each section is judged on its own.
    /// </summary>
    private bool mAllCombo = true;
    private bool mIsShowCombo = true;

    /// <summary>
    /// Current run of hits; addScore passes mCombo - 1 to the combo effect, so the first hit in a
    /// run sends 0.
    /// </summary>
    private int mCombo = 0;

    private GameObject mLHand;
    private GameObject mRHand;
    private GameObject mLHandTrail;
    private GameObject mRHandTrail;

    private GameObject mDanceScene;
    private GameObject mDanceSceneEffect;

    private GameUISwitchSpriteIDButton mPauseDance;
    private GameObject mHomeBtn;
    private GameUIScoreEffects mComboObj;
    private GameObject mAllComboObj;
    private UILabel mComboUILabel;

    /// <summary>
    /// Dancer index currently sitting in each live ranking slot, starting as 0, 1, 2. addScore
    /// moves a label only when its slot's occupant changes.
    /// </summary>
    private int mFirstIndex = 0;
    private int mSecondIndex = 1;
    private int mThirdIndex = 2;

    /// <summary>
    /// Score panels created by ShowDressScore for second, first and third place in declaration
    /// order, whichever dancer holds each place; HideDressScore destroys all three.
    /// </summary>
    private GameObject mDance1ScoreTotalObj;
    private GameObject mTallenorScoreTotalObj;
    private GameObject mDance2ScoreTotalObj;

    /// <summary>
    /// When the main controller is set, caches the character transforms and creates
    /// mCharacterAnimPlayers with one slot per dancer. Slot 0 is filled here with the character's
    /// idle player, adding one if it is missing; InitContent fills the other slots. An AudioSource
    /// is added only when the character has none, so mCharacterAudio stays null if one already
    /// existed, and the audio helpers fetch the source again with GetComponent.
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


                mCharacterAnimPlayers = new TallenorRoleIdleAnimationPlayer[mDancerNumber];
                mCharacterAnimPlayers[0] = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
                if (mCharacterAnimPlayers[0] == null)
                {
                    mCharacterAnimPlayers[0] = mCharacterTrans.gameObject.AddComponent<TallenorRoleIdleAnimationPlayer>();
                }
                if (mCharacterTrans.GetComponent<AudioSource>() == null)
                {
                    mCharacterAudio = mCharacterTrans.gameObject.AddComponent<AudioSource>();
                }
            }
        }
    }

    /// <summary>
    /// Records the phase and starts its work. ShowStart, ShowScore, SelectDaceHard and GetAwards
    /// each start a coroutine, while Dance runs initDanceData synchronously, and that only starts
    /// the JSON load, so the dance itself begins later in the load callback. None, Init,
    /// ShowScoreFinished and ShowFinishedScore only record the state.
    /// </summary>
    private void ChangePlayStatus(PlayStatus pPlayStatus)
    {
        mPlayStatus = pPlayStatus;

        switch (mPlayStatus)
        {
            case PlayStatus.ShowStart:
                StartCoroutine(StartEntrance());
                break;
            case PlayStatus.ShowScore:
                StartCoroutine(ShowDressScore());
                break;
            case PlayStatus.SelectDaceHard:
                StartCoroutine(SelectDaceHard());
                break;
            case PlayStatus.Dance:
                initDanceData();
                break;
            case PlayStatus.ShowFinishedScore:
                break;
            case PlayStatus.GetAwards:
                StartCoroutine(showAward());
                break;
        }
    }



    /// <summary>
    /// Clears CopyDressStartPrepared before loading the level; CreateDancer sets it back to true
    /// once the extra dancers are dressed and the dress controller points at the player's character
    /// again.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        mData = GameData.SharedData;
        mDressController = TallenorDressController.SharedController;

        mGameMainController.CopyDressStartPrepared = false;

        Application.LoadLevel(DanceLevelName);
    }

    /// <summary>
    /// Loads "Empty" before the base cleanup so the dance level and its tagged objects are
    /// unloaded.
    /// </summary>
    protected override void Clean()
    {
        Application.LoadLevel("Empty");

        base.Clean();
    }

    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();
        // The bitwise OR keeps whatever element types the base set and adds UI and Content.
        mOwnedSceneElementTypes |= SceneElementType.UI | SceneElementType.Content;
    }

    /// <summary>
    /// Snapshots the camera and character-root transforms that ResumeInitSceneInfos puts back. This
    /// runs after base so the base bookkeeping happens first.
    /// </summary>
    protected override void RecordInitSceneInfos()
    {
        base.RecordInitSceneInfos();

        mMainCameraOriginPos = mMainCamera.transform.localPosition;
        mMainCameraOriginRotation = mMainCamera.transform.localRotation;

        mCharacterRootOriginPos = mCharacterRootTrans.localPosition;
        mCharacterRootOriginScale = mCharacterRootTrans.localScale;
    }

    /// <summary>
    /// Restores the snapshot before calling base; the camera's scale is forced to one since it was
    /// not recorded, and each restore is skipped when its object is null.
    /// </summary>
    protected override void ResumeInitSceneInfos()
    {
        if (mMainCamera != null)
        {
            mMainCamera.transform.localPosition = mMainCameraOriginPos;
            mMainCamera.transform.localRotation = mMainCameraOriginRotation;
            mMainCamera.transform.localScale = Vector3.one;
        }

        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.localPosition = mCharacterRootOriginPos;
            mCharacterRootTrans.localScale = mCharacterRootOriginScale;
        }

        base.ResumeInitSceneInfos();
    }

    /// <summary>
    /// Refuses to exit while an interaction is in progress; otherwise it defers to the base rule.
    /// </summary>
    protected override bool IsSceneReadyForExit
    {
        get
        {
            if (mInteractionIsProcessing)
            {
                return false;
            }

            return base.IsSceneReadyForExit;
        }
    }

    /// <summary>
    /// Attaches a following object (a shadow, a name tag or the winner marker) to a dancer. It
    /// scans only the direct children of pCharacterTrans, skipping any with a Renderer, for one
    /// named pRootBoneName, then makes pObj's TallenorSceneObjectShadow follow that child. The
    /// component is added even when no child matches or the name is empty; in that case
    /// followingRootTrans is left as it was.
    /// </summary>
    private void CreateDanceShadow(Transform pCharacterTrans, string pRootBoneName, GameObject pObj)
    {
        Transform tRoleAvatarTrans = null;

        if (!string.IsNullOrEmpty(pRootBoneName))
        {
            foreach (Transform tLooper in pCharacterTrans)
            {
                if (tLooper.GetComponent<Renderer>() != null)
                    continue;

                if (tLooper.name == pRootBoneName)
                {
                    tRoleAvatarTrans = tLooper;
                    break;
                }
            }
        }

        if (pObj != null)
        {
            var tCharShadow = pObj.GetComponent<TallenorSceneObjectShadow>();
            if (tCharShadow == null)
            {
                tCharShadow = pObj.AddComponent<TallenorSceneObjectShadow>();
            }

            if (tCharShadow != null && tRoleAvatarTrans != null)
            {
                tCharShadow.followingRootTrans = tRoleAvatarTrans;
            }
        }
    }

    /// <summary>
    /// Destroys the dance shadow if one exists and clears the field, so calling it twice is
    /// harmless.
    /// </summary>
    private void CleanDanceShadow()
    {
        if (shadowObj != null)
        {
            Destroy(shadowObj);
            shadowObj = null;
        }
    }

    /// <summary>
    /// Destroys each name tag and nulls its slot. It expects mDanceNames to have been created by
    /// InitContent.
    /// </summary>
    private void CleanDanceName()
    {
        for (int i = 0; i < mDanceNames.Length; i++)
        {
            if (mDanceNames[i] != null)
            {
                Destroy(mDanceNames[i]);
                mDanceNames[i] = null;
            }
        }
    }

    /// <summary>
    /// Destroys the winner marker if present; both Try Again and CleanContent call it.
    /// </summary>
    private void CleanPartyQueen()
    {
        if (mPartyQueen != null)
        {
            Destroy(mPartyQueen);
            mPartyQueen = null;
        }
    }

    /// <summary>
    /// Builds the dance scene after the level has loaded. It looks up tagged effects, positions the
    /// player's character, picks opponent names, spawns and labels the two extra dancers, adds the
    /// hand trails and subscribes to button scores. It then hands off to CreateDancer, which
    /// continues asynchronously.
    /// </summary>
    protected override void InitContent()
    {
        base.InitContent();
        // Init only records the phase; nothing is started yet.
        ChangePlayStatus(PlayStatus.Init);

        // Both effect roots must exist in the loaded level, since they are used without null
        // checks here and later.
        mShowTimeEffects = GameObject.FindWithTag("ShowTimeEffect");
        mAwardEffects = GameObject.FindWithTag("BanJiangEffect");
        mShowTimeEffects.SetActive(false);
        mAwardEffects.SetActive(false);


        // When the level has a spectrum meter, it is fed the AudioSource on the object tagged
        // GameController.
        if (GameObject.Find("spectrumMeterPrefab") != null)
        {
            spectrumMeter mySpectrumMeter = GameObject.Find("spectrumMeterPrefab").GetComponent<spectrumMeter>();
            AudioSource myAudio = GameObject.FindWithTag("GameController").GetComponent<AudioSource>();
            mySpectrumMeter.audioSource = myAudio;
        }
        mDanceScene = GameObject.FindWithTag("DanceScene");
        mDanceSceneEffect = GameObject.FindWithTag("DanceSceneEffect");


        // Puts the character at local z 0.25, unrotated and at unit scale, and turns off
        // WindowAutoYaw so it keeps facing forward; CleanContent turns WindowAutoYaw back on.
        mCharacterRootTrans.gameObject.SetActive(true);
        mCharacterTrans.localPosition = new Vector3(0f, 0f, 0.25f);
        mCharacterTrans.localRotation = Quaternion.identity;
        mCharacterTrans.localScale = Vector3.one;
        mCharacterRootTrans.GetComponent<WindowAutoYaw>().enabled = false;
        mCharacterTrans.gameObject.SetActive(true);

        // Applies the dress controller's current style items before the controller is pointed at
        // the extra dancers.
        mDressController.UpdateStyleItems(false, true, true);
        mPlayerName = new string[mDancerNumber];
        mDanceScoreObj = new GameObject[mDancerNumber];
        mPlayerName[0] = "Tallenor";
        // Draws two opponent names. Random.Range with ints excludes its maximum, so 0 to Length -
        // 1 covers the whole pool, and the loop redraws the second name until it differs from the
        // first.
        mPlayerName[1] = mDanceName[UnityEngine.Random.Range(0, mDanceName.Length)];
        mPlayerName[2] = mDanceName[UnityEngine.Random.Range(0, mDanceName.Length)];
        while (mPlayerName[1] == mPlayerName[2])
        {
            mPlayerName[2] = mDanceName[UnityEngine.Random.Range(0, mDanceName.Length)];
        }
        mAnimFlowRoles = new TallenorAnimationFlowRole[mDancerNumber];
        mDanceNames = new GameObject[mDancerNumber];
        mAnimFlowRoles[0] = new TallenorAnimationFlowRole(mCharacterTrans.gameObject, mData.CharacterRootBoneName);

        // The player's name tag keeps the prefab's x and y and takes z 0.25 to match the
        // character; its label text is left as the prefab sets it.
        mDanceNames[0] = Instantiate(mDanceNamePrefab) as GameObject;
        mDanceNames[0].transform.localPosition = new Vector3(mDanceNames[0].transform.localPosition.x, mDanceNames[0].transform.localPosition.y, 0.25f);
        CreateDanceShadow(mCharacterTrans, mData.CharacterRootBoneName, mDanceNames[0]);

        for (int i = 1; i < mDancerNumber; i++)
        {
            // Spreads the extra dancers 0.9 apart around x 0: i = 1 gives 1.35 - 0.9 = 0.45 and i
            // = 2 gives 1.35 - 1.8 = -0.45. Each name tag is moved to the same x.
            float tDis = 1.35f - i * 0.9f;
            GameObject tRoleTemp = Instantiate(mDollPrefab, new Vector3(tDis, 0f, 0f), Quaternion.identity) as GameObject;
            Debug.LogWarning("roleTemp name is:" + tRoleTemp.name);
            tRoleTemp.name = "stooge " + i;
            // Each extra dancer gets its own idle player and a name tag labelled with its drawn
            // name, which follows its root bone through CreateDanceShadow.
            mAnimFlowRoles[i] = new TallenorAnimationFlowRole(tRoleTemp, "stooge");
            mCharacterAnimPlayers[i] = tRoleTemp.AddComponent<TallenorRoleIdleAnimationPlayer>();

            mDanceNames[i] = Instantiate(mDanceNamePrefab) as GameObject;
            mDanceNames[i].GetComponentInChildren<UILabel>().text = mPlayerName[i];
            mDanceNames[i].transform.localPosition = new Vector3(tDis, mDanceNames[i].transform.localPosition.y, mDanceNames[i].transform.localPosition.z);
            CreateDanceShadow(tRoleTemp.transform, mData.CharacterRootBoneName, mDanceNames[i]);
        }



        // Hand bones are found by object name in the scene, and a TrailBox child is added to each;
        // the trails stay hidden until StartDance begins.
        mLHand = GameObject.Find("doll L Finger4");
        mRHand = GameObject.Find("doll R Finger4");

        mLHandTrail = mLHand.AddChild(Resources.Load("TrailBox", typeof(GameObject)) as GameObject);
        mRHandTrail = mRHand.AddChild(Resources.Load("TrailBox", typeof(GameObject)) as GameObject);

        mLHandTrail.SetActive(false);
        mRHandTrail.SetActive(false);

        // Subscribes to the static score event. CleanContent removes the handler, since the static
        // event would otherwise keep calling into this instance.
        DanceSceneButton.sendScore += addScore;

        // Dressing the extra dancers waits on asset loading, so it runs as a coroutine that moves
        // on to the entrance when done.
        StartCoroutine(CreateDancer());
    }

    /// <summary>
    /// Reverses InitContent. It removes the spawned dancers, shadows, tags, marker and trails,
    /// re-enables the character's idle player and auto-yaw, hides and resets the character, unhooks
    /// the score event and releases unused assets. The player's character at index 0 is kept and
    /// only hidden.
    /// </summary>
    protected override void CleanContent()
    {
        ChangePlayStatus(PlayStatus.None);

        // Adds -1 to the invitation's remaining times on every cleanup of this content.
        mData.InvitationAddRemainingTimes(-1);

        StopAnimFlowAudio();

        if (mGameMainController != null)
        {
            mGameMainController.PlayBgMusic(mData.BgMusicResourceName(GameBgMusicType.MapAndHome), true);
        }

        if (mAnimFlowRoles != null)
        {
            // Starts at 1 so only the spawned dancers are undressed and destroyed; afterwards
            // mAnimFlowRoles is nulled so a second cleanup skips this block.
            for (int i = 1; i < mDancerNumber; i++)
            {
                if (TallenorDressController.SharedController != null)
                {
                    TallenorDressController.SharedController.CleanDressCharacter(mAnimFlowRoles[i].RoleObject.transform);
                }

                Destroy(mAnimFlowRoles[i].RoleObject);
            }

            mAnimFlowRoles = null;
        }

        CleanDanceShadow();
        CleanDanceName();
        CleanPartyQueen();
        if (mLHandTrail != null)
        {
            Destroy(mLHandTrail);
            mLHandTrail = null;
        }

        if (mRHandTrail != null)
        {
            Destroy(mRHandTrail);
            mRHandTrail = null;
        }

        if (mCharacterAnimPlayers[0] != null)
        {
            mCharacterAnimPlayers[0].enabled = true;
        }

        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.GetComponent<WindowAutoYaw>().enabled = true;
        }

        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.gameObject.SetActive(false);
        }

        if (mCharacterTrans != null)
        {
            mCharacterTrans.gameObject.SetActive(false);
            mCharacterTrans.localPosition = Vector3.zero;
            mCharacterTrans.localRotation = Quaternion.identity;
            mCharacterTrans.localScale = Vector3.one;
        }

        // Matches the subscription in InitContent.
        DanceSceneButton.sendScore -= addScore;
        TallenorGlobalDefs.CleanUnusedAssets();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        base.CleanContent();
    }

    /// <summary>
    /// Dresses each extra dancer in turn, because the dress controller works on one current
    /// character. For each dancer it sets the character, prepares random items, waits frame by
    /// frame until all are ready, and applies them. It then points the controller back at the
    /// player's character; without that step, later dress changes would land on the last spawned
    /// dancer.
    /// </summary>
    IEnumerator CreateDancer()
    {
        for (int i = 1; i < mDancerNumber; i++)
        {
            mDressController.SetDressCharacter(mAnimFlowRoles[i].RoleObject.transform, mData.CharacterRootBoneName);
            mDressController.PrepareRandomStyleItems(false);
            while (!mDressController.AllWillAddedStyleItemsIsReady)
            {
                yield return new WaitForEndOfFrame();
            }
            mDressController.UpdateStyleItems(false, true, true);
        }
        mDressController.SetDressCharacter(mCharacterTrans, mData.CharacterRootBoneName);
        mGameMainController.CopyDressStartPrepared = true;
        ChangePlayStatus(PlayStatus.ShowStart);
    }

    /// <summary>
    /// Plays the entrance: non-looping entrance music, one entrance clip per dancer taken from
    /// mCharacterDanceEntanceAnimDatas by dancer index, and the entrance camera rig. The idle
    /// players are stopped and disabled first so they do not override the clips. The main camera
    /// copies the rig's position child and looks at its focus child every frame until the rig
    /// animation stops, then the scene moves on to difficulty selection.
    /// </summary>
    IEnumerator StartEntrance()
    {
        Transform tCameraEntranceTrans = GameObject.FindWithTag("CameraEntrance").transform;
        Transform tCameraEntrancePosTrans = GameObject.FindWithTag("CameraEntrance_Pos").transform;
        Transform tCameraEntranceFocusTrans = GameObject.FindWithTag("CameraEntrance_Focus").transform;

        GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceName(GameBgMusicType.Dance_Entrance), false);

        for (int i = 0; i < mDancerNumber; i++)
        {
            Debug.LogWarning(mData.mCharacterDanceEntanceAnimDatas[i].AnimName);
            mCharacterAnimPlayers[i].StopAnimation();
            mCharacterAnimPlayers[i].enabled = false;
            mAnimFlowRoles[i].RoleObject.GetComponent<Animation>().Play(mData.mCharacterDanceEntanceAnimDatas[i].AnimName);
        }

        tCameraEntranceTrans.GetComponent<Animation>().Play();
        while (tCameraEntranceTrans.GetComponent<Animation>().isPlaying)
        {
            mMainCamera.transform.position = tCameraEntrancePosTrans.position;
            mMainCamera.transform.LookAt(tCameraEntranceFocusTrans);
            yield return new WaitForEndOfFrame();
        }
        // The rig's sound plays only when the music setting is on.
        if (TallenorGlobalDefs.Settings_MusicIsOn)
        {
            tCameraEntranceTrans.GetComponent<AudioSource>().Play();
        }
        // Hides the map button and tweens it to local x -67.
        mHomeBtn.SetActive(false);
        iTween.MoveTo(mHomeBtn, iTween.Hash("position", new Vector3(-67, mHomeBtn.transform.localPosition.y, mHomeBtn.transform.localPosition.z), "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInOutElastic));
        ChangePlayStatus(PlayStatus.SelectDaceHard);
    }

    /// <summary>
    /// Celebrates the winner decided by ShowDressScore. It removes the score panels, swaps the name
    /// tags for the winner marker, and plays the celebration camera and effects behind a white
    /// fade. If the winner is the player's character it spawns the screenshot capture, whose
    /// callback later returns to the map. Otherwise it restores idle poses and shows a continue
    /// popup.
    /// </summary>
    IEnumerator showAward()
    {
        StartCoroutine(HideDressScore());
        Transform tCameraCelebrateTrans = GameObject.FindWithTag("CameraCelebrate").transform;
        Transform tCameraCelebratePosTrans = GameObject.FindWithTag("CameraCelebrate_Pos").transform;
        Transform tCameraCelebrateFocusTrans = GameObject.FindWithTag("CameraCelebrate_Focus").transform;
        Transform tPositionAwardTrans = GameObject.FindWithTag("PositionAward").transform;

        // Every name tag is hidden; Try Again shows them again.
        for (int i = 0; i < mDanceNames.Length; i++)
        {
            mDanceNames[i].SetActive(false);
        }
        // The marker takes the winner's local x and follows the winner's root bone through
        // CreateDanceShadow.
        mPartyQueen = Instantiate(mDancePartyQueenPrefab) as GameObject;
        mPartyQueen.transform.localPosition = new Vector3(mFirstScore.transform.localPosition.x, mPartyQueen.transform.localPosition.y, mPartyQueen.transform.localPosition.z);
        CreateDanceShadow(mFirstScore.transform, mData.CharacterRootBoneName, mPartyQueen);
        yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.white, 0.5f));
        // Idle players are stopped and disabled so the "qingzhu" and "angery" clips below are not
        // overridden.
        for (int i = 0; i < mDancerNumber; i++)
        {
            mCharacterAnimPlayers[i].StopAnimation();
            mCharacterAnimPlayers[i].enabled = false;
        }
        // Moves the celebration rig onto the winner before it animates, so its position and focus
        // children move relative to the winner.
        tCameraCelebrateTrans.position = mFirstScore.transform.position;
        mFirstScore.GetComponent<Animation>().Play("qingzhu");
        mScondScore.GetComponent<Animation>().Play("angery");
        mThirdScore.GetComponent<Animation>().Play("angery");

        tCameraCelebrateTrans.GetComponent<Animation>().Play();
        tPositionAwardTrans.GetComponent<Animation>().Play();
        mAwardEffects.SetActive(true);
        mAwardEffects.transform.localPosition = mFirstScore.transform.localPosition;

        yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.clear, 0.5f));
        if (TallenorGlobalDefs.Settings_MusicIsOn)
        {
            tCameraCelebrateTrans.GetComponent<AudioSource>().Play();
        }


        // Each frame while the rig animates, the award effects sit at the winner plus the
        // PositionAward offset, and the camera copies the rig.
        while (tCameraCelebrateTrans.GetComponent<Animation>().isPlaying)
        {
            mAwardEffects.transform.localPosition = mFirstScore.transform.localPosition + tPositionAwardTrans.localPosition;
            mMainCamera.transform.position = tCameraCelebratePosTrans.position;
            mMainCamera.transform.LookAt(tCameraCelebrateFocusTrans);
            yield return new WaitForEndOfFrame();
        }

        // Compares GameObject references to check whether the winner is the player's character.
        if (mFirstScore == mAnimFlowRoles[0].RoleObject)
        {
            if (mGameScreenshotCapture != null)
            {
                Debug.LogWarning("mGameScreenshotCapture is not null !!");
            }

            GameObject screenshotCaptureObj = Instantiate(Resources.Load(screenshotCaptureObjectPrefabName)) as GameObject;
            if (screenshotCaptureObj != null)
            {
                mGameScreenshotCapture = screenshotCaptureObj.GetComponent<GameScreenshotCapture>();
                mGameScreenshotCapture.onScreenshotProcessFinished += OnScreenshotProcessFinished;

                mIsScreenshotCapturing = true;
            }
        }
        else
        {
            // After a loss the camera is recentred at x 0 behind a white fade and every dancer
            // returns to the idle pose.
            yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.white, 0.5f));
            Vector3 tCameraPosition = new Vector3(0f, mMainCamera.transform.localPosition.y, mMainCamera.transform.localPosition.z);
            mMainCamera.transform.localPosition = tCameraPosition;
            for (int i = 0; i < mDancerNumber; i++)
            {
                mCharacterAnimPlayers[i].enabled = true;
                mCharacterAnimPlayers[i].UpdateAnimationDatas(mData.CharacterDancePoseAnimPlayerData, true, true);
            }
            mAwardEffects.SetActive(false);
            yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.clear, 0.5f));
            // Uses the _01 popup when isFristOpenGame is 0 or no rewarded ad is ready; otherwise
            // it uses the regular continue popup.
            if (mData.isFristOpenGame == 0||!TallenorAdRewardController.SharedController.IsAdReady())
			{
                mFinalScoreMenuObj_01.SetActive(true);
                iTween.ScaleFrom(mFinalScoreMenuObj_01, iTween.Hash("scale", Vector3.one * 0.01f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce));
            }
            else
            {
                mFinalScoreMenuObj.SetActive(true);
                iTween.ScaleFrom(mFinalScoreMenuObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce));
            }
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Returns every dancer to the idle pose, starts the looping selection music and pops up the
    /// difficulty popup, using the tutorial variant when isFristOpenGame is 0. The popup grows from
    /// 0.01 scale over one second. The choice itself is handled in ProcessButtonClick and
    /// ProcessBackEvent.
    /// </summary>
    IEnumerator SelectDaceHard()
    {
        for (int i = 0; i < mDancerNumber; i++)
        {
            mCharacterAnimPlayers[i].enabled = true;
            mCharacterAnimPlayers[i].UpdateAnimationDatas(mData.CharacterDancePoseAnimPlayerData, true, true);
        }

        mGameMainController.PlayBgMusic(mData.BgMusicResourceName(GameBgMusicType.Dance_Select), true);

        if (mData.isFristOpenGame == 0)
	    {
            mSelectHardPopupObj_Tutorial.SetActive(true);
            iTween.ScaleFrom(mSelectHardPopupObj_Tutorial, iTween.Hash("scale", Vector3.one * 0.01f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce));
	    }else
	    {
            mSelectHardPopupObj.SetActive(true);
            iTween.ScaleFrom(mSelectHardPopupObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce));
	    }
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Computes, ranks and presents the final scores. Each dancer's total is spa plus makeup plus
    /// dress-up plus dance score. The player's character takes its three scores from
    /// GameScoreManager and the other dancers get random ones. The three panels then appear one
    /// after another with star ratings and a possible new-high badge, and the award follows after
    /// three seconds unless a tap starts it sooner.
    /// </summary>
    IEnumerator ShowDressScore()
    {
        yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.white, 0.5f));
        for (int i = 0; i < mDancerNumber; i++)
        {
            mCharacterAnimPlayers[i].enabled = true;
            mCharacterAnimPlayers[i].UpdateAnimationDatas(mData.CharacterDancePoseAnimPlayerData, true, true);
        }
        mGameMainController.PlayBgMusic(mData.BgMusicResourceName(GameBgMusicType.Dance_Finished), true);
        yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.clear, 0.5f));

        int[] tTotalScores = new int[mDancerScores.Length];
        int[] tSpaScores = new int[mDancerScores.Length];
        int[] tMakeUpScores = new int[mDancerScores.Length];
        int[] tDressUpScores = new int[mDancerScores.Length];

        for (int i = 0; i < mDancerScores.Length; i++)
        {
            // For example, a spawned dancer with spa 20, makeup 15 and dress-up 30 who danced 50
            // points totals 115.
            if (i == 0)
            {
                tSpaScores[i] = GameScoreManager.SharedScore.SceneScore(GameSceneNames.SPA);
                tMakeUpScores[i] = GameScoreManager.SharedScore.SceneScore(GameSceneNames.MakeUp);
                tDressUpScores[i] = GameScoreManager.SharedScore.SceneScore(GameSceneNames.DressUp);
            }
            else
            {
                tSpaScores[i] = UnityEngine.Random.Range(15, mSpaHighScore);
                tMakeUpScores[i] = UnityEngine.Random.Range(10, mMakeupHighScore);
                tDressUpScores[i] = UnityEngine.Random.Range(25, mDressupHighScore);
            }

            tTotalScores[i] = tSpaScores[i] + tMakeUpScores[i] + tDressUpScores[i] + mDancerScores[i];
        }

        int tFristDanceScore = 0;
        int tScondDanceScore = 0;
        int tThirdDanceScore = 0;

        int tFristSpaScore = 0;
        int tScondSpaScore = 0;
        int tThirdSpaScore = 0;

        int tFristMakeupScore = 0;
        int tScondMakeupScore = 0;
        int tThirdMakeupScore = 0;

        int tFristDressupScore = 0;
        int tScondDressupScore = 0;
        int tThirdDressupScore = 0;

        int tFristTotalScore = 0;
        int tScondTotalScore = 0;
        int tThirdTotalScore = 0;

        // Maximum possible total, used as the star denominator. With the default fields it is 40 +
        // 35 + 70 + 240 = 385.
        int tTotalHighScore = mSpaHighScore + mMakeupHighScore + mDressupHighScore + mDanceHighScore;

        // Best total saved so far; PlayerPrefs returns 0 when the key has never been set.
        int tHighScoreN = PlayerPrefs.GetInt("HighScore");

        // Index i is first when its total is at least both others; the other two are then ordered
        // by comparing (i + 1) % 3 with (i + 2) % 3. On ties every passing i overwrites the
        // result, so the last one wins. For totals {120, 150, 150}, i = 1 passes first, then i = 2
        // passes and compares index 0 (120) with index 1 (150), giving first 2, second 1, third 0.
        for (int i = 0; i < tTotalScores.Length; i++)
        {
            if (tTotalScores[i % tTotalScores.Length] >= tTotalScores[(i + 1) % tTotalScores.Length] && tTotalScores[i % tTotalScores.Length] >= tTotalScores[(i + 2) % tTotalScores.Length])
            {
                mFirstScore = mAnimFlowRoles[i % tTotalScores.Length].RoleObject;
                tFristSpaScore = tSpaScores[i % tTotalScores.Length];
                tFristMakeupScore = tMakeUpScores[i % tTotalScores.Length];
                tFristDressupScore = tDressUpScores[i % tTotalScores.Length];
                tFristDanceScore = mDancerScores[i % tTotalScores.Length];
                tFristTotalScore = tTotalScores[i % tTotalScores.Length];
                if (tTotalScores[(i + 1) % tTotalScores.Length] >= tTotalScores[(i + 2) % tTotalScores.Length])
                {
                    mScondScore = mAnimFlowRoles[(i + 1) % tTotalScores.Length].RoleObject;
                    mThirdScore = mAnimFlowRoles[(i + 2) % tTotalScores.Length].RoleObject;

                    tScondSpaScore = tSpaScores[(i + 1) % tTotalScores.Length];
                    tScondMakeupScore = tMakeUpScores[(i + 1) % tTotalScores.Length];
                    tScondDressupScore = tDressUpScores[(i + 1) % tTotalScores.Length];
                    tScondDanceScore = mDancerScores[(i + 1) % tTotalScores.Length];
                    tScondTotalScore = tTotalScores[(i + 1) % tTotalScores.Length];

                    tThirdSpaScore = tSpaScores[(i + 2) % tTotalScores.Length];
                    tThirdMakeupScore = tMakeUpScores[(i + 2) % tTotalScores.Length];
                    tThirdDressupScore = tDressUpScores[(i + 2) % tTotalScores.Length];
                    tThirdDanceScore = mDancerScores[(i + 2) % tTotalScores.Length];
                    tThirdTotalScore = tTotalScores[(i + 2) % tTotalScores.Length];
                }
                else
                {
                    mScondScore = mAnimFlowRoles[(i + 2) % tTotalScores.Length].RoleObject;
                    mThirdScore = mAnimFlowRoles[(i + 1) % tTotalScores.Length].RoleObject;

                    tScondSpaScore = tSpaScores[(i + 2) % tTotalScores.Length];
                    tScondMakeupScore = tMakeUpScores[(i + 2) % tTotalScores.Length];
                    tScondDressupScore = tDressUpScores[(i + 2) % tTotalScores.Length];
                    tScondDanceScore = mDancerScores[(i + 2) % tTotalScores.Length];
                    tScondTotalScore = tTotalScores[(i + 2) % tTotalScores.Length];

                    tThirdSpaScore = tSpaScores[(i + 1) % tTotalScores.Length];
                    tThirdMakeupScore = tMakeUpScores[(i + 1) % tTotalScores.Length];
                    tThirdDressupScore = tDressUpScores[(i + 1) % tTotalScores.Length];
                    tThirdDanceScore = mDancerScores[(i + 1) % tTotalScores.Length];
                    tThirdTotalScore = tTotalScores[(i + 1) % tTotalScores.Length];
                }
            }
        }

        // Each panel is loaded from Resources under the ranking object and placed horizontally
        // beneath its dancer. It is then lowered by 75 units for first place (135 for the others)
        // and slides in from local x -200.
        mScorePositionObj = GameObject.FindWithTag("DanceScorePos");
        mTallenorScoreTotalObj = mScorePositionObj.AddChild( Resources.Load("UI - GameObject - ScoreTotal - NO1", typeof(GameObject)) as GameObject);
        mTallenorScoreTotalObj.transform.position = MainCameraWordPosToUiCameraWordPos(mFirstScore.transform.position, -75);
        mTallenorScoreTotalObj.transform.localPosition += new Vector3(0, -75, 0);
        mTallenorScoreTotalObj.transform.FindChild("UI - Label - ScoreSpa").GetComponent<UILabel>().text = tFristSpaScore.ToString();
        mTallenorScoreTotalObj.transform.FindChild("UI - Label - ScoreMakeUp").GetComponent<UILabel>().text = tFristMakeupScore.ToString();
        mTallenorScoreTotalObj.transform.FindChild("UI - Label - ScoreDressUp").GetComponent<UILabel>().text = tFristDressupScore.ToString();
        mTallenorScoreTotalObj.transform.FindChild("UI - Label - ScoreDance").GetComponent<UILabel>().text = tFristDanceScore.ToString();
        mTallenorScoreTotalObj.transform.FindChild("UI - Label - ScoreTotal").GetComponent<UILabel>().text = tFristTotalScore.ToString();
        GameObject tHighScore = mTallenorScoreTotalObj.transform.FindChild("UI - Sprite - NewHigh").gameObject;
        tHighScore.SetActive(false);
        iTween.MoveFrom(mTallenorScoreTotalObj, iTween.Hash("position", new Vector3(-200, mTallenorScoreTotalObj.transform.position.y, mTallenorScoreTotalObj.transform.position.z), "islocal", true, "time", 1.0f, "easetype", iTween.EaseType.easeInOutElastic));

        yield return new WaitForSeconds(1.0f);

        // Example: a total of 350 out of 385 gives 0.909, which plays the five-star clip. A ratio
        // of 0.7 to 0.9 plays the four-and-a-half-star clip, and anything lower plays four.
        float tFristStarValue = (float)tFristTotalScore / tTotalHighScore;
        Animation tFristStarAni = mTallenorScoreTotalObj.transform.FindChild("UI - Obj - Stars").GetComponent<Animation>();
        if (tFristStarValue >= 0.9)
        {
            tFristStarAni.Play("Dance_UI_Star5");
        }
        else if (tFristStarValue >= 0.7)
        {
            tFristStarAni.Play("Dance_UI_Star4_5");
        }
        else
        {
            tFristStarAni.Play("Dance_UI_Star4");
        }

        yield return new WaitForSeconds(1.5f);

        // The badge shows and the total is saved only when the player's character holds this place
        // and meets or beats the stored best, so an equal total is saved again.
        if (mFirstScore == mAnimFlowRoles[0].RoleObject && tFristTotalScore >= tHighScoreN)
        {
            tHighScore.SetActive(true);
            iTween.ScaleFrom(tHighScore, iTween.Hash("scale", Vector3.one * 10.0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutCubic));
            yield return new WaitForSeconds(0.3f);
            PlayerPrefs.SetInt("HighScore", tFristTotalScore);
            mData.SaveRecord();
        }

        mDance1ScoreTotalObj = mScorePositionObj.AddChild(Resources.Load("UI - GameObject - ScoreTotal - NO2", typeof(GameObject)) as GameObject);
        mDance1ScoreTotalObj.transform.position = MainCameraWordPosToUiCameraWordPos(mScondScore.transform.position, -135);
        mDance1ScoreTotalObj.transform.localPosition += new Vector3(0, -135, 0);
        mDance1ScoreTotalObj.transform.FindChild("UI - Label - ScoreSpa").GetComponent<UILabel>().text = tScondSpaScore.ToString();
        mDance1ScoreTotalObj.transform.FindChild("UI - Label - ScoreMakeUp").GetComponent<UILabel>().text = tScondMakeupScore.ToString();
        mDance1ScoreTotalObj.transform.FindChild("UI - Label - ScoreDressUp").GetComponent<UILabel>().text = tScondDressupScore.ToString();
        mDance1ScoreTotalObj.transform.FindChild("UI - Label - ScoreDance").GetComponent<UILabel>().text = tScondDanceScore.ToString();
        mDance1ScoreTotalObj.transform.FindChild("UI - Label - ScoreTotal").GetComponent<UILabel>().text = tScondTotalScore.ToString();
        tHighScore = mDance1ScoreTotalObj.transform.FindChild("UI - Sprite - NewHigh").gameObject;
        tHighScore.SetActive(false);
        iTween.MoveFrom(mDance1ScoreTotalObj, iTween.Hash("position", new Vector3(-200, mDance1ScoreTotalObj.transform.position.y, mDance1ScoreTotalObj.transform.position.z), "islocal", true, "time", 1.0f, "easetype", iTween.EaseType.easeInOutElastic));

        yield return new WaitForSeconds(1.0f);

        // Second place uses the same style of thresholds at 0.7 and 0.4, but with lower clips, so
        // a lower place always shows fewer stars than first for the same ratio.
        float tScondStarValue = (float)tScondTotalScore / tTotalHighScore;
        Animation tScondStarAni = mDance1ScoreTotalObj.transform.FindChild("UI - Obj - Stars").GetComponent<Animation>();
        if (tScondStarValue >= 0.7)
        {
            tScondStarAni.Play("Dance_UI_Star3_5");
        }
        else if (tScondStarValue >= 0.4)
        {
            tScondStarAni.Play("Dance_UI_Star3");
        }
        else
        {
            tScondStarAni.Play("Dance_UI_Star2_5");
        }

        yield return new WaitForSeconds(1.2f);

        if (mScondScore == mAnimFlowRoles[0].RoleObject && tScondTotalScore >= tHighScoreN)
        {
            tHighScore.SetActive(true);
            iTween.ScaleFrom(tHighScore, iTween.Hash("scale", Vector3.one * 10.0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutCubic));
            yield return new WaitForSeconds(0.3f);
            PlayerPrefs.SetInt("HighScore", tScondTotalScore);
            mData.SaveRecord();
        }

        mDance2ScoreTotalObj = mScorePositionObj.AddChild(Resources.Load("UI - GameObject - ScoreTotal - NO3", typeof(GameObject)) as GameObject);
        mDance2ScoreTotalObj.transform.position = MainCameraWordPosToUiCameraWordPos(mThirdScore.transform.position, -135);
        mDance2ScoreTotalObj.transform.localPosition += new Vector3(0, -135, 0);
        mDance2ScoreTotalObj.transform.FindChild("UI - Label - ScoreSpa").GetComponent<UILabel>().text = tThirdSpaScore.ToString();
        mDance2ScoreTotalObj.transform.FindChild("UI - Label - ScoreMakeUp").GetComponent<UILabel>().text = tThirdMakeupScore.ToString();
        mDance2ScoreTotalObj.transform.FindChild("UI - Label - ScoreDressUp").GetComponent<UILabel>().text = tThirdDressupScore.ToString();
        mDance2ScoreTotalObj.transform.FindChild("UI - Label - ScoreDance").GetComponent<UILabel>().text = tThirdDanceScore.ToString();
        mDance2ScoreTotalObj.transform.FindChild("UI - Label - ScoreTotal").GetComponent<UILabel>().text = tThirdTotalScore.ToString();
        tHighScore = mDance2ScoreTotalObj.transform.FindChild("UI - Sprite - NewHigh").gameObject;
        tHighScore.SetActive(false);
        iTween.MoveFrom(mDance2ScoreTotalObj, iTween.Hash("position", new Vector3(-200, mDance2ScoreTotalObj.transform.position.y, mDance2ScoreTotalObj.transform.position.z), "islocal", true, "time", 1.0f, "easetype", iTween.EaseType.easeInOutElastic));

        yield return new WaitForSeconds(1.0f);

        // Third place has the same thresholds as second with the lowest set of clips.
        float tThirdStarValue = (float)tThirdTotalScore / tTotalHighScore;
        Animation tThirdStarAni = mDance2ScoreTotalObj.transform.FindChild("UI - Obj - Stars").GetComponent<Animation>();
        if (tThirdStarValue >= 0.7)
        {
            tThirdStarAni.Play("Dance_UI_Star2");
        }
        else if (tThirdStarValue >= 0.4)
        {
            tThirdStarAni.Play("Dance_UI_Star1_5");
        }
        else
        {
            tThirdStarAni.Play("Dance_UI_Star1");
        }

        yield return new WaitForSeconds(0.6f);
        if (mThirdScore == mAnimFlowRoles[0].RoleObject && tThirdTotalScore >= tHighScoreN)
        {
            tHighScore.SetActive(true);
            iTween.ScaleFrom(tHighScore, iTween.Hash("scale", Vector3.one * 10.0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutCubic));
            yield return new WaitForSeconds(0.3f);
            PlayerPrefs.SetInt("HighScore", tThirdTotalScore);
            mData.SaveRecord();
        }

        // A tap during ShowScoreFinished moves the scene to GetAwards early, so the check after
        // the three-second wait keeps showAward from starting a second time.
        ChangePlayStatus(PlayStatus.ShowScoreFinished);

        yield return new WaitForSeconds(3);
        if(mPlayStatus == PlayStatus.ShowScoreFinished)
        {
            ChangePlayStatus(PlayStatus.GetAwards);
        }
    }

    /// <summary>
    /// Waits for the end of the frame, then destroys whichever score panels exist and clears their
    /// fields.
    /// </summary>
    IEnumerator HideDressScore()
    {
        yield return new WaitForEndOfFrame();
        if (mDance1ScoreTotalObj != null)
        {
            Destroy(mDance1ScoreTotalObj);
            mDance1ScoreTotalObj = null;
        }

        if (mTallenorScoreTotalObj != null)
        {
            Destroy(mTallenorScoreTotalObj);
            mTallenorScoreTotalObj = null;
        }
        if (mDance2ScoreTotalObj != null)
        {
            Destroy(mDance2ScoreTotalObj);
            mDance2ScoreTotalObj = null;
        }
    }

    /// <summary>
    /// Maps a world position to a UI-camera world position that keeps only the horizontal screen
    /// coordinate. The main camera gives the screen point, screen y and depth are zeroed, the UI
    /// camera on SceneUIRootTrans converts it back, and world y is zeroed. Callers then set the
    /// vertical offset themselves through localPosition.
    /// </summary>
    private Vector3 MainCameraWordPosToUiCameraWordPos(Vector3 pPosition, float pPlus)
    {
        Vector3 tScreenPos = mMainCamera.WorldToScreenPoint(pPosition);

        tScreenPos.y = 0;
        tScreenPos.z = 0;
        Camera camera = mMainController.SceneUIRootTrans.GetComponent<Camera>();
        Vector3 tUiWorldPos = camera.ScreenToWorldPoint(tScreenPos);
        tUiWorldPos.y = 0;
        return tUiWorldPos;
    }

    /// <summary>
    /// Runs when the phase becomes Dance. It looks up the show-time object, the dance camera rig
    /// and the ranking labels by tag or name, and writes the dancer names and current scores (zero
    /// on a fresh or retried run). It then starts loading the selected button file from
    /// StreamingAssets; the dance starts only in DanceDataDownloadFinished.
    /// </summary>
    private void initDanceData()
    {
        mShowTime = GameObject.FindWithTag("DanceShowTime");
        mShowTimeParticles = mShowTime.GetComponentsInChildren<ParticleSystem>();

        mCameraDanceTrans = GameObject.FindWithTag("CameraDance").transform;
        mCameraDancePosTrans = GameObject.FindWithTag("CameraDance_Pos").transform;
        mCameraDanceFocusTrans = GameObject.FindWithTag("CameraDance_Focus").transform;

        mTallenorName = GameObject.Find("Label - Tallenor").GetComponent<UILabel>();
        mDance1Name = GameObject.Find("Label - Dancer1").GetComponent<UILabel>();
        mDance2Name = GameObject.Find("Label - Dancer2").GetComponent<UILabel>();

        mTallenorScoreLabel = GameObject.Find("Label - Tallenor - Score").GetComponent<UILabel>();
        mDancer1ScoreLabel = GameObject.Find("Label - Dancer1 - Score").GetComponent<UILabel>();
        mDancer2ScoreLabel = GameObject.Find("Label - Dancer2 - Score").GetComponent<UILabel>();

        mTallenorName.text = mPlayerName[0];
        mDance1Name.text = mPlayerName[1];
        mDance2Name.text = mPlayerName[2];

        mTallenorScoreLabel.text = mDancerScores[0].ToString();
        mDancer1ScoreLabel.text = mDancerScores[1].ToString();
        mDancer2ScoreLabel.text = mDancerScores[2].ToString();
        // The name labels are the objects addScore moves between ranking slots.
        mDanceScoreObj[0] = mTallenorName.gameObject;
        mDanceScoreObj[1] = mDance1Name.gameObject;
        mDanceScoreObj[2] = mDance2Name.gameObject;


        mDancePositionObj = GameObject.FindWithTag("DanceButtonPos");
        TallenorDanceDataManager danceDatas = new TallenorDanceDataManager();
        string dancePath = Path.Combine(Application.streamingAssetsPath, mDanceBtnStr);
        StartCoroutine(danceDatas.DownloadDanceData(dancePath, DanceDataDownloadFinished));
    }

    /// <summary>
    /// Receives the parsed button timeline. A null result or one with no entries is logged and
    /// dropped, leaving the phase at Dance with no dance running. Otherwise it stores the data,
    /// resets the dance clock and button index, and clears mIsDancing so StartDance runs its setup.
    /// </summary>
    private void DanceDataDownloadFinished(TallenorDanceButtonIndexData pIndexData)
    {
        if (pIndexData == null)
        {
            Debug.LogWarning(GetType() + "->DanceDataDownloadFinished: index data download failed.");
            return;
        }

        if (pIndexData.AppDatas == null || pIndexData.AppDatas.Length <= 0)
        {
            Debug.LogWarning(GetType() + "->DanceDataDownloadFinished: can NOT get app datas.");
            return;
        }
        mDanceIndexData = pIndexData;

        mIsDancing = false;
        mStartDanceTime = 0f;
        mCurDanceBtnIndex = 0;
        // Three points per button entry: 80 entries give a maximum of 240.
        mDanceHighScore = mDanceIndexData.AppDatas.Length * 3;

        StartCoroutine(StartDance());
    }

    /// <summary>
    /// Handles one button result, where 0 is a miss and 1, 2 and 3 count as good, cool and perfect.
    /// The player's character gains pScore and each other dancer gains pScore plus a random offset,
    /// floored at zero per button. The live ranking is then updated.
    /// </summary>
    private void addScore(int pScore)
    {
        // A miss ends the combo, spoils the all-combo for this section and counts toward the three
        // misses that trigger the angry state.
        if (pScore == 0)
        {
            mAllCombo = false;
            mMissCount++;
            mCombo = 0;
            mComboObj.hideEffect();
        }
        else
        {
            if (pScore == 1)
            {
                mGoodCount++;
            }
            if (pScore == 2)
            {
                mCoolCount++;
            }
            if (pScore == 3)
            {
                mPerfectCount++;
            }
            // Any hit resets the miss streak. The combo display appears once the combo reaches 2,
            // except during show time when it stays hidden.
            mMissCount = 0;
            mCombo++;
            if (mCombo > 1 && !mComboObj.gameObject.activeSelf && !mIsShowTimed)
            {
                mComboObj.gameObject.SetActive(true);
            }

            mComboObj.addScoreEffect(mCombo - 1);
        }
        mDancerScores[0] += pScore;
        mTallenorScoreLabel.text = mDancerScores[0].ToString();
        int tNum;
        // Random.Range with ints excludes the maximum: on first open the first dancer gets 1 or 2
        // extra per button, otherwise -2 to 2. For example, a miss (0) with a roll of -2 adds
        // nothing rather than subtracting.
        if (mData.isFristOpenGame == 0)
        {
            tNum = pScore + UnityEngine.Random.Range(1, 3);
        }
        else
        {
            tNum = pScore + UnityEngine.Random.Range(-2, 3);
        }
        mDancerScores[1] += tNum > 0 ? tNum : 0;
        mDancer1ScoreLabel.text = mDancerScores[1].ToString();
        // For the second dancer the first-open offset can only be 1, and otherwise it is -2 to 1.
        if (mData.isFristOpenGame == 0)
        {
            tNum = pScore + UnityEngine.Random.Range(1, 2);
        }
        else
        {
            tNum = pScore + UnityEngine.Random.Range(-2, 2);
        }
        mDancerScores[2] += tNum > 0 ? tNum : 0;
        mDancer2ScoreLabel.text = mDancerScores[2].ToString();

        // Live ranking using the same wrap-around comparison as the final ranking. mFirstIndex,
        // mSecondIndex and mThirdIndex record which label holds each slot, so a label is tweened
        // only when its slot changes. The slots sit at local y 48, -9 and -64.
        for (int i = 0; i < mDancerScores.Length; i++)
        {
            // Example with scores {10, 12, 9}: i = 1 is first, then index 2 (9) is compared with
            // index 0 (10), so the else branch puts dancer 0 second and dancer 2 third.
            if (mDancerScores[i % mDancerScores.Length] >= mDancerScores[(i + 1) % mDancerScores.Length] && mDancerScores[i % mDancerScores.Length] >= mDancerScores[(i + 2) % mDancerScores.Length])
            {
                if (mFirstIndex != i % mDancerScores.Length)
                {
                    // The ranking-change sound plays only when the music setting is on.
                    if (TallenorGlobalDefs.Settings_MusicIsOn)
                    {
                        mDanceScoreObj[mFirstIndex].GetComponent<AudioSource>().Play();
                    }
                    mFirstIndex = i % mDancerScores.Length;
                    iTween.MoveTo(mDanceScoreObj[mFirstIndex], iTween.Hash("position", new Vector3(-5, 48, 0), "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInOutElastic));
                }
                if (mDancerScores[(i + 1) % mDancerScores.Length] >= mDancerScores[(i + 2) % mDancerScores.Length])
                {
                    if (mSecondIndex != (i + 1) % mDancerScores.Length)
                    {
                        if (TallenorGlobalDefs.Settings_MusicIsOn)
                        {
                            mDanceScoreObj[mFirstIndex].GetComponent<AudioSource>().Play();
                        }
                        mSecondIndex = (i + 1) % mDancerScores.Length;
                        iTween.MoveTo(mDanceScoreObj[mSecondIndex], iTween.Hash("position", new Vector3(-5, -9, 0), "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInOutElastic));
                    }
                    if (mThirdIndex != (i + 2) % mDancerScores.Length)
                    {
                        if (TallenorGlobalDefs.Settings_MusicIsOn)
                        {
                            mDanceScoreObj[mFirstIndex].GetComponent<AudioSource>().Play();
                        }
                        mThirdIndex = (i + 2) % mDancerScores.Length;
                        iTween.MoveTo(mDanceScoreObj[mThirdIndex], iTween.Hash("position", new Vector3(-5, -64, 0), "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInOutElastic));
                    }
                }
                else
                {
                    if (mSecondIndex != (i + 2) % mDancerScores.Length)
                    {
                        if (TallenorGlobalDefs.Settings_MusicIsOn)
                        {
                            mDanceScoreObj[mFirstIndex].GetComponent<AudioSource>().Play();
                        }
                        mSecondIndex = (i + 2) % mDancerScores.Length;
                        iTween.MoveTo(mDanceScoreObj[mSecondIndex], iTween.Hash("position", new Vector3(-5, -9, 0), "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInOutElastic));
                    }
                    if (mThirdIndex != (i + 1) % mDancerScores.Length)
                    {
                        if (TallenorGlobalDefs.Settings_MusicIsOn)
                        {
                            mDanceScoreObj[mFirstIndex].GetComponent<AudioSource>().Play();
                        }
                        mThirdIndex = (i + 1) % mDancerScores.Length;
                        iTween.MoveTo(mDanceScoreObj[mThirdIndex], iTween.Hash("position", new Vector3(-5, -64, 0), "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInOutElastic));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds the popups, banners and combo widgets by name and wires button events. The first
    /// switch button under the UI root becomes the pause toggle, and every sprite-ID button under
    /// the UI root gets the click and press handlers. All popups and banners start hidden until
    /// their phase shows them.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        mFinalScoreMenuObj = GameObject.Find("UI Panel - Popup DanceContinue");
        mFinalScoreMenuObj_01 = GameObject.Find("UI Panel - Popup DanceContinue_01");
        mSelectHardPopupObj = GameObject.Find("UI Panel - Popup DanceHardSelect");
        mSelectHardPopupObj_Tutorial = GameObject.Find("UI Panel - Popup DanceHardSelect_Tutorial");
        mDanceRanking = GameObject.Find("UI - Texture - Score BG");
        mReadGoObj = GameObject.Find("UI - Texture - Read GO");
        mRead321Obj = GameObject.Find("UI - Texture - 321");
        mHomeBtn = GameObject.Find("UI - Sprite Button (map)");
        mComboObj = GameObject.Find("Sprite - Combo").GetComponent<GameUIScoreEffects>();
        mAllComboObj = GameObject.Find("Sprite - AllCombo");
        mPauseDance = this.mUiRootTrans.GetComponentInChildren<GameUISwitchSpriteIDButton>();
        mPauseDance.onWidgetClicked += OnSwitchSpriteButtonClicked;
        mPauseDance.onWidgetPressed += OnSwitchSpriteButtonPressed;
        GameUISpriteIDButton[] tSpriteButtons = this.mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        for (int i = 0; i < tSpriteButtons.Length; i++)
        {
            tSpriteButtons[i].onWidgetClicked += OnSpriteButtonClicked;
            tSpriteButtons[i].onWidgetPressed += OnSpriteButtonPressed;
        }

        mFinalScoreMenuObj.SetActive(false);
        mFinalScoreMenuObj_01.SetActive(false);
        mSelectHardPopupObj.SetActive(false);
        mSelectHardPopupObj_Tutorial.SetActive(false);
        mReadGoObj.SetActive(false);
        mRead321Obj.SetActive(false);
        mComboObj.gameObject.SetActive(false);
        mAllComboObj.SetActive(false);
    }

    /// <summary>
    /// Drops the label references and zeroes mDancerScores so the next visit starts from zero.
    /// </summary>
    protected override void CleanUI()
    {
        base.CleanUI();
        if (mTallenorName != null)
        {
            mTallenorName = null;
        }
        if (mDance1Name != null)
        {
            mDance1Name = null;
        }
        if (mDance2Name != null)
        {
            mDance2Name = null;
        }
        for (int i = 0; i < mDancerScores.Length; i++)
        {
            mDancerScores[i] = 0;
        }
    }

    /// <summary>
    /// When music is switched off, stops the environment's play-on-awake sources as well as the
    /// base sounds.
    /// </summary>
    public override void SwitchSceneSound(bool pEnabled)
    {
        base.SwitchSceneSound(pEnabled);

        if (mEnvironmentRootObj != null)
        {
            if (!TallenorGlobalDefs.Settings_MusicIsOn)
            {
                AudioSource[] tEnvironmentAudios = mEnvironmentRootObj.GetComponentsInChildren<AudioSource>();
                if (tEnvironmentAudios != null)
                {
                    for (int i = 0; i < tEnvironmentAudios.Length; i++)
                    {
                        AudioSource tEnvironmentAudio = tEnvironmentAudios[i];
                        if (tEnvironmentAudio.playOnAwake)
                        {
                            tEnvironmentAudio.Stop();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs the dance itself. After a white fade it starts the music, camera rig, shadow and hand
    /// trails, then loops every 0.01 seconds. Each pass it chains dance clips on each dancer,
    /// spawns buttons from the timeline, handles the angry state and fires the timed cues. The loop
    /// ends when the first spawned dancer has played every clip and stopped, after which it tidies
    /// the UI and moves to ShowScore.
    /// </summary>
    IEnumerator StartDance()
    {
        yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.white, 0.5f));
        yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.clear, 0.5f));

        // Slides the pause button into view at local x 67; the end of this method slides it back
        // to -67.
        iTween.MoveTo(mPauseDance.gameObject, iTween.Hash("position", new Vector3(67, mPauseDance.transform.localPosition.y, mPauseDance.transform.localPosition.z), "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInOutElastic));

        // Per-dancer index of the next clip in mCurDanceOrder. It is local, so each run starts
        // every dancer at the first clip.
        int[] tCurDanceOrderNumber = new int[mDancerNumber];
        if (!mIsDancing)
        {
            // Setup for a new dance: idle players are stopped and disabled so the dance clips
            // drive each Animation, the clock starts, and every cue flag, the angry state, the
            // miss count and the combo are reset.
            mCurDanceOrder = mDanceOrder1;
            GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceName(GameBgMusicType.Dance_Music), false);
            for (int i = 0; i < mDancerNumber; i++)
            {
                mCharacterAnimPlayers[i].StopAnimation();
                mCharacterAnimPlayers[i].enabled = false;
            }
            mCameraDanceTrans.GetComponent<Animation>().Play();
            mIsDancing = true;
            mStartDanceTime = Time.time;
            mCurDanceBtnIndex = 0;

            mFristShowTime = false;
            mFristShowTimeEnd = false;
            mSecondShowTime = false;
            mSecondShowTimeEnd = false;
            mSecondShowRead321 = false;
            mFristRead321 = false;
            mReadGo = false;
            isAngery = false;
            mMissCount = 0;
            mCombo = 0;

            mDanceRanking.GetComponent<Animation>().Play("Dance_UI_Ranking_Appear");

            shadowObj = Instantiate(mShadowObjectPrefab) as GameObject;
            CreateDanceShadow(mCharacterTrans, mData.CharacterRootBoneName, shadowObj);

            mLHandTrail.SetActive(true);
            mRHandTrail.SetActive(true);
        }

        // Dancer 1's progress sets the length of the dance, and the player's character may lag
        // behind it after an angry spell.
        while (tCurDanceOrderNumber[1] < mCurDanceOrder.Length || mAnimFlowRoles[1].RoleObject.GetComponent<Animation>().isPlaying)
        {
            if (!mReadGoObj.GetComponent<Animation>().isPlaying)
            {
                mReadGoObj.SetActive(false);
            }
            if (!mRead321Obj.GetComponent<Animation>().isPlaying)
            {
                mRead321Obj.SetActive(false);
            }
            // When the player's angry clip has finished, the trails come back and the player jumps
            // to the clip dancer 1 is playing. It takes over dancer 1's clip index and normalized
            // time, so the player resumes in step with the others.
            if (isAngery)
            {
                string tCurName = null;
                if (!mAnimFlowRoles[0].RoleObject.GetComponent<Animation>().isPlaying)
                {
                    isAngery = false;

                    mLHandTrail.SetActive(true);
                    mRHandTrail.SetActive(true);
                    mMissCount = 0;

                    foreach (string tName in mCurDanceOrder)
                    {
                        if (mAnimFlowRoles[1].RoleObject.GetComponent<Animation>().IsPlaying(tName))
                        {
                            tCurName = tName;
                            tCurDanceOrderNumber[0] = tCurDanceOrderNumber[1];
                            break;
                        }
                    }
                    float tNormalizedTime = mAnimFlowRoles[1].RoleObject.GetComponent<Animation>()[tCurName].normalizedTime;
                    mAnimFlowRoles[0].RoleObject.GetComponent<Animation>()[tCurName].normalizedTime = tNormalizedTime;
                    mAnimFlowRoles[0].RoleObject.GetComponent<Animation>().Play(tCurName);
                }
            }
            // Any dancer whose Animation has stopped starts its next clip and advances its own
            // index, so each dancer chains through the order independently.
            for (int i = 0; i < mDancerNumber; i++)
            {
                if (!mAnimFlowRoles[i].RoleObject.GetComponent<Animation>().isPlaying)
                {
                    mAnimFlowRoles[i].RoleObject.GetComponent<Animation>().Play(mCurDanceOrder[tCurDanceOrderNumber[i]]);
                    tCurDanceOrderNumber[i]++;
                }
            }

            // Eases the main camera toward the dance rig's position child and turns it toward the
            // focus child each pass.
            iTween.MoveUpdate(mMainCamera.gameObject, mCameraDancePosTrans.position, 0.1f);

            iTween.LookUpdate(mMainCamera.gameObject, mCameraDanceFocusTrans.position, 0.1f);
            // Spawns each timeline entry one second before its ShowTime, so an entry at 10 seconds
            // appears at 9 seconds elapsed. The inner loop catches up on several entries if a pass
            // was late.
            while (mCurDanceBtnIndex < mDanceIndexData.AppDatas.Length && mDanceIndexData.AppDatas[mCurDanceBtnIndex].ShowTime - 1f <= Time.time - mStartDanceTime)
            {
                if (mDanceIndexData.AppDatas[mCurDanceBtnIndex].oneButtonClickDatas != null)
                {
                    foreach (var oneBtnClickData in mDanceIndexData.AppDatas[mCurDanceBtnIndex].oneButtonClickDatas)
                    {
                        // Single-tap buttons are loaded from Resources under the button anchor.
                        // setButtonPosition receives !isAngery, and their UIPlaySound components
                        // are disabled when music is off.
                        GameObject tOneClickObj = mDancePositionObj.AddChild(Resources.Load("UI - Sprite Button - Dance - Click", typeof(GameObject)) as GameObject);
                        DanceSceneButtonClick tButton = tOneClickObj.GetComponent<DanceSceneButtonClick>();
                        tButton.init();
                        tButton.setButtonPosition(oneBtnClickData, !isAngery);
                        if (!TallenorGlobalDefs.Settings_MusicIsOn)
                        {
                            UIPlaySound[] tUIPlaySounds = tButton.GetComponentsInChildren<UIPlaySound>();
                            foreach (var tUIPlaySound in tUIPlaySounds)
                            {
                                tUIPlaySound.enabled = false;
                            }
                        }
                    }
                }
                if (mDanceIndexData.AppDatas[mCurDanceBtnIndex].twoButtonClickDatas != null)
                {
                    foreach (var twoBtnClickData in mDanceIndexData.AppDatas[mCurDanceBtnIndex].twoButtonClickDatas)
                    {
                        // Double-tap buttons are spawned and handled the same way as single-tap
                        // buttons.
                        GameObject tTwoClickObj = mDancePositionObj.gameObject.AddChild(Resources.Load("UI - Sprite Button - Dance - DoubleClick", typeof(GameObject)) as GameObject);
                        DanceSceneButtonDoubleClick tButton = tTwoClickObj.GetComponent<DanceSceneButtonDoubleClick>();
                        tButton.init();
                        tButton.setButtonPosition(twoBtnClickData, !isAngery);
                        if (!TallenorGlobalDefs.Settings_MusicIsOn)
                        {
                            UIPlaySound[] tUIPlaySounds = tButton.GetComponentsInChildren<UIPlaySound>();
                            foreach (var tUIPlaySound in tUIPlaySounds)
                            {
                                tUIPlaySound.enabled = false;
                            }
                        }
                    }
                }
                mCurDanceBtnIndex++;
            }

            // Three misses in a row put the player's character into the angry clip and hide the
            // trails until the recovery above.
            if (mMissCount >= 3)
            {
                mAnimFlowRoles[0].RoleObject.GetComponent<Animation>().Play("angery");
                isAngery = true;

                mLHandTrail.SetActive(false);
                mRHandTrail.SetActive(false);
            }

            // Cue timeline in seconds since start: 4.4 shows the GO banner; 59 starts the first
            // show time; 70.12 plays the first countdown and brings the scene objects back; 74
            // ends the first show time; 103.14 starts the second show time; 114.28 plays the
            // second countdown; 118 ends it. Each cue fires once through its flag.
            if (Time.time - mStartDanceTime >= (4.4f))
            {

                if (!mReadGo)
                {
                    mReadGo = true;
                    mReadGoObj.SetActive(true);
                    mReadGoObj.GetComponent<Animation>().Play();
                }
            }

            if (Time.time - mStartDanceTime >= (70.12f))
            {
                if (!mFristRead321)
                {
                    mFristRead321 = true;
                    mRead321Obj.SetActive(true);
                    mRead321Obj.GetComponent<Animation>().Play();
                    if (mDanceSceneEffect != null)
                    {
                        mDanceSceneEffect.SetActive(true);
                    }
                    if (mDanceScene != null)
                    {
                        mDanceScene.SetActive(true);
                    }
                }
            }

            if (Time.time - mStartDanceTime >= (114.28f))
            {
                if (!mSecondShowRead321)
                {
                    mSecondShowRead321 = true;
                    mRead321Obj.SetActive(true);
                    mRead321Obj.GetComponent<Animation>().Play();
                    if (mDanceSceneEffect != null)
                    {
                        mDanceSceneEffect.SetActive(true);
                    }
                    if (mDanceScene != null)
                    {
                        mDanceScene.SetActive(true);
                    }
                }
            }

            // Show time hides the combo, shows the all-combo banner if there was no miss in this
            // section, starts the show-time effects, sound and particles, hides the ranking and
            // switches off the dance scene objects until the next countdown cue.
            if (Time.time - mStartDanceTime >= (59))
            {
                if (!mFristShowTime)
                {
                    mIsShowTimed = true;
                    mComboObj.hideEffect();
                    if (mAllCombo)
                    {
                        mAllComboObj.SetActive(true);
                        mAllComboObj.GetComponent<Animation>().Play("Dance_UI_ShowAllCombo");
                    }


                    mIsShowCombo = false;
                    mFristShowTime = true;
                    mShowTimeEffects.SetActive(true);
                    mShowTime.GetComponent<Animation>().Play("Dance_UI_ShowTime_Appear");
                    if (TallenorGlobalDefs.Settings_MusicIsOn)
                    {
                        mShowTime.GetComponent<AudioSource>().Play();
                    }
                    foreach (ParticleSystem particle in mShowTimeParticles)
                    {
                        particle.Play();
                    }
                    mDanceRanking.GetComponent<Animation>().Play("Dance_UI_Ranking_DisAppear");
                    if (mDanceSceneEffect != null)
                    {
                        mDanceSceneEffect.SetActive(false);
                    }
                    if (mDanceScene != null)
                    {
                        mDanceScene.SetActive(false);
                    }
                }
            }

            if (Time.time - mStartDanceTime >= (103.14f))
            {
                if (!mSecondShowTime)
                {
                    mIsShowTimed = true;
                    mComboObj.hideEffect();
                    if (mAllCombo)
                    {
                        mAllComboObj.SetActive(true);
                        mAllComboObj.GetComponent<Animation>().Play("Dance_UI_ShowAllCombo");
                    }
                    mIsShowCombo = false;
                    mSecondShowTime = true;
                    mShowTimeEffects.SetActive(true);
                    mShowTime.GetComponent<Animation>().Play("Dance_UI_ShowTime_Appear");
                    if (TallenorGlobalDefs.Settings_MusicIsOn)
                    {
                        mShowTime.GetComponent<AudioSource>().Play();
                    }
                    foreach (ParticleSystem particle in mShowTimeParticles)
                    {
                        particle.Play();
                    }
                    mDanceRanking.GetComponent<Animation>().Play("Dance_UI_Ranking_DisAppear");
                    if (mDanceSceneEffect != null)
                    {
                        mDanceSceneEffect.SetActive(false);
                    }
                    if (mDanceScene != null)
                    {
                        mDanceScene.SetActive(false);
                    }
                }
            }

            // The end of show time restores the combo display and ranking and starts a fresh
            // all-combo section.
            if (Time.time - mStartDanceTime >= (74f))
            {
                if (!mFristShowTimeEnd)
                {
                    mIsShowTimed = false;
                    mComboObj.showEffect();
                    if (mAllCombo)
                    {
                        mAllComboObj.SetActive(false);
                    }
                    mAllCombo = true;
                    mIsShowCombo = true;
                    mFristShowTimeEnd = true;
                    mShowTimeEffects.SetActive(false);
                    mDanceRanking.GetComponent<Animation>().Play("Dance_UI_Ranking_Appear");
                }
            }
            if (Time.time - mStartDanceTime >= (118))
            {
                if (!mSecondShowTimeEnd)
                {
                    mIsShowTimed = false;
                    mComboObj.showEffect();
                    if (mAllCombo)
                    {
                        mAllComboObj.SetActive(false);
                    }
                    mAllCombo = true;
                    mIsShowCombo = true;
                    mSecondShowTimeEnd = true;
                    mShowTimeEffects.SetActive(false);
                    mDanceRanking.GetComponent<Animation>().Play("Dance_UI_Ranking_Appear");
                }
            }
            // WaitForSeconds and Time.time both use scaled time, so while paused (timeScale 0) the
            // loop stalls and the cue timings do not drift.
            yield return new WaitForSeconds(0.01f);
        }

        // After the last clip the end sound plays, the shadow is removed, the dance UI is hidden
        // and scoring begins; CanShowRetausPopup is then set true.
        if (TallenorGlobalDefs.Settings_MusicIsOn)
        {
            mCameraDanceTrans.GetComponent<AudioSource>().Play();
        }

        CleanDanceShadow();

        mDanceRanking.GetComponent<Animation>().Play("Dance_UI_Ranking_DisAppear");
        mLHandTrail.SetActive(false);
        mRHandTrail.SetActive(false);
        mComboObj.hideEffect();
        mAllComboObj.SetActive(false);
        iTween.MoveTo(mPauseDance.gameObject, iTween.Hash("position", new Vector3(-67, mPauseDance.transform.localPosition.y, mPauseDance.transform.localPosition.z), "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInOutElastic));
        ChangePlayStatus(PlayStatus.ShowScore);
        mData.CanShowRetausPopup = true;
    }

    /// <summary>
    /// The Dance phase has no per-frame work here; the dance is driven by the StartDance coroutine.
    /// </summary>
    protected override void PlayUpdate()
    {
        base.PlayUpdate();

        switch (mPlayStatus)
        {
            case PlayStatus.Dance:
                {

                    break;
                }
        }
    }

    protected override void PlayStart()
    {
        base.PlayStart();
    }

    /// <summary>
    /// Records None before the base ends play, so status checks elsewhere stop treating the scene
    /// as dancing.
    /// </summary>
    protected override void PlayEnd()
    {
        ChangePlayStatus(PlayStatus.None);
        base.PlayEnd();
    }

    /// <summary>
    /// Resolves the back key in priority order: base handling, screenshot capture, tutorial popup,
    /// pause popup, difficulty popup, then pause during the dance or leaving for the map. Every
    /// path reports the event as handled.
    /// </summary>
    public override bool ProcessBackEvent()
    {
        if (base.ProcessBackEvent())
        {
            return true;
        }

        if (mIsScreenshotCapturing)
        {
            if (mGameScreenshotCapture != null)
            {
                mGameScreenshotCapture.ProcessBackEvent();
            }

            return true;
        }

        if (mDanceTutorialObj != null)
        {
            // Closing the tutorial with back also starts the dance, like its close button.
            hideDanceTutorial();

            ChangePlayStatus(PlayStatus.Dance);
            return true;
        }

        if (mDancePauseObj != null)
        {
            // Resumes exactly as the Continue button does; mPauseDance.IsOn is set to true while
            // not paused.
            mPaused = false;
            mPauseDance.IsOn = !mPaused;
            mGameMainController.ResumeBgMusic();
            Time.timeScale = 1.0f;
            hidePausePopup();
            return true;
        }

        if (mSelectHardPopupObj.activeSelf || mSelectHardPopupObj_Tutorial.activeSelf)
        {
            // Back on the difficulty popup picks the beginner file, and shows the tutorial instead
            // on first open, like the Beginner button.
            mDanceBtnStr = "dance.json";

            if (mData.isFristOpenGame == 0)
            {
                mSelectHardPopupObj_Tutorial.SetActive(false);
                showDanceTutorial();
            }
            else
            {

                mSelectHardPopupObj.SetActive(false);
                ChangePlayStatus(PlayStatus.Dance);
            }
            return true;
        }

        if (mSelectHardPopupObj_Tutorial.activeSelf)
        {
            return true;
        }

        // if in "play", dance, popup pause menu
        if (mPlayStatus == PlayStatus.Dance)
        {
            showPausePopup();
        }
        else
        {
            // other wise, back to map.
            mGameMainController.WillSwitchNextScene(GameSceneId.Map);
            PlayEnd();
        }


        return true;
    }

    /// <summary>
    /// UI touches are refused unless the scene is in its play state.
    /// </summary>
    protected override bool AllowUITouch
    {
        get
        {
            if (mSceneStatus != SceneStatus.ScenePlay)
            {
                return false;
            }

            return base.AllowUITouch;
        }
    }
    #region Process Button Click
    /// <summary>
    /// Handles this scene's buttons and passes any other ID to the base.
    /// </summary>
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        bool tIsProcessed = true;

        switch (pButton.ButtonId)
        {
            case GameButtonId.Dance_Photo:
                // Toggles between the two camera position and focus pairs that CarmeraPosAni
                // follows.
                if (mCurCameraFocusTrans == mCamera1FocusTrans)
                {
                    mCurCameraPosTrans = mCamera2PosTrans;
                    mCurCameraFocusTrans = mCamera2FocusTrans;
                }
                else
                {
                    mCurCameraPosTrans = mCamera1PosTrans;
                    mCurCameraFocusTrans = mCamera1FocusTrans;
                }
                break;
            case GameButtonId.Dance_Start:

                break;
            case GameButtonId.Dance_TryAgain:
                // Try Again restarts directly when the SelectPlace scene is released; otherwise it
                // plays a rewarded video and restarts only when the video reports success. A
                // restart hides the continue popup, removes the marker, shows the name tags,
                // clears the counters and scores, and re-enters Dance, which reloads the last
                // chosen file.
                if (mData.IsSceneReleasedAllowEnter(GameSceneId.SelectPlace))
                {
                    mFinalScoreMenuObj.SetActive(false);
                    CleanPartyQueen();
                    for (int i = 0; i < mDanceNames.Length; i++)
                    {
                        mDanceNames[i].SetActive(true);
                    }
                    mGoodCount = 0;
                    mCoolCount = 0;
                    mPerfectCount = 0;
                    mMissCount = 0;
                    mCombo = 0;

                    for (int i = 0; i < mDancerScores.Length; i++)
                    {
                        mDancerScores[i] = 0;
                    }

                    ChangePlayStatus(PlayStatus.Dance);
                }
                else
                {
                    StartCoroutine(TallenorAdRewardController.SharedController.PlayRewardVideo((pResult) => {
                        if (pResult)
                        {
                            mFinalScoreMenuObj.SetActive(false);
                            CleanPartyQueen();
                            for (int i = 0; i < mDanceNames.Length; i++)
                            {
                                mDanceNames[i].SetActive(true);
                            }
                            mGoodCount = 0;
                            mCoolCount = 0;
                            mPerfectCount = 0;
                            mMissCount = 0;
                            mCombo = 0;

                            for (int i = 0; i < mDancerScores.Length; i++)
                            {
                                mDancerScores[i] = 0;
                            }

                            ChangePlayStatus(PlayStatus.Dance);
                        }
                    }));
                }
                break;
            case GameButtonId.Dance_Pause:
                showPausePopup();
                break;
            // Restores music and timeScale 1 before removing the pause popup.
            case GameButtonId.Dance_Continue:
                mPaused = false;
                mPauseDance.IsOn = !mPaused;
                mGameMainController.ResumeBgMusic();
                Time.timeScale = 1.0f;
                hidePausePopup();
                break;
            // Unpauses first so the map scene does not start with Time.timeScale at 0, then
            // leaves.
            case GameButtonId.Dance_Map:
                mPaused = false;
                mPauseDance.IsOn = !mPaused;
                mGameMainController.ResumeBgMusic();
                Time.timeScale = 1.0f;
                hidePausePopup();
                mGameMainController.WillSwitchNextScene(GameSceneId.Map);
                PlayEnd();
                break;
            // On first open the tutorial is shown and the dance starts when it closes; otherwise
            // the dance starts at once.
            case GameButtonId.Dance_Beginner:
                mDanceBtnStr = "dance.json";

                if (mData.isFristOpenGame == 0)
                {
                    mSelectHardPopupObj_Tutorial.SetActive(false);
                    showDanceTutorial();
                }
                else
                {
                    mSelectHardPopupObj.SetActive(false);
                    ChangePlayStatus(PlayStatus.Dance);
                }

                break;
            // Master hides whichever popup variant is open and starts the hard file straight away,
            // without the tutorial.
            case GameButtonId.Dance_Master:
                if (mData.isFristOpenGame == 0)
                {
                    mSelectHardPopupObj_Tutorial.SetActive(false);
                }
                else
                {
                    mSelectHardPopupObj.SetActive(false);
                }
                mDanceBtnStr = "dance_hard.json";
                ChangePlayStatus(PlayStatus.Dance);
                break;
            case GameButtonId.Dance_Tutorial_Close:
                hideDanceTutorial();

                ChangePlayStatus(PlayStatus.Dance);
                break;
            default:
                tIsProcessed = false;
                break;
        }

        if (!tIsProcessed)
        {
            tIsProcessed = base.ProcessButtonClick(pButton);
        }

        return tIsProcessed;
    }


    #endregion

    /// <summary>
    /// The OR keeps the base gestures and adds tap, drag and pinch.
    /// </summary>
    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();
        mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag | TallenorGestureType.Pinch;
    }

    protected override bool AllowSceneTouch
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Outside ShowScoreFinished every tap is consumed and does nothing. During ShowScoreFinished a
    /// tap skips the three-second wait and starts the award, returning false.
    /// </summary>
    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        Debug.LogWarning("ProcessSceneTapAfterBase");
        if (base.ProcessSceneTapAfterBase(pTapGesture))
        {
            return true;
        }
        if (mPlayStatus != PlayStatus.ShowScoreFinished)
        {
            return true;
        }
        ChangePlayStatus(PlayStatus.GetAwards);
        return false;
    }

    /// <summary>
    /// Drags are consumed in every phase; none of the gesture phases has work here.
    /// </summary>
    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        Debug.LogWarning("ProcessSceneDragAfterBase");
        if (base.ProcessSceneDragAfterBase(pDragGesture))
        {
            return true;
        }

        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                break;
            case ContinuousGesturePhase.Updated:
                break;
            case ContinuousGesturePhase.Ended:
                break;
        }
        return true;
    }

    /// <summary>
    /// Pinches are consumed whether or not the base handles them.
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
    /// Called by the screenshot capture when it finishes. It forgets the capture, ends the
    /// capturing state, requests asset cleanup and leaves for the map.
    /// </summary>
    void OnScreenshotProcessFinished()
    {
        mGameScreenshotCapture = null;

        mGameMainController.RequestCleanAssets();

        mIsScreenshotCapturing = false;

        mGameMainController.WillSwitchNextScene(GameSceneId.Map);
        PlayEnd();
    }

    IEnumerator AniFinished()
    {
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Yields frame by frame until the star object's animation stops.
    /// </summary>
    IEnumerator StarAniFinished()
    {
        while (mDanceStarTrans.GetComponent<Animation>().isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Never ends by itself: every frame it copies the selected camera pair onto the main camera,
    /// so it runs until stopped or until this component goes away.
    /// </summary>
    IEnumerator CarmeraPosAni()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();

            mMainCamera.transform.position = mCurCameraPosTrans.position;
            mMainCamera.transform.LookAt(mCurCameraFocusTrans);
        }
    }
    /// <summary>
    /// Waits one second, then plays the "2.8" clip once through PlayAnimFlowAudio.
    /// </summary>
    IEnumerator playSound()
    {
        yield return new WaitForSeconds(1.0f);
        PlayAnimFlowAudio("2.8", false);
    }

    /// <summary>
    /// Swaps in the second background, then pulses the alpha of its second material forever by
    /// 0.025 per frame, so a full fade from 0 to 1 takes 40 frames before it reverses.
    /// </summary>
    IEnumerator DanceFinishedEffects()
    {
        mBackground2.SetActive(true);
        mHall.SetActive(false);
        Color tBackground2Color = mBackground2.GetComponent<Renderer>().materials[1].color;
        bool tAdd = true;

        mBackground.SetActive(true);
        while (true)
        {
            if (tAdd)
            {
                tBackground2Color.a = tBackground2Color.a + 0.025f;
                mBackground2.GetComponent<Renderer>().materials[1].color = tBackground2Color;
                if (tBackground2Color.a >= 1)
                {
                    tAdd = false;
                }
            }
            else
            {
                tBackground2Color.a = tBackground2Color.a - 0.025f;
                mBackground2.GetComponent<Renderer>().materials[1].color = tBackground2Color;
                if (tBackground2Color.a <= 0)
                {
                    tAdd = true;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }


    /// <summary>
    /// Adds pBasicPrefab under pParent and loads the named model into it unless the name is empty.
    /// The clone's Animation is set to AlwaysAnimate so it keeps animating when off-screen, and it
    /// is left stopped.
    /// </summary>
    GameObject InstanceSceneRole(GameObject pParent, GameObject pBasicPrefab, string pRoleName)
    {
        GameObject tLocalizedSceneRoleObj = pParent.AddChild(pBasicPrefab);
        if (pRoleName != string.Empty)
        {
            mGameMainController.LoadGameObjectModel(tLocalizedSceneRoleObj, pRoleName);
        }

        tLocalizedSceneRoleObj.GetComponent<Animation>().cullingType = AnimationCullingType.AlwaysAnimate;
        tLocalizedSceneRoleObj.GetComponent<Animation>().Stop();
        return tLocalizedSceneRoleObj;
    }


    /// <summary>
    /// Stops either the explosion or the heart particle systems, depending on the flag.
    /// </summary>
    void OnParticleFinished(bool pIsExplosion)
    {
        if (pIsExplosion)
        {
            foreach (ParticleSystem tExplosionParticle in mExplosionParticles)
            {
                tExplosionParticle.Stop();
            }
        }
        else
        {
            foreach (ParticleSystem tHeartParticle in mHeartParticles)
            {
                tHeartParticle.Stop();
            }
        }
    }

    /// <summary>
    /// Stops the chosen particles, fades to white and leaves for the map.
    /// </summary>
    IEnumerator OnSceneFinish(bool pIsExplosion)
    {
        OnParticleFinished(pIsExplosion);
        yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.white, 0.5f));

        mGameMainController.WillSwitchNextScene(GameSceneId.Map);
        PlayEnd();
    }

    /// <summary>
    /// Plays a clip from Resources on the character's AudioSource. It returns without playing when
    /// music is off, the source is missing or the clip cannot be loaded.
    /// </summary>
    void PlayAnimFlowAudio(string pAudioResName, bool pIsLooped = false)
    {
        if (!TallenorGlobalDefs.Settings_MusicIsOn)
        {
            return;
        }

        AudioSource tCharacterAudio = mCharacterTrans.GetComponent<AudioSource>();
        if (tCharacterAudio == null)
        {
            return;
        }

        AudioClip tAudioClip = Resources.Load(pAudioResName, typeof(AudioClip)) as AudioClip;
        if (tAudioClip == null)
        {
            return;
        }

        tCharacterAudio.clip = tAudioClip;
        tCharacterAudio.loop = pIsLooped;
        tCharacterAudio.Play();
    }

    /// <summary>
    /// Stops the character's clip, unloads it from memory and clears it, so the next
    /// PlayAnimFlowAudio call loads afresh. It does nothing when there is no character, source or
    /// clip.
    /// </summary>
    void StopAnimFlowAudio()
    {
        if (mCharacterTrans == null)
        {
            return;
        }

        AudioSource tCharacterAudio = mCharacterTrans.GetComponent<AudioSource>();
        if (tCharacterAudio == null)
        {
            return;
        }

        if (tCharacterAudio.clip == null)
        {
            return;
        }

        tCharacterAudio.Stop();
        tCharacterAudio.loop = false;

        Resources.UnloadAsset(tCharacterAudio.clip);
        tCharacterAudio.clip = null;
    }

    void OnAnimFlowClipChanged(bool pCanSwitchCamera)
    {

    }

    void UnbindRolesFromCharacterBone()
    {

    }

    /// <summary>
    /// Returns the first dressed renderer, in the dictionary's enumeration order, whose style
    /// category matches categoryName ignoring case, or null for an empty name or no match.
    /// </summary>
    SkinnedMeshRenderer FindCurDressedStyleMeshRenderer(string categoryName)
    {
        if (string.IsNullOrEmpty(categoryName))
        {
            return null;
        }

        foreach (var tDressedSytleLinkedRenderer in mDressController.mDressedSytleItemLinkedRenderers)
        {
            SkinnedMeshRenderer tLinkedRenderer = tDressedSytleLinkedRenderer.Value;
            if (tLinkedRenderer != null)
            {
                TallenorDressStyleCategoryItemData tStyleCategoryItemData = mDressController.GetDressStyleCategoryItemData(tLinkedRenderer.gameObject);
                if (tStyleCategoryItemData != null)
                {
                    if (tStyleCategoryItemData.StyleItemInfo.category.Equals(categoryName, StringComparison.OrdinalIgnoreCase))
                    {
                        return tLinkedRenderer;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Unity calls this with false when the app resumes; resuming during the dance opens the pause
    /// popup.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (mPlayStatus == PlayStatus.Dance)
        {
            if (!paused)
            {
                showPausePopup();
            }
        }
    }

    /// <summary>
    /// Shows the tutorial popup under the screen root and wires its buttons to the scene's
    /// handlers. A half-black screen mask with its BoxCollider enabled blocks touches to everything
    /// beneath.
    /// </summary>
    void showDanceTutorial()
    {
        mDanceTutorialObj = GameMainController.SharedController.ScreenRootTrans.gameObject.AddChild(mPopupDanceTutorial);
        iTween.ScaleFrom(mDanceTutorialObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));

        GameUISpriteIDButton[] tSpriteButtons = mDanceTutorialObj.GetComponentsInChildren<GameUISpriteIDButton>();
        for (int i = 0; i < tSpriteButtons.Length; i++)
        {
            tSpriteButtons[i].onWidgetClicked += OnSpriteButtonClicked;
            tSpriteButtons[i].onWidgetPressed += OnSpriteButtonPressed;
        }

        if (mGameMainController != null)
        {
            mGameMainController.ScreenFadeMask(new Color(0f, 0f, 0f, 0.5f), 0.3f);
            (mGameMainController.MainScreenMask.gameObject.GetComponent<BoxCollider>()).enabled = true;
        }
    }

    /// <summary>
    /// Destroys the tutorial popup and clears the mask and its collider.
    /// </summary>
    void hideDanceTutorial()
    {
        if (mDanceTutorialObj != null)
        {
            Destroy(mDanceTutorialObj);
            mDanceTutorialObj = null;
        }

        if (mGameMainController != null)
        {
            mGameMainController.ScreenFadeMask(Color.clear, 0f);
            (mGameMainController.MainScreenMask.gameObject.GetComponent<BoxCollider>()).enabled = false;
        }
    }

    /// <summary>
    /// Pauses the dance: music paused, toggle set off and the popup opened. The popup's tween uses
    /// ignoretimescale because timeScale is set to 0 last; otherwise the tween would freeze.
    /// </summary>
    void showPausePopup()
    {
        if (mPaused)
        {
            return;
        }

        mPaused = true;
        mPauseDance.IsOn = !mPaused;
        mGameMainController.PauseBgMusic();
        mDancePauseObj = GameMainController.SharedController.ScreenRootTrans.gameObject.AddChild(mPopupDancePause);
        iTween.ScaleFrom(mDancePauseObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce, "ignoretimescale", true));

        GameUISpriteIDButton[] tSpriteButtons = mDancePauseObj.GetComponentsInChildren<GameUISpriteIDButton>();
        for (int i = 0; i < tSpriteButtons.Length; i++)
        {
            tSpriteButtons[i].onWidgetClicked += OnSpriteButtonClicked;
            tSpriteButtons[i].onWidgetPressed += OnSpriteButtonPressed;
        }

        if (mGameMainController != null)
        {
            mGameMainController.ScreenFadeMask(new Color(0f, 0f, 0f, 0.5f), 0.3f);
            (mGameMainController.MainScreenMask.gameObject.GetComponent<BoxCollider>()).enabled = true;
        }

        Time.timeScale = 0.0f;
    }

    /// <summary>
    /// Only removes the popup and mask; callers restore mPaused, the music and timeScale
    /// themselves.
    /// </summary>
    void hidePausePopup()
    {
        if (mDancePauseObj != null)
        {
            Destroy(mDancePauseObj);
            mDancePauseObj = null;
        }

        if (mGameMainController != null)
        {
            mGameMainController.ScreenFadeMask(Color.clear, 0f);
            (mGameMainController.MainScreenMask.gameObject.GetComponent<BoxCollider>()).enabled = false;
        }
    }

    /// <summary>
    /// Phases of the scene. A normal run passes through Init, ShowStart, SelectDaceHard, Dance,
    /// ShowScore, ShowScoreFinished and GetAwards, while None marks a scene that is cleaned up or
    /// ended.
    /// </summary>
    enum PlayStatus
    {
        None,
        Init,
        ShowStart,
        ShowScore,
        ShowScoreFinished,
        SelectDaceHard,
        Dance,
        ShowFinishedScore,
        GetAwards,
        DanceFinished,
    }
}
