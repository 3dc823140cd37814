/// <summary>
/// A scene: its id, the prefab of its manager, and whether its manager is kept when left.
/// </summary>
public class GameSceneData
{
	public GameSceneId sceneId;
	public string managerNameInResources;
	public bool isAdditive;

	public GameSceneData(GameSceneId pSceneId, string pManagerNameInResources, bool pIsAdditive)
	{
		sceneId = pSceneId;
		managerNameInResources = pManagerNameInResources;
		isAdditive = pIsAdditive;
	}
}

/// <summary>
/// A loading screen: its prefab and the clips it plays coming in, waiting and going out.
/// </summary>
public class GameTransitionData
{
	public string nameInResources;
	public string inAnimationName;
	public string idleAnimationName;
	public string outAnimationName;

	public GameTransitionData(string pNameInResources, string pInAnimationName, string pIdleAnimationName, string pOutAnimationName)
	{
		nameInResources = pNameInResources;
		inAnimationName = pInAnimationName;
		idleAnimationName = pIdleAnimationName;
		outAnimationName = pOutAnimationName;
	}
}
