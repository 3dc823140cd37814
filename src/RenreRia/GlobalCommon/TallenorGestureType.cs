namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// The touch gestures a scene takes; the names are part of saved keys.
	/// </summary>
	[System.Flags]
	public enum TallenorGestureType
	{
		None = 0,
		Tap = 1,
		Drag = 2,
		Pinch = 4,
		TwoFingerDrag = 8,
	}
}
