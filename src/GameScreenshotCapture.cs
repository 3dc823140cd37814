using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Saves the screen to GameMainController.ScreenshotPath at the end of the frame, reports the
/// process finished and goes.
/// </summary>
public class GameScreenshotCapture : MonoBehaviour
{
	public event Action onScreenshotProcessFinished;

	private bool mFinished = false;

	void Start()
	{
		StartCoroutine(Capture());
	}

	IEnumerator Capture()
	{
		yield return new WaitForEndOfFrame();
		if(!mFinished)
		{
			Application.CaptureScreenshot(GameMainController.SharedController.ScreenshotPath);
			Finish();
		}
	}

	/// <summary>
	/// Back ends the process at once, with no screenshot.
	/// </summary>
	public bool ProcessBackEvent()
	{
		Finish();
		return true;
	}

	private void Finish()
	{
		if(mFinished) return;
		mFinished = true;
		if(onScreenshotProcessFinished != null)
		{
			onScreenshotProcessFinished();
		}
		Destroy(gameObject);
	}
}
