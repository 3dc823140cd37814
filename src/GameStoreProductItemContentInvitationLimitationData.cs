/*
 * Store content that lifts the invitation-count limit, reading and setting that state on the
 * shared game data.
 */
using UnityEngine;
using RenreRia.GlobalCommon;

public class GameStoreProductItemContentInvitationLimitationData : TallenorStoreProductItemContentBaseData 
{
	public GameStoreProductItemContentInvitationLimitationData ()
	{
	}

	public override bool IsObtained()
	{
		return GameData.SharedData.InvitationTimesLimitationIsReleased;
	}
	
	public override void Obtain (bool pIsPurchasedNew)
	{
		GameData.SharedData.InvitationReleaseRemainingTimesLimitation();
	}
}
