// Stand-in for the Unity engine's device facts (UnityEngine.SystemInfo): the device id is this
// machine's id, the same in every run.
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
	}
}
