using System.Collections.Generic;

namespace RenreRia.DressOrganization
{
	/// <summary>
	/// One tab of the dress panels: its name, its button data and the asset categories it shows.
	/// </summary>
	public class TallenorUIDressCategoryData
	{
		public string Name;
		public object UIItemData;
		public string[] Categories;
		/// <summary>
		/// The packs of items the tab shows, filled when the dress data is loaded.
		/// </summary>
		public List<TallenorDressCategoryItemPackData> CategoryItemPackDatas = new List<TallenorDressCategoryItemPackData>();

		public bool ShouldShowInPanel
		{
			get { return CategoryItemPackDatas.Count > 0; }
		}

		/// <summary>
		/// The tab holds an item newly unlocked by a purchase that has not been tried yet.
		/// </summary>
		public bool IsNew
		{
			get
			{
				foreach(TallenorDressCategoryItemPackData tPack in CategoryItemPackDatas)
				{
					foreach(TallenorDressIconCategoryItemData tItem in tPack.ItemDatas.Values)
					{
						TallenorDressStyleCategoryItemData tStyle = tItem as TallenorDressStyleCategoryItemData;
						if(tStyle != null && TallenorDressAssetManager.SharedManager.DressStylePackIsItemNewUnlocked(tStyle.linkedIconPackBundleData.IconPackInfo, tStyle.StyleItemInfo.id)) return true;
					}
				}
				return false;
			}
		}

		public TallenorUIDressCategoryData(string pName, object pUIItemData, string[] pCategories)
		{
			Name = pName;
			UIItemData = pUIItemData;
			Categories = pCategories;
		}
	}

	/// <summary>
	/// A tab of style items (clothes, make-up, spa) with a framed button.
	/// </summary>
	public class TallenorUIDressStyleCategoryData : TallenorUIDressCategoryData
	{
		public TallenorUIDressStyleCategoryData(string pName, RenreRia.GlobalCommon.TallenorUIFrameSpriteButtonData pButtonData, string[] pCategories)
			: base(pName, pButtonData, pCategories)
		{
		}
	}
}
