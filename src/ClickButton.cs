/*
 * Pressing A picks one of four score effects at random, plays every child particle system, and
 * hides all four score objects after one second. The coroutine is stopped and started by name on
 * each press, so the older run never reaches its hide step. Only the latest press schedules the
 * hide.
 */
using UnityEngine;
using System.Collections;

public class ClickButton : MonoBehaviour {

	public GameObject mScorePerfect;
	public GameObject mScoreGood;
	public GameObject mScoreCool;
	public GameObject mScoreMiss;
	
	private int mOnceScore;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.A))
		{
		    // The last press keeps its effect for the whole second.
		    StopCoroutine("showClickEffects");
		    StartCoroutine("showClickEffects");
		}
	}
	
	IEnumerator showClickEffects()
	{
		//显示分数特效
		mOnceScore = Random.Range(0,4);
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
		mScorePerfect.SetActive(false);
		mScoreCool.SetActive(false);
		mScoreGood.SetActive(false);
		mScoreMiss.SetActive(false);
		
	}
}
