using UnityEngine;
using System;

public class DanceSceneButton : MonoBehaviour {
	
	/// <summary>
	/// The event is static, so subscribers receive scores from every button instance.
	/// </summary>
	public static event Action<int> sendScore;
	
	protected int mOnceScore;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void sendOnceScore(int pOnceScore)
	{
		
		// Raising an event with no subscribers throws, hence the check.
		if(sendScore!=null)
		{
			sendScore(pOnceScore);
		}
	}
	
}
