// Stand-in for NGUI's tools: the global UI sound volume, the click sound component, and the
// camera that draws a layer.
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	// The first active camera that draws the layer.
	public static Camera FindCameraForLayer (int pLayer)
	{
		foreach (Camera tCamera in UnityHost.SceneComponents<Camera> ())
			if ((tCamera.cullingMask & (1 << pLayer)) != 0)
				return tCamera;
		return null;
	}
}

public class UIPlaySound : MonoBehaviour { }
