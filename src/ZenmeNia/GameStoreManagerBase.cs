/*
 * Runs one store popup. On Start it wires the close, restore and per-product buy buttons by child
 * name, and fills each item's price label from the shared product data. Buying and restoring go
 * through the plugin manager, whose callbacks refresh the labels and then raise a store event to
 * whatever is in onStoreEvent. Closing raises Closed once, shrinks the popup to nothing and clears
 * StoreIsProcessing when the shrink ends.
 */
using System.Collections;
using UnityEngine;
using RenreRia.GlobalCommon;

namespace ZenmeNia
{
	/// <summary>
	/// A store on screen. Its prefab holds a close and a restore button and one item per product,
	/// named after the GameStoreProductId, each with a "Button - Buy" and a "Label - Price". The
	/// store is processing from its creation until its disappearance has ended.
	/// </summary>
	public class GameStoreManagerBase : MonoBehaviour
	{
		/// <summary>
		/// Optional; RaiseStoreEvent skips the call when it is null.
		/// </summary>
		public GameStoreController.OnStoreEvent onStoreEvent;
		public float disappearTime = 0.3f;

		/// <summary>
		/// True from creation; set false only when Disappear has waited out disappearTime.
		/// </summary>
		private bool mStoreIsProcessing = true;
		/// <summary>
		/// Set by the first StartDisappear, so later calls return at once.
		/// </summary>
		private bool mIsDisappearing;

		public bool StoreIsProcessing
		{
			get { return mStoreIsProcessing; }
		}

		protected virtual void Start()
		{
			ListenButton("Button - Close", OnCloseClicked);
			ListenButton("Button - Restore", OnRestoreClicked);
			// A product whose item is missing from the prefab gets no buy handler.
			foreach(GameStoreProductId tProductId in System.Enum.GetValues(typeof(GameStoreProductId)))
			{
				Transform tItem = transform.FindChild(tProductId.ToString());
				if(tItem == null) continue;
				// The copy gives each lambda its own product id.
				GameStoreProductId tId = tProductId;
				ListenButton(tItem, "Button - Buy", (GameObject pButton) => OnBuyClicked(tId));
			}
			UpdateStoreProductItemPriceLabels();
		}

		protected void ListenButton(string pName, UIEventListener.VoidDelegate pOnClick)
		{
			ListenButton(transform, pName, pOnClick);
		}

		private void ListenButton(Transform pParent, string pName, UIEventListener.VoidDelegate pOnClick)
		{
			Transform tButton = pParent.FindChild(pName);
			// Assigning onClick replaces any handler set before; a missing button is skipped.
			if(tButton != null) UIEventListener.Get(tButton.gameObject).onClick = pOnClick;
		}

		protected void RaiseStoreEvent(GameStoreController.EventState pState)
		{
			if(onStoreEvent != null) onStoreEvent(pState);
		}

		/// <summary>
		/// A bought product shows that it is bought and can no longer be bought.
		/// </summary>
		public virtual void UpdateStoreProductItemPriceLabels()
		{
			foreach(GameStoreProductId tProductId in System.Enum.GetValues(typeof(GameStoreProductId)))
			{
				Transform tItem = transform.FindChild(tProductId.ToString());
				TallenorStoreProductItemData tData = ProductData(tProductId);
				// A product with no item or no matching data is left untouched.
				if(tItem == null || tData == null) continue;
				bool tBought = tData.IsObtained;
				Transform tLabel = tItem.FindChild("Label - Price");
				if(tLabel != null)
				{
					GameStoreProductItemData tGameData = tData as GameStoreProductItemData;
					// Not bought shows TitleKey; bought shows LabelKey for a
					// GameStoreProductItemData, otherwise txt_store_purchased.
					string tKey = !tBought ? tData.TitleKey : tGameData != null ? tGameData.LabelKey : "txt_store_purchased";
					tLabel.GetComponent<UILabel>().text = Localization.Get(tKey);
				}
				Transform tBuy = tItem.FindChild("Button - Buy");
				if(tBuy != null) tBuy.gameObject.SetActive(!tBought);
			}
		}

		protected static TallenorStoreProductItemData ProductData(GameStoreProductId pProductId)
		{
			string tBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(pProductId);
			// Matches data by the bundle id the plugin gives for the product; null when none
			// match.
			return GameData.SharedData.StoreProductDatas.Find((TallenorStoreProductItemData pData) => pData.BundleId == tBundleId);
		}

		private void OnBuyClicked(GameStoreProductId pProductId)
		{
			GamePluginManager.ShareManager.PurchaseStoreProduct(pProductId, (bool pPaid) => {
				// Labels are refreshed before the event is raised, so a listener sees the new
				// state.
				UpdateStoreProductItemPriceLabels();
				RaiseStoreEvent(pPaid ? GameStoreController.EventState.BuySuccessful : GameStoreController.EventState.BuyFailed);
			});
		}

		private void OnRestoreClicked(GameObject pButton)
		{
			GamePluginManager.ShareManager.RestoreStoreProducts((bool pFound) => {
				UpdateStoreProductItemPriceLabels();
				// A restore that finds nothing raises no event.
				if(pFound) RaiseStoreEvent(GameStoreController.EventState.Restored);
			});
		}

		private void OnCloseClicked(GameObject pButton)
		{
			ProcessBackEvent();
		}

		/// <summary>
		/// Back closes the store.
		/// </summary>
		public void ProcessBackEvent()
		{
			StartDisappear();
		}

		public void StartDisappear()
		{
			if(mIsDisappearing) return;
			mIsDisappearing = true;
			// Closed is raised as the shrink starts, not when it ends.
			RaiseStoreEvent(GameStoreController.EventState.Closed);
			StartCoroutine(Disappear());
		}

		private IEnumerator Disappear()
		{
			// Scales to zero with easeInBack; the wait below lasts as long as the tween.
			iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", disappearTime, "easetype", iTween.EaseType.easeInBack));
			yield return new WaitForSeconds(disappearTime);
			mStoreIsProcessing = false;
		}
	}
}
