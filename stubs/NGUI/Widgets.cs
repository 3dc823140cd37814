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

public class UISprite : UIWidget
{
	public string spriteName;

	// Art has no size here, so the widget keeps its own.
	public void MakePixelPerfect () { }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect (0, 0, 1, 1);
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
