/*
 * Tests the face-shaping scene through the whole booted game, entered from the map's Role button
 * before each test. Slider finds a UISlider by its "Slider - " name. The tests check how slider
 * values map to knob positions, morph percentages and saved record entries. They also cover how
 * presets and Reset move the sliders, how drags turn the character or play the look-up pose, and
 * where Next and Back lead.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The face-shaping scene (R1-R5 in JOBS.md).
public class RoleTests : GameTest
{
	public RoleTests ()
	{
		EnterFromMap ("Map_Role", GameSceneId.Role);
	}

	static UISlider Slider (string pName) { return GameObject.Find ("Slider - " + pName).GetComponent<UISlider> (); }

	static Transform Character { get { return Controller.SceneCharacterTrans; } }

	[Fact]
	public void EnterShowsTheCharacterInItsPoseWithTheSavedSliders ()
	{
		Assert.Equal (new Vector3 (0.2f, -3.2f, 0f), Controller.SceneCharacterRootTrans.position);
		// The character root is placed and scaled 6× for the close view.
		Assert.Equal (6f, Controller.SceneCharacterRootTrans.localScale.x);
		Assert.True (Character.GetComponent<Animation> ().isPlaying);
		float[] tSaved = GameData.SharedData.mUisliderValue;
		Assert.Equal (tSaved [1], Slider ("Skin Colour").value);
		// Knob x is 280 × value + 12. A saved value of 0.5 puts the knob at 152.
		Assert.Equal (280f * tSaved [2] + 12f, GameObject.Find ("Knob - Face").transform.localPosition.x, 3);
	}

	[Fact]
	public void DraggingAKnobChangesTheFaceAndTheRecord ()
	{
		GameObject tKnob = GameObject.Find ("Knob - Face");
		float tBefore = Slider ("Face").value;
		UICamera.Notify (tKnob, "OnPress", true);
		// A 56-pixel drag moves the value by 56 / 280 = 0.2, and the new value is written straight
		// into record slot 2.
		UICamera.Notify (tKnob, "OnDrag", new Vector2 (56f, 0f));
		UnityHost.Frame (UnityHost.FrameTime);
		Assert.Equal (tBefore + 0.2f, Slider ("Face").value, 3);
		Assert.Equal (Slider ("Face").value, GameData.SharedData.mUisliderValue [2]);
		MegaMorph tFace = Character.GetComponentInChildren<MegaMorph> ();
		// The morph percent is max(0, (value - 0.5) × 200): 0.7 gives 40, and anything at or below
		// 0.5 gives 0.
		Assert.Equal (Mathf.Max (0f, (Slider ("Face").value - 0.5f) * 200f), tFace.GetPercent (1), 2);
	}

	[Fact]
	public void ChosenPresetMovesTheSliders ()
	{
		Tap ("Role_Plastic");
		Tap ("Face2");
		UnityHost.Run (0.2f);
		// Choosing Face2 moves the skin slider to that preset's progress value and writes it to
		// record slot 1.
		SelectFaceModes tFace2 = GameData.SharedData.SelectFaceModes (GameSelectFaceType.Face2);
		Assert.Equal (tFace2.skinColor.progressValue, Slider ("Skin Colour").value, 4);
		Assert.Equal (tFace2.skinColor.progressValue, GameData.SharedData.mUisliderValue [1], 4);
	}

	[Fact]
	public void ResetRandomisesTheSlidersAndTheRecordFollows ()
	{
		// Only the first 11 saved values are compared. Reset must change them, and slot 4 must
		// match the Eye Width slider.
		float[] tBefore = GameData.SharedData.mUisliderValue.Take (11).ToArray ();
		Tap ("Role_Reset");
		float[] tAfter = GameData.SharedData.mUisliderValue.Take (11).ToArray ();
		Assert.NotEqual (tBefore, tAfter);
		Assert.Equal (tAfter [4], Slider ("Eye Width").value);
	}

	[Fact]
	public void SidewaysDragTurnsAndUpwardDragPlaysTheLookUpPose ()
	{
		FingerGestures.Instance.Drag (new Vector2 (500f, 384f), new Vector2 (100f, 0f), 1);
		UnityHost.Run (0.5f);
		// The character starts facing 0, so a 100-pixel drag ends at 310.
		Assert.Equal (310f, Character.localEulerAngles.y, 1);

		Animation tAnimation = Character.GetComponent<Animation> ();
		FingerGestures.Instance.Drag (new Vector2 (500f, 384f), new Vector2 (0f, 100f), 1);
		UnityHost.Frame (UnityHost.FrameTime);
		UnityHost.Frame (UnityHost.FrameTime);
		// An upward drag starts face_headup, then face_headup0, without changing the turn angle.
		Assert.True (tAnimation ["face_headup"].normalizedTime < 1f);
		UnityHost.Run (0.5f);
		Assert.True (tAnimation ["face_headup0"].normalizedTime < 1f);
		Assert.Equal (310f, Character.localEulerAngles.y, 1);

		// A drag in the sliders' strip is left to the sliders.
		FingerGestures.Instance.Drag (new Vector2 (1200f, 384f), new Vector2 (100f, 0f), 1);
		UnityHost.Run (0.5f);
		Assert.Equal (310f, Character.localEulerAngles.y, 1);
	}

	[Fact]
	public void NextEntersSpaAndBackReturnsToTheSceneBefore ()
	{
		Back ();
		UnityHost.Run (4f);
		Assert.Equal (GameSceneId.Map, Controller.CurSceneId);
		Tap ("Map_Role");
		UnityHost.Run (8f);
		Tap ("Common_Next");
		UnityHost.Run (6f);
		Assert.Equal (GameSceneId.Spa, Controller.CurSceneId);
		// Next from Role enters Spa with the character hidden, and Back there returns to Role, not
		// to the map.
		Assert.False (Character.gameObject.activeSelf);
		// The blank Spa returns to the scene before it.
		Back ();
		UnityHost.Run (6f);
		Assert.Equal (GameSceneId.Role, Controller.CurSceneId);
	}
}
