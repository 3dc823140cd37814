/*
 * Store content that opens scenes: it counts as obtained once every listed scene may be entered,
 * and obtaining it releases all of them at once on the shared game data.
 */
using UnityEngine;
using RenreRia.GlobalCommon;

public class GameStoreProductItemContentSceneLimitationData : TallenorStoreProductItemContentBaseData
{
	private GameSceneId[] mSceneIds;
	
	public GameStoreProductItemContentSceneLimitationData(params GameSceneId[] sceneIds)
	{
		mSceneIds = sceneIds;
	}
	
	public override bool IsObtained()
	{
		// A null scene list counts as obtained; the first scene that is still closed returns
		// false.
		if(mSceneIds != null)
		{
			foreach(GameSceneId item in mSceneIds)
			{
				if(!GameData.SharedData.IsSceneReleasedAllowEnter(item))
				{
					return false;
				}
			}
		} 
		
		return true;
	}
	
	public override void Obtain (bool pIsPurchasedNew)
	{
		GameData.SharedData.ReleaseSceneAllowEnter(mSceneIds, true);
	}
}
