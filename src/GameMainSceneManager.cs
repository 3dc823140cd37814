/*
 * Runs the home scene through the base class's hooks: it adds UI to the element types it owns,
 * hooks its id buttons to ProcessButtonClick and starts the map-and-home track. Back goes to the
 * base first, so an open store takes it before the game is asked to end.
 */
using UnityEngine;
using RenreRia.GlobalCommon;

/// <summary>
/// The home scene the game starts in: Next enters the map, Back ends the game.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Home")]
public class GameMainSceneManager : GameSceneManagerBase
{
	protected override void InitSceneElementTypes()
	{
		base.InitSceneElementTypes();
		mOwnedSceneElementTypes |= RenreRia.SceneManagement.SceneElementType.UI;
	}

	protected override void InitUI()
	{
		base.InitUI();
		ListenSpriteButtons();
	}

	protected override void PlayStart()
	{
		base.PlayStart();
		mGameMainController.PlayBgMusic(GameData.SharedData.BgMusicResourceName(GameBgMusicType.MapAndHome));
	}

	protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
	{
		if(pButton != null && pButton.ButtonId == GameButtonId.Common_Next)
		{
			EnterGameScene(GameSceneId.Map);
			return true;
		}
		// Other ids go to the base, which takes none of them.
		return base.ProcessButtonClick(pButton);
	}

	public override bool ProcessBackEvent()
	{
		if(base.ProcessBackEvent()) return true;
		mGameMainController.WantEndGame();
		return true;
	}
}
