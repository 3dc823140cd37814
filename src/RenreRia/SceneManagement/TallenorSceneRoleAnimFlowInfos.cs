namespace RenreRia.SceneManagement
{
	/// <summary>
	/// Where the camera goes during a flow clip.
	/// </summary>
	public abstract class TallenorSceneRoleAnimFlowFollowInfoBase
	{
	}

	/// <summary>
	/// The camera follows the scene object of that name, moving with the given ease.
	/// </summary>
	public class TallenorSceneRoleAnimFlowFollowInfoByPath : TallenorSceneRoleAnimFlowFollowInfoBase
	{
		public string PathName;
		public iTween.EaseType EaseType;

		public TallenorSceneRoleAnimFlowFollowInfoByPath(string pPathName, iTween.EaseType pEaseType)
		{
			PathName = pPathName;
			EaseType = pEaseType;
		}
	}

	/// <summary>
	/// One step of a flow: the clips played together (the character's first, then the scene's),
	/// where the camera looks, and the delay before it.
	/// </summary>
	public class TallenorSceneRoleAnimClipInfo
	{
		public string[] ClipNames;
		public TallenorSceneRoleAnimFlowFollowInfoBase FocusInfo;
		public float Delay;

		public TallenorSceneRoleAnimClipInfo(string[] pClipNames, TallenorSceneRoleAnimFlowFollowInfoBase pFocusInfo, float pDelay)
		{
			ClipNames = pClipNames;
			FocusInfo = pFocusInfo;
			Delay = pDelay;
		}
	}

	/// <summary>
	/// A flow of clips, the camera's follow points, and how many of the clips play (at least,
	/// at most).
	/// </summary>
	public class TallenorSceneRoleAnimFlowClipInfo
	{
		public TallenorSceneRoleAnimClipInfo[] ClipInfos;
		public TallenorSceneRoleAnimFlowFollowInfoBase[] FollowInfos;
		public int MinClipCount;
		public int MaxClipCount;

		public TallenorSceneRoleAnimFlowClipInfo(TallenorSceneRoleAnimClipInfo[] pClipInfos, TallenorSceneRoleAnimFlowFollowInfoBase[] pFollowInfos, int pMinClipCount, int pMaxClipCount)
		{
			ClipInfos = pClipInfos;
			FollowInfos = pFollowInfos;
			MinClipCount = pMinClipCount;
			MaxClipCount = pMaxClipCount;
		}
	}
}
