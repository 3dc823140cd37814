/// <summary>
/// The face presets the player can choose; None until one is chosen.
/// </summary>
public enum GameSelectFaceType
{
	None,
	Face1,
	Face2,
	Face3,
	Face4,
}
