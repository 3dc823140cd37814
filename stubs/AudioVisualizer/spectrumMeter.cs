// Stand-in for the audio spectrum meter add-on (a visualiser of the music): it holds the audio
// source it would draw; nothing is drawn here.
using UnityEngine;

public class spectrumMeter : MonoBehaviour
{
	public AudioSource audioSource;
}
