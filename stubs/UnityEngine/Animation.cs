// Stand-in for the Unity engine's legacy animation (Animation, AnimationState, AnimationClip,
// AnimationCurve, AnimationEvent): named clips that play for their length on the simulated
// clock. A clip may carry what the prefab's clip does: linear curves on a child's local scale
// or position, and events that call a method of the object's behaviours at their time, with
// their string.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public string functionName;
		public string stringParameter;
		public float time;
	}

	public class AnimationCurve
	{
		float mStartTime, mStartValue, mEndTime, mEndValue;

		public static AnimationCurve Linear (float pTimeStart, float pValueStart, float pTimeEnd, float pValueEnd)
		{
			return new AnimationCurve { mStartTime = pTimeStart, mStartValue = pValueStart, mEndTime = pTimeEnd, mEndValue = pValueEnd };
		}

		public float Evaluate (float pTime)
		{
			return mEndTime <= mStartTime ? mEndValue : Mathf.Lerp (mStartValue, mEndValue, (pTime - mStartTime) / (mEndTime - mStartTime));
		}
	}

	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> mEvents = new List<AnimationEvent> ();
		internal readonly List<Action<Transform, float>> mCurves = new List<Action<Transform, float>> ();

		// Set by the host when it builds the clip.
		public float length { get; set; }

		public void AddEvent (AnimationEvent pEvent) { mEvents.Add (pEvent); }

		// Only Transform's "localScale.x|y|z" and "localPosition.x|y|z" are animated here.
		public void SetCurve (string pRelativePath, Type pType, string pPropertyName, AnimationCurve pCurve)
		{
			string[] tParts = pPropertyName.Split ('.');
			int tAxis = "xyz".IndexOf (tParts [1]);
			mCurves.Add ((pRoot, pTime) => {
				Transform tTarget = pRelativePath == "" ? pRoot : pRoot.FindChild (pRelativePath);
				if (tTarget == null)
					return;
				bool tScale = tParts [0] == "localScale";
				Vector3 tValue = tScale ? tTarget.localScale : tTarget.localPosition;
				float tSample = pCurve.Evaluate (pTime);
				if (tAxis == 0) tValue.x = tSample; else if (tAxis == 1) tValue.y = tSample; else tValue.z = tSample;
				if (tScale)
					tTarget.localScale = tValue;
				else
					tTarget.localPosition = tValue;
			});
		}
	}

	public class AnimationState
	{
		internal AnimationClip mClip;
		internal float mStartTime;
		internal bool mTimeSet;

		public float length { get { return mClip.length; } }

		// A time set here is where the next Play starts the clip.
		public float normalizedTime {
			get { return length > 0 ? (Time.time - mStartTime) / length : 1f; }
			set {
				mStartTime = Time.time - value * length;
				mTimeSet = true;
			}
		}
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate,
		BasedOnRenderers,
	}

	public class Animation : Behaviour
	{
		[SerializeField] List<AnimationClip> mClips = new List<AnimationClip> ();
		readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState> ();
		AnimationState mPlaying;
		float mSampledTime;

		// The default clip, played when the object becomes active.
		public AnimationClip clip;
		public bool playAutomatically = true;
		public AnimationCullingType cullingType;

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
			// As in Unity, a clip that is playing goes on without rewinding.
			if (tState == mPlaying && isPlaying && !tState.mTimeSet)
				return true;
			if (!tState.mTimeSet)
				tState.mStartTime = Time.time;
			tState.mTimeSet = false;
			mPlaying = tState;
			mSampledTime = -1f;
			Sample ();
			UnityHost.sAnimations.Add (this);
			return true;
		}

		// Plays the default clip.
		public bool Play () { return clip != null && Play (clip.name); }

		public void Stop () { mPlaying = null; }

		public bool IsPlaying (string pName) { return isPlaying && mPlaying.mClip.name == pName; }

		// Here a cross-fade is a plain switch to the clip.
		public void CrossFade (string pName) { Play (pName); }

		public bool isPlaying { get { return mPlaying != null && mPlaying.normalizedTime < 1f; } }

		internal void AutoPlay ()
		{
			if (playAutomatically && clip != null)
				Play (clip.name);
		}

		// Applies the clip's curves at the current time and calls the events passed since the
		// last sample; returns false once the clip has ended.
		internal bool Sample ()
		{
			if (mPlaying == null || mDestroyed || !gameObject.activeInHierarchy)
				return false;
			AnimationClip tClip = mPlaying.mClip;
			float tTime = Math.Min (Time.time - mPlaying.mStartTime, tClip.length);
			foreach (Action<Transform, float> tCurve in tClip.mCurves)
				tCurve (transform, tTime);
			float tPrevious = mSampledTime;
			mSampledTime = tTime;
			foreach (AnimationEvent tEvent in tClip.mEvents.ToArray ())
				if (tEvent.time > tPrevious && tEvent.time <= tTime && mPlaying?.mClip == tClip)
					gameObject.SendMessage (tEvent.functionName, tEvent.stringParameter);
			return isPlaying;
		}
	}
}
