/*
 * Store content that grants dress model packs: it counts as obtained only when none of its packs
 * is locked, and obtaining it unlocks all of them through the shared dress asset manager.
 */
using UnityEngine;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;

public class GameStoreProductItemContentDressModelPackData : TallenorStoreProductItemContentBaseData
{
	private string[] mModelPacks;
	
	public GameStoreProductItemContentDressModelPackData(params string[] pModelPacks)
	{
		mModelPacks = pModelPacks;
	}
	
	public override bool IsObtained()
	{
		// A null pack list counts as already obtained.
		if(mModelPacks != null)
		{
			TallenorDressAssetManager manager = TallenorDressAssetManager.SharedManager;
			foreach(string item in mModelPacks)
			{
				if(manager.DressModelPackIsLocked(item))
				{
					return false;
				}
			}
		}
		
		return true;
	}
	
	public override void Obtain (bool pIsPurchasedNew)
	{
		// The purchase flag is passed through to the unlock.
		TallenorDressAssetManager.SharedManager.UnlockDressModelPack(mModelPacks, pIsPurchasedNew);
	}
}
