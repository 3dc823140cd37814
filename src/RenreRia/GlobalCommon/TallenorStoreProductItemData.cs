using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// What a store product gives when it is bought.
	/// </summary>
	public abstract class TallenorStoreProductItemContentBaseData
	{
		public abstract bool IsObtained();

		/// <summary>
		/// pIsPurchasedNew is true for a purchase made now, false when a saved purchase is applied.
		/// </summary>
		public abstract void Obtain(bool pIsPurchasedNew);
	}

	/// <summary>
	/// One product of the store and its contents. Its purchase is saved like the game's own
	/// records: a hashed key and a check value hashed with the device prefix, the bundle id and
	/// the value, so a changed value, or one copied from another product or device, does not count.
	/// </summary>
	public class TallenorStoreProductItemData
	{
		private string mEncryptionPrefix;
		private string mBundleId;
		private string mTitleKey;
		private TallenorUISpriteButtonData mIconData;
		private string mDescriptionKey;
		private TallenorStoreProductItemContentBaseData[] mContents;

		public TallenorStoreProductItemData(string pEncryptionPrefix, string pBundleId, string pTitleKey,
			TallenorUISpriteButtonData pIconData, string pDescriptionKey, TallenorStoreProductItemContentBaseData[] pContents)
		{
			mEncryptionPrefix = pEncryptionPrefix;
			mBundleId = pBundleId;
			mTitleKey = pTitleKey;
			mIconData = pIconData;
			mDescriptionKey = pDescriptionKey;
			mContents = pContents;
		}

		public string BundleId
		{
			get { return mBundleId; }
		}

		public string TitleKey
		{
			get { return mTitleKey; }
		}

		/// <summary>
		/// Bought: every content is held.
		/// </summary>
		public bool IsObtained
		{
			get
			{
				foreach(TallenorStoreProductItemContentBaseData tContent in mContents)
				{
					if(!tContent.IsObtained()) return false;
				}
				return true;
			}
		}

		private string PurchaseKey
		{
			get { return ("store_product_purchased_" + mBundleId).GetHashCode().ToString(); }
		}

		private int PurchaseCheckValue(int pValue)
		{
			return (mEncryptionPrefix + mBundleId + pValue.ToString()).GetHashCode();
		}

		/// <summary>
		/// A verified saved purchase gives again whatever of its contents is not held.
		/// </summary>
		public void LoadPurchaseStatus()
		{
			if(!PlayerPrefs.HasKey(PurchaseKey)) return;
			int tValue = PlayerPrefs.GetInt(PurchaseKey);
			if(tValue != 1 || PlayerPrefs.GetInt(PurchaseKey + "_verification") != PurchaseCheckValue(tValue)) return;
			foreach(TallenorStoreProductItemContentBaseData tContent in mContents)
			{
				if(!tContent.IsObtained())
				{
					tContent.Obtain(false);
				}
			}
		}

		/// <summary>
		/// Records the purchase and gives every content; the caller saves the record.
		/// </summary>
		public void Purchase()
		{
			PlayerPrefs.SetInt(PurchaseKey, 1);
			PlayerPrefs.SetInt(PurchaseKey + "_verification", PurchaseCheckValue(1));
			foreach(TallenorStoreProductItemContentBaseData tContent in mContents)
			{
				tContent.Obtain(true);
			}
		}
	}
}
