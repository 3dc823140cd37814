/*
 * Unity component for one face-selection button: it records which GameSelectFaceType it stands for
 * and swaps its background texture whenever Selected is set.
 */
using UnityEngine;

public class SelectFaceButton : MonoBehaviour {


	public GameSelectFaceType  gameSelectFaceType;
	public Texture2D unSelectBgTexture;
	public Texture2D selectBgTexture;
	public UITexture bgUiTexture;



	bool mSelected = false;
	public bool Selected {
		get {
			return mSelected;
		}
		set {
			mSelected = value;
			if (bgUiTexture != null) {
				// If bgUiTexture is unassigned, the flag still changes but no texture is shown.
				bgUiTexture.mainTexture = mSelected ? selectBgTexture : unSelectBgTexture;
			}
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
