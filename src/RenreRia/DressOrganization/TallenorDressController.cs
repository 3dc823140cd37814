using System.Collections.Generic;
using UnityEngine;

namespace RenreRia.DressOrganization
{
	/// <summary>
	/// Dresses a character (the game's own, or another it is pointed at): one style item per
	/// category, worn as a garment object named after the item on the character, at its
	/// category's height. Changes are prepared first and put on by UpdateStyleItems. It also
	/// holds the dress data, the basic dress, the suit effect, the skin, the dress sounds and the
	/// items unlocked by a rewarded ad.
	/// </summary>
	public class TallenorDressController
	{
		private static TallenorDressController mSharedController;

		public static TallenorDressController SharedController
		{
			get
			{
				if(mSharedController == null)
				{
					mSharedController = new TallenorDressController();
				}
				return mSharedController;
			}
		}

		// What one character wears.
		private class DressedCharacter
		{
			public Dictionary<string, TallenorDressStyleCategoryItemData> items = new Dictionary<string, TallenorDressStyleCategoryItemData>();
			public Dictionary<string, SkinnedMeshRenderer> renderers = new Dictionary<string, SkinnedMeshRenderer>();
			public string skin;
		}

		/// <summary>
		/// The renderers of the worn items of the current character, by category.
		/// </summary>
		public Dictionary<string, SkinnedMeshRenderer> mDressedSytleItemLinkedRenderers = new Dictionary<string, SkinnedMeshRenderer>();

		private Dictionary<Transform, DressedCharacter> mCharacters = new Dictionary<Transform, DressedCharacter>();
		private DressedCharacter mDressed = new DressedCharacter();
		private Dictionary<string, TallenorDressStyleCategoryItemData> mWillAddItems = new Dictionary<string, TallenorDressStyleCategoryItemData>();
		private HashSet<string> mWillRemoveCategories = new HashSet<string>();
		private TallenorDressSkinCategoryItemData mWillSwitchSkin;
		private HashSet<string> mRewardUnlockedItems = new HashSet<string>();
		private Transform mCharacterTrans;
		private bool mDressDataIsReady;
		private bool mBasicDressIsReady;

		/// <summary>
		/// Plays when a whole suit is worn.
		/// </summary>
		public ParticleSystem MainCharacterSuitEffect { get; set; }

		public bool DressSoundEffectDisabled { get; set; }

		public void PrepareDressDatas()
		{
			TallenorDressAssetManager.SharedManager.LoadDressDatas();
			mDressDataIsReady = true;
		}

		public bool AllsDressDataPrepareIsReady
		{
			get { return mDressDataIsReady; }
		}

		/// <summary>
		/// The character the next changes are made on; its garments hang on the character itself
		/// rather than on the bone named.
		/// </summary>
		public void SetDressCharacter(Transform pCharacterTrans, string pRootBoneName)
		{
			mCharacterTrans = pCharacterTrans;
			if(!mCharacters.TryGetValue(pCharacterTrans, out mDressed))
			{
				mDressed = new DressedCharacter();
				mCharacters[pCharacterTrans] = mDressed;
			}
			mDressedSytleItemLinkedRenderers = mDressed.renderers;
		}

		/// <summary>
		/// Takes every garment off that character and forgets it.
		/// </summary>
		public void CleanDressCharacter(Transform pCharacterTrans)
		{
			DressedCharacter tDressed;
			if(!mCharacters.TryGetValue(pCharacterTrans, out tDressed)) return;
			foreach(SkinnedMeshRenderer tRenderer in tDressed.renderers.Values)
			{
				Object.Destroy(tRenderer.gameObject);
			}
			tDressed.renderers.Clear();
			tDressed.items.Clear();
			mCharacters.Remove(pCharacterTrans);
		}

		public void PrepareBasicDress()
		{
			foreach(string tName in TallenorDressAssetManager.SharedManager.BasicDressItems)
			{
				TallenorDressStyleCategoryItemData tData = TallenorDressAssetManager.SharedManager.DressItemData(tName) as TallenorDressStyleCategoryItemData;
				if(tData != null) PrepareAddStyleItem(tName, tData);
			}
			UpdateStyleItems(false, false, true);
			mBasicDressIsReady = true;
		}

		public bool AllBasicDressPrepareIsReady
		{
			get { return mBasicDressIsReady; }
		}

		/// <summary>
		/// One free item of every category that has one, for another character.
		/// </summary>
		public void PrepareRandomStyleItems(bool pWithLockedItems)
		{
			var tChoices = new Dictionary<string, List<TallenorDressStyleCategoryItemData>>();
			TallenorDressAssetManager tAssets = TallenorDressAssetManager.SharedManager;
			foreach(string tCategory in tAssets.DressCategories)
			{
				foreach(TallenorDressStyleCategoryItemData tItem in tAssets.StyleItemDatas(tCategory))
				{
					if(!pWithLockedItems && tAssets.DressModelPackIsLocked(tItem.StyleItemInfo.modelPack)) continue;
					if(!tChoices.ContainsKey(tCategory)) tChoices[tCategory] = new List<TallenorDressStyleCategoryItemData>();
					tChoices[tCategory].Add(tItem);
				}
			}
			foreach(List<TallenorDressStyleCategoryItemData> tItems in tChoices.Values)
			{
				TallenorDressStyleCategoryItemData tItem = tItems[Random.Range(0, tItems.Count)];
				PrepareAddStyleItem(tItem.itemInfo.name, tItem);
			}
		}

		public bool StyleItemIsDressed(string pItemName)
		{
			foreach(TallenorDressStyleCategoryItemData tItem in mDressed.items.Values)
			{
				if(tItem.itemInfo.name == pItemName) return true;
			}
			return false;
		}

		/// <summary>
		/// The item worn in that category; null when none is.
		/// </summary>
		public TallenorDressStyleCategoryItemData CurrStyleItemData(string pCategory)
		{
			TallenorDressStyleCategoryItemData tData;
			return mDressed.items.TryGetValue(pCategory, out tData) ? tData : null;
		}

		/// <summary>
		/// The item a worn garment's object shows; null for anything else.
		/// </summary>
		public TallenorDressStyleCategoryItemData GetDressStyleCategoryItemData(GameObject pRendererObject)
		{
			foreach(KeyValuePair<string, SkinnedMeshRenderer> tWorn in mDressed.renderers)
			{
				if(pRendererObject != null && tWorn.Value.gameObject == pRendererObject) return CurrStyleItemData(tWorn.Key);
			}
			return null;
		}

		/// <summary>
		/// The item goes on with the next update, in place of what its category wears.
		/// </summary>
		public void PrepareAddStyleItem(string pItemName, TallenorDressStyleCategoryItemData pData)
		{
			mWillRemoveCategories.Remove(pData.StyleItemInfo.category);
			mWillAddItems[pData.StyleItemInfo.category] = pData;
		}

		/// <summary>
		/// The item's category is emptied with the next update, or wears its basic item again.
		/// </summary>
		public void PrepareRemoveStyleItem(string pKey, TallenorDressStyleCategoryItemData pData)
		{
			PrepareRemoveCategory(pData.StyleItemInfo.category);
		}

		public void PrepareRemoveStyleItemsByUICategory(TallenorUIDressCategoryData pUICategoryData)
		{
			foreach(string tCategory in pUICategoryData.Categories)
			{
				PrepareRemoveCategory(tCategory);
			}
		}

		private void PrepareRemoveCategory(string pCategory)
		{
			mWillAddItems.Remove(pCategory);
			mWillRemoveCategories.Add(pCategory);
			foreach(string tName in TallenorDressAssetManager.SharedManager.BasicDressItems)
			{
				TallenorDressStyleCategoryItemData tData = TallenorDressAssetManager.SharedManager.DressItemData(tName) as TallenorDressStyleCategoryItemData;
				if(tData != null && tData.StyleItemInfo.category == pCategory) PrepareAddStyleItem(tName, tData);
			}
		}

		/// <summary>
		/// Drops a prepared item of that name before it goes on.
		/// </summary>
		public void removePrepareAddStyleItem(string pItemName)
		{
			foreach(KeyValuePair<string, TallenorDressStyleCategoryItemData> tWillAdd in new List<KeyValuePair<string, TallenorDressStyleCategoryItemData>>(mWillAddItems))
			{
				if(tWillAdd.Value.itemInfo.name == pItemName) mWillAddItems.Remove(tWillAdd.Key);
			}
		}

		/// <summary>
		/// Models load at once here, so prepared items are always ready.
		/// </summary>
		public bool AllWillAddedStyleItemsIsReady
		{
			get { return true; }
		}

		/// <summary>
		/// Icon atlases load at once here.
		/// </summary>
		public bool UiCategoryIconUiAtlasesIsReady(TallenorUIDressCategoryData pUICategoryData)
		{
			return true;
		}

		/// <summary>
		/// Puts the prepared changes on the character. The suit effect plays when asked and a whole
		/// suit is worn; the dress pose idle starts when asked; the garments are shown.
		/// </summary>
		public void UpdateStyleItems(bool pShowSuitEffect, bool pPlayDressPose, bool pShowGarments)
		{
			if(mCharacterTrans == null) return;
			foreach(string tCategory in mWillRemoveCategories)
			{
				TakeOff(tCategory);
			}
			foreach(TallenorDressStyleCategoryItemData tItem in mWillAddItems.Values)
			{
				TakeOff(tItem.StyleItemInfo.category);
				PutOn(tItem);
			}
			mWillAddItems.Clear();
			mWillRemoveCategories.Clear();
			foreach(SkinnedMeshRenderer tRenderer in mDressed.renderers.Values)
			{
				tRenderer.gameObject.SetActive(pShowGarments);
			}
			if(pShowSuitEffect && MainCharacterSuitEffect != null && WearsWholeSuit()) MainCharacterSuitEffect.Play();
			TallenorRoleIdleAnimationPlayer tIdle = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
			if(pPlayDressPose && tIdle != null)
			{
				tIdle.UpdateAnimationDatas(TallenorDressAssetManager.SharedManager.RoleAnimPlayerData, true, true);
			}
		}

		private void PutOn(TallenorDressStyleCategoryItemData pItem)
		{
			string tCategory = pItem.StyleItemInfo.category;
			GameObject tModel = Resources.Load("Model/" + pItem.StyleItemInfo.modelItem, typeof(GameObject)) as GameObject;
			GameObject tGarment = tModel != null ? Object.Instantiate(tModel) as GameObject : new GameObject();
			tGarment.name = pItem.itemInfo.name;
			tGarment.transform.SetParent(mCharacterTrans, false);
			tGarment.transform.localPosition = new Vector3(0f, TallenorDressAssetManager.SharedManager.GetDressCategoryInfo(tCategory).height, 0f);
			tGarment.transform.localScale = new Vector3(0.25f, 0.1f, 0.1f);
			tGarment.layer = mCharacterTrans.gameObject.layer;
			SkinnedMeshRenderer tRenderer = tGarment.GetComponent<SkinnedMeshRenderer>() ?? tGarment.AddComponent<SkinnedMeshRenderer>();
			tRenderer.sharedMesh = new Mesh { name = pItem.linkedModelItemInfo.name };
			mDressed.renderers[tCategory] = tRenderer;
			mDressed.items[tCategory] = pItem;
			if(pItem.linkedUiIconItem != null) pItem.linkedUiIconItem.Selected = true;
		}

		private void TakeOff(string pCategory)
		{
			SkinnedMeshRenderer tRenderer;
			if(mDressed.renderers.TryGetValue(pCategory, out tRenderer))
			{
				tRenderer.gameObject.SetActive(false);
				Object.Destroy(tRenderer.gameObject);
			}
			TallenorDressStyleCategoryItemData tItem;
			if(mDressed.items.TryGetValue(pCategory, out tItem) && tItem.linkedUiIconItem != null) tItem.linkedUiIconItem.Selected = false;
			mDressed.renderers.Remove(pCategory);
			mDressed.items.Remove(pCategory);
		}

		private bool WearsWholeSuit()
		{
			foreach(Dictionary<string, TallenorDressIconCategoryItemData> tSuit in TallenorDressAssetManager.SharedManager.SuitDatas.Values)
			{
				bool tWhole = tSuit.Count > 0;
				foreach(string tName in tSuit.Keys)
				{
					if(!StyleItemIsDressed(tName)) tWhole = false;
				}
				if(tWhole) return true;
			}
			return false;
		}

		/// <summary>
		/// A tapped garment gives a little bounce.
		/// </summary>
		public void ShowTappedDressEffect(TallenorDressStyleCategoryItemData pData)
		{
			SkinnedMeshRenderer tRenderer;
			if(!mDressed.renderers.TryGetValue(pData.StyleItemInfo.category, out tRenderer)) return;
			iTween.ScaleFrom(tRenderer.gameObject, iTween.Hash("scale", tRenderer.transform.localScale * 1.2f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		}

		public bool StyleItemIsSkinned(string pSkinName)
		{
			return mDressed.skin == pSkinName;
		}

		public void PrepareSwitchSkin(TallenorDressSkinCategoryItemData pSkinData)
		{
			mWillSwitchSkin = pSkinData;
		}

		public bool AllWillSwitchSkinItemsIsReady
		{
			get { return true; }
		}

		public void UpdateDressSkin()
		{
			if(mWillSwitchSkin == null) return;
			mDressed.skin = mWillSwitchSkin.SkinItemInfo.name;
			mWillSwitchSkin = null;
		}

		/// <summary>
		/// A locked item a rewarded ad has unlocked; kept for the rest of the run.
		/// </summary>
		public void AddRewardUnlockDressItem(string pModelItem)
		{
			mRewardUnlockedItems.Add(pModelItem);
		}

		public bool DressItemIsRewardUnlocked(string pModelItem)
		{
			return mRewardUnlockedItems.Contains(pModelItem);
		}

		/// <summary>
		/// Stops the character's idle; true also gives it back the dress pose idle for the next
		/// scene.
		/// </summary>
		public void StopCharacterIdleAnimation(bool pRestoreDressPose)
		{
			TallenorRoleIdleAnimationPlayer tPlayer = mCharacterTrans != null ? mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>() : null;
			if(tPlayer == null) return;
			tPlayer.StopAnimation();
			if(pRestoreDressPose)
			{
				tPlayer.UpdateAnimationDatas(TallenorDressAssetManager.SharedManager.RoleAnimPlayerData, false, true);
			}
		}
	}
}
