// Stand-in for the Unity engine's player loop: what Unity does between the game's calls. The
// host (the start, or a test) registers prefabs, advances the simulated clock frame by frame and
// reports application pause; this class sends the messages and resumes the coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class UnityHost
	{
		public const float FrameTime = 1f / 30f;

		internal static readonly List<GameObject> sRoots = new List<GameObject> ();
		internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour> ();
		internal static readonly HashSet<Animation> sAnimations = new HashSet<Animation> ();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine> ();
		static readonly List<Action> sNextFrame = new List<Action> ();
		static readonly List<Object> sDestroyQueue = new List<Object> ();
		static readonly Dictionary<string, Action<GameObject>> sPrefabBuilders = new Dictionary<string, Action<GameObject>> ();
		static readonly Dictionary<string, GameObject> sPrefabs = new Dictionary<string, GameObject> ();
		static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo> ();
		static readonly Dictionary<string, Action> sLevelBuilders = new Dictionary<string, Action> ();
		static readonly List<GameObject> sLevelRoots = new List<GameObject> ();

		internal static bool BuildingAsset;
		static string sDataFolder = Path.Combine (Path.GetTempPath (), "dressup-game");

		// Where PlayerPrefs and the cache files are kept.
		public static string DataFolder {
			get { return sDataFolder; }
			set {
				sDataFolder = value;
				PlayerPrefs.Forget ();
			}
		}

		// The game's Resources folder, copied beside the program by the build.
		public static string ResourcesFolder { get; set; } = Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "Resources");

		// The game's StreamingAssets folder, copied beside the program by the build.
		public static string StreamingAssetsFolder { get; set; } = Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");

		public static bool QuitRequested { get; internal set; }

		// Forgets the whole scene, the registered prefabs and the clock (tests start from here).
		public static void Reset ()
		{
			foreach (GameObject tRoot in sRoots.ToArray ())
				tRoot.DestroyNow ();
			sRoots.Clear ();
			sBehaviours.Clear ();
			sCoroutines.Clear ();
			sAnimations.Clear ();
			sDestroyQueue.Clear ();
			sNextFrame.Clear ();
			NativePlugins.StoreBilling.Forget ();
			sPrefabBuilders.Clear ();
			sPrefabs.Clear ();
			sLevelBuilders.Clear ();
			sLevelRoots.Clear ();
			Resources.Forget ();
			Time.Reset ();
			Input.sKeys.Clear ();
			QuitRequested = false;
		}

		// A prefab is built once, on its first Resources.Load, as a template outside the scene.
		public static void RegisterPrefab (string pPath, Action<GameObject> pBuild)
		{
			sPrefabBuilders [pPath] = pBuild;
			sPrefabs.Remove (pPath);
		}

		// A level is the set of scene objects its builder makes; the root objects it adds are
		// destroyed when the next level loads.
		public static void RegisterLevel (string pName, Action pBuild) { sLevelBuilders [pName] = pBuild; }

		internal static void LoadLevel (string pName)
		{
			RunNextFrame (() => {
				foreach (GameObject tRoot in sLevelRoots)
					tRoot.DestroyNow ();
				sLevelRoots.Clear ();
				var tBefore = new HashSet<GameObject> (sRoots);
				if (sLevelBuilders.TryGetValue (pName, out Action tBuild))
					tBuild ();
				sLevelRoots.AddRange (sRoots.FindAll (pRoot => !tBefore.Contains (pRoot)));
			});
		}

		internal static GameObject LoadPrefab (string pPath)
		{
			if (sPrefabs.TryGetValue (pPath, out GameObject tPrefab))
				return tPrefab;
			if (!sPrefabBuilders.TryGetValue (pPath, out Action<GameObject> tBuild))
				return null;
			bool tWasBuilding = BuildingAsset;
			BuildingAsset = true;
			try {
				tPrefab = new GameObject (pPath.Substring (pPath.LastIndexOf ('/') + 1));
				tBuild (tPrefab);
			} finally {
				BuildingAsset = tWasBuilding;
			}
			sPrefabs [pPath] = tPrefab;
			return tPrefab;
		}

		public static void Run (float pSeconds)
		{
			for (float tTime = 0; tTime < pSeconds - 1e-4f; tTime += FrameTime)
				Frame (FrameTime);
		}

		public static void Frame (float pDeltaTime)
		{
			Time.Advance (pDeltaTime);
			Action[] tCalls = sNextFrame.ToArray ();
			sNextFrame.Clear ();
			foreach (Action tCall in tCalls)
				tCall ();
			foreach (MonoBehaviour tBehaviour in sBehaviours.ToArray ())
				if (tBehaviour.mLive && !tBehaviour.mStarted) {
					tBehaviour.mStarted = true;
					SendMessage (tBehaviour, "Start");
				}
			foreach (MonoBehaviour tBehaviour in sBehaviours.ToArray ())
				if (tBehaviour.mLive && tBehaviour.mStarted)
					SendMessage (tBehaviour, "Update");
			ResumeCoroutines (false);
			foreach (Animation tAnimation in new List<Animation> (sAnimations))
				if (!tAnimation.Sample ())
					sAnimations.Remove (tAnimation);
			ResumeCoroutines (true);
			foreach (Object tObject in sDestroyQueue.ToArray ())
				tObject.DestroyNow ();
			sDestroyQueue.Clear ();
		}

		public static void ApplicationPause (bool pPaused)
		{
			foreach (MonoBehaviour tBehaviour in sBehaviours.ToArray ())
				if (tBehaviour.mLive)
					SendMessage (tBehaviour, "OnApplicationPause", pPaused);
		}

		// What a device or service answers comes on a later frame, never in the same call.
		internal static void RunNextFrame (Action pCall) { sNextFrame.Add (pCall); }

		internal static void Quit () { QuitRequested = true; }

		internal static void QueueDestroy (Object pObject)
		{
			if (!sDestroyQueue.Contains (pObject))
				sDestroyQueue.Add (pObject);
		}

		// The live scene, depth first; with pIncludeInactive false only active objects.
		internal static IEnumerable<GameObject> SceneObjects (bool pIncludeInactive)
		{
			var tStack = new Stack<Transform> ();
			for (int i = sRoots.Count - 1; i >= 0; i--)
				tStack.Push (sRoots [i].transform);
			while (tStack.Count > 0) {
				Transform tTrans = tStack.Pop ();
				GameObject tGo = tTrans.gameObject;
				if (tGo.mDestroyed || (!pIncludeInactive && !tGo.activeInHierarchy))
					continue;
				yield return tGo;
				Transform[] tChildren = tTrans.Children ();
				for (int i = tChildren.Length - 1; i >= 0; i--)
					tStack.Push (tChildren [i]);
			}
		}

		// The components of that kind on the active objects of the scene.
		public static IEnumerable<T> SceneComponents<T> ()
		{
			foreach (GameObject tGo in SceneObjects (false))
				foreach (T tComponent in tGo.GetComponents<T> ())
					yield return tComponent;
		}

		public static IEnumerable<GameObject> Roots { get { return sRoots.ToArray (); } }

		// Calls the behaviour's own method of that name, public or not, as Unity's messages do;
		// an exception is logged and the game goes on.
		internal static object SendMessage (MonoBehaviour pTarget, string pMethodName, params object[] pArgs)
		{
			MethodInfo tMethod = FindMethod (pTarget.GetType (), pMethodName, pArgs.Length);
			if (tMethod == null)
				return null;
			try {
				return tMethod.Invoke (pTarget, pArgs);
			} catch (TargetInvocationException tException) {
				Debug.LogException (tException.InnerException);
				return null;
			}
		}

		internal static void SendMessageWithValue (MonoBehaviour pTarget, string pMethodName, object pValue)
		{
			if (FindMethod (pTarget.GetType (), pMethodName, 1) != null)
				SendMessage (pTarget, pMethodName, pValue);
			else
				SendMessage (pTarget, pMethodName);
		}

		static MethodInfo FindMethod (Type pType, string pMethodName, int pArgCount)
		{
			string tKey = pType.FullName + ":" + pMethodName + ":" + pArgCount;
			if (sMethods.TryGetValue (tKey, out MethodInfo tFound))
				return tFound;
			for (Type tType = pType; tType != null && tFound == null; tType = tType.BaseType)
				foreach (MethodInfo tMethod in tType.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (tMethod.Name == pMethodName && tMethod.GetParameters ().Length == pArgCount) {
						tFound = tMethod;
						break;
					}
			sMethods [tKey] = tFound;
			return tFound;
		}

		internal static Coroutine StartCoroutine (MonoBehaviour pOwner, IEnumerator pRoutine, string pMethodName)
		{
			if (!pOwner.gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + pOwner.name + "' is inactive!");
				return null;
			}
			var tCoroutine = new Coroutine { mOwner = pOwner, mRoutine = pRoutine, mMethodName = pMethodName };
			sCoroutines.Add (tCoroutine);
			Step (tCoroutine);
			return tCoroutine;
		}

		internal static void StopCoroutines (MonoBehaviour pOwner, string pMethodName)
		{
			foreach (Coroutine tCoroutine in sCoroutines.ToArray ())
				if (tCoroutine.mOwner == (object)pOwner && (pMethodName == null || tCoroutine.mMethodName == pMethodName))
					Finish (tCoroutine);
		}

		static void Finish (Coroutine pCoroutine)
		{
			pCoroutine.mDone = true;
			sCoroutines.Remove (pCoroutine);
		}

		static void Step (Coroutine pCoroutine)
		{
			try {
				if (!pCoroutine.mRoutine.MoveNext ()) {
					Finish (pCoroutine);
					return;
				}
			} catch (Exception tException) {
				Debug.LogException (tException);
				Finish (pCoroutine);
				return;
			}
			object tYield = pCoroutine.mRoutine.Current;
			if (tYield is IEnumerator tNested)
				tYield = StartCoroutine (pCoroutine.mOwner, tNested, null);
			pCoroutine.mWait = tYield;
			pCoroutine.mFrame = Time.frameCount;
			if (tYield is WaitForSeconds tSeconds)
				pCoroutine.mResumeTime = Time.time + tSeconds.mSeconds;
		}

		static void ResumeCoroutines (bool pEndOfFrame)
		{
			foreach (Coroutine tCoroutine in sCoroutines.ToArray ()) {
				if (tCoroutine.mDone || (tCoroutine.mWait is WaitForEndOfFrame) != pEndOfFrame)
					continue;
				bool tReady;
				if (tCoroutine.mWait is WaitForSeconds)
					tReady = Time.frameCount > tCoroutine.mFrame && Time.time >= tCoroutine.mResumeTime;
				else if (tCoroutine.mWait is Coroutine tChild)
					tReady = tChild.mDone;
				else
					tReady = pEndOfFrame || Time.frameCount > tCoroutine.mFrame;
				if (tReady)
					Step (tCoroutine);
			}
		}
	}
}
