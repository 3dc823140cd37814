/*
 * A rhythm button that scores a press by the current x scale of its ClickEffects child. It reports
 * the score through the inherited sendOnceScore, shows the matching score effect for one second
 * and then destroys itself. init must be called to hook up the press handler. setButtonPosition
 * places the button and, for a button that cannot be clicked, removes its collider and swaps its
 * sprite. onButtonShowEnd sends a score of 0 for a button that was never pressed. isClicked stops
 * a button from scoring twice.
 */
using UnityEngine;
using System.Collections;

public class DanceSceneButtonClick : DanceSceneButton {
	
	private bool isClicked;
	
	public GameObject mScorePerfect;
	public GameObject mScoreGood;
	public GameObject mScoreCool;
	public GameObject mScoreMiss;
	
	//主角的按键位置是否可点击
	private bool mIsCanClick;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void init()
	{
		UIEventListener.Get(this.gameObject).onPress = onButtonPress;
	}
	
	public void setButtonPosition(RenreRia.EmbeddedAdvertising.TallenorDanceOneButtonClickData pButtonData,bool canClick)
	{
		this.transform.localPosition = new Vector3(pButtonData.ButtonPosX,pButtonData.ButtonPosY,this.transform.localPosition.z);
		mIsCanClick = canClick;
		//如果是女主，则将玩家点击区域框删除，并且设置图片
		if(mIsCanClick == false)
		{
			// A zero-size collider means presses no longer hit the button, while the object itself
			// stays alive.
			this.gameObject.GetComponent<BoxCollider>().size = Vector3.zero;
			UISprite tUISprite =  this.GetComponent<UISprite>();
			tUISprite.spriteName = "unclick";
		}
	}

	private void onButtonShowEnd()
	{
		if(mIsCanClick == false)
		{
			mOnceScore = 0;
			//发分数
			sendOnceScore(mOnceScore);
			GameObject.Destroy(this.gameObject);
		}
		else if(isClicked == false)
		{
			// Marking the button as clicked makes any later onButtonPress return early, so it
			// cannot score after being counted as a miss.
			isClicked = true;
			mOnceScore = 0;
			//发送分数
			sendOnceScore(mOnceScore);
			//关掉碰撞盒
			this.gameObject.GetComponent<BoxCollider>().size = Vector3.zero;
			StartCoroutine(showMissEffect());
		}
	}
	
	private IEnumerator showMissEffect()
	{
		UISprite[] tSprites = this.transform.GetComponentsInChildren<UISprite>();
		foreach(UISprite tSprite in tSprites)
		{
			tSprite.spriteName = string.Empty;
		}
		mScoreMiss.SetActive(true);
		mScoreMiss.GetComponent<Animation>().Play("Dance_UI_Cool_Effect");
		//等待一秒钟
		yield return new WaitForSeconds(1);
		GameObject.Destroy(this.gameObject);
	}
	
	
	private void onButtonPress(GameObject pObj,bool pPressed)
	{
		if(mIsCanClick == false)
			return;
		// Only a press-down on this object counts, and releases are ignored.
		if(pObj!=this.gameObject || pPressed ==false)
			return;
		if(isClicked)
			return;
		
		//直接把碰撞盒去掉，然后进行分数判定
		this.gameObject.GetComponent<BoxCollider>().size = Vector3.zero;
		GameObject tClickEffects = this.transform.FindChild("ClickEffects").gameObject;
		// Thresholds on x scale are checked top-down. 1.0 or more gives 1, 0.7 up to 1.0 gives 2,
		// over 0.3 up to 0.7 gives 3, and 0.2 to 0.3 gives 2. 0 up to 0.2 gives 1, and a negative
		// scale gives 0. For example, a scale of 0.5 scores 3, the highest value.
		if(tClickEffects.transform.localScale.x >= 1.0f)
		{
			mOnceScore = 1;
		}
		else if(tClickEffects.transform.localScale.x >= 0.7f)
		{
			mOnceScore = 2;
		}
		else if(tClickEffects.transform.localScale.x > 0.3f)
		{
			mOnceScore	= 3;
		}
		else if(tClickEffects.transform.localScale.x >= 0.2f)
		{
			mOnceScore = 2;
		}
		else if(tClickEffects.transform.localScale.x >= 0f)
		{
			mOnceScore = 1;
		}
		else
		{
			mOnceScore = 0;
		}
		//发分数
		sendOnceScore(mOnceScore);
		
		StartCoroutine(showClickEffects());
	}

	private IEnumerator showClickEffects()
	{
		// The coroutine runs at once up to its first yield, so isClicked is already true when
		// onButtonPress returns. This blocks a second score during the one-second display.
		isClicked = true;
		//关闭该物体上的贴图，也就是设置贴图为空
		UISprite[] tSprites = this.transform.GetComponentsInChildren<UISprite>();
		foreach(UISprite tSprite in tSprites)
		{
			tSprite.spriteName = string.Empty;
		}
		//显示分数特效
		if(mOnceScore == 3)
		{
			mScorePerfect.SetActive(true);
			mScorePerfect.GetComponent<Animation>().Play("Dance_UI_Cool_Effect");
		}
		else if(mOnceScore == 2)
		{
			mScoreCool.SetActive(true);
			mScoreCool.GetComponent<Animation>().Play("Dance_UI_Cool_Effect");
		}
		else if(mOnceScore == 1)
		{
			mScoreGood.SetActive(true);
			mScoreGood.GetComponent<Animation>().Play("Dance_UI_Cool_Effect");
		}
		else 
		{
			mScoreMiss.SetActive(true);
			mScoreMiss.GetComponent<Animation>().Play("Dance_UI_Cool_Effect");
		}
		//显示按过后的特效
		//获得特效组
		ParticleSystem[] tParticles = this.GetComponentsInChildren<ParticleSystem>();
		//循环播放特效
		foreach(ParticleSystem tParticle in tParticles)
		{
			tParticle.Play();
		}
		//等待一秒钟
		yield return new WaitForSeconds(1);
		isClicked = false;
		GameObject.Destroy(this.gameObject);
		
	}
}
