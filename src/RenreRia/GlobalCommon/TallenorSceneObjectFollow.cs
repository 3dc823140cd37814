namespace RenreRia.GlobalCommon
{
	// Named by the dance scene's fields only, which nothing assigns.
	public class TallenorSceneObjectFollow
	{
	}

	public class TallenorUILockSwitchSpriteButtonWithStringID
	{
	}
}
