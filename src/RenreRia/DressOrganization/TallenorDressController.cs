using System.Collections.Generic;
using UnityEngine;

namespace RenreRia.DressOrganization
{
	/// <summary>
	/// What a style item is: its category.
	/// </summary>
	public class TallenorDressStyleItemInfo
	{
		public string category;
	}

	/// <summary>
	/// A style item the character can wear.
	/// </summary>
	public class TallenorDressStyleCategoryItemData
	{
		public TallenorDressStyleItemInfo StyleItemInfo;
	}

	/// <summary>
	/// Dresses the game's character: the dress data, the basic dress, the suit effect and the
	/// dress sounds.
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

		/// <summary>
		/// The renderers of the worn items, by category.
		/// </summary>
		public Dictionary<string, SkinnedMeshRenderer> mDressedSytleItemLinkedRenderers = new Dictionary<string, SkinnedMeshRenderer>();
		private Dictionary<GameObject, TallenorDressStyleCategoryItemData> mDressedItemDatas = new Dictionary<GameObject, TallenorDressStyleCategoryItemData>();

		private Transform mCharacterTrans;
		private string mCharacterRootBoneName;
		private bool mDressDataIsReady;
		private bool mBasicDressIsReady;

		/// <summary>
		/// Plays when a whole suit is worn.
		/// </summary>
		public ParticleSystem MainCharacterSuitEffect { get; set; }

		public bool DressSoundEffectDisabled { get; set; }

		public void PrepareDressDatas()
		{
			mDressDataIsReady = true;
		}

		public bool AllsDressDataPrepareIsReady
		{
			get { return mDressDataIsReady; }
		}

		public void SetDressCharacter(Transform pCharacterTrans, string pRootBoneName)
		{
			mCharacterTrans = pCharacterTrans;
			mCharacterRootBoneName = pRootBoneName;
		}

		public void PrepareBasicDress()
		{
			mBasicDressIsReady = true;
		}

		public bool AllBasicDressPrepareIsReady
		{
			get { return mBasicDressIsReady; }
		}

		/// <summary>
		/// The item a worn renderer's object shows; null for anything else.
		/// </summary>
		public TallenorDressStyleCategoryItemData GetDressStyleCategoryItemData(GameObject pRendererObject)
		{
			TallenorDressStyleCategoryItemData tData;
			return pRendererObject != null && mDressedItemDatas.TryGetValue(pRendererObject, out tData) ? tData : null;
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

		/// <summary>
		/// Puts the style items chosen for the character on it.
		/// </summary>
		public void UpdateStyleItems(bool pShowSuitEffect, bool pPlayDressAnimation, bool pUpdateAll)
		{
		}
	}
}
