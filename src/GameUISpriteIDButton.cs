using RenreRia.GlobalCommon;

/// <summary>
/// The game's buttons, each known by its id.
/// </summary>
public enum GameButtonId
{
	Common_Next,
	Common_Back,
	Main_ForParents,
	Main_TermsOfUse,
	Map_Role,
	Map_SPA,
	Map_Makeup,
	Map_Dressup,
	Map_Prince,
	Map_Store,
	Map_Photo,
	Role_Plastic,
	Role_Reset,
	Tutorial_GoDance,
	Tutorial_GoFace,
	Tutorial_Colse,
	Dance_Beginner,
	Dance_Master,
	Dance_Tutorial_Close,
	Dance_Pause,
	Dance_Continue,
	Dance_Map,
	Dance_TryAgain,
	Dance_Photo,
	Dance_Start,
}

public interface IGameUIButtonIdentifier
{
	GameButtonId ButtonId { get; }
}

/// <summary>
/// A sprite button that tells the scene which button it is.
/// </summary>
public class GameUISpriteIDButton : TallenorUISpriteButton, IGameUIButtonIdentifier
{
	public GameButtonId buttonId;

	public GameButtonId ButtonId
	{
		get { return buttonId; }
	}
}
