using System;
using NativePlugins;

/// <summary>
/// The game's side of the device plug-ins: store billing and the product ids the store knows.
/// Usable before Init, since GameData builds the products first.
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
