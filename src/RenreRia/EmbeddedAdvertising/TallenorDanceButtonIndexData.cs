namespace RenreRia.EmbeddedAdvertising
{
	/// <summary>
	/// A dance chart: its beat entries in the order of their show times.
	/// </summary>
	public class TallenorDanceButtonIndexData
	{
		public TallenorDanceButtonIndexItemData[] AppDatas;
	}

	/// <summary>
	/// The buttons that show at one time of the dance, in seconds from its start.
	/// </summary>
	public class TallenorDanceButtonIndexItemData
	{
		public float ShowTime;
		public TallenorDanceOneButtonClickData[] oneButtonClickDatas;
		public TallenorDanceTwoButtonClickData[] twoButtonClickDatas;
	}

	/// <summary>
	/// A beat of two buttons shown together, each with its own place.
	/// </summary>
	public class TallenorDanceTwoButtonClickData
	{
		public TallenorDanceOneButtonClickData FirstButton;
		public TallenorDanceOneButtonClickData SecondButton;
	}
}
