// Stand-in for FingerGestures, the touch-gesture add-on: the recognizers raise the gestures the
// host feeds them (FingerGestures.Instance.Tap, Drag, Pinch), one phase a frame, to whoever
// subscribed to their OnGesture event; the detectors report the finger going down and up.
using System;
using System.Collections;
using UnityEngine;

public enum ContinuousGesturePhase
{
	None,
	Started,
	Updated,
	Ended,
}

public class Gesture
{
	public Vector2 Position;
}

// What lay under the finger when the gesture was recognized.
public class ScreenRaycastData
{
	public RaycastHit Hit3D;
}

public class TapGesture : Gesture
{
	public ScreenRaycastData Raycast = new ScreenRaycastData ();
}

public class DragGesture : Gesture
{
	public ContinuousGesturePhase Phase;
	public Vector2 DeltaMove;
}

public class PinchGesture : Gesture
{
	public ContinuousGesturePhase Phase;
	public float Delta;
}

public class SwipeGesture : Gesture { }

public class LongPressGesture : Gesture { }

public class FingerDownEvent : Gesture { }

public class FingerUpEvent : Gesture { }

public abstract class GestureRecognizer : MonoBehaviour
{
	public bool UseSendMessage = true;
	public bool IsExclusive;
	public int RequiredFingerCount = 1;
}

public abstract class GestureRecognizerTS<T> : GestureRecognizer where T : Gesture
{
	public event Action<T> OnGesture;

	internal void Raise (T pGesture)
	{
		Input.mousePosition = new Vector3 (pGesture.Position.x, pGesture.Position.y, 0f);
		if (OnGesture != null && enabled)
			OnGesture (pGesture);
	}
}

public class TapRecognizer : GestureRecognizerTS<TapGesture> { }

public class DragRecognizer : GestureRecognizerTS<DragGesture> { }

public class PinchRecognizer : GestureRecognizerTS<PinchGesture> { }

public class SwipeRecognizer : GestureRecognizerTS<SwipeGesture> { }

public class LongPressRecognizer : GestureRecognizerTS<LongPressGesture> { }

public class FingerDownDetector : GestureRecognizerTS<FingerDownEvent> { }

public class FingerUpDetector : GestureRecognizerTS<FingerUpEvent> { }

public class FingerGestures : MonoBehaviour
{
	// A drag or pinch moves over this many frames.
	public const int MoveFrames = 5;

	public static FingerGestures Instance { get; private set; }

	void Awake () { Instance = this; }

	// The host's side: a finger touches pPosition and lifts again.
	public void Tap (Vector2 pPosition)
	{
		Raise<FingerDownEvent> (0, new FingerDownEvent { Position = pPosition });
		var tTap = new TapGesture { Position = pPosition };
		if (Camera.main != null)
			Physics.Raycast (Camera.main.ScreenPointToRay (new Vector3 (pPosition.x, pPosition.y, 0f)), out tTap.Raycast.Hit3D, Mathf.Infinity, -1);
		Raise<TapGesture> (0, tTap);
		Raise<FingerUpEvent> (0, new FingerUpEvent { Position = pPosition });
	}

	// The host's side: pFingers fingers move from pStart by pMove over a few frames.
	public void Drag (Vector2 pStart, Vector2 pMove, int pFingers) { StartCoroutine (DragSteps (pStart, pMove, pFingers)); }

	// The host's side: two fingers move apart by pDelta pixels over a few frames.
	public void Pinch (Vector2 pCenter, float pDelta) { StartCoroutine (PinchSteps (pCenter, pDelta)); }

	IEnumerator DragSteps (Vector2 pStart, Vector2 pMove, int pFingers)
	{
		var tStep = new Vector2 (pMove.x / MoveFrames, pMove.y / MoveFrames);
		Vector2 tPosition = pStart;
		Raise<FingerDownEvent> (0, new FingerDownEvent { Position = pStart });
		// The drag starts with its first movement's direction, as a recognizer sees it.
		Raise<DragGesture> (pFingers, new DragGesture { Phase = ContinuousGesturePhase.Started, Position = tPosition, DeltaMove = tStep });
		for (int i = 0; i < MoveFrames; i++) {
			yield return null;
			tPosition = new Vector2 (tPosition.x + tStep.x, tPosition.y + tStep.y);
			Raise<DragGesture> (pFingers, new DragGesture { Phase = ContinuousGesturePhase.Updated, Position = tPosition, DeltaMove = tStep });
		}
		yield return null;
		Raise<DragGesture> (pFingers, new DragGesture { Phase = ContinuousGesturePhase.Ended, Position = tPosition });
		Raise<FingerUpEvent> (0, new FingerUpEvent { Position = tPosition });
	}

	IEnumerator PinchSteps (Vector2 pCenter, float pDelta)
	{
		Raise<PinchGesture> (0, new PinchGesture { Phase = ContinuousGesturePhase.Started, Position = pCenter });
		for (int i = 0; i < MoveFrames; i++) {
			yield return null;
			Raise<PinchGesture> (0, new PinchGesture { Phase = ContinuousGesturePhase.Updated, Position = pCenter, Delta = pDelta / MoveFrames });
		}
		yield return null;
		Raise<PinchGesture> (0, new PinchGesture { Phase = ContinuousGesturePhase.Ended, Position = pCenter });
	}

	// To the recognizers of that kind; with pFingers above 0, only those for that many fingers.
	void Raise<T> (int pFingers, T pGesture) where T : Gesture
	{
		foreach (GestureRecognizerTS<T> tRecognizer in GetComponentsInChildren<GestureRecognizerTS<T>> ())
			if (pFingers == 0 || tRecognizer.RequiredFingerCount == pFingers)
				tRecognizer.Raise (pGesture);
	}
}
