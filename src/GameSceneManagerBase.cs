using System.Collections.Generic;
using UnityEngine;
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

	protected void EnterGameScene(GameSceneId pSceneId)
	{
		mGameMainController.WillSwitchNextScene(pSceneId);
		PlayEnd();
	}

	public virtual void UpdateStoreProductItemPriceLabels()
	{
		if(mStoreController != null) mStoreController.UpdateStoreProductItemPriceLabels();
	}
}
