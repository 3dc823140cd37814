using System;
using System.Collections;
using NativePlugins;
using UnityEngine;
using RenreRia.GlobalCommon;

/// <summary>
/// The game's side of the device plug-ins: store billing and the product ids the store knows,
/// local notifications, the activity indicator and the Back key. Usable before Init, since
/// GameData builds the products first.
/// </summary>
public class GamePluginManager
{
	private static GamePluginManager mShareManager;

	public static GamePluginManager ShareManager
	{
		get
		{
			if(mShareManager == null)
			{
				mShareManager = new GamePluginManager();
			}
			return mShareManager;
		}
	}

	private bool mShouldCleanAssetsAfterSceneExited;
	private bool mMapSceneAllowGesture;

	public void Init()
	{
		// A low-end device keeps no assets from one scene to the next and does not pan or zoom
		// the map.
		mShouldCleanAssetsAfterSceneExited = TallenorPlatformSpecialSettings.IsLowEndDevice;
		mMapSceneAllowGesture = !TallenorPlatformSpecialSettings.IsLowEndDevice;
	}

	public bool MapSceneAllowGesture
	{
		get { return mMapSceneAllowGesture; }
	}

	/// <summary>
	/// Pages for grown-ups open only behind the parental gate.
	/// </summary>
	public bool IsParentalGateEnabled
	{
		get { return true; }
	}

	/// <summary>
	/// Shows the device's parental gate and waits for its answer.
	/// </summary>
	public IEnumerator ShowParentalGate(Action<bool> pOnResult)
	{
		bool? tPassed = null;
		ParentalGate.Show((bool pPassed) => tPassed = pPassed);
		while(tPassed == null)
		{
			yield return null;
		}
		pOnResult(tPassed.Value);
	}

	public void ShowForParents()
	{
		WebPages.Open("For Parents");
	}

	public void ShowTermsOfUse()
	{
		WebPages.Open("Terms of Use");
	}

	public bool ShouldCleanAssetsAfterSceneExited
	{
		get { return mShouldCleanAssetsAfterSceneExited; }
	}

	/// <summary>
	/// A new record version drops the notifications the old one left.
	/// </summary>
	public void InitLocalNotifications(bool pRecordVersionChanged)
	{
		if(pRecordVersionChanged) LocalNotifications.CancelAll();
	}

	public void CleanLocalNotifications()
	{
		LocalNotifications.CancelAll();
	}

	/// <summary>
	/// True in the one frame after the device's Back key went down.
	/// </summary>
	public bool BackKeyIsTouched
	{
		get { return Input.GetKeyDown(KeyCode.Escape); }
	}

	public void StartActivityIndicator(string pMessage)
	{
		ActivityIndicator.Start(pMessage);
	}

	public void StopActivityIndicator()
	{
		ActivityIndicator.Stop();
	}

	/// <summary>
	/// Leaves nothing running on the device when the game ends.
	/// </summary>
	public void Clean()
	{
		ActivityIndicator.Stop();
	}

	public string StoreProductBundleIdentifier(GameStoreProductId pProductId)
	{
		return "store." + pProductId.ToString().ToLowerInvariant();
	}

	/// <summary>
	/// Asks the device store to buy the product; a paid purchase is recorded in GameData, which
	/// gives its contents. pOnFinished gets whether it was paid.
	/// </summary>
	public void PurchaseStoreProduct(GameStoreProductId pProductId, Action<bool> pOnFinished)
	{
		string tBundleId = StoreProductBundleIdentifier(pProductId);
		StoreBilling.Purchase(tBundleId, (bool pPaid) => {
			if(pPaid)
			{
				GameData.SharedData.PurchaseStoreProduct(tBundleId);
			}
			pOnFinished(pPaid);
		});
	}

	/// <summary>
	/// Asks the device store for the purchases made before and records each again. pOnFinished
	/// gets whether any was found.
	/// </summary>
	public void RestoreStoreProducts(Action<bool> pOnFinished)
	{
		StoreBilling.Restore((string[] pBundleIds) => {
			foreach(string tBundleId in pBundleIds)
			{
				GameData.SharedData.PurchaseStoreProduct(tBundleId);
			}
			pOnFinished(pBundleIds.Length > 0);
		});
	}
}
