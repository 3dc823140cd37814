// Stand-in for NGUI, the Unity UI add-on: widgets are plain components that hold their values
// (sprite names, label texts, textures, colours, depth); nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public void SetDimensions (int pWidth, int pHeight)
	{
		width = pWidth;
		height = pHeight;
	}
}

public class UILabel : UIWidget
{
	public string text;
}

// An atlas of sprites: art, a blank placeholder here.
public class UIAtlas : Object { }

public class UISprite : UIWidget
{
	public string spriteName;
	public UIAtlas atlas;
	public bool autoResizeBoxCollider;

	// Art has no size here, so the widget keeps its own.
	public void MakePixelPerfect () { }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect (0, 0, 1, 1);
}

// A clipped panel: the clip region (x, y, width, height) and its offset.
public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
	public Vector4 baseClipRegion = new Vector4 (0f, 0f, 400f, 400f);
}

// A scroll view over a panel; here it only holds whether it takes drags.
public class UIScrollView : MonoBehaviour { }

// Lays its children out in rows of maxPerLine cells (a single row with 0), sorted by name when
// asked, whenever repositionNow is set.
public class UIGrid : MonoBehaviour
{
	public enum Sorting
	{
		None,
		Alphabetic,
	}

	public Sorting sorting;
	public bool repositionNow;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Update ()
	{
		if (!repositionNow)
			return;
		repositionNow = false;
		var tChildren = new System.Collections.Generic.List<Transform> ();
		foreach (Transform tChild in transform)
			if (tChild.gameObject.activeSelf)
				tChildren.Add (tChild);
		if (sorting == Sorting.Alphabetic)
			tChildren.Sort ((pA, pB) => string.CompareOrdinal (pA.name, pB.name));
		for (int i = 0; i < tChildren.Count; i++) {
			int tColumn = maxPerLine > 0 ? i % maxPerLine : i, tRow = maxPerLine > 0 ? i / maxPerLine : 0;
			tChildren [i].localPosition = new Vector3 (tColumn * cellWidth, -tRow * cellHeight, 0f);
		}
	}
}

// Springs a panel to a place over a short time, then calls onFinished.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished ();
	public OnFinished onFinished;
	Vector3 mTarget;
	float mStrength;

	public static SpringPanel Begin (GameObject pGo, Vector3 pPosition, float pStrength)
	{
		SpringPanel tSpring = pGo.GetComponent<SpringPanel> () ?? pGo.AddComponent<SpringPanel> ();
		tSpring.mTarget = pPosition;
		tSpring.mStrength = pStrength;
		tSpring.onFinished = null;
		tSpring.enabled = true;
		return tSpring;
	}

	void Update ()
	{
		Vector3 tNext = Vector3.Lerp (transform.localPosition, mTarget, Time.deltaTime * mStrength);
		if ((tNext - mTarget).sqrMagnitude < 1f)
			tNext = mTarget;
		transform.localPosition = tNext;
		if (tNext == mTarget) {
			enabled = false;
			if (onFinished != null)
				onFinished ();
		}
	}
}

// NGUI's example script that turns a window with the camera's view: the yaw at the edges.
public class WindowAutoYaw : MonoBehaviour
{
	public Camera uiCamera;
	public float yawAmount = 20f;
}

// A slider: its value, 0 to 1, moved by the game's own knob.
public class UISlider : MonoBehaviour
{
	public float value;
}

// An animated sprite: its frames are art, which is not shown here.
public class UISpriteAnimation : MonoBehaviour { }

public static class NGUIMath
{
	// The world-space box around every active widget at or below pTrans.
	public static Bounds CalculateAbsoluteWidgetBounds (Transform pTrans)
	{
		bool tAny = false;
		Vector3 tMin = Vector3.zero, tMax = Vector3.zero;
		foreach (UIWidget tWidget in pTrans.GetComponentsInChildren<UIWidget> ()) {
			Vector3 tHalf = Vector3.Scale (tWidget.transform.lossyScale, new Vector3 (tWidget.width, tWidget.height, 0f)) / 2f;
			Vector3 tLow = tWidget.transform.position - tHalf, tHigh = tWidget.transform.position + tHalf;
			tMin = tAny ? new Vector3 (Mathf.Min (tMin.x, tLow.x), Mathf.Min (tMin.y, tLow.y), 0f) : tLow;
			tMax = tAny ? new Vector3 (Mathf.Max (tMax.x, tHigh.x), Mathf.Max (tMax.y, tHigh.y), 0f) : tHigh;
			tAny = true;
		}
		return new Bounds ((tMin + tMax) / 2f, tMax - tMin);
	}
}
