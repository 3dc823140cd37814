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
