using UnityEngine;

public class PimpleUiSignAutoDestory : MonoBehaviour {
	private float startTime;
	public float continueTime = 1.5f;

	// Use this for initialization
	void Start () {
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// Uses elapsed scene time since Start, so a pause that stops Time.time also delays
		// removal; zero or negative continueTime removes it on the first frame.
		if (Time.time - startTime >= continueTime) {
			Destroy(gameObject);
		}
	}
}
