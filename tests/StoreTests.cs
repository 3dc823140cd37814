/*
 * Drives the map's full store and mini store through taps and back presses on a running game,
 * checking what the screen shows, the popup mask flag, the store's processing flag and purchase
 * events. The constructor sets isFristOpenGame, taps Common_Next and runs frames so each test
 * begins where Map_Store can be tapped. Purchases go through StoreBilling: a buy with nothing
 * recorded fails, and recording the product's bundle identifier beforehand makes it succeed.
 */
using NativePlugins;
using UnityEngine;
using Xunit;

// The mini and full stores over the map (T1, T2, P5, P9 in JOBS.md).
public class StoreTests : GameTest
{
	public StoreTests ()
	{
		GameData.SharedData.isFristOpenGame = 1;
		Tap ("Common_Next");
		// Four seconds of frames let the screen reached through Common_Next settle before a test
		// taps anything.
		UnityHost.Run (4f);
	}

	/// <summary>
	/// Looked up by the prefab's clone name on every read, so it turns null once the store object
	/// is destroyed, which the Assert.Null checks rely on.
	/// </summary>
	static GameObject FullStore { get { return GameObject.Find ("common_normal_store(Clone)"); } }

	[Fact]
	public void StoreButtonOpensTheFullStoreBehindTheMaskAndCloseEndsIt ()
	{
		// The full store opens at once on the tap, raising both the popup mask and
		// StoreIsProcessing.
		Tap ("Map_Store");
		Assert.NotNull (FullStore);
		Assert.True (Controller.ScreenPopupIsShowing);
		Assert.True (GameStoreController.SharedController.StoreIsProcessing);
		// A store asked for meanwhile with no popup check waits, and leaves the mask to this one.
		Controller.StartCoroutine (GameStoreController.SharedController.UpdateProductInfosAndShowMiniStore (GameStoreProductId.Dresses, false));
		// Closing the full store brings up the waiting mini store, while the popup flag stays
		// false because that request passed false.
		Tap ("Button - Close");
		UnityHost.Run (0.5f);
		Assert.Null (FullStore);
		Assert.False (Controller.ScreenPopupIsShowing);
		Assert.NotNull (GameObject.Find ("common_mini_store(Clone)"));
		Tap ("Button - Close");
		UnityHost.Run (0.5f);
		// StoreIsProcessing clears once the mini store is closed as well.
		Assert.False (GameStoreController.SharedController.StoreIsProcessing);
	}

	[Fact]
	public void BackClosesTheStoreBeforeTheMapTakesIt ()
	{
		Tap ("Map_Store");
		// Back comes straight after the store opens; the store takes it, so the scene is still Map
		// afterwards.
		Back ();
		UnityHost.Run (0.5f);
		Assert.Null (FullStore);
		Assert.Equal (GameSceneId.Map, Controller.CurSceneId);
	}

	[Fact]
	public void UnpaidPurchaseFailsAndUnlocksNothing ()
	{
		GameStoreController.EventState? tEvent = null;
		// The handler keeps the latest event; tEvent starts null so an event that never fires
		// fails the Equal.
		GameStoreController.SharedController.onStoreEvent += pState => tEvent = pState;
		Tap ("Map_Store");
		Tap ("SceneLimitation_Spa/Button - Buy");
		Assert.Equal (GameStoreController.EventState.BuyFailed, tEvent);
		// A failed buy leaves the spa icon on its locked sprite.
		Assert.Equal ("map_spa_locked", GameObject.Find ("Map_SPA").GetComponent<UISprite> ().spriteName);
		Tap ("Button - Restore");
		Assert.Equal (GameStoreController.EventState.BuyFailed, tEvent);
	}

	[Fact]
	public void PaidPurchaseGivesItsContentAndTheMapLocksRefresh ()
	{
		// Recording the Unlock_All bundle identifier before the tap makes billing treat the buy as
		// paid.
		StoreBilling.RecordPurchase (GamePluginManager.ShareManager.StoreProductBundleIdentifier (GameStoreProductId.Unlock_All));
		Tap ("Map_Store");
		Tap ("Unlock_All/Button - Buy");
		// One Unlock_All purchase unlocks the spa and photo icons, removes ads, relabels both
		// store rows and takes away its buy button.
		Assert.Equal ("map_spa", GameObject.Find ("Map_SPA").GetComponent<UISprite> ().spriteName);
		Assert.Equal ("map_photo", GameObject.Find ("Map_Photo").GetComponent<UISprite> ().spriteName);
		Assert.True (GameData.SharedData.AdsIsRemoved);
		Assert.Equal ("Purchased", FullStore.transform.FindChild ("Unlock_All").FindChild ("Label - Price").GetComponent<UILabel> ().text);
		Assert.Equal ("No Ads", FullStore.transform.FindChild ("RemoveAds").FindChild ("Label - Price").GetComponent<UILabel> ().text);
		Assert.Null (Boot.Find ("Unlock_All/Button - Buy"));
	}

	[Fact]
	public void MiniStoreShowsItsProductAndLeadsIntoTheFullStoreOneAtATime ()
	{
		GameStoreController tStores = GameStoreController.SharedController;
		Controller.StartCoroutine (tStores.UpdateProductInfosAndShowMiniStore (GameStoreProductId.Dresses));
		// Two requests in a row: only the first shows, so the Dresses row is active, RemoveAds is
		// not, and one mini store manager exists.
		Controller.StartCoroutine (tStores.UpdateProductInfosAndShowMiniStore (GameStoreProductId.RemoveAds));
		UnityHost.Run (0.5f);
		GameObject tMini = GameObject.Find ("common_mini_store(Clone)");
		Assert.True (tMini.transform.FindChild ("Dresses").gameObject.activeSelf);
		Assert.False (tMini.transform.FindChild ("RemoveAds").gameObject.activeSelf);
		Assert.Single (UnityHost.SceneComponents<ZenmeNia.GameMiniStoreManager> ());

		// EnterStore swaps the mini store for the full one.
		Tap ("Button - EnterStore");
		UnityHost.Run (0.5f);
		Assert.Null (GameObject.Find ("common_mini_store(Clone)"));
		Assert.NotNull (FullStore);
	}
}
