using UnityEngine;

namespace RenreRia.DressOrganization
{
	/// <summary>
	/// A widget that shows one dress UI category.
	/// </summary>
	public interface ITallenorUIDressCategoryWidget
	{
		UIAtlas ItemUiAtlas { get; set; }
		TallenorUIDressCategoryData ItemData { get; set; }
		bool Selected { get; set; }
	}
}
