// Stand-in for iTween, the tweening add-on: MoveTo and ScaleTo move the object's position or
// scale to the target (MoveFrom and ScaleFrom from it back) over "time" seconds of the simulated
// clock (evenly; the ease type is kept but not shaped), then the tween removes itself.
// MoveUpdate and LookUpdate act once per call.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInBack,
		easeInOutElastic,
		easeInOutSine,
		easeOutBack,
		easeOutBounce,
		easeOutCubic,
		easeOutElastic,
		easeOutSine,
		linear,
	}

	bool mScale;
	bool mIsLocal;
	bool mIgnoreTimeScale;
	float mDuration;
	float mElapsed;
	Vector3 mFrom;
	Vector3 mTo;

	public static Hashtable Hash (params object[] pArgs)
	{
		var tTable = new Hashtable ();
		for (int i = 0; i + 1 < pArgs.Length; i += 2)
			tTable [pArgs [i]] = pArgs [i + 1];
		return tTable;
	}

	public static void MoveTo (GameObject pTarget, Hashtable pArgs) { Launch (pTarget, pArgs, false, "position"); }

	public static void ScaleTo (GameObject pTarget, Hashtable pArgs) { Launch (pTarget, pArgs, true, "scale"); }

	// From the given value back to where the object is now.
	public static void ScaleFrom (GameObject pTarget, Hashtable pArgs) { Launch (pTarget, pArgs, true, "scale").Reverse (); }

	public static void MoveFrom (GameObject pTarget, Hashtable pArgs) { Launch (pTarget, pArgs, false, "position").Reverse (); }

	// Called every frame: the object closes part of the gap to the point, so it arrives in
	// about "time" seconds.
	public static void MoveUpdate (GameObject pTarget, Vector3 pPosition, float pTime)
	{
		pTarget.transform.position = Vector3.Lerp (pTarget.transform.position, pPosition, Time.deltaTime / pTime);
	}

	// Turns the object straight to the point.
	public static void LookUpdate (GameObject pTarget, Vector3 pLookAt, float pTime)
	{
		pTarget.transform.rotation = Quaternion.LookRotation (pLookAt - pTarget.transform.position);
	}

	void Reverse ()
	{
		Vector3 tTarget = mFrom;
		mFrom = mTo;
		mTo = tTarget;
		Value = mFrom;
	}

	static iTween Launch (GameObject pTarget, Hashtable pArgs, bool pScale, string pKey)
	{
		// A new tween of the same kind replaces the running one, as in iTween.
		foreach (iTween tRunning in pTarget.GetComponents<iTween> ())
			if (tRunning.mScale == pScale) {
				tRunning.enabled = false;
				Destroy (tRunning);
			}
		iTween tTween = pTarget.AddComponent<iTween> ();
		tTween.mScale = pScale;
		tTween.mIsLocal = pScale || (pArgs ["islocal"] is bool tLocal && tLocal);
		tTween.mIgnoreTimeScale = pArgs ["ignoretimescale"] is bool tIgnore && tIgnore;
		tTween.mDuration = pArgs ["time"] is float tTime ? tTime : 1f;
		tTween.mFrom = tTween.Value;
		// A path goes to its last point.
		tTween.mTo = pArgs [pKey] is Vector3 tTarget ? tTarget : ((Vector3[])pArgs ["path"]) [((Vector3[])pArgs ["path"]).Length - 1];
		return tTween;
	}

	Vector3 Value {
		get { return mScale ? transform.localScale : mIsLocal ? transform.localPosition : transform.position; }
		set {
			if (mScale)
				transform.localScale = value;
			else if (mIsLocal)
				transform.localPosition = value;
			else
				transform.position = value;
		}
	}

	void Update ()
	{
		mElapsed += mIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float tFactor = mDuration > 0f ? Mathf.Clamp01 (mElapsed / mDuration) : 1f;
		Value = mFrom + (mTo - mFrom) * tFactor;
		if (tFactor >= 1f) {
			enabled = false;
			Destroy (this);
		}
	}
}
