using System.Collections.Generic;

namespace RenreRia.DressOrganization
{
	/// <summary>
	/// A sound that goes with a character clip.
	/// </summary>
	public class TallenorRoleIdleAnimAudioData
	{
		public string AudioResourceName;
		public bool AudioIsLoop;

		public TallenorRoleIdleAnimAudioData(string pAudioResourceName, bool pAudioIsLoop)
		{
			AudioResourceName = pAudioResourceName;
			AudioIsLoop = pAudioIsLoop;
		}
	}

	/// <summary>
	/// Something shown along with a character clip; the game lists none.
	/// </summary>
	public class TallenorRoleIdleAnimAppendContentData
	{
	}

	/// <summary>
	/// One character clip, with its sound if it has one.
	/// </summary>
	public class TallenorRoleIdleAnimData
	{
		public string AnimName;
		public TallenorRoleIdleAnimAudioData AnimAudioData;

		public TallenorRoleIdleAnimData(string pAnimName, TallenorRoleIdleAnimAudioData pAnimAudioData, List<TallenorRoleIdleAnimAppendContentData> pAppendContentDatas)
		{
			AnimName = pAnimName;
			AnimAudioData = pAnimAudioData;
		}
	}

	/// <summary>
	/// How a character idles: the basic clip loops, and after each loop a special clip follows
	/// with the given rate (chosen as the switch mode says).
	/// </summary>
	public class TallenorRoleIdleAnimPlayerData
	{
		public enum AnimSwitchMode
		{
			SpecialRandomDifferently,
			SpecialOneByOne,
			SpecialOneByOneOnce,
		}

		public AnimSwitchMode SwitchMode;
		public float SpecialRate;
		public TallenorRoleIdleAnimData BasicAnimData;
		public List<TallenorRoleIdleAnimData> SpecialAnimDatas;

		// The last two are clips played before and after the idle; the game gives none.
		public TallenorRoleIdleAnimPlayerData(AnimSwitchMode pSwitchMode, float pSpecialRate, TallenorRoleIdleAnimData pBasicAnimData,
			List<TallenorRoleIdleAnimData> pSpecialAnimDatas, TallenorRoleIdleAnimData pStartAnimData, TallenorRoleIdleAnimData pEndAnimData)
		{
			SwitchMode = pSwitchMode;
			SpecialRate = pSpecialRate;
			BasicAnimData = pBasicAnimData;
			SpecialAnimDatas = pSpecialAnimDatas;
		}
	}
}
