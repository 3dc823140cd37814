using UnityEngine;

/// <summary>
/// The character's face: the chosen preset, and the face sliders applied to it. Slider 0 is the
/// hair colour and 1 the skin colour; 2 to 10 each move a pair of opposing morph channels on the
/// face (channels 2k-4 and 2k-3), below the middle towards the first of the pair, above it
/// towards the second.
/// </summary>
public class GameFaceController : MonoBehaviour
{
	public enum PlayStatus
	{
		None,
		Playing,
	}

	public delegate void OnChangeFaceEnd();
	/// <summary>
	/// A preset has been put on the face.
	/// </summary>
	public static event OnChangeFaceEnd ChangeFaceEnd;

	private static GameFaceController mSharedController;

	public static GameFaceController SharedController
	{
		get { return mSharedController; }
	}

	public PlayStatus mPlayStatus = PlayStatus.None;


	public SelectFaceModes SelectFaceMode
	{
		get { return GameData.SharedData.SelectFaceModes(GameData.SharedData.SelectedFaceType); }
	}

	void Awake()
	{
		mSharedController = this;
	}

	void Start()
	{
		float[] tValues = GameData.SharedData.mUisliderValue;
		for(int i = 0; i < tValues.Length; i++)
		{
			ChangeFace(i, tValues[i]);
		}
		mPlayStatus = PlayStatus.Playing;
	}

	/// <summary>
	/// One slider moved: its value is kept in GameData and shown on the face.
	/// </summary>
	public void ChangeFace(int pIndex, float pValue)
	{
		GameData.SharedData.mUisliderValue[pIndex] = pValue;
		if(pIndex == 0)
		{
			GameMainController.SharedController.RoleHairColorValue = pValue;
		}

		// The face is the first morphing model the character wears.
		MegaMorph tFaceMorph = GetComponentInChildren<MegaMorph>();
		if(pIndex >= 2 && pIndex <= 10 && tFaceMorph != null)
		{
			tFaceMorph.SetPercent(2 * pIndex - 4, Mathf.Max(0f, (0.5f - pValue) * 200f));
			tFaceMorph.SetPercent(2 * pIndex - 3, Mathf.Max(0f, (pValue - 0.5f) * 200f));
		}
	}

	/// <summary>
	/// Puts the chosen preset on the face: its colours and its morph pairs, in the sliders'
	/// order, each pair as the slider value that gives it; the sliders follow from ChangeFaceEnd.
	/// </summary>
	public void ChangeToSelectFaceMode()
	{
		SelectFaceModes tMode = SelectFaceMode;
		float[] tPairs = {
			tMode.faceBig, tMode.faceLitte, tMode.eyeUp, tMode.eyeDown, tMode.eyeWidth, tMode.eyeNarrow,
			tMode.noseDown, tMode.noseUp, tMode.noseWidth, tMode.noseNarrow, tMode.noseHigh, tMode.noseLow,
			tMode.mouthThick, tMode.mouthThin, tMode.mouthWidth, tMode.mouthNarrow, tMode.chinLong, tMode.chinShort };
		ChangeFace(0, tMode.hairColor.progressValue);
		ChangeFace(1, tMode.skinColor.progressValue);
		for(int i = 0; i < tPairs.Length; i += 2)
		{
			ChangeFace(i / 2 + 2, Mathf.Clamp01(0.5f + (tPairs[i + 1] - tPairs[i]) / 200f));
		}
		GameData.SharedData.CurrentPlayerSkinColor = tMode.skinColor.colorValue;
		if(ChangeFaceEnd != null) ChangeFaceEnd();
	}
}

/// <summary>
/// A face slider: which face value it moves. A change of the slider's value reaches the face.
/// </summary>
public class GameChangeFace : MonoBehaviour
{
	public int index;

	private float? mShownValue;

	void Update()
	{
		float tValue = GetComponent<UISlider>().value;
		if(mShownValue != null && tValue != mShownValue && GameFaceController.SharedController != null)
		{
			GameFaceController.SharedController.ChangeFace(index, tValue);
		}
		mShownValue = tValue;
	}
}

/// <summary>
/// A slider's knob: dragged along its 280 px track (from x 12), it sets the slider's value.
/// </summary>
public class GameSliderDrag : MonoBehaviour
{
	public float mDragDisValue;

	/// <summary>
	/// A finger holds the knob.
	/// </summary>
	public bool IsDragging { get; private set; }

	void OnPress(bool pIsDown)
	{
		IsDragging = pIsDown;
	}

	void OnDrag(Vector2 pDelta)
	{
		mDragDisValue = Mathf.Clamp(mDragDisValue + pDelta.x, 12f, 292f);
		transform.localPosition = new Vector3(mDragDisValue, transform.localPosition.y, transform.localPosition.z);
		GetComponentInParent<UISlider>().value = (mDragDisValue - 12f) / 280f;
	}
}
