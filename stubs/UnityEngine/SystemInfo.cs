// Stand-in for the Unity engine's device facts (UnityEngine.SystemInfo): the device id is this
// machine's id, the same in every run, and the memory is this machine's.
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get {
				const string tMachineIdFile = "/etc/machine-id";
				return File.Exists (tMachineIdFile) ? File.ReadAllText (tMachineIdFile).Trim () : Environment.MachineName;
			}
		}

		// In megabytes, from /proc/meminfo ("MemTotal: <kB> kB").
		public static int systemMemorySize
		{
			get {
				foreach (string tLine in File.ReadAllLines ("/proc/meminfo"))
					if (tLine.StartsWith ("MemTotal:"))
						return (int)(long.Parse (tLine.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) [1]) / 1024);
				return 0;
			}
		}
	}
}
