using UnityEngine;

public class GameUIAnimationScound : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	/// <summary>
	/// Unloads the clip from the previous call before loading the named clip from Resources, and
	/// plays only when music is on in GameMainController.
	/// </summary>
	void playAniSound(string pCurAudioName)
	{
		if (GetComponent<AudioSource>().clip != null) 
		{
			Resources.UnloadAsset(GetComponent<AudioSource>().clip);
			GetComponent<AudioSource>().clip = null;
		}
		
		AudioClip tmpAudioClip = Resources.Load (pCurAudioName,typeof(AudioClip)) as AudioClip;
		
		if(tmpAudioClip != null)
		{
			GetComponent <AudioSource>().clip = tmpAudioClip;
			
			if(GameMainController.SharedController.MusicIsOn)
			{
				GetComponent <AudioSource>().Play();
			}
		}
		
		if(GameMainController.SharedController.MusicIsOn)
		{
			GetComponent <AudioSource>().Play();
		}
	}
	
	/// <summary>
	/// Unloads and detaches the current clip so its memory is released without loading another.
	/// </summary>
	void clean()
	{
		if (GetComponent<AudioSource>().clip != null) 
		{
			Resources.UnloadAsset(GetComponent<AudioSource>().clip);
			GetComponent<AudioSource>().clip = null;
		}
	}
}
