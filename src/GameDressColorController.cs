using System.Collections.Generic;
using UnityEngine;
using RenreRia.DressOrganization;

/// <summary>
/// The colour slider of the dress scene, on the slider (its knob a GameSliderDrag): it tints the
/// worn item it is given along a wheel of hues, white at the left end. Each item keeps its
/// colour while it is worn.
/// </summary>
public class GameDressColorController : MonoBehaviour
{
	private static GameDressColorController mSharedController;

	public static GameDressColorController SharedController
	{
		get { return mSharedController; }
	}

	void Awake()
	{
		mSharedController = this;
	}

	void Update()
	{
		Apply();
	}

	private UISlider mSlider;
	private Dictionary<string, float> mItemColors = new Dictionary<string, float>();
	private float mShownValue;

	public TallenorDressIconCategoryItemData ItemData { get; set; }

	public void Init()
	{
		mSlider = GetComponent<UISlider>();
		ItemData = null;
	}

	/// <summary>
	/// The knob is held, so a finger's drag moves the slider and not the scene.
	/// </summary>
	public bool IsSlideringBlock
	{
		get { return mSlider.gameObject.activeInHierarchy && mSlider.GetComponentInChildren<GameSliderDrag>().IsDragging; }
	}

	/// <summary>
	/// Puts the slider at the item's colour; false when there is no item to colour.
	/// </summary>
	public bool UpdateDressColorSlider()
	{
		if(ItemData == null) return false;
		float tValue;
		mSlider.value = mItemColors.TryGetValue(ItemData.itemInfo.name, out tValue) ? tValue : 0f;
		mShownValue = mSlider.value;
		GameSliderDrag tKnob = mSlider.GetComponentsInChildren<GameSliderDrag>(true)[0];
		tKnob.mDragDisValue = 280f * mSlider.value + 12f;
		tKnob.transform.localPosition = new Vector3(tKnob.mDragDisValue, tKnob.transform.localPosition.y, 0f);
		return true;
	}

	public void ShowColorSlider(bool pShow)
	{
		mSlider.gameObject.SetActive(pShow);
	}

	/// <summary>
	/// Colours of items no longer worn are forgotten.
	/// </summary>
	public void RemoveUnusedStyleItemColors()
	{
		TallenorDressController tDress = TallenorDressController.SharedController;
		foreach(string tName in new List<string>(mItemColors.Keys))
		{
			if(!tDress.StyleItemIsDressed(tName)) mItemColors.Remove(tName);
		}
	}

	// A moved slider tints the item's garment.
	private void Apply()
	{
		TallenorDressStyleCategoryItemData tItem = ItemData as TallenorDressStyleCategoryItemData;
		if(tItem == null || mSlider == null || mSlider.value == mShownValue) return;
		mShownValue = mSlider.value;
		mItemColors[tItem.itemInfo.name] = mShownValue;
		SkinnedMeshRenderer tGarment;
		if(TallenorDressController.SharedController.mDressedSytleItemLinkedRenderers.TryGetValue(tItem.StyleItemInfo.category, out tGarment))
		{
			tGarment.material.color = Hue(mShownValue);
		}
	}

	private static Color Hue(float pValue)
	{
		if(pValue <= 0f) return Color.white;
		float tHue = pValue * 6f;
		float tRise = tHue % 1f, tFall = 1f - tRise;
		switch((int)tHue % 6)
		{
		case 0: return new Color(1f, tRise, 0f);
		case 1: return new Color(tFall, 1f, 0f);
		case 2: return new Color(0f, 1f, tRise);
		case 3: return new Color(0f, tFall, 1f);
		case 4: return new Color(tRise, 0f, 1f);
		default: return new Color(1f, 0f, tFall);
		}
	}
}
