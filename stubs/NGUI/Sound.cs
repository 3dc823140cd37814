// Stand-in for NGUI's sound side: the global UI sound volume and the click sound component.
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;
}

public class UIPlaySound : MonoBehaviour { }
