using UnityEngine;

namespace RenreRia.DressOrganization
{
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
		/// Puts the style items chosen for the character on it.
		/// </summary>
		public void UpdateStyleItems(bool pShowSuitEffect, bool pPlayDressAnimation, bool pUpdateAll)
		{
		}
	}
}
