using UnityEngine;

/// <summary>
/// The blank Spa and Photo scenes: Back returns to the scene before.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Blank")]
public class GameBlankSceneManager : GameSceneManagerBase
{
	public override bool ProcessBackEvent()
	{
		if(base.ProcessBackEvent()) return true;
		mGameMainController.WillReturnPrevScene();
		PlayEnd();
		return true;
	}
}
