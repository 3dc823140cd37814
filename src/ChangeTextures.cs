/*
 * Cycles a texture slot of this renderer's material through mTextures, one coroutine at a time.
 * mTexturePaused stops Update from starting another until the current one has waited mPauseTime,
 * assigned the next texture and then waited mDelayTime.
 */
using UnityEngine;
using System.Collections;

public class ChangeTextures : MonoBehaviour {
	public Texture2D[] mTextures;
	public float mPauseTime = 0;
	public float mDelayTime = 0;
	public  string mTextureName;
	private float mCurTime;

	// Use this for initialization
	void Start () {
		mCurTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if(mTexturePaused==false)
		{
			mTexturePaused = true;
			StartCoroutine(ChangeTexture());
		}
	}
	private int mTextureIndex = 0;
	private bool mTexturePaused = false;
	
	private IEnumerator ChangeTexture()
	{
		yield return new WaitForSeconds(mPauseTime);
		//编号索引
		mTextureIndex += 1;
		if(mTextureIndex >= mTextures.Length)
		{
			mTextureIndex = 0;
		}
		this.GetComponent<Renderer>().material.SetTexture(mTextureName,mTextures[mTextureIndex]);
		if (mTexturePaused)
		{
			yield return new WaitForSeconds(mDelayTime);
			mTexturePaused = false;
		}
	}
	
}
