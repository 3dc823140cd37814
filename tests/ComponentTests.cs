/*
 * Checks components that prefabs carry by creating each one on a bare GameObject, setting its
 * public fields and stepping the simulated clock. Each wait is chosen so that the assert falls
 * just before or just after a switch the component should make, so these lengths carry the timing
 * rules: texture swaps, scroll groups and pauses, a timed self-removal, and score effects that
 * show on a key press and hide after a second.
 */
using UnityEngine;
using Xunit;

// The small components that prefabs hold (X1, X2, X3, X6 in JOBS.md).
public class ComponentTests : EngineTest
{
	[Fact]
	public void ChangeTexturesFlipsThroughItsTexturesAndWraps ()
	{
		var tGo = new GameObject ("flipbook");
		Material tMaterial = tGo.AddComponent<Renderer> ().material;
		var tTextures = new[] { new Texture2D (), new Texture2D (), new Texture2D () };
		ChangeTextures tFlip = tGo.AddComponent<ChangeTextures> ();
		// Swaps fall at 1.0, 2.5 and 4.0 s: nothing is set at 0.9 s, texture 1 at 1.2 s and still
		// at 2.4 s, texture 2 at 2.8 s, and the index wraps to 0 by 4.3 s; the first swap already
		// moves past index 0.
		tFlip.mTextures = tTextures;
		tFlip.mPauseTime = 1f;
		tFlip.mDelayTime = 0.5f;
		tFlip.mTextureName = "_MainTex";

		// A swap every pause plus delay (1.5 s), the first after the pause.
		UnityHost.Run (0.9f);
		Assert.Null (tMaterial.GetTexture ("_MainTex"));
		UnityHost.Run (0.3f);
		Assert.Same (tTextures [1], tMaterial.GetTexture ("_MainTex"));
		UnityHost.Run (1.2f);
		Assert.Same (tTextures [1], tMaterial.GetTexture ("_MainTex"));
		UnityHost.Run (0.4f);
		Assert.Same (tTextures [2], tMaterial.GetTexture ("_MainTex"));
		UnityHost.Run (1.5f);
		Assert.Same (tTextures [0], tMaterial.GetTexture ("_MainTex"));
	}

	[Fact]
	public void ChangeUVScrollsOneAxisThenPausesAfterItsScrolls ()
	{
		var tGo = new GameObject ("scroller");
		Material tMaterial = tGo.AddComponent<Renderer> ().material;
		tMaterial.mainTextureOffset = new Vector2 (0f, 0.7f);
		ChangeUV tScroll = tGo.AddComponent<ChangeUV> ();
		// Right moves only x and resets y from 0.7 to 0; x is near 0.6 at 0.3 s, rests at 0
		// through 1.85 s, and rises again after the 1 s pause ends at 2 s.
		tScroll.mDirection = ChangeUV.Direction.Right;
		tScroll.mUVNumber = 2;
		tScroll.mUVTime = 1f;
		tScroll.mUVPauseTime = 1f;

		UnityHost.Run (0.3f);
		Assert.InRange (tMaterial.mainTextureOffset.x, 0.5f, 0.7f);
		Assert.Equal (0f, tMaterial.mainTextureOffset.y);
		// Two wraps at 2 scrolls a second end the group; the offset then rests for the pause.
		UnityHost.Run (0.75f);
		Assert.Equal (0f, tMaterial.mainTextureOffset.x);
		UnityHost.Run (0.8f);
		Assert.Equal (0f, tMaterial.mainTextureOffset.x);
		UnityHost.Run (0.4f);
		Assert.True (tMaterial.mainTextureOffset.x > 0f);
	}

	[Fact]
	public void PimpleUiSignRemovesItsObjectAfterItsTime ()
	{
		var tGo = new GameObject ("sign");
		// With continueTime at 1.5 s the object exists at 1.4 s and is gone at 1.6 s; the bool
		// asserts use Unity's destroyed-object test.
		tGo.AddComponent<PimpleUiSignAutoDestory> ().continueTime = 1.5f;

		UnityHost.Run (1.4f);
		Assert.True (tGo);
		UnityHost.Run (0.2f);
		Assert.False (tGo);
	}

	[Fact]
	public void ClickButtonShowsAScoreEffectWhileAIsHeldAndHidesThemASecondLater ()
	{
		var tGo = new GameObject ("button");
		ClickButton tButton = tGo.AddComponent<ClickButton> ();
		GameObject[] tEffects = MakeScoreEffects ();
		tButton.mScorePerfect = tEffects [0];
		tButton.mScoreCool = tEffects [1];
		tButton.mScoreGood = tEffects [2];
		tButton.mScoreMiss = tEffects [3];
		var tSparkle = new GameObject ("sparkle");
		tSparkle.transform.parent = tGo.transform;
		ParticleSystem tParticles = tSparkle.AddComponent<ParticleSystem> ();

		UnityHost.Frame (UnityHost.FrameTime);
		// No effect is active before any input.
		Assert.DoesNotContain (tEffects, tEffect => tEffect.activeSelf);

		// Held for half a second: one effect, not a new one each frame.
		Input.SetKey (KeyCode.A, true);
		UnityHost.Run (0.5f);
		Input.SetKey (KeyCode.A, false);
		// Holding A for 0.5 s must leave exactly one effect active with its animation playing, and
		// the child particles playing too.
		GameObject tShown = Assert.Single (tEffects, tEffect => tEffect.activeSelf);
		Assert.True (tShown.GetComponent<Animation> ().isPlaying);
		Assert.True (tParticles.isPlaying);

		// A second press keeps its effect for its whole second.
		UnityHost.Run (0.2f);
		// The second press comes at 0.7 s; its effect is still shown 0.5 s later and gone 1.1 s
		// later, so the hide timer is counted from the latest press.
		Input.SetKey (KeyCode.A, true);
		UnityHost.Frame (UnityHost.FrameTime);
		Input.SetKey (KeyCode.A, false);
		UnityHost.Run (0.5f);
		Assert.Contains (tEffects, tEffect => tEffect.activeSelf);
		UnityHost.Run (0.6f);
		Assert.DoesNotContain (tEffects, tEffect => tEffect.activeSelf);
	}
}
