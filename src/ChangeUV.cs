/*
 * Scrolls the main texture offset of this renderer's material along one axis, wrapping between 0
 * and 1 in the chosen direction. Update starts ChangeUv every frame while scrolling is on and not
 * paused. Each call moves the offset one frame's worth, because the coroutine runs at once up to
 * its first yield. Each wrap decrements mCurNumber. After mUVNumber wraps, mUVPaused stops the
 * scrolling for mUVPauseTime seconds and the count is reset.
 */
using UnityEngine;
using System.Collections;

public class ChangeUV : MonoBehaviour {
	
	//是否需要换UV
	public bool mIsShouldChangeUv = true;
	//换UV的时间间隔
	public float mUVPauseTime = 0;
	//在多少秒内执行一次换UV
	public float mUVTime = 1.0f;
	//一组UV个数
	public int mUVNumber = 1;//默认为1个UV组
	//UV的方向
	public Direction mDirection = Direction.Up;
	
	//是否在换UV
	private bool mUVPaused = false;
	//速度
	private float mSpeed = 0;
	//当前的UV个数
	private int mCurNumber = 0;
	
	public enum Direction{
		Up,
		Down,
		Left,
		Right

	}
	
	// Use this for initialization
	void Start () {
		// Offset units per second, chosen so that mUVNumber full wraps take mUVTime seconds. For
		// example, 3 wraps over 1.5 s gives a speed of 2.
		mSpeed = 1.0f*mUVNumber/mUVTime;
		mCurNumber = mUVNumber;
	}
	
	// Update is called once per frame
	void Update () {
		if(mIsShouldChangeUv==true && mUVPaused==false)
		{
			StartCoroutine(ChangeUv());
		}
	}
	
	IEnumerator ChangeUv()
	{
		Vector2 tOffsetVec = this.GetComponent<Renderer>().material.mainTextureOffset;
		float tOffsetX = 0;
		float tOffsetY = 0;
		switch(mDirection)
		{
		case Direction.Up:
			tOffsetY = tOffsetVec.y - Time.deltaTime*mSpeed;
			if(tOffsetY < 0)
			{
				tOffsetY = 1;
				--mCurNumber;
			}
			break;
		case Direction.Down:
			tOffsetY = tOffsetVec.y+Time.deltaTime*mSpeed;
			if(tOffsetY > 1)
			{
				tOffsetY = 0;
				--mCurNumber;
			}
			break;
		case Direction.Left:
			tOffsetX = tOffsetVec.x - Time.deltaTime*mSpeed;
			if(tOffsetX < 0)
			{
				tOffsetX = 1;
				--mCurNumber;
			}
			break;
		case Direction.Right:
			tOffsetX = tOffsetVec.x+Time.deltaTime*mSpeed;
			if(tOffsetX > 1)
			{
				tOffsetX = 0;
				--mCurNumber;
			}
			break;
		}
		// Only one of tOffsetX and tOffsetY is computed, so the axis not being scrolled is set
		// back to 0.
		tOffsetVec = new Vector2(tOffsetX,tOffsetY);
		
		this.GetComponent<Renderer>().material.mainTextureOffset = tOffsetVec;
		if(mCurNumber <= 0)
		{
			mUVPaused = true;
			mCurNumber = mUVNumber;
		}
		
		if (mUVPaused)
		{
			yield return new WaitForSeconds(mUVPauseTime);
			mUVPaused = false;
		}
		
	}
	
}
