/// <summary>
/// The game's scenes. The names are part of saved keys, so they stay as written.
/// </summary>
public enum GameSceneId
{
	Non,
	Main,
	Map,
	Role,
	Spa,
	MakeUp,
	Dress,
	Photo,
	SelectPlace,
	Dance,
	Dance_02,
	Store,
}

/// <summary>
/// The products of the store; each has a bundle id in GamePluginManager.
/// </summary>
public enum GameStoreProductId
{
	Unlock_All,
	SceneLimitation_Dance,
	Dresses,
	SceneLimitation_Spa,
	SceneLimitation_Photo,
	RemoveAds,
}

public enum GameBgMusicType
{
	MapAndHome,
	Spa,
	DressUpScene,
	MakeUpScene,
	PhotoAndStoreScene,
	Dance_Music,
	Dance_Entrance,
	Dance_Select,
	Dance_Finished,
}

public enum GameDressMainCategory
{
	Dressup,
	Makeup,
	Spa,
	Skins,
}

public enum GameDressSubCategory
{
	Dress, Suit, Tops, Skirt, Pants, Hair, Accessories, Vmask, Glasses, Necklace, Earrings, Stockings, Shoes, Wings, Fur, Gloves,
	eyebrow, lipstick, lip_gloss, cheek, eyeshadow, eyeliner, eyelash, eyecolor, painting,
	cleanser, corneum, pimple, mask, steam, pouch, concealer, perfume,
	Skin,
}

public enum GameRedCarpetFlowClipType
{
	RedCarpet_CarEnter,
	RedCarpet_OpenDoor,
	RedCarpet_GotoffCar,
	RedCarpet_CloseDoor,
	RedCarpet_ShowPose,
	WallSignIn,
	WallSigning,
}

/// <summary>
/// A background track and the volume it plays at.
/// </summary>
public class GameBgMusicContentInfo
{
	public string BgMusicName;
	public float BgMusicVolum;

	public GameBgMusicContentInfo(string pBgMusicName, float pBgMusicVolum)
	{
		BgMusicName = pBgMusicName;
		BgMusicVolum = pBgMusicVolum;
	}
}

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

/// <summary>
/// The scenes that have a score.
/// </summary>
public enum GameSceneNames
{
	None,
	DressUp,
	MakeUp,
	SPA,
}
