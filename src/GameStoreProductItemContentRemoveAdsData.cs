/*
 * Store content that removes ads, reading and setting that flag on the shared game data.
 */
using UnityEngine;
using RenreRia.GlobalCommon;

public class GameStoreProductItemContentRemoveAdsData : TallenorStoreProductItemContentBaseData 
{
	public GameStoreProductItemContentRemoveAdsData ()
	{  
	}

	public override bool IsObtained()
	{
		return GameData.SharedData.AdsIsRemoved;
	}
	
	public override void Obtain (bool pIsPurchasedNew)
	{
		GameData.SharedData.RemoveAds();
	}
}
