/*
 * Read-only suit rules from the score config: a suit's scene, name, score and the number of its
 * items that must be worn before the score counts. The item subclass adds the model item name, so
 * a rule looked up by item still gives the whole suit's score and limit.
 */
using UnityEngine;

public class GameSuitModel 
{
	protected string mSceneName;
	protected string mSuitName;
	protected int mScore;
	protected int mLimit;
	
	public GameSuitModel(string pSceneName, string pSuitName, int pScore, int pLimit)
	{ 
		mSceneName = pSceneName;
		mSuitName = pSuitName;
		mScore = pScore;
		mLimit = pLimit;      
	}

	public string SceneName
	{
		get
		{
			return mSceneName;
		}
	}

	public string SuitName
	{
		get 
		{
			return mSuitName;
		}
	}
	
	public int Score 
	{
		get 
		{
			return mScore;
		}
	}
	
	public int Limit 
	{
		get 
		{
			return mLimit;
		}
	}
}

/// <summary>
/// One rule per model item; the score and limit belong to the suit, not to the item.
/// </summary>
public class GameSuitItemModel: GameSuitModel
{
	private string mItemName;
	
	public GameSuitItemModel(string pSceneName, string pSuitName, int pScore, int pLimit, string pItemName) : base(pSceneName, pSuitName, pScore, pLimit)
	{     
		mSceneName = pSceneName;
		mSuitName = pSuitName;
		mScore = pScore;
		mLimit = pLimit;
		mItemName = pItemName;    
	}
	
	public string ItemName 
	{
		get 
		{
			return mItemName;
		}
	}
}
