namespace RenreRia.EmbeddedAdvertising
{
	/// <summary>
	/// One single-tap beat button of a dance chart: where it stands on the dance panel.
	/// </summary>
	public class TallenorDanceOneButtonClickData
	{
		public float ButtonPosX;
		public float ButtonPosY;
	}
}
