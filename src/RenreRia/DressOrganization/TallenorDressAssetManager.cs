/*
 * Holds the dress configuration, created on first use and shared by every caller. The game first
 * hands it the UI categories, pack locks, light effect sets and the dress pose idle;
 * LoadDressDatas then reads Resources/DressConfig.xml, where category elements give focus and
 * height values and pack elements give items and skins. Each item is kept by name and filed into
 * every UI category that lists its category, grouped by model pack, and into its suits. Only UI
 * categories added before LoadDressDatas receive items. Unlocking a bought pack marks its style
 * items as new, under keys made of their icon pack and id.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

namespace RenreRia.DressOrganization
{
	/// <summary>
	/// How a pack of dress models is offered: locked until bought, and hidden from the panels.
	/// </summary>
	public class TallenorDressModelPackConfigurationData
	{
		/// <summary>
		/// Cleared by UnlockDressModelPack on the instance held in the configuration dictionary.
		/// </summary>
		public bool IsLocked;
		public bool IsHidden;

		public TallenorDressModelPackConfigurationData(bool pIsLocked, bool pIsHidden)
		{
			IsLocked = pIsLocked;
			IsHidden = pIsHidden;
		}
	}

	/// <summary>
	/// The dress configuration: the UI categories and model packs the game registers (with their
	/// locks, light effects and the dress pose animation), and the items, skins and category
	/// views read from the game's Resources/DressConfig.xml.
	/// </summary>
	public class TallenorDressAssetManager
	{
		/// <summary>
		/// Created by the first read of SharedManager and kept for the whole run.
		/// </summary>
		private static TallenorDressAssetManager mSharedManager;

		public static TallenorDressAssetManager SharedManager
		{
			get
			{
				if(mSharedManager == null)
				{
					mSharedManager = new TallenorDressAssetManager();
				}
				return mSharedManager;
			}
		}

		/// <summary>
		/// Keyed by UI category name; adding a second category of the same name replaces the first.
		/// </summary>
		private Dictionary<string, TallenorUIDressCategoryData> mUICategoryDatas = new Dictionary<string, TallenorUIDressCategoryData>();
		/// <summary>
		/// Replaced as a whole by InitConfigurationDatas; the caller's dictionary is kept, not
		/// copied, so unlocking changes its entries.
		/// </summary>
		private Dictionary<string, TallenorDressModelPackConfigurationData> mModelPackConfigurations = new Dictionary<string, TallenorDressModelPackConfigurationData>();
		private Dictionary<string, bool> mLightEffectCategories;
		private HashSet<string> mNoLightEffectCategories;
		private TallenorRoleIdleAnimPlayerData mRoleAnimPlayerData;
		/// <summary>
		/// Keyed by item name across all packs; a later item of the same name replaces the earlier
		/// one.
		/// </summary>
		private Dictionary<string, TallenorDressIconCategoryItemData> mItemDatas = new Dictionary<string, TallenorDressIconCategoryItemData>();
		private Dictionary<string, TallenorDressGlobalCatetoryInfo> mCategoryInfos = new Dictionary<string, TallenorDressGlobalCatetoryInfo>();
		/// <summary>
		/// Suit name, then item name, then item.
		/// </summary>
		private Dictionary<string, Dictionary<string, TallenorDressIconCategoryItemData>> mSuitDatas = new Dictionary<string, Dictionary<string, TallenorDressIconCategoryItemData>>();
		/// <summary>
		/// Entries look like "iconPack/id", e.g. "p1/7".
		/// </summary>
		private HashSet<string> mNewUnlockedItems = new HashSet<string>();
		private List<string> mBasicDressItems = new List<string>();

		/// <summary>
		/// The items the character wears before anything is chosen.
		/// </summary>
		public List<string> BasicDressItems
		{
			get { return mBasicDressItems; }
		}

		public void AddUICategoryData(TallenorUIDressCategoryData pCategoryData)
		{
			mUICategoryDatas[pCategoryData.Name] = pCategoryData;
		}

		/// <summary>
		/// Packs missing from this dictionary count as unlocked and shown.
		/// </summary>
		public void InitConfigurationDatas(Dictionary<string, TallenorDressModelPackConfigurationData> pConfigurations)
		{
			mModelPackConfigurations = pConfigurations;
		}

		public void InitLightEffectCategoryConfigurationDatas(Dictionary<string, bool> pLightEffectCategories, HashSet<string> pNoLightEffectCategories)
		{
			mLightEffectCategories = pLightEffectCategories;
			mNoLightEffectCategories = pNoLightEffectCategories;
		}

		public void InitRoleAnimationConfigurationDatas(TallenorRoleIdleAnimPlayerData pPlayerData)
		{
			mRoleAnimPlayerData = pPlayerData;
		}

		/// <summary>
		/// The character's idle while it is being dressed.
		/// </summary>
		public TallenorRoleIdleAnimPlayerData RoleAnimPlayerData
		{
			get { return mRoleAnimPlayerData; }
		}

		/// <summary>
		/// Reads the items: each goes into the pack data of every UI category that shows its
		/// category, and into its suits.
		/// </summary>
		public void LoadDressDatas()
		{
			// Category infos are not cleared here; a reload overwrites them by name.
			mItemDatas.Clear();
			mSuitDatas.Clear();
			mBasicDressItems.Clear();
			XmlDocument tDocument = new XmlDocument();
			// The file must be a TextAsset named DressConfig in a Resources folder.
			tDocument.LoadXml(((TextAsset)Resources.Load("DressConfig")).text);
			foreach(XmlElement tCategory in tDocument.SelectNodes("/dress_config/category"))
			{
				// A missing attribute reads as 0, so focus_y="1.5" with no other attributes gives
				// focusPos (0, 1.5, 0) and zero scale, angle and height.
				mCategoryInfos[tCategory.GetAttribute("name")] = new TallenorDressGlobalCatetoryInfo {
					focusPos = new Vector3(0f, Number(tCategory, "focus_y"), 0f),
					focusScale = Number(tCategory, "focus_scale"),
					focusAngle = Number(tCategory, "focus_angle"),
					height = Number(tCategory, "height") };
			}
			foreach(XmlElement tPack in tDocument.SelectNodes("/dress_config/pack"))
			{
				var tIcons = new TallenorIconPackBundleRefData { IconPackInfo = tPack.GetAttribute("icons") };
				var tModels = new TallenorDressModelPackBundleRefData();
				// The XPath union takes both item and skin children, in document order.
				foreach(XmlElement tItem in tPack.SelectNodes("item|skin"))
				{
					TallenorDressIconCategoryItemData tData;
					string tName = tItem.GetAttribute("name");
					string tCategory = tItem.GetAttribute("category");
					if(tItem.Name == "skin")
					{
						tData = new TallenorDressSkinCategoryItemData { SkinItemInfo = new TallenorDressSkinItemInfo { name = tName } };
					}
					else
					{
						string tSuits = tItem.GetAttribute("suits");
						// Suits are split on commas without trimming, so "a, b" gives "a" and "
						// b"; an empty attribute gives no suits.
						tData = new TallenorDressStyleCategoryItemData {
							StyleItemInfo = new TallenorDressStyleItemInfo { id = tItem.GetAttribute("id"), category = tCategory, modelItem = tName,
								modelPack = tPack.GetAttribute("name"), inSuits = tSuits == "" ? new string[0] : tSuits.Split(',') },
							linkedModelItemInfo = new TallenorDressModelItemInfo { name = tName },
							linkedModelPackBundleData = tModels };
						((TallenorDressStyleCategoryItemData)tData).linkedModelItemInfo.materialInfos.Add(new TallenorDressMaterialInfo {
							commonPropertyInfo = new TallenorDressMaterialPropertyInfo { textures = new string[] { tItem.GetAttribute("texture") } } });
					}
					// The icon name is "icon_" plus the item name, e.g. "hat1" shows "icon_hat1"
					// from the pack's icon atlas.
					tData.itemInfo = new TallenorDressIconItemInfo { name = tName, icon = "icon_" + tName, iconInUiAtlas = tIcons.IconPackInfo };
					tData.linkedIconPackBundleData = tIcons;
					mItemDatas[tName] = tData;
					// Only the exact text "true" marks an item as basic.
					if(tItem.GetAttribute("basic") == "true") mBasicDressItems.Add(tName);
					// Skins are filed into UI categories as well, under their own category
					// attribute.
					AddToUICategories(tData, tCategory, tPack.GetAttribute("name"));
					TallenorDressStyleCategoryItemData tStyle = tData as TallenorDressStyleCategoryItemData;
					// Skins have no suits, so only style items reach the suit table.
					foreach(string tSuit in tStyle != null ? tStyle.StyleItemInfo.inSuits : new string[0])
					{
						if(!mSuitDatas.ContainsKey(tSuit)) mSuitDatas[tSuit] = new Dictionary<string, TallenorDressIconCategoryItemData>();
						mSuitDatas[tSuit][tName] = tData;
					}
				}
			}
		}

		private static float Number(XmlElement pElement, string pAttribute)
		{
			string tText = pElement.GetAttribute(pAttribute);
			// Invariant culture makes "1.5" parse the same on every device locale; text that is
			// not a number throws FormatException.
			return tText == "" ? 0f : float.Parse(tText, CultureInfo.InvariantCulture);
		}

		private void AddToUICategories(TallenorDressIconCategoryItemData pData, string pCategory, string pModelPack)
		{
			foreach(TallenorUIDressCategoryData tUICategory in mUICategoryDatas.Values)
			{
				// A UI category shows an item only when its Categories array holds the item's
				// category.
				if(System.Array.IndexOf(tUICategory.Categories, pCategory) < 0) continue;
				// One pack data per model pack per UI category, created when its first item
				// arrives, so packs keep file order.
				TallenorDressCategoryItemPackData tPackData = tUICategory.CategoryItemPackDatas.Find((TallenorDressCategoryItemPackData pPack) => pPack.modelPack == pModelPack);
				if(tPackData == null)
				{
					tPackData = new TallenorDressCategoryItemPackData { modelPack = pModelPack };
					tUICategory.CategoryItemPackDatas.Add(tPackData);
				}
				// Keyed by item name; an item loaded again replaces its earlier entry.
				tPackData.ItemDatas[pData.itemInfo.name] = pData;
			}
		}

		/// <summary>
		/// The item of that name; null when there is none.
		/// </summary>
		public TallenorDressIconCategoryItemData DressItemData(string pName)
		{
			TallenorDressIconCategoryItemData tData;
			// The null check comes first because a Dictionary lookup with a null key throws.
			return pName != null && mItemDatas.TryGetValue(pName, out tData) ? tData : null;
		}

		/// <summary>
		/// Every category that has items.
		/// </summary>
		public IEnumerable<string> DressCategories
		{
			// Keys come from the category elements of the file, whether or not any item uses them.
			get { return mCategoryInfos.Keys; }
		}

		/// <summary>
		/// Scans every item on each call; skins are left out because only style items have a
		/// category here.
		/// </summary>
		public List<TallenorDressStyleCategoryItemData> StyleItemDatas(string pCategory)
		{
			var tItems = new List<TallenorDressStyleCategoryItemData>();
			foreach(TallenorDressIconCategoryItemData tItem in mItemDatas.Values)
			{
				TallenorDressStyleCategoryItemData tStyle = tItem as TallenorDressStyleCategoryItemData;
				if(tStyle != null && tStyle.StyleItemInfo.category == pCategory) tItems.Add(tStyle);
			}
			return tItems;
		}

		/// <summary>
		/// The items of each suit, by item name.
		/// </summary>
		public Dictionary<string, Dictionary<string, TallenorDressIconCategoryItemData>> SuitDatas
		{
			get { return mSuitDatas; }
		}

		public TallenorUIDressCategoryData DressUICategoryData(string pName)
		{
			TallenorUIDressCategoryData tData;
			return mUICategoryDatas.TryGetValue(pName, out tData) ? tData : null;
		}

		public TallenorDressGlobalCatetoryInfo GetDressCategoryInfo(string pCategory)
		{
			TallenorDressGlobalCatetoryInfo tInfo;
			// An unknown category gets a new empty info rather than null, so callers read zero
			// height and focus values.
			return mCategoryInfos.TryGetValue(pCategory, out tInfo) ? tInfo : new TallenorDressGlobalCatetoryInfo();
		}

		public bool DressModelPackIsHidden(string pModelPack)
		{
			TallenorDressModelPackConfigurationData tConfiguration;
			// Packs with no configuration are never hidden.
			return mModelPackConfigurations.TryGetValue(pModelPack, out tConfiguration) && tConfiguration.IsHidden;
		}

		public bool DressStylePackIsItemNewUnlocked(string pIconPack, string pId)
		{
			// Built the same way as in UnlockDressModelPack, so "p1" and "7" look up "p1/7".
			return mNewUnlockedItems.Contains(pIconPack + "/" + pId);
		}

		public void DressStylePackCancelNewUnlockFlag(string pIconPack, string pId)
		{
			mNewUnlockedItems.Remove(pIconPack + "/" + pId);
		}

		/// <summary>
		/// Icon atlases no panel shows any more are let go.
		/// </summary>
		public void CleanAllUnusedUiAtlasDatas()
		{
			// Unity unloads every asset nothing still references, not only atlases;
			// CleanAllUnusedModelDatas makes the same call.
			Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// Models no character wears any more are let go.
		/// </summary>
		public void CleanAllUnusedModelDatas()
		{
			Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// A pack with no configuration is free.
		/// </summary>
		public bool DressModelPackIsLocked(string pModelPack)
		{
			TallenorDressModelPackConfigurationData tConfiguration;
			return mModelPackConfigurations.TryGetValue(pModelPack, out tConfiguration) && tConfiguration.IsLocked;
		}

		public void UnlockDressModelPack(string[] pModelPacks, bool pIsPurchasedNew)
		{
			// A null array does nothing; pack names without configuration still get their items
			// marked new.
			if(pModelPacks == null) return;
			foreach(string tPack in pModelPacks)
			{
				TallenorDressModelPackConfigurationData tConfiguration;
				if(mModelPackConfigurations.TryGetValue(tPack, out tConfiguration))
				{
					tConfiguration.IsLocked = false;
				}
				// Items a purchase has just unlocked show as new until tried.
				foreach(TallenorDressIconCategoryItemData tItem in mItemDatas.Values)
				{
					TallenorDressStyleCategoryItemData tStyle = tItem as TallenorDressStyleCategoryItemData;
					// With pIsPurchasedNew false only the lock is cleared and nothing is marked
					// new.
					if(pIsPurchasedNew && tStyle != null && tStyle.StyleItemInfo.modelPack == tPack)
					{
						// The key uses the item's icon pack, which is the pIconPack that
						// DressStylePackIsItemNewUnlocked and the cancel method expect.
						mNewUnlockedItems.Add(tStyle.linkedIconPackBundleData.IconPackInfo + "/" + tStyle.StyleItemInfo.id);
					}
				}
			}
		}
	}
}
