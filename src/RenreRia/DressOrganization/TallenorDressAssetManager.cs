using System.Collections.Generic;

namespace RenreRia.DressOrganization
{
	/// <summary>
	/// How a pack of dress models is offered: locked until bought, and hidden from the panels.
	/// </summary>
	public class TallenorDressModelPackConfigurationData
	{
		public bool IsLocked;
		public bool IsHidden;

		public TallenorDressModelPackConfigurationData(bool pIsLocked, bool pIsHidden)
		{
			IsLocked = pIsLocked;
			IsHidden = pIsHidden;
		}
	}

	/// <summary>
	/// The dress configuration the game registers: UI categories, model packs and their locks,
	/// light effects and the dress pose animations.
	/// </summary>
	public class TallenorDressAssetManager
	{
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

		private Dictionary<string, TallenorUIDressCategoryData> mUICategoryDatas = new Dictionary<string, TallenorUIDressCategoryData>();
		private Dictionary<string, TallenorDressModelPackConfigurationData> mModelPackConfigurations = new Dictionary<string, TallenorDressModelPackConfigurationData>();
		private Dictionary<string, bool> mLightEffectCategories;
		private HashSet<string> mNoLightEffectCategories;
		private TallenorRoleIdleAnimPlayerData mRoleAnimPlayerData;

		public void AddUICategoryData(TallenorUIDressCategoryData pCategoryData)
		{
			mUICategoryDatas[pCategoryData.Name] = pCategoryData;
		}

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
		/// A pack with no configuration is free.
		/// </summary>
		public bool DressModelPackIsLocked(string pModelPack)
		{
			TallenorDressModelPackConfigurationData tConfiguration;
			return mModelPackConfigurations.TryGetValue(pModelPack, out tConfiguration) && tConfiguration.IsLocked;
		}

		public void UnlockDressModelPack(string[] pModelPacks, bool pIsPurchasedNew)
		{
			if(pModelPacks == null) return;
			foreach(string tPack in pModelPacks)
			{
				TallenorDressModelPackConfigurationData tConfiguration;
				if(mModelPackConfigurations.TryGetValue(tPack, out tConfiguration))
				{
					tConfiguration.IsLocked = false;
				}
			}
		}
	}
}
