/*
 * Drives the dress-up scene through the whole booted game: the base constructor boots on a fresh
 * record, and this constructor then enters the dress scene from the map. Tests act the way a
 * player would, through touch notifications, taps by object name and FingerGestures calls. Each
 * action is followed by UnityHost.Run, so the scene's timed work finishes before the asserts. The
 * helpers find buttons under the UI panels by their tags. An item counts as worn when the
 * character has a child named after it.
 */
using System.Linq;
using RenreRia.DressOrganization;
using UnityEngine;
using Xunit;

// The dress scene, the dressing system and the scores (D1-D6, C1, X8 in JOBS.md).
public class DressTests : GameTest
{
	public DressTests ()
	{
		// GameTest's constructor has already booted and run 1.5 seconds, so every test here begins
		// inside the dress scene.
		EnterFromMap ("Map_Dressup", GameSceneId.Dress);
	}

	static Transform Character { get { return Controller.SceneCharacterTrans; } }

	/// <summary>
	/// Buttons come back in hierarchy order, and the tests take index 0 as the first, preselected
	/// category.
	/// </summary>
	static GameUIDressCategoryFrameSpriteButton[] CategoryButtons {
		get { return GameObject.FindWithTag ("UIPanel_DressCategory").GetComponentsInChildren<GameUIDressCategoryFrameSpriteButton> (); }
	}

	static GameUIDressIconSpriteButton Icon (string pItem)
	{
		// Icon names may carry leading underscores, so they are trimmed before comparing. First
		// throws when nothing matches, so a missing icon fails the test instead of returning null.
		return GameObject.FindWithTag ("UIPanel_DressIcon").GetComponentsInChildren<GameUIDressIconSpriteButton> ().First (pIcon => pIcon.name.TrimStart ('_') == pItem);
	}

	static void TapIcon (string pItem)
	{
		// Taps by the icon's real name, prefix included, then gives the dressing a second to
		// apply.
		Tap (Icon (pItem).name);
		UnityHost.Run (1f);
	}

	/// <summary>
	/// True when the character has a child transform named after the item.
	/// </summary>
	static bool Wears (string pItem) { return Character.FindChild (pItem) != null; }

	[Fact]
	public void EnterShowsTheCategoriesAndTheFirstCategorysItems ()
	{
		GameUIDressCategoryFrameSpriteButton tFirst = CategoryButtons [0];
		Assert.Equal ("party_dressup_ui_dress", tFirst.target.spriteName);
		Assert.Equal ("party_dressup_ui_tubiaoxuanzhong", tFirst.frameTarget.spriteName);
		Assert.True (tFirst.Selected);
		Assert.Equal ("party_dressup_ui_tubiaoweixuanzhong", CategoryButtons [1].frameTarget.spriteName);
		Assert.True (Wears ("dress_001"));
		Assert.True (Icon ("dress_001").transform.FindChild ("Sprite - Selected").gameObject.activeSelf);
		Assert.True (Icon ("dress_002").Locked);
		// An exact match with no trim shows that the locked icon's name carries no underscore
		// prefix.
		Assert.Equal ("dress_002", Icon ("dress_002").name);
	}

	[Fact]
	public void ChoosingACategoryShowsItsItemsAndAnItemGoesOnAndOff ()
	{
		GameUIDressCategoryFrameSpriteButton tTops = CategoryButtons.First (pButton => pButton.ItemData.Name == "tops");
		// OnClick goes straight to the category button, without the press events Tap sends. The 2
		// seconds let the icon grid be rebuilt.
		UICamera.Notify (tTops.gameObject, "OnClick", null);
		UnityHost.Run (2f);
		Assert.True (tTops.Selected);
		Assert.NotNull (Icon ("tops_001"));
		// The first category's padding cells went with it.
		Assert.Equal (8, GameObject.FindWithTag ("UIPanel_DressIcon").GetComponentInChildren<UIGrid> ().transform.Cast<Transform> ().Count (pCell => pCell.name == "zEmpty"));

		// Tapping an item that is already worn takes it off again.
		TapIcon ("tops_001");
		Assert.True (Wears ("tops_001"));
		TapIcon ("tops_001");
		Assert.False (Wears ("tops_001"));
	}

	[Fact]
	public void LockedItemUnlocksForARewardedAdAndReplacesTheCategorysItem ()
	{
		// The first tap only unlocks the item. The second wears it, and it replaces dress_001
		// because the category holds one item at a time.
		TapIcon ("dress_002");
		Assert.False (Wears ("dress_002"));
		Assert.False (Icon ("dress_002").Locked);
		TapIcon ("dress_002");
		Assert.True (Wears ("dress_002"));
		Assert.False (Wears ("dress_001"));
	}

	[Fact]
	public void ScoresComeFromWornCategoriesAndWholeSuits ()
	{
		GameScoreManager tScores = GameScoreManager.SharedScore;
		// The starting outfit gives 10 + 8 + 5 = 23 for the scene.
		Assert.Equal (10 + 8 + 5, tScores.SceneScore (GameSceneNames.DressUp));

		TallenorDressController tDress = TallenorDressController.SharedController;
		TallenorDressAssetManager tAssets = TallenorDressAssetManager.SharedManager;
		foreach (string tItem in new[] { "dress_002", "hair_002" })
			tDress.PrepareAddStyleItem (tItem, (TallenorDressStyleCategoryItemData)tAssets.DressItemData (tItem));
		tDress.UpdateStyleItems (false, false, true);
		Assert.Equal (10 + 8 + 5 + 20, tScores.SceneScore (GameSceneNames.DressUp));

		// A score set directly for the scene stays under its worn items, call after call.
		tScores.setModelWithoutItem (GameSceneNames.DressUp, 7);
		// 43 + 7 = 50: the scene's own value is added on top of the worn items' score.
		Assert.Equal (10 + 8 + 5 + 20 + 7, tScores.SceneScore (GameSceneNames.DressUp));
		tScores.setModelWithoutItem (GameSceneNames.MakeUp, 12);
		// TotalScore sums the scenes: 50 for dress-up plus 12 for make-up gives 62.
		Assert.Equal (10 + 8 + 5 + 20 + 7 + 12, tScores.TotalScore ());
	}

	[Fact]
	public void TappedGarmentIsPickedAndDragsTurnAndPinchesZoom ()
	{
		float tAngle = Character.localEulerAngles.y;
		// A 100-pixel drag to the right turns the character to (angle + 310) mod 360, which is 50
		// degrees back from a start of 0.
		FingerGestures.Instance.Drag (new Vector2 (683f, 384f), new Vector2 (100f, 0f), 1);
		UnityHost.Run (0.5f);
		Assert.Equal ((tAngle + 310f) % 360f, Character.localEulerAngles.y, 1);

		Vector3 tOnScreen = Camera.main.WorldToScreenPoint (Character.FindChild ("hair_001").position);
		// Taps the hair's projected screen point so that this garment is the one picked.
		FingerGestures.Instance.Tap (new Vector2 (tOnScreen.x, tOnScreen.y));
		// The collider made for the pick goes at the frame's end, and its baked mesh with it.
		Mesh tBaked = Character.FindChild ("hair_001").GetComponent<MeshCollider> ().sharedMesh;
		UnityHost.Run (2f);
		// Unity objects test false once destroyed, so this checks that the baked mesh is gone.
		Assert.False (tBaked);
		Assert.Equal ("hair_001", GameDressColorController.SharedController.ItemData.itemInfo.name);
		// A very large pinch is clamped to the controller's maximum scale ratio.
		FingerGestures.Instance.Pinch (new Vector2 (683f, 384f), 10000f);
		UnityHost.Run (0.5f);
		Assert.Equal (Controller.SceneContentScaleMaxRatio, SceneController.SceneContentRootTrans.localScale.x, 3);
	}

	[Fact]
	public void BackSetsThePopularityAndReturnsToTheMap ()
	{
		Back ();
		UnityHost.Run (4f);
		// Leaving the scene sets its popularity to 30.
		Assert.Equal (30, GameData.SharedData.GetScenePopularValue (GameSceneId.Dress));
		Assert.Equal (GameSceneId.Map, Controller.CurSceneId);
		Assert.Null (GameObject.Find ("Cross Promotion"));
	}
}
