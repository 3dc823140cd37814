using UnityEngine;
using RenreRia.SceneManagement;

/// <summary>
/// The way into the dance party: Next enters the dance when the party is bought or an
/// invitation is left, else it offers the party in the mini store; Back returns to the map.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Select Place")]
public class GameSelectPlaceSceneManager : GameSceneManagerBase
{
	protected override void InitSceneElementTypes()
	{
		base.InitSceneElementTypes();
		mOwnedSceneElementTypes |= SceneElementType.UI;
	}

	protected override void InitUI()
	{
		base.InitUI();
		ListenSpriteButtons();
	}

	protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
	{
		switch(pButton.ButtonId)
		{
		case GameButtonId.Common_Next:
			if(GameData.SharedData.IsSceneAllowEnter(GameSceneId.SelectPlace))
			{
				EnterGameScene(GameSceneId.Dance);
			}
			else
			{
				StartCoroutine(mStoreController.UpdateProductInfosAndShowMiniStore(GameStoreProductId.SceneLimitation_Dance));
			}
			return true;
		case GameButtonId.Common_Back:
			EnterGameScene(GameSceneId.Map);
			return true;
		}
		return base.ProcessButtonClick(pButton);
	}

	public override bool ProcessBackEvent()
	{
		if(base.ProcessBackEvent()) return true;
		EnterGameScene(GameSceneId.Map);
		return true;
	}
}
