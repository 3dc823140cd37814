using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// What differs from one device to another.
	/// </summary>
	public static class TallenorPlatformSpecialSettings
	{
		/// <summary>
		/// The device's own id; the game's saved checks are salted with it.
		/// </summary>
		public static string UUID
		{
			get { return SystemInfo.deviceUniqueIdentifier; }
		}
	}
}
