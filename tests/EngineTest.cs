using System;
using System.IO;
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
	}

	public void Dispose ()
	{
		UnityHost.Reset ();
		if (Directory.Exists (mDataFolder))
			Directory.Delete (mDataFolder, true);
	}
}
