// Stand-in for NGUI's tweens: a tween moves its value from `from` to `to` over `duration`
// seconds of the simulated clock, then stops.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float mFactor;
	float mDirection = 1f;

	public void Play (bool pForward)
	{
		mDirection = pForward ? 1f : -1f;
		mFactor = pForward ? 0f : 1f;
		enabled = true;
		OnUpdate (mFactor);
	}

	void Update ()
	{
		mFactor = Mathf.Clamp01 (mFactor + mDirection * (duration > 0f ? Time.unscaledDeltaTime / duration : 1f));
		OnUpdate (mFactor);
		if (mFactor == (mDirection > 0f ? 1f : 0f))
			enabled = false;
	}

	protected abstract void OnUpdate (float pFactor);
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate (float pFactor)
	{
		UIWidget tWidget = GetComponent<UIWidget> ();
		if (tWidget != null)
			tWidget.color = new Color (Mathf.Lerp (from.r, to.r, pFactor), Mathf.Lerp (from.g, to.g, pFactor),
				Mathf.Lerp (from.b, to.b, pFactor), Mathf.Lerp (from.a, to.a, pFactor));
	}
}
