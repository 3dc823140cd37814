using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RenreRia.GlobalCommon;

namespace RenreRia.SceneManagement
{
	/// <summary>
	/// The parts of the screen a scene builds itself.
	/// </summary>
	[System.Flags]
	public enum SceneElementType
	{
		None = 0,
		Background = 1,
		Content = 2,
		UI = 4,
	}

	public enum SceneStatus
	{
		None,
		SceneInit,
		SceneWillEnter,
		ScenePlay,
		SceneWillExit,
		SceneDidExit,
	}

	/// <summary>
	/// One scene's life: it waits until the controller lets it start, builds its owned parts,
	/// reports will-enter, plays once the controller is ready, and on PlayEnd reports will-exit,
	/// cleans up behind the loading screen and reports did-exit. Touch gestures from the
	/// controller's recognizers reach the scene while it plays.
	/// </summary>
	public class TallenorSceneManagerBase : MonoBehaviour
	{
		protected ITallenorSceneManagerController mMainController;
		protected SceneStatus mSceneStatus = SceneStatus.None;
		protected SceneElementType mOwnedSceneElementTypes = SceneElementType.None;
		protected TallenorGestureType mValidGestureTypes = TallenorGestureType.None;
		// A gesture type is dropped while one of the types listed for it is in progress.
		protected Dictionary<TallenorGestureType, TallenorGestureType[]> mInferiorityGestureMaps = new Dictionary<TallenorGestureType, TallenorGestureType[]>();
		protected float mBackgroundDistance = 15f;
		protected Camera mMainCamera;
		protected Transform mUiRootTrans;
		protected Transform mContentRootTrans;
		protected Transform mBackgroundRootTrans;
		protected Vector3 mContentRootOriginPos;
		private TallenorGestureType mGesturesInProgress = TallenorGestureType.None;

		public bool IsSceneRetained { get; set; }

		public virtual ITallenorSceneManagerController MainController
		{
			get { return mMainController; }
			set { mMainController = value; }
		}

		void Start()
		{
			StartCoroutine(SceneEnter());
		}

		void Update()
		{
			if(mSceneStatus == SceneStatus.ScenePlay)
			{
				PlayUpdate();
			}
		}

		private IEnumerator SceneEnter()
		{
			while(mMainController == null || !mMainController.IsReadyForSceneInit)
			{
				yield return null;
			}
			mSceneStatus = SceneStatus.SceneInit;
			mMainCamera = Camera.main;
			mContentRootTrans = mMainController.SceneContentRootTrans;
			mBackgroundRootTrans = mMainController.SceneBackgroundRootTrans;
			Init();
			// What Init starts (a level load, a dress) is there from the next frame on.
			yield return null;
			while(!IsSceneReadyForInitialization)
			{
				yield return null;
			}
			InitSceneElementTypes();
			InitSceneGestureTypes();
			InitSceneGestureMaps();
			RecordInitSceneInfos();
			if(OwnsElement(SceneElementType.Background))
			{
				InitBackgroundDistance();
				InitBackground();
			}
			if(OwnsElement(SceneElementType.Content)) InitContent();
			if(OwnsElement(SceneElementType.UI)) InitUI();
			ListenGestures(true);
			ProcessWhenSceneInited();
			mSceneStatus = SceneStatus.SceneWillEnter;
			mMainController.OnSceneWillEnter(this);
			// The controller answers will-enter at the end of this frame.
			yield return null;
			while(!mMainController.IsReadyForScenePlay)
			{
				yield return null;
			}
			mSceneStatus = SceneStatus.ScenePlay;
			PlayStart();
			mMainController.OnSceneDidEnter(this);
		}

		private IEnumerator SceneExit()
		{
			while(!mMainController.IsReadyForSceneExit || !IsSceneReadyForExit)
			{
				yield return null;
			}
			ListenGestures(false);
			if(OwnsElement(SceneElementType.UI)) CleanUI();
			if(OwnsElement(SceneElementType.Content)) CleanContent();
			if(OwnsElement(SceneElementType.Background)) CleanBackground();
			ResumeInitSceneInfos();
			Clean();
			mSceneStatus = SceneStatus.SceneDidExit;
			mMainController.OnSceneDidExit(this);
		}

		protected bool OwnsElement(SceneElementType pType)
		{
			return (mOwnedSceneElementTypes & pType) == pType;
		}

		protected virtual void Init() { }
		protected virtual void Clean() { }
		protected virtual bool IsSceneReadyForInitialization { get { return true; } }
		protected virtual bool IsSceneReadyForExit { get { return true; } }
		protected virtual void InitSceneElementTypes() { }
		protected virtual void InitSceneGestureTypes() { }
		protected virtual void InitSceneGestureMaps() { }

		protected virtual void RecordInitSceneInfos()
		{
			if(mContentRootTrans != null) mContentRootOriginPos = mContentRootTrans.position;
		}

		protected virtual void ResumeInitSceneInfos()
		{
			if(mContentRootTrans != null) mContentRootTrans.position = mContentRootOriginPos;
		}

		protected virtual void InitBackgroundDistance() { }
		protected virtual void InitBackground() { }
		protected virtual void CleanBackground() { }
		protected virtual void InitContent() { }
		protected virtual void CleanContent() { }

		/// <summary>
		/// The scene's UI is its child "UI Root (2D)", shown under the controller's UI root
		/// while the scene lives.
		/// </summary>
		protected virtual void InitUI()
		{
			mUiRootTrans = transform.FindChild("UI Root (2D)");
			if(mUiRootTrans != null && mMainController.SceneUIRootTrans != null)
			{
				mUiRootTrans.parent = mMainController.SceneUIRootTrans;
			}
		}

		protected virtual void CleanUI()
		{
			if(mUiRootTrans != null)
			{
				Destroy(mUiRootTrans.gameObject);
				mUiRootTrans = null;
			}
		}

		protected virtual void ProcessWhenSceneInited() { }
		protected virtual void PlayStart() { }
		protected virtual void PlayUpdate() { }

		/// <summary>
		/// Ends play and starts the exit; only the first call counts.
		/// </summary>
		protected virtual void PlayEnd()
		{
			if(mSceneStatus != SceneStatus.ScenePlay) return;
			mSceneStatus = SceneStatus.SceneWillExit;
			mMainController.OnSceneWillExit(this);
			StartCoroutine(SceneExit());
		}

		/// <summary>
		/// True when the Back key is taken; a scene that is not playing takes it and does nothing.
		/// </summary>
		public virtual bool ProcessBackEvent()
		{
			return mSceneStatus != SceneStatus.ScenePlay;
		}

		public virtual void SwitchSceneSound(bool pEnabled) { }

		protected virtual bool AllowSceneTouch { get { return mSceneStatus == SceneStatus.ScenePlay; } }
		protected virtual bool AllowUITouch { get { return mSceneStatus == SceneStatus.ScenePlay; } }

		private void ListenGestures(bool pListen)
		{
			if(mMainController.GestureTapRecognizer == null) return;
			if(pListen)
			{
				mMainController.GestureTapRecognizer.OnGesture += OnTap;
				mMainController.GestureDragRecognizer.OnGesture += OnDrag;
				mMainController.GestureTwoFingerDragRecognizer.OnGesture += OnTwoFingerDrag;
				mMainController.GesturePinchRecognizer.OnGesture += OnPinch;
				mMainController.GestureFingerDownRecognizer.OnGesture += OnFingerDown;
			}
			else
			{
				mMainController.GestureTapRecognizer.OnGesture -= OnTap;
				mMainController.GestureDragRecognizer.OnGesture -= OnDrag;
				mMainController.GestureTwoFingerDragRecognizer.OnGesture -= OnTwoFingerDrag;
				mMainController.GesturePinchRecognizer.OnGesture -= OnPinch;
				mMainController.GestureFingerDownRecognizer.OnGesture -= OnFingerDown;
			}
		}

		// A gesture reaches the scene when the scene takes that type, touch is allowed and no
		// gesture that outranks it is in progress.
		private bool GestureAccepted(TallenorGestureType pType)
		{
			if((mValidGestureTypes & pType) != pType || !AllowSceneTouch) return false;
			TallenorGestureType[] tSuperiors;
			if(mInferiorityGestureMaps.TryGetValue(pType, out tSuperiors))
			{
				foreach(TallenorGestureType tSuperior in tSuperiors)
				{
					if((mGesturesInProgress & tSuperior) == tSuperior) return false;
				}
			}
			return true;
		}

		private void TrackGesture(TallenorGestureType pType, ContinuousGesturePhase pPhase)
		{
			if(pPhase == ContinuousGesturePhase.Ended) mGesturesInProgress &= ~pType;
			else mGesturesInProgress |= pType;
		}

		private void OnFingerDown(FingerDownEvent pEvent)
		{
			if(AllowSceneTouch) ProcessScenePress(pEvent);
		}

		private void OnTap(TapGesture pGesture)
		{
			if(GestureAccepted(TallenorGestureType.Tap)) ProcessSceneTapAfterBase(pGesture);
		}

		private void OnDrag(DragGesture pGesture)
		{
			TrackGesture(TallenorGestureType.Drag, pGesture.Phase);
			if(GestureAccepted(TallenorGestureType.Drag)) ProcessSceneDragAfterBase(pGesture);
		}

		private void OnTwoFingerDrag(DragGesture pGesture)
		{
			TrackGesture(TallenorGestureType.TwoFingerDrag, pGesture.Phase);
		}

		private void OnPinch(PinchGesture pGesture)
		{
			TrackGesture(TallenorGestureType.Pinch, pGesture.Phase);
			if(GestureAccepted(TallenorGestureType.Pinch)) ProcessScenePinchAfterBase(pGesture);
		}

		/// <summary>
		/// The scene's own handling of each gesture; true when it was used up.
		/// </summary>
		protected virtual bool ProcessScenePress(FingerDownEvent pDownEvent) { return false; }
		protected virtual bool ProcessSceneTapAfterBase(TapGesture pGesture) { return false; }
		protected virtual bool ProcessSceneDragAfterBase(DragGesture pGesture) { return false; }
		protected virtual bool ProcessScenePinchAfterBase(PinchGesture pGesture) { return false; }
	}
}
