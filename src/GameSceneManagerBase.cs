using System.Collections.Generic;
using UnityEngine;
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;

/// <summary>
/// The game's part of every scene: its id, the controller and the store, the buttons that lead
/// to ProcessButtonClick, the store taking Back while it is open, and the gesture hints.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager")]
public class GameSceneManagerBase : TallenorSceneManagerBase
{
	protected GameMainController mGameMainController;
	protected GameStoreController mStoreController;

	public GameSceneId SceneId { get; set; }

	public override ITallenorSceneManagerController MainController
	{
		get { return base.MainController; }
		set
		{
			base.MainController = value;
			mGameMainController = value as GameMainController;
		}
	}

	protected override void Init()
	{
		base.Init();
		mStoreController = GameStoreController.SharedController;
	}

	/// <summary>
	/// The hints of the drag and pinch gestures the scene takes appear as it starts.
	/// </summary>
	protected override void PlayStart()
	{
		base.PlayStart();
		List<TallenorGestureType> tHints = new List<TallenorGestureType>();
		foreach(TallenorGestureType tType in new TallenorGestureType[] { TallenorGestureType.Drag, TallenorGestureType.Pinch })
		{
			if((mValidGestureTypes & tType) == tType) tHints.Add(tType);
		}
		mGameMainController.GesturePromptResetIcons(SceneId, tHints.ToArray());
	}

	public override bool ProcessBackEvent()
	{
		if(base.ProcessBackEvent()) return true;
		return mStoreController != null && mStoreController.ProcessBackEvent();
	}

	protected virtual bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
	{
		return false;
	}

	/// <summary>
	/// Every id button of the scene's UI leads to ProcessButtonClick.
	/// </summary>
	protected void ListenSpriteButtons()
	{
		foreach(GameUISpriteIDButton tButton in mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>())
		{
			tButton.onWidgetClicked += OnSpriteButtonClicked;
			tButton.onWidgetPressed += OnSpriteButtonPressed;
		}
	}

	protected void OnSpriteButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		if(AllowUITouch) ProcessButtonClick(pButton as IGameUIButtonIdentifier);
	}

	protected void OnSpriteButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
	{
		pButton.Pressed = pIsDown;
	}

	/// <summary>
	/// A switch button turns over and, like the others, leads to ProcessButtonClick.
	/// </summary>
	protected void OnSwitchSpriteButtonClicked(TallenorUIWidget<GameUISwitchSpriteButtonData> pButton)
	{
		if(!AllowUITouch) return;
		GameUISwitchSpriteIDButton tSwitch = (GameUISwitchSpriteIDButton)pButton;
		tSwitch.IsOn = !tSwitch.IsOn;
		ProcessButtonClick(tSwitch);
	}

	protected void OnSwitchSpriteButtonPressed(TallenorUIWidget<GameUISwitchSpriteButtonData> pButton, bool pIsDown)
	{
		pButton.Pressed = pIsDown;
	}

	protected void EnterGameScene(GameSceneId pSceneId)
	{
		mGameMainController.WillSwitchNextScene(pSceneId);
		PlayEnd();
	}

	/// <summary>
	/// A background picture behind the scene's content at the background distance: a copy of
	/// the background prefab given, or else of the game's "common_background" (which holds the
	/// anchors overlays follow), showing the picture.
	/// </summary>
	protected UITexture GenerateBackgroundUiTexture(Vector3 pScale, int pDepth, GameObject pBackgroundPrefab, string pResourceName)
	{
		GameObject tBackground = mBackgroundRootTrans.gameObject.AddChild(pBackgroundPrefab ?? Resources.Load("common_background", typeof(GameObject)) as GameObject);
		tBackground.transform.localPosition = new Vector3(0f, 0f, mBackgroundDistance);
		tBackground.transform.localScale = pScale;
		UITexture tTexture = tBackground.GetComponent<UITexture>();
		tTexture.mainTexture = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<Texture>(pResourceName);
		tTexture.depth = pDepth;
		return tTexture;
	}

	/// <summary>
	/// Half of a background made of one picture and its mirror image, behind the scene's content
	/// at the background distance: the left half shows the picture, the right half its mirror.
	/// </summary>
	protected UITexture GenerateMirrorBackgroundUiTexture(Vector3 pScale, int pDepth, bool pLeft, string pResourceName)
	{
		GameObject tHalf = new GameObject(pLeft ? "Background - Left" : "Background - Right");
		tHalf.transform.SetParent(mBackgroundRootTrans, false);
		tHalf.transform.localPosition = new Vector3(pLeft ? -0.5f : 0.5f, 0f, mBackgroundDistance);
		tHalf.transform.localScale = pScale;
		UITexture tTexture = tHalf.AddComponent<UITexture>();
		tTexture.mainTexture = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<Texture>(pResourceName);
		tTexture.depth = pDepth;
		tTexture.uvRect = pLeft ? new Rect(0f, 0f, 1f, 1f) : new Rect(1f, 0f, -1f, 1f);
		return tTexture;
	}

	/// <summary>
	/// Plays a clip's sound on the character, when sounds are on.
	/// </summary>
	protected void PlayAudio(TallenorRoleIdleAnimAudioData pAudioData)
	{
		AudioSource tAudio = mGameMainController.SceneCharacterTrans.GetComponent<AudioSource>();
		if(pAudioData == null || tAudio == null || !TallenorGlobalDefs.Settings_MusicIsOn) return;
		tAudio.clip = Resources.Load(pAudioData.AudioResourceName, typeof(AudioClip)) as AudioClip;
		tAudio.loop = pAudioData.AudioIsLoop;
		tAudio.Play();
	}

	public virtual void UpdateStoreProductItemPriceLabels()
	{
		if(mStoreController != null) mStoreController.UpdateStoreProductItemPriceLabels();
	}
}
