using RenreRia.GlobalCommon;

/// <summary>
/// A store product with a label of its own to show, such as the "no ads" label of RemoveAds.
/// </summary>
public class GameStoreProductItemData : TallenorStoreProductItemData
{
	public string LabelKey;

	public GameStoreProductItemData(string pEncryptionPrefix, string pBundleId, string pTitleKey, TallenorUISpriteButtonData pIconData,
		string pDescriptionKey, TallenorStoreProductItemContentBaseData[] pContents, string pLabelKey)
		: base(pEncryptionPrefix, pBundleId, pTitleKey, pIconData, pDescriptionKey, pContents)
	{
		LabelKey = pLabelKey;
	}
}
