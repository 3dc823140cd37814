// Stand-in for the Unity engine (UnityEngine.Component, Behaviour, MonoBehaviour): components on
// a GameObject, and the messages Awake, OnEnable, Start, Update, OnDisable, OnDestroy and
// OnApplicationPause called as Unity calls them; coroutines by IEnumerator and by name.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }

		public Transform transform { get { return mGameObject.transform; } }

		public new string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

		public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }

		public T GetComponent<T> () { return mGameObject.GetComponent<T> (); }

		public T GetComponentInChildren<T> () { return mGameObject.GetComponentInChildren<T> (); }

		public T[] GetComponentsInChildren<T> () { return mGameObject.GetComponentsInChildren<T> (false); }

		public T[] GetComponentsInChildren<T> (bool pIncludeInactive) { return mGameObject.GetComponentsInChildren<T> (pIncludeInactive); }

		public T GetComponentInParent<T> () { return mGameObject.GetComponentInParent<T> (); }

		internal override void DestroyNow ()
		{
			mGameObject.mComponents.Remove (this);
			mDestroyed = true;
		}
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;

		public bool enabled {
			get { return mEnabled; }
			set {
				if (mEnabled == value)
					return;
				mEnabled = value;
				if (this is MonoBehaviour tBehaviour && gameObject.activeInHierarchy) {
					if (value)
						tBehaviour.Wake ();
					else
						tBehaviour.Disable ();
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken;
		internal bool mLive;        // OnEnable called and OnDisable not since
		internal bool mStarted;

		// Called when the object becomes active in the scene, or the behaviour is enabled there.
		internal void Wake ()
		{
			if (mDestroyed || !gameObject.activeInHierarchy)
				return;
			if (!mAwoken) {
				mAwoken = true;
				UnityHost.sBehaviours.Add (this);
				UnityHost.SendMessage (this, "Awake");
			}
			if (enabled && !mLive && gameObject.activeInHierarchy) {
				mLive = true;
				UnityHost.SendMessage (this, "OnEnable");
			}
		}

		internal void Disable ()
		{
			if (!mLive)
				return;
			mLive = false;
			UnityHost.SendMessage (this, "OnDisable");
		}

		// The object left the active scene: OnDisable, and its coroutines end.
		internal void Sleep ()
		{
			Disable ();
			UnityHost.StopCoroutines (this, null);
		}

		internal override void DestroyNow ()
		{
			if (mDestroyed)
				return;
			Sleep ();
			if (mAwoken)
				UnityHost.SendMessage (this, "OnDestroy");
			UnityHost.sBehaviours.Remove (this);
			base.DestroyNow ();
		}

		public Coroutine StartCoroutine (IEnumerator pRoutine) { return UnityHost.StartCoroutine (this, pRoutine, null); }

		public Coroutine StartCoroutine (string pMethodName)
		{
			var tRoutine = (IEnumerator)UnityHost.SendMessage (this, pMethodName);
			return UnityHost.StartCoroutine (this, tRoutine, pMethodName);
		}

		public Coroutine StartCoroutine (string pMethodName, object pValue)
		{
			var tRoutine = (IEnumerator)UnityHost.SendMessage (this, pMethodName, pValue);
			return UnityHost.StartCoroutine (this, tRoutine, pMethodName);
		}

		public void StopCoroutine (string pMethodName) { UnityHost.StopCoroutines (this, pMethodName); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal string mMethodName;
		internal bool mDone;
		internal object mWait;        // what the routine yielded last
		internal int mFrame;          // the frame it yielded in
		internal float mResumeTime;   // for WaitForSeconds
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;

		public WaitForSeconds (float pSeconds) { mSeconds = pSeconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
