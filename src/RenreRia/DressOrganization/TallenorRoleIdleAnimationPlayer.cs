using System.Collections.Generic;
using UnityEngine;

namespace RenreRia.DressOrganization
{
	/// <summary>
	/// Plays a character's idle on its Animation: the basic clip again and again, and after each
	/// time, at the data's rate, one of its special clips, picked as its switch mode says. A rate
	/// below zero plays the basic clip once. A clip's sound plays with it unless dress sounds are
	/// off.
	/// </summary>
	public class TallenorRoleIdleAnimationPlayer : MonoBehaviour
	{
		private TallenorRoleIdleAnimPlayerData mData;
		private TallenorRoleIdleAnimData mCurrAnimData;
		private int mNextSpecialIndex;
		private bool mStopped = true;

		public void UpdateAnimationDatas(TallenorRoleIdleAnimPlayerData pData, bool pPlayNow, bool pFromFirstSpecial)
		{
			mData = pData;
			if(pFromFirstSpecial) mNextSpecialIndex = 0;
			mStopped = false;
			if(pPlayNow) SwitchAnimation(true);
		}

		/// <summary>
		/// Plays the basic clip now, or else the next special clip.
		/// </summary>
		public void SwitchAnimation(bool pToBasic)
		{
			if(mData == null) return;
			mStopped = false;
			TallenorRoleIdleAnimData tNext = pToBasic ? mData.BasicAnimData : NextSpecial();
			Play(tNext ?? mData.BasicAnimData);
		}

		public void StopAnimation()
		{
			mStopped = true;
			mCurrAnimData = null;
		}

		void Update()
		{
			if(mStopped || mData == null || GetComponent<Animation>().isPlaying) return;
			if(mCurrAnimData == mData.BasicAnimData && mData.SpecialRate < 0f)
			{
				mStopped = true;
				return;
			}
			TallenorRoleIdleAnimData tSpecial = mCurrAnimData == mData.BasicAnimData && Random.Range(0f, 1f) < mData.SpecialRate ? NextSpecial() : null;
			Play(tSpecial ?? mData.BasicAnimData);
		}

		private TallenorRoleIdleAnimData NextSpecial()
		{
			List<TallenorRoleIdleAnimData> tSpecials = mData.SpecialAnimDatas;
			if(tSpecials == null || tSpecials.Count == 0) return null;
			switch(mData.SwitchMode)
			{
			case TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently:
				int tIndex = Random.Range(0, tSpecials.Count);
				if(tSpecials.Count > 1 && tSpecials[tIndex] == mCurrAnimData) tIndex = (tIndex + 1) % tSpecials.Count;
				return tSpecials[tIndex];
			case TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOne:
				return tSpecials[mNextSpecialIndex++ % tSpecials.Count];
			default:
				return mNextSpecialIndex < tSpecials.Count ? tSpecials[mNextSpecialIndex++] : null;
			}
		}

		private void Play(TallenorRoleIdleAnimData pAnimData)
		{
			mCurrAnimData = pAnimData;
			if(pAnimData == null || !GetComponent<Animation>().Play(pAnimData.AnimName))
			{
				mStopped = true;
				return;
			}
			AudioSource tAudio = GetComponent<AudioSource>();
			if(pAnimData.AnimAudioData != null && tAudio != null && !TallenorDressController.SharedController.DressSoundEffectDisabled)
			{
				tAudio.clip = Resources.Load(pAnimData.AnimAudioData.AudioResourceName, typeof(AudioClip)) as AudioClip;
				tAudio.loop = pAnimData.AnimAudioData.AudioIsLoop;
				tAudio.Play();
			}
		}
	}
}
