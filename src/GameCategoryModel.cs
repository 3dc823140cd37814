/*
 * Immutable record pairing a scene name and category name with a score, set once by the
 * constructor and only readable afterwards.
 */
using UnityEngine;

/**
 * Class for storying game Category informations
 */
public class GameCategoryModel  {
	private string mSceneName;
	private string mCategoryName;
	private int mScore;

	/// <summary>
	/// Stores arguments unchecked; null names or negative scores pass through.
	/// </summary>
	public GameCategoryModel(string pSceneName, string pCategoryName, int pScore){
		mSceneName = pSceneName;
		mCategoryName = pCategoryName;
		mScore = pScore;
	}
		
	public string SceneName{
		get{return mSceneName;}
	}

	public string CategoryName{
		get {return mCategoryName;}
	}

	public int Score{
		get {return mScore;}
	}
}
