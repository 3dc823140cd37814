using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;

/// <summary>
/// What one step of the dress panels offers: the UI categories that have items, and their
/// items. Categories a previous step dressed are not offered again.
/// </summary>
public class GameDressUICategoryStepData
{
	private HashSet<string> mPreviousSlots = new HashSet<string>();
	private HashSet<string> mDressedSlotInfo = new HashSet<string>();
	private List<TallenorUIDressCategoryData> mAvailableUICategoryDatas = new List<TallenorUIDressCategoryData>();
	private Dictionary<TallenorUIDressCategoryData, List<TallenorDressIconCategoryItemData>> mAvailableIconItemDatas = new Dictionary<TallenorUIDressCategoryData, List<TallenorDressIconCategoryItemData>>();

	/// <summary>
	/// The categories this step and the ones before it offer.
	/// </summary>
	public HashSet<string> DressedSlotInfo
	{
		get { return mDressedSlotInfo; }
	}

	public void AddDressedSlotInfo(HashSet<string> pSlots)
	{
		mPreviousSlots.UnionWith(pSlots);
		mDressedSlotInfo.UnionWith(pSlots);
	}

	public bool IsCompatibleWithCategoryData(TallenorDressCategoryItemPackData pPackData)
	{
		return pPackData.ItemDatas.Count > 0;
	}

	public bool IsCompatibleWithIconItemData(TallenorDressIconCategoryItemData pItemData)
	{
		TallenorDressStyleCategoryItemData tStyle = pItemData as TallenorDressStyleCategoryItemData;
		return tStyle == null || !mPreviousSlots.Contains(tStyle.StyleItemInfo.category);
	}

	/// <summary>
	/// The items a UI category offers; a later call for the same category replaces them.
	/// </summary>
	public void AddAvailableIconItemDatas(TallenorUIDressCategoryData pUICategoryData, List<TallenorDressIconCategoryItemData> pItemDatas)
	{
		if(pItemDatas.Count == 0) return;
		if(!mAvailableIconItemDatas.ContainsKey(pUICategoryData)) mAvailableUICategoryDatas.Add(pUICategoryData);
		mAvailableIconItemDatas[pUICategoryData] = new List<TallenorDressIconCategoryItemData>(pItemDatas);
		foreach(string tCategory in pUICategoryData.Categories)
		{
			mDressedSlotInfo.Add(tCategory);
		}
	}

	public bool HasAvailableIconItemData
	{
		get { return mAvailableUICategoryDatas.Count > 0; }
	}

	public List<TallenorUIDressCategoryData> AvailableUICategoryDatas
	{
		get { return mAvailableUICategoryDatas; }
	}

	public List<TallenorDressIconCategoryItemData> GetAvailableIconItemDatas(TallenorUIDressCategoryData pUICategoryData)
	{
		List<TallenorDressIconCategoryItemData> tItems;
		return mAvailableIconItemDatas.TryGetValue(pUICategoryData, out tItems) ? tItems : new List<TallenorDressIconCategoryItemData>();
	}
}

/// <summary>
/// The icon of a dress item in the icon panel: its icon sprite, and the children "Sprite -
/// Lock" (locked), "Sprite - Free" (a rewarded ad can unlock it), "Sprite - New" (newly
/// bought) and "Sprite - Selected" (worn).
/// </summary>
public class GameUIDressIconSpriteButton : TallenorUISpriteButton, ITallenorUIDressItemWidget
{
	private TallenorDressIconCategoryItemData mItemData;
	private bool mLocked;

	public TallenorDressIconCategoryItemData ItemData
	{
		get { return mItemData; }
		set
		{
			if(mItemData is TallenorDressStyleCategoryItemData) ((TallenorDressStyleCategoryItemData)mItemData).linkedUiIconItem = null;
			mItemData = value;
			if(mItemData == null) return;
			if(mItemData is TallenorDressStyleCategoryItemData) ((TallenorDressStyleCategoryItemData)mItemData).linkedUiIconItem = this;
			contentData = new TallenorUISpriteButtonData(mItemData.itemInfo.icon, mItemData.itemInfo.icon);
			UpdateContent();
		}
	}

	public bool Locked
	{
		get { return mLocked; }
		set
		{
			mLocked = value;
			UpdateLockFlag();
		}
	}

	/// <summary>
	/// A locked item offers itself for a rewarded ad while one is ready.
	/// </summary>
	public bool IsGetFreeShowed
	{
		get { return mLocked && TallenorAdRewardController.SharedController.IsAdReady(); }
	}

	public void UpdateLockFlag()
	{
		ShowChild("Sprite - Lock", mLocked);
		ShowChild("Sprite - Free", IsGetFreeShowed);
	}

	public bool IsNew
	{
		set { ShowChild("Sprite - New", value); }
	}

	public bool Selected
	{
		get
		{
			Transform tChild = transform.FindChild("Sprite - Selected");
			return tChild != null && tChild.gameObject.activeSelf;
		}
		set { ShowChild("Sprite - Selected", value); }
	}

	private void ShowChild(string pName, bool pShow)
	{
		Transform tChild = transform.FindChild(pName);
		if(tChild != null) tChild.gameObject.SetActive(pShow);
	}
}

/// <summary>
/// The sprites of a switch button: on and off.
/// </summary>
public class GameUISwitchSpriteButtonData
{
	public string onSprite;
	public string offSprite;
}

/// <summary>
/// A button that is on or off, known by its id; a tap turns it over.
/// </summary>
public class GameUISwitchSpriteIDButton : TallenorUIWidget<GameUISwitchSpriteButtonData>, IGameUIButtonIdentifier
{
	public GameButtonId buttonId;
	private bool mIsOn = true;

	public GameButtonId ButtonId
	{
		get { return buttonId; }
	}

	public bool IsOn
	{
		get { return mIsOn; }
		set
		{
			mIsOn = value;
			UpdateContent();
		}
	}

	protected override void UpdateContent()
	{
		UISprite tSprite = GetComponent<UISprite>();
		if(tSprite != null && contentData != null) tSprite.spriteName = mIsOn ? contentData.onSprite : contentData.offSprite;
	}
}

/// <summary>
/// Keeps a panel out of the content's way: while the panel is shown, the content root moves
/// aside by the set distance, and back when the panel goes.
/// </summary>
public class GameSceneContentAutoEvade : MonoBehaviour
{
	public bool evadedHorizontally;
	public bool evadedVertically;
	public float evadeDistance = 0.5f;
	public Transform EvadedRootTrans { get; set; }

	private Vector3 mAppliedOffset = Vector3.zero;

	void Update()
	{
		if(EvadedRootTrans == null) return;
		TallenorUITransitionPlayer tPanel = GetComponent<TallenorUITransitionPlayer>();
		bool tShown = tPanel != null && tPanel.IsShowed;
		Vector3 tOffset = tShown ? new Vector3(evadedHorizontally ? evadeDistance : 0f, evadedVertically ? evadeDistance : 0f, 0f) : Vector3.zero;
		if(tOffset == mAppliedOffset) return;
		EvadedRootTrans.position += tOffset - mAppliedOffset;
		mAppliedOffset = tOffset;
	}
}

/// <summary>
/// Keeps the cross-promotion button at the place it follows.
/// </summary>
public class UpdateCrossButtonPos : MonoBehaviour
{
	private Transform mFollowTrans;

	public void SetFollowPos(Transform pFollowTrans)
	{
		mFollowTrans = pFollowTrans;
	}

	void Update()
	{
		if(mFollowTrans != null) transform.position = mFollowTrans.position;
	}
}

/// <summary>
/// Unlocks a locked item for a rewarded ad: the ad plays, and when it was watched the unlock
/// effect (a prefab that removes itself) shows on the item.
/// </summary>
public class GameUnlockItemController : MonoBehaviour
{
	public GameObject unlockEffectObjectPrefab;

	public IEnumerator ShowRewardAdsUnlockItem(System.Action<bool> pOnFinished)
	{
		bool tWatched = false;
		yield return StartCoroutine(TallenorAdRewardController.SharedController.PlayRewardVideo((bool pWatched) => tWatched = pWatched));
		if(tWatched && unlockEffectObjectPrefab != null)
		{
			gameObject.AddChild(unlockEffectObjectPrefab);
		}
		pOnFinished(tWatched);
	}
}
