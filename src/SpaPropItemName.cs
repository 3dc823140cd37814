using UnityEngine;

/// <summary>
/// Names a spa prop object and holds its normal and clicked textures.
/// </summary>
public class SpaPropItemName : MonoBehaviour {

	public string ItemName;
	public Texture2D ItemDefaultTexture;
	public Texture2D ItemClickTexture;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
