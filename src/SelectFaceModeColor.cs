using UnityEngine;

/// <summary>
/// One colour of a face preset and where the colour slider stands for it.
/// </summary>
public class SelectFaceModeColor {

	public float progressValue;
	public Color colorValue;

	public SelectFaceModeColor(float pProgressValue, Color pColorValue)
	{
		progressValue = pProgressValue;
		colorValue = pColorValue;
	}
}
