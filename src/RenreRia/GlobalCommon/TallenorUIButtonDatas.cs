namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// The sprites of a sprite button: shown normally and while pressed.
	/// </summary>
	public class TallenorUISpriteButtonData
	{
		public string normalSprite;
		public string pressedSprite;

		public TallenorUISpriteButtonData(string pNormalSprite, string pPressedSprite)
		{
			normalSprite = pNormalSprite;
			pressedSprite = pPressedSprite;
		}
	}

	/// <summary>
	/// The sprites of a framed button: its icon, and its frame when not selected and selected.
	/// </summary>
	public class TallenorUIFrameSpriteButtonData
	{
		public string sprite;
		public string frameNormalSprite;
		public string frameSelectedSprite;

		public TallenorUIFrameSpriteButtonData(string pSprite, string pFrameNormalSprite, string pFrameSelectedSprite)
		{
			sprite = pSprite;
			frameNormalSprite = pFrameNormalSprite;
			frameSelectedSprite = pFrameSelectedSprite;
		}
	}
}
