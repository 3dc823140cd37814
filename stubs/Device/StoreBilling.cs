// Stand-in for the device's store billing, reached through GamePluginManager. Nothing is paid
// here: a purchase fails and a restore finds nothing, unless a test has recorded a purchase
// with RecordPurchase. The answer comes on a later frame, as a store's does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NativePlugins
{
	public static class StoreBilling
	{
		static readonly HashSet<string> sPaidProducts = new HashSet<string> ();

		// For tests only: the store has taken payment for this product.
		public static void RecordPurchase (string pProductId) { sPaidProducts.Add (pProductId); }

		internal static void Forget () { sPaidProducts.Clear (); }

		// This device's store is reachable, so payments can be asked for (and then fail).
		public static void CanMakePayments (Action<bool> pOnResult) { UnityHost.RunNextFrame (() => pOnResult (true)); }

		public static void Purchase (string pProductId, Action<bool> pOnResult)
		{
			bool tPaid = sPaidProducts.Contains (pProductId);
			Debug.Log ("Billing: purchase of " + pProductId + (tPaid ? " paid" : " failed"));
			UnityHost.RunNextFrame (() => pOnResult (tPaid));
		}

		public static void Restore (Action<string[]> pOnResult)
		{
			string[] tPaid = new List<string> (sPaidProducts).ToArray ();
			Debug.Log ("Billing: restore found " + tPaid.Length + " purchase(s)");
			UnityHost.RunNextFrame (() => pOnResult (tPaid));
		}
	}
}
