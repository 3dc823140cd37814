// Stand-in for the Unity engine's legacy animation (Animation, AnimationState, AnimationClip):
// named clips that play for their length on the simulated clock; nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		// Set by the host when it registers the clip.
		public float length { get; set; }
	}

	public class AnimationState
	{
		internal AnimationClip mClip;
		internal float mStartTime;

		public float length { get { return mClip.length; } }

		public float normalizedTime { get { return length > 0 ? (Time.time - mStartTime) / length : 1f; } }
	}

	public class Animation : Behaviour
	{
		[SerializeField] List<AnimationClip> mClips = new List<AnimationClip> ();
		readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState> ();
		AnimationState mPlaying;

		public void AddClip (AnimationClip pClip, string pName)
		{
			pClip.name = pName;
			mClips.Add (pClip);
		}

		public AnimationClip GetClip (string pName) { return mClips.Find (tClip => tClip.name == pName); }

		public AnimationState this [string pName] {
			get {
				if (!mStates.TryGetValue (pName, out AnimationState tState)) {
					AnimationClip tClip = GetClip (pName);
					if (tClip == null)
						return null;
					mStates [pName] = tState = new AnimationState { mClip = tClip, mStartTime = Time.time - tClip.length };
				}
				return tState;
			}
		}

		public bool Play (string pName)
		{
			AnimationState tState = this [pName];
			if (tState == null)
				return false;
			tState.mStartTime = Time.time;
			mPlaying = tState;
			return true;
		}

		public bool isPlaying { get { return mPlaying != null && mPlaying.normalizedTime < 1f; } }
	}
}
