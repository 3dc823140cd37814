using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// The engine stand-in is one static world: tests run one at a time, each on a fresh scene and
// clock, with PlayerPrefs in a folder of its own.
[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable
{
	protected readonly string mDataFolder = Path.Combine (Path.GetTempPath (), "game-tests-" + Guid.NewGuid ().ToString ("N"));

	protected EngineTest ()
	{
		UnityHost.Reset ();
		UnityHost.DataFolder = mDataFolder;
		// The beat buttons' static score event, which a dance left unfinished is still subscribed to.
		typeof(DanceSceneButton).GetField ("sendScore", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, null);
	}

	// The four score effects of a beat button, each with the clip the code plays.
	protected static GameObject[] MakeScoreEffects ()
	{
		var tEffects = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			tEffects [i] = new GameObject ("effect" + i);
			tEffects [i].AddComponent<Animation> ().AddClip (new AnimationClip { length = 0.5f }, "Dance_UI_Cool_Effect");
			tEffects [i].SetActive (false);
		}
		return tEffects;
	}

	public virtual void Dispose ()
	{
		UnityHost.Reset ();
		if (Directory.Exists (mDataFolder))
			Directory.Delete (mDataFolder, true);
	}
}
