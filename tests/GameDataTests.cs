/*
 * Tests GameData's saved record across simulated restarts. Each test starts on the shared
 * instance, changes it through its API or by writing PlayerPrefs entries directly, and saves.
 * NextRun then builds a new GameData on the same folder to read everything back. Entries are
 * stored under the hash of their key, with a companion "_verification" entry, and the tests forge
 * both to check that inconsistent values are ignored. Purchases and restores go through
 * GamePluginManager: StoreBilling records the product first, and one frame is advanced before the
 * callback result is checked.
 */
using NativePlugins;
using RenreRia.DressOrganization;
using UnityEngine;
using Xunit;

// The saved record and the store's contents (T2, T3, X9 in JOBS.md).
public class GameDataTests : EngineTest
{
	/// <summary>
	/// The shared instance; the constructor's Init loads it from the empty folder that EngineTest
	/// has just assigned.
	/// </summary>
	readonly GameData mData = GameData.SharedData;

	public GameDataTests () { mData.Init (); }

	// The next run of the game: PlayerPrefs read again from the file, a new GameData on them.
	GameData NextRun ()
	{
		// Reassigning the folder reloads PlayerPrefs from its file, so only what was saved reaches
		// the new GameData.
		UnityHost.DataFolder = mDataFolder;
		var tData = new GameData ();
		tData.Init ();
		return tData;
	}

	/// <summary>
	/// Builds a stored key the way the record does: the decimal text of the key string's hash code.
	/// </summary>
	static string Hashed (string pKey) { return pKey.GetHashCode ().ToString (); }

	[Fact]
	public void RecordIsSavedAndReadBackByTheNextRun ()
	{
		Assert.True (mData.RecordIsNewInstalled);
		mData.RemoveAds ();
		mData.ReleaseSceneAllowEnter (new[] { GameSceneId.Spa }, true);
		// Invitations start at 1 (see InvitationsAreCountedDownAndReleased), so adding 2 gives the
		// 3 expected on the next run.
		mData.InvitationAddRemainingTimes (2);
		mData.GestureIconUsed (GameSceneId.Map, RenreRia.GlobalCommon.TallenorGestureType.Drag);
		mData.SaveRecord ();

		GameData tNext = NextRun ();
		Assert.False (tNext.RecordIsNewInstalled);
		Assert.True (tNext.AdsIsRemoved);
		Assert.True (tNext.IsSceneAllowEnter (GameSceneId.Spa));
		Assert.False (tNext.IsSceneAllowEnter (GameSceneId.Photo));
		Assert.Equal (3, tNext.InvitationRemainingTimes);
		Assert.True (tNext.GestureIconIsUsed (GameSceneId.Map, RenreRia.GlobalCommon.TallenorGestureType.Drag));
		Assert.False (tNext.GestureIconIsUsed (GameSceneId.Map, RenreRia.GlobalCommon.TallenorGestureType.Pinch));
	}

	[Fact]
	public void ChangedOrCopiedValuesDoNotCount ()
	{
		// A value changed without its check value.
		PlayerPrefs.SetInt (Hashed ("remove_ads"), 1);
		// A purchase record carrying the check value of another product.
		mData.ReleaseSceneAllowEnter (new[] { GameSceneId.Photo }, true);
		string tUnlockAll = Hashed ("store_product_purchased_store.unlock_all");
		string tDresses = Hashed ("store_product_purchased_store.dresses");
		PlayerPrefs.SetInt (tDresses, 1);
		// A well-formed check value, but computed for the unlock_all product, so the dresses
		// record it is attached to must not count.
		PlayerPrefs.SetInt (tDresses + "_verification", ("" + mData.EncryptionPrefix + "store.unlock_all1").GetHashCode ());
		PlayerPrefs.SetInt (tUnlockAll, 1);
		// An arbitrary check value, which must not unlock everything.
		PlayerPrefs.SetInt (tUnlockAll + "_verification", 12345);
		mData.SaveRecord ();

		GameData tNext = NextRun ();
		Assert.False (tNext.AdsIsRemoved);
		// The Photo release made through the API survives; Spa, which only the forged unlock_all
		// would grant, stays locked.
		Assert.True (tNext.IsSceneAllowEnter (GameSceneId.Photo));
		Assert.False (tNext.IsSceneAllowEnter (GameSceneId.Spa));
		Assert.True (TallenorDressAssetManager.SharedManager.DressModelPackIsLocked ("model_dress_002"));
	}

	[Fact]
	public void InvitationsAreCountedDownAndReleased ()
	{
		Assert.Equal (1, mData.InvitationRemainingTimes);
		Assert.True (mData.IsSceneAllowEnter (GameSceneId.SelectPlace));
		mData.InvitationAddRemainingTimes (-1);
		Assert.False (mData.IsSceneAllowEnter (GameSceneId.SelectPlace));

		// Once the limitation is released, counting down to 0 no longer locks the scene. It is
		// still not reported as released, the state a purchase gives.
		mData.InvitationReleaseRemainingTimesLimitation ();
		mData.InvitationAddRemainingTimes (-1);
		Assert.True (mData.InvitationTimesLimitationIsReleased);
		Assert.True (mData.IsSceneAllowEnter (GameSceneId.SelectPlace));
		Assert.False (mData.IsSceneReleasedAllowEnter (GameSceneId.SelectPlace));
	}

	void Purchase (GameStoreProductId pProductId, bool pExpectPaid)
	{
		// Null means the callback has not run yet. The assert below shows that it only runs after
		// a frame, not during the call.
		bool? tPaid = null;
		GamePluginManager.ShareManager.PurchaseStoreProduct (pProductId, pResult => tPaid = pResult);
		Assert.Null (tPaid);
		UnityHost.Frame (UnityHost.FrameTime);
		Assert.Equal (pExpectPaid, tPaid);
	}

	[Fact]
	public void PaidUnlockAllGivesEveryContentAndStaysBoughtNextRun ()
	{
		// The store holds a recorded purchase, so the purchase below succeeds.
		StoreBilling.RecordPurchase (GamePluginManager.ShareManager.StoreProductBundleIdentifier (GameStoreProductId.Unlock_All));
		Purchase (GameStoreProductId.Unlock_All, true);

		GameData tNext = NextRun ();
		Assert.True (tNext.AdsIsRemoved);
		Assert.True (tNext.InvitationTimesLimitationIsReleased);
		Assert.True (tNext.IsSceneReleasedAllowEnter (GameSceneId.SelectPlace));
		Assert.False (TallenorDressAssetManager.SharedManager.DressModelPackIsLocked ("model_hair_002"));
	}

	[Fact]
	public void RestoreRecordsThePurchasesTheStoreFinds ()
	{
		bool? tFound = null;
		GamePluginManager.ShareManager.RestoreStoreProducts (pResult => tFound = pResult);
		UnityHost.Frame (UnityHost.FrameTime);
		// With nothing recorded in the store, the restore reports false.
		Assert.False (tFound);

		StoreBilling.RecordPurchase (GamePluginManager.ShareManager.StoreProductBundleIdentifier (GameStoreProductId.SceneLimitation_Dance));
		GamePluginManager.ShareManager.RestoreStoreProducts (pResult => tFound = pResult);
		UnityHost.Frame (UnityHost.FrameTime);
		Assert.True (tFound);
		Assert.True (mData.IsSceneReleasedAllowEnter (GameSceneId.SelectPlace));
		Assert.True (mData.InvitationTimesLimitationIsReleased);
		// The dance product lifts the invitation limit but does not remove ads.
		Assert.False (mData.AdsIsRemoved);
	}

	[Fact]
	public void ChosenFacePresetIsSavedAndGivesItsSkinColour ()
	{
		// No SaveRecord call follows: setting the face type is enough for the next run to see it.
		mData.SelectedFaceType = GameSelectFaceType.Face2;
		GameData tNext = NextRun ();
		Assert.Equal (GameSelectFaceType.Face2, tNext.SelectedFaceType);
		Color tSkin = tNext.CurrentPlayerSkinColor;
		// Face2's skin colour is 162/255 ≈ 0.635 red and 108/255 ≈ 0.424 green, checked to 3
		// decimals.
		Assert.Equal (162f / 255f, tSkin.r, 3);
		Assert.Equal (108f / 255f, tSkin.g, 3);
	}
}
