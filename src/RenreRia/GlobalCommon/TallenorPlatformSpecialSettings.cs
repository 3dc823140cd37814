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

		public static string DefaultImageFormat
		{
			get { return "png"; }
		}

		/// <summary>
		/// Under 1 GB of memory a device gets the plainer loading screen and keeps no assets.
		/// </summary>
		public static bool IsLowEndDevice
		{
			get { return SystemInfo.systemMemorySize < 1024; }
		}

		public static bool IsHighEndDevice
		{
			get { return SystemInfo.systemMemorySize >= 2048; }
		}

		/// <summary>
		/// The resource made for this device's screen; the game ships one set for all.
		/// </summary>
		public static T LoadResourceMatchDevice<T>(string pName) where T : Object
		{
			return Resources.Load(pName, typeof(T)) as T;
		}
	}
}
