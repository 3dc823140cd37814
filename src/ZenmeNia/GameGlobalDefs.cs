using System;
using System.Collections;
using NativePlugins;

namespace ZenmeNia
{
	/// <summary>
	/// Checks shared by the game's stores.
	/// </summary>
	public static class GameGlobalDefs
	{
		/// <summary>
		/// Asks the device whether its store can take payments; a store opens only when it can.
		/// </summary>
		public static IEnumerator CheckStoreLimit(Action<bool> pOnResult)
		{
			bool? tCanPay = null;
			StoreBilling.CanMakePayments((bool pCanPay) => tCanPay = pCanPay);
			while(tCanPay == null)
			{
				yield return null;
			}
			pOnResult(tCanPay.Value);
		}
	}
}
