using System;
using System.Collections;
using System.IO;
using LitJson;

namespace RenreRia.EmbeddedAdvertising
{
	/// <summary>
	/// Reads a dance chart (JSON) from a file and hands it on; null when the file cannot be read.
	/// </summary>
	public class TallenorDanceDataManager
	{
		public IEnumerator DownloadDanceData(string pPath, Action<TallenorDanceButtonIndexData> pOnFinished)
		{
			yield return null;
			TallenorDanceButtonIndexData tIndexData = null;
			try
			{
				tIndexData = JsonMapper.ToObject<TallenorDanceButtonIndexData>(File.ReadAllText(pPath));
			}
			catch(Exception tException)
			{
				UnityEngine.Debug.LogWarning(GetType() + "->DownloadDanceData: " + tException.Message);
			}
			pOnFinished(tIndexData);
		}
	}
}
