// Stand-in for MegaFiers' morph modifier (MegaMorph): a mesh's morph channels, each holding the
// percentage it is applied at; nothing is deformed.
using System.Collections.Generic;
using UnityEngine;

public class MegaMorph : MonoBehaviour
{
	readonly Dictionary<int, float> mPercents = new Dictionary<int, float> ();

	public float GetPercent (int pChannel) { return mPercents.TryGetValue (pChannel, out float tPercent) ? tPercent : 0f; }

	public void SetPercent (int pChannel, float pPercent) { mPercents [pChannel] = pPercent; }
}
