/*
 * Two fixtures. MakeupTests exercises the paint kit with no scene: Kit gives it a bare face object
 * with a Renderer, Texture fills an N×N texture one pixel at a time, and Layer reads a canvas back
 * from the material's "_PaintLayer" + index texture, so strokes can be checked at exact pixels. It
 * also builds SpaPropManager under a German culture and walks a prop through setting up and
 * tearing down a kit. MakeUpSceneTests boots the game and enters the make-up scene from the map.
 * It then taps sprites by name, drags across the screen, and counts painted pixels over every
 * canvas layer.
 */
using RenreRia.MakeupSalon;
using UnityEngine;
using Xunit;

// Make-up painting and the spa props (K2 painting, A1 in JOBS.md).
public class MakeupTests : EngineTest
{
	/// <summary>
	/// Opaque red, compared exactly against canvas pixels.
	/// </summary>
	static readonly Color Red = new Color (1f, 0f, 0f, 1f);

	static TallenorMakeupPaintKit Kit ()
	{
		// The smallest target the kit accepts here: a named object with a Renderer, whose material
		// carries the canvas textures.
		var tFace = new GameObject ("face");
		tFace.AddComponent<Renderer> ();
		return new TallenorMakeupPaintKit (tFace);
	}

	static Texture2D Layer (TallenorMakeupPaintKit pKit, int pLayer)
	{
		// Reads back the canvas the kit keeps for one layer index.
		return (Texture2D)pKit.Target.GetComponent<Renderer> ().material.GetTexture ("_PaintLayer" + pLayer);
	}

	// A texture whose colour at each pixel the test chooses.
	static Texture2D Texture (int pSize, System.Func<int, int, Color> pColor)
	{
		// Rows run over y and columns over x, so pColor receives (x, y).
		var tTexture = new Texture2D (pSize, pSize);
		for (int y = 0; y < pSize; y++)
			for (int x = 0; x < pSize; x++)
				tTexture.SetPixel (x, y, pColor (x, y));
		return tTexture;
	}

	[Fact]
	public void StrokePaintsInsideTheMaskOnlyAndEraseClearsIt ()
	{
		TallenorMakeupPaintKit tKit = Kit ();
		// The mask keeps the left half, x < 128 of 256. A dab at (0.5, 0.5) centres on pixel 128,
		// spanning about 112 to 144 at Size 32.
		tKit.CurrentBrush = new TallenorMakeupBrush (null) { Size = 32 };
		tKit.CurrentPaintMask = new TallenorMakeupMask (Texture (256, (x, y) => x < 128 ? Color.white : Color.clear));
		tKit.CurrentPattern = new TallenorMakeupPattern (Texture (4, (x, y) => Red), TallenorMakeupPattern.FillMode.CanvasArea);
		tKit.Paint (new Vector2 (0.5f, 0.5f));
		tKit.PaintEnd ();
		Texture2D tLayer = Layer (tKit, 0);
		// Pixel 120 is inside both the dab and the mask, 136 is inside the dab but outside the
		// mask, and (120, 100) is about 29 pixels from the centre, beyond the dab.
		Assert.Equal (Red, tLayer.GetPixel (120, 128));
		Assert.Equal (Color.clear, tLayer.GetPixel (136, 128));
		Assert.Equal (Color.clear, tLayer.GetPixel (120, 100));

		tKit.IsEraseMode = true;
		// 0.47 × 256 ≈ 120, so this erasing dab covers the pixel that was painted.
		tKit.Paint (new Vector2 (0.47f, 0.5f));
		Assert.Equal (Color.clear, tLayer.GetPixel (120, 128));
	}

	[Fact]
	public void PatternSpreadsOverTheCanvasOrOverEachDab ()
	{
		// A 2×2 pattern: left column red, right column blue.
		Texture2D tHalves = Texture (2, (x, y) => x == 0 ? Red : Color.blue);
		TallenorMakeupPaintKit tKit = Kit ();
		tKit.CurrentBrush = new TallenorMakeupBrush (null) { Size = 16 };
		tKit.CurrentPattern = new TallenorMakeupPattern (tHalves, TallenorMakeupPattern.FillMode.CanvasArea);
		// CanvasArea stretches the pattern over the whole canvas. Pixel 70 lies in the left half
		// (below 128), so it is red.
		tKit.Paint (new Vector2 (0.25f, 0.5f));
		Assert.Equal (Red, Layer (tKit, 0).GetPixel (70, 128));

		// Later strokes go to layer 1, leaving layer 0's stroke as it was.
		tKit.SetCurrentCanvasLayer (1);
		tKit.CurrentPattern = new TallenorMakeupPattern (tHalves, TallenorMakeupPattern.FillMode.BrushArea);
		// BrushArea fits the pattern to the dab, which spans about 56 to 72 around pixel 64. Pixel
		// 70 lands in its right half (blue) and 58 in its left half (red).
		tKit.Paint (new Vector2 (0.25f, 0.5f));
		Assert.Equal (Color.blue, Layer (tKit, 1).GetPixel (70, 128));
		Assert.Equal (Red, Layer (tKit, 1).GetPixel (58, 128));
		// (58, 140) is 12 pixels above the dab's centre, outside a 16-wide dab, so layer 0 stays
		// clear there.
		Assert.Equal (Color.clear, Layer (tKit, 0).GetPixel (58, 140));
	}

	[Fact]
	public void SpaPropsComeFromTheirConfigurationAndSetUpAPaintKit ()
	{
		// Read on a device whose numbers take a decimal comma.
		System.Globalization.CultureInfo tCulture = System.Globalization.CultureInfo.CurrentCulture;
		// The props are read under de-DE, where numbers use a decimal comma; the asserts show 0.1
		// still comes out as 0.1. The finally block restores the culture even if construction
		// throws.
		System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo ("de-DE");
		SpaPropManager tProps;
		try {
			tProps = new SpaPropManager ();
		} finally {
			System.Threading.Thread.CurrentThread.CurrentCulture = tCulture;
		}
		Assert.Equal (new Vector3 (0f, 0.1f, 0f), tProps.SpaCategoryPropModels () [0].Items [0].texturePos);
		// Eight categories. "cleanser" has two items, and "lipstick" yields 0.
		Assert.Equal (8, tProps.SpaCategoryPropModels ().Count);
		Assert.Equal (2, tProps.CategoryItemNum ("cleanser"));
		Assert.Equal (0, tProps.CategoryItemNum ("lipstick"));

		SpaItemPropModel tEraser = tProps.SpaCategoryPropModels () [0].Items [1];
		Assert.Equal (OperateMode.delete, tEraser.operateMode);
		// InitPaintKitDates builds the item's brush and other resources first; InitPaintKit then
		// applies them to the given kit.
		tEraser.InitPaintKitDates ();
		TallenorMakeupPaintKit tKit = Kit ();
		tEraser.InitPaintKit (tKit);
		Assert.Same (tKit, tEraser.PaintKit);
		Assert.True (tKit.IsEraseMode);
		// The eraser sets the brush size to half its mask width.
		Assert.Equal (tKit.CurrentBrush.MaskWidth * 0.5f, tKit.CurrentBrush.Size);
		// Setting up the eraser also creates a texture for canvas layer 1.
		Assert.NotNull (Layer (tKit, 1));
		Assert.Equal (TallenorMakeupPattern.FillMode.BrushArea, tProps.SpaCategoryPropModels () [1].Items [0].mFillMode);

		// Tearing down clears both the kit reference and the brush, so a later use must build them
		// again.
		tEraser.DestoryPaintKit ();
		Assert.Null (tEraser.PaintKit);
		Assert.Null (tEraser.mTallenorMakeupBrush);

		// Chosen again, the item builds its resources anew.
		tEraser.InitPaintKitDates ();
		tEraser.InitPaintKit (tKit);
		Assert.Same (tKit, tEraser.PaintKit);
		Assert.Equal (tKit.CurrentBrush.MaskWidth * 0.5f, tKit.CurrentBrush.Size);
	}
}

// The make-up scene (K1, K2, K5 in JOBS.md).
public class MakeUpSceneTests : GameTest
{
	/// <summary>
	/// Every test starts in the make-up scene, entered from the map as a returning player.
	/// </summary>
	public MakeUpSceneTests () { EnterFromMap ("Map_Makeup", GameSceneId.MakeUp); }

	static void TapSprite (string pSprite)
	{
		// Tap already runs 0.5 seconds; the extra 2 let panels and icons change.
		Tap (pSprite);
		UnityHost.Run (2f);
	}

	static int PaintedPixels (GameObject pFace)
	{
		int tCount = 0;
		// Layers 0 to 15 are scanned. A layer with no Texture2D fails the loop condition and adds
		// nothing; a pixel counts once its alpha is above 0.
		for (int tLayer = 0; tLayer < 16; tLayer++) {
			var tCanvas = pFace.GetComponent<Renderer> ().material.GetTexture ("_PaintLayer" + tLayer) as Texture2D;
			for (int y = 0; tCanvas != null && y < tCanvas.height; y++)
				for (int x = 0; x < tCanvas.width; x++)
					if (tCanvas.GetPixel (x, y).a > 0f)
						tCount++;
		}
		return tCount;
	}

	[Fact]
	public void EnterShowsTheFaceCloseAndItsCategories ()
	{
		// The character is placed for a close view of the face.
		Assert.Equal (new Vector3 (0.13f, -3.2f, 0f), Controller.SceneCharacterRootTrans.position);
		Assert.NotNull (Controller.SceneCharacterTrans.FindChild ("face_001").GetComponent<MeshCollider> ());
		Assert.NotNull (Boot.Find ("party_makeup_ui_lipstick"));
		// Item icons are named with a leading underscore, unlike the locked lipstick_002 below.
		Assert.NotNull (Boot.Find ("_eyebrow_001"));
	}

	[Fact]
	public void ChosenLipstickPaintsWhereTheToolIsDragged ()
	{
		GameObject tFace = Controller.SceneCharacterTrans.FindChild ("face_001").gameObject;
		TapSprite ("party_makeup_ui_lipstick");
		TapSprite ("_lipstick_001");
		// Choosing the lipstick paints nothing until the tool is dragged from the screen centre.
		Assert.Equal (0, PaintedPixels (tFace));
		FingerGestures.Instance.Drag (new Vector2 (683f, 384f), new Vector2 (60f, 20f), 1);
		UnityHost.Run (1f);
		Assert.True (PaintedPixels (tFace) > 0);
	}

	[Fact]
	public void LockedMakeUpUnlocksForARewardedAd ()
	{
		TapSprite ("party_makeup_ui_lipstick");
		// Locked make-up uses the same icon button component as locked dress items.
		Assert.True (Boot.Find ("lipstick_002").GetComponent<GameUIDressIconSpriteButton> ().Locked);
		TapSprite ("lipstick_002");
		Assert.False (Boot.Find ("lipstick_002").GetComponent<GameUIDressIconSpriteButton> ().Locked);
	}

	static void AssertASidewaysDragTurnsTheCharacter ()
	{
		// Same numbers as the dress scene: a 100-pixel rightward drag ends at (angle + 310) mod
		// 360.
		float tAngle = Controller.SceneCharacterTrans.localEulerAngles.y;
		FingerGestures.Instance.Drag (new Vector2 (683f, 384f), new Vector2 (100f, 0f), 1);
		UnityHost.Run (1f);
		Assert.Equal ((tAngle + 310f) % 360f, Controller.SceneCharacterTrans.localEulerAngles.y, 1);
	}

	[Fact]
	public void SidewaysDragWithoutAToolTurnsTheCharacter ()
	{
		AssertASidewaysDragTurnsTheCharacter ();
	}

	[Fact]
	public void TakingOffTheWornEyelashPutsTheBasicOneBackAndDragsStillTurn ()
	{
		TapSprite ("party_makeup_ui_eyelash");
		// Tapping the worn eyelash takes it off, and eyelash_001 is found on the character
		// afterwards; dragging must still turn her.
		TapSprite ("_eyelash_001");
		Assert.NotNull (Controller.SceneCharacterTrans.FindChild ("eyelash_001"));
		AssertASidewaysDragTurnsTheCharacter ();
	}

	[Fact]
	public void TapOnTheFaceInAMakeUpCategoryWithNoToolOutIsHarmless ()
	{
		TapSprite ("party_makeup_ui_lipstick");
		TapSprite ("_lipstick_001");
		// Switching to eyeliner without picking an item leaves no tool out.
		TapSprite ("party_makeup_ui_eyeliner");
		// Beside the UI buttons, which the start leaves at the screen's centre.
		Vector3 tOnScreen = Camera.main.WorldToScreenPoint (Controller.SceneCharacterTrans.FindChild ("face_001").position + new Vector3 (0.6f, 0f, 0f));
		FingerGestures.Instance.Tap (new Vector2 (tOnScreen.x, tOnScreen.y));
		AssertASidewaysDragTurnsTheCharacter ();
	}

	[Fact]
	public void BackButtonEntersDressAndNextPhoto ()
	{
		Tap ("Common_Back");
		UnityHost.Run (6f);
		Assert.Equal (GameSceneId.Dress, Controller.CurSceneId);
		// From Dress, Next leads to make-up again, and Next from make-up leads to Photo.
		Tap ("Common_Next");
		UnityHost.Run (6f);
		Assert.Equal (GameSceneId.MakeUp, Controller.CurSceneId);
		Tap ("Common_Next");
		UnityHost.Run (6f);
		Assert.Equal (GameSceneId.Photo, Controller.CurSceneId);
	}

	[Fact]
	public void BackKeyReturnsToTheMapAndTheMakeUpScoreIsKept ()
	{
		TapSprite ("party_makeup_ui_eyeliner");
		TapSprite ("_eyeliner_001");
		FingerGestures.Instance.Drag (new Vector2 (683f, 384f), new Vector2 (40f, 0f), 1);
		UnityHost.Run (1f);
		TapSprite ("party_makeup_ui_lipstick");
		TapSprite ("_lipstick_001");
		FingerGestures.Instance.Drag (new Vector2 (683f, 384f), new Vector2 (40f, 0f), 1);
		UnityHost.Run (1f);
		Back ();
		UnityHost.Run (5f);
		Assert.Equal (GameSceneId.Map, Controller.CurSceneId);
		// Two strokes, eyeliner and lipstick, give 9 for the scene, and the score is still there
		// after leaving.
		Assert.Equal (5 + 4, GameScoreManager.SharedScore.SceneScore (GameSceneNames.MakeUp));
	}
}
