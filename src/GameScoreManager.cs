/*
 * Computes dress-up and make-up scene scores from a score config that a lazily created shared
 * manager loads once into category, suit and per-item rule tables. GameScoreManager turns each
 * worn style item into a category name and a model item name, filed under the scene its category
 * belongs to. GameSceneScore keeps those names plus a directly set score and sums them on request.
 * Before each SceneScore or TotalScore query, scene entries that hold items are replaced by fresh
 * ones that keep only their direct score, and the currently worn items are applied again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RenreRia.DressOrganization;
using System.Xml;

public class GameSceneScore
{
	private GameSceneNames mSceneName;
	/// <summary>
	/// Last result of GetSceneScore; it equals the base score until worn items are scored.
	/// </summary>
	private int mSceneScore;
	// The score set directly (setModelWithoutItem); worn items add to it.
	private int mSetScore;
	/// <summary>
	/// Distinct category names worn in this scene; each one adds its category score once.
	/// </summary>
	private List<string> mSceneCategory;
	private List<string> mSceneItem;
	/// <summary>
	/// One counter per suit, built while items are scored.
	/// </summary>
	private List<GameSuitNum> mSuitNum;

	public GameSceneScore(GameSceneNames pSceneName, int pSceneScore = 0)
	{
		mSceneName = pSceneName;
		mSceneScore = pSceneScore;
		mSetScore = pSceneScore;
		mSceneCategory = new List<string>();
		mSceneItem = new List<string>();
		mSuitNum = new List<GameSuitNum>();
	}
	
	/// <summary>
	/// Write-only; a category already present is ignored, so two worn items from one category add
	/// its score once.
	/// </summary>
	public string AddSceneCategary
	{
		set
		{
			if (!mSceneCategory.Contains(value)){
				mSceneCategory.Add(value);
			}
		}
	}

	public string AddSceneItem
	{
		set
		{
			if (!mSceneItem.Contains(value)){
				mSceneItem.Add(value);
			}
		}
	}

	/// <summary>
	/// get the scores , it is usually called when calculate the score
	/// </summary>
	/// <returns>The scene score.</returns>
	/// <param name="pCategorys">Category rules by category name.</param>
	/// <param name="pSuits">Suit rules by suit name.</param>
	/// <param name="pSuitItems">Suit rules by model item name.</param>
	public int GetSceneScore(Dictionary<string, GameCategoryModel> pCategorys, 
	                         Dictionary<string, GameSuitModel> pSuits, 
	                         Dictionary<string, GameSuitItemModel> pSuitItems)
	{
		// With nothing worn, the stored value is returned as it is; after construction or the
		// SceneScore setter, that value equals the base.
		if (mSceneCategory.Count == 0 && mSceneItem.Count == 0)
		{
			return mSceneScore;
		}
		else
		{
			// Start again from the score set directly, so repeated calls on the same instance do
			// not keep adding to the last result.
			mSceneScore = mSetScore;
		}

		foreach(string item in mSceneCategory)
		{
			if (pCategorys.ContainsKey(item))
			{
				// A category missing from the rule table adds nothing.
				mSceneScore += pCategorys[item].Score;
			}
		}

		// Items are tallied per suit: the first item of a suit creates a counter starting at 1,
		// and each further item increments it; items that belong to no suit are skipped.
		foreach(string item in mSceneItem)
		{
			if (pSuitItems.ContainsKey(item))
			{
				// matchCount counts matching suit entries; zero means this suit has not been seen yet
				// in this scene.
				int matchCount = 0;
				foreach(GameSuitNum suitNum in mSuitNum)
				{
					if (suitNum.name == pSuitItems[item].SuitName)
					{
						suitNum.count ++;
						matchCount ++;
					}
				}
				if (matchCount == 0)
				{
					// The item rule is stored as the suit model; as a GameSuitItemModel it carries
					// the suit's score and limit.
					mSuitNum.Add( new GameSuitNum(pSuitItems[item].SuitName, pSuitItems[item]) );
				}
			}
		}

		// Example: base 10 plus categories worth 5 and 3 gives 18; two items of a suit with limit
		// 2 and score 20 bring its count to 2, so 2 >= 2 and the result is 38.
		foreach(GameSuitNum suitNum in mSuitNum)
		{
			if (suitNum.count >= suitNum.model.Limit)
			{
				mSceneScore += suitNum.model.Score;
			}
		}

		return mSceneScore;
	}

	public GameSceneNames SceneName
	{
		get { return mSceneName; }	 
	}

	public int SceneScore
	{
		// Returns the base, not the last computed total; the setter resets both.
		get { return mSetScore; }
		set { mSceneScore = value; mSetScore = value; }	 
	}

	/// <summary>
	/// True for scores built from worn items, which are rebuilt; a score set directly has none.
	/// </summary>
	public bool hasItem
	{
		get{ return mSceneItem.Count > 0; }
	}
}

/// <summary>
/// Running count of worn items in one suit during GetSceneScore.
/// </summary>
public class GameSuitNum
{
	public string name;
	public GameSuitModel model;
	public int count;
	public GameSuitNum(string pName, GameSuitModel pModel)
	{
		name = pName;
		model = pModel;
		// Starts at 1 because an instance is created for the first matching item.
		count = 1;
	}
}

public class GameScoreManager : System.Object
{
	private static GameScoreManager mSharedInstance;

	private TallenorDressController mDressController;
	private Dictionary<string, GameCategoryModel> mCategorys;
	private Dictionary<string, GameSuitModel> mSuits;
	private Dictionary<string, GameSuitItemModel> mSuitItems;
	private Dictionary<GameSceneNames, GameSceneScore> mSceneScores;

	private static string ConfigFilePath = "scoreconfig";
	
	/// <summary>
	/// Created and initialised on first access, so Init runs once: it loads the config, then
	/// fetches the dress controller.
	/// </summary>
	public static GameScoreManager SharedScore
	{
		get
		{
			if (mSharedInstance == null)
			{
				mSharedInstance = new GameScoreManager();
				mSharedInstance.Init();
			}

			return mSharedInstance;
		}
	}

	private void Init()
	{
		Debug.Log ("Score manager init");
		mCategorys = new Dictionary<string, GameCategoryModel>();
		mSuits = new Dictionary<string, GameSuitModel> ();
		mSuitItems = new Dictionary<string, GameSuitItemModel> ();

		mSceneScores = new Dictionary<GameSceneNames, GameSceneScore> ();

		LoadScoreInfoDataFromXmlFile(ConfigFilePath);
		
		mDressController = TallenorDressController.SharedController;
	}

	private void LoadScoreInfoDataFromXmlFile(string pPath)
	{
		if (string.IsNullOrEmpty(pPath))
		{
			Debug.LogError ("score config file path is empty");
		}

		Debug.Log ("pPath: " + pPath);
		
		// The config is a text asset in a Resources folder, loaded by name without an extension.
		TextAsset configAsset = (TextAsset)Resources.Load(pPath);
		
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(configAsset.ToString());

		XmlElement root = doc.DocumentElement;
		
		// Each category element maps a category_name to its scene and score; Dictionary.Add throws
		// on a repeated category_name, so those names must be unique.
		XmlNodeList nodes = root.SelectNodes ("/score_config/categorys/category");
		
		foreach(XmlNode node in nodes)
		{
			string sceneName = node.Attributes ["scene_name"].Value;
			string categoryName = node.Attributes ["category_name"].Value;
			int score = int.Parse( node.Attributes ["score"].Value );
			
			GameCategoryModel model = new GameCategoryModel(sceneName, categoryName, score);
			
			mCategorys.Add(categoryName, model);
		}
		
		nodes = root.SelectNodes ("/score_config/suits/suit");
		foreach (XmlNode node in nodes) 
		{
			string sceneName = node.Attributes ["scene_name"].Value;
			string suitName = node.Attributes ["suit_name"].Value;
			int score = int.Parse( node.Attributes ["score"].Value );
			int limit = int.Parse( node.Attributes ["limit"].Value );
			
			GameSuitModel suitModel = new GameSuitModel(sceneName, suitName, score, limit);
			
			mSuits.Add(suitName, suitModel);

			// Each item element becomes a rule keyed by its model_item that copies the suit's
			// scene, name, score and limit, so any worn item of the suit leads back to the suit
			// during scoring.
			XmlNodeList itemList = node.SelectNodes ("item");

			foreach(XmlNode item in itemList)
			{
				string modelItem = item.Attributes ["model_item"].Value;
				string tempCategoryName = item.Attributes["category_name"].Value;
				// An item whose category is not configured is logged but still loaded.
				if (!mCategorys.ContainsKey(tempCategoryName))
				{
					Debug.LogError (modelItem + " has no appropriate category");
				}

				GameSuitItemModel suitItem = new GameSuitItemModel(sceneName, suitName, score, limit, modelItem);

				// Model item names key the table, so they must be unique across all suits.
				if (mSuitItems.ContainsKey(modelItem))
				{
					Debug.LogError (modelItem);
				}
				mSuitItems.Add(modelItem, suitItem);
			}
		}
	}

	//public方法区

	/// <summary>
	/// 获取某个场景积分
	/// </summary>
	/// <returns>The score.</returns>
	/// <param name="pGameScemeName">P game sceme name.</param>
	public int SceneScore(GameSceneNames pGameScemeName)
	{
		// Item-based scene scores are dropped and rebuilt from what is worn now, so items taken
		// off no longer count; scores set directly survive.
		List<GameSceneNames> needToRemove = new List<GameSceneNames>();
		// Only entries with worn items are rebuilt; entries set only through setModelWithoutItem
		// have no items and stay untouched.
		foreach(KeyValuePair<GameSceneNames, GameSceneScore> item in mSceneScores)
		{
			if (item.Value.hasItem)
			{
				needToRemove.Add(item.Key);
			}
		}

		foreach(GameSceneNames item in needToRemove)
		{
			// The replacement keeps the old base score, read through the SceneScore getter, and
			// drops the old categories, items and suit counters.
			mSceneScores[item] = new GameSceneScore(item, mSceneScores[item].SceneScore);
		}

		// The current style item of each dressed slot is added again; slots without style data are
		// skipped.
		foreach(KeyValuePair<string, SkinnedMeshRenderer> kv in mDressController.mDressedSytleItemLinkedRenderers)
		{
			TallenorDressStyleCategoryItemData styleCategoryItem = mDressController.CurrStyleItemData(kv.Key);
			if(styleCategoryItem != null)
			{
				setModelItem(styleCategoryItem);
			}
		}

		// A scene with neither a direct score nor worn items logs a warning and yields 0.
		if (mSceneScores.ContainsKey(pGameScemeName))
		{
			return mSceneScores[pGameScemeName].GetSceneScore(mCategorys, mSuits, mSuitItems);
		}
		
		Debug.LogWarning ("can't find " + pGameScemeName + " in ScoreManager");
		
		return 0;
	}

	public int TotalScore()
	{
		// Performs the same rebuild as SceneScore, then sums the scores of every scene.
		List<GameSceneNames> needToRemove = new List<GameSceneNames>();
		foreach(KeyValuePair<GameSceneNames, GameSceneScore> item in mSceneScores)
		{
			if (item.Value.hasItem)
			{
				needToRemove.Add(item.Key);
			}
		}
		
		foreach(GameSceneNames item in needToRemove)
		{
			mSceneScores[item] = new GameSceneScore(item, mSceneScores[item].SceneScore);
		}

		foreach(KeyValuePair<string, SkinnedMeshRenderer> kv in mDressController.mDressedSytleItemLinkedRenderers)
		{
			TallenorDressStyleCategoryItemData styleCategoryItem = mDressController.CurrStyleItemData(kv.Key);
			if(styleCategoryItem != null)
			{
				setModelItem(styleCategoryItem);
			}
		}

		int totalScore = 0;
		foreach(GameSceneScore item in mSceneScores.Values)
		{
			totalScore += item.GetSceneScore(mCategorys, mSuits, mSuitItems);
		}

		return totalScore;
	}

	//private方法区;

	//根据TallenorDressStyleCategoryItemData 获取 分类、模型物件
	private bool setModelItem(TallenorDressStyleCategoryItemData pStyleCategoryItemData)
	{
		string category  = pStyleCategoryItemData.StyleItemInfo.category;
		string modelItem = pStyleCategoryItemData.linkedModelItemInfo.name;
		GameSceneNames sceneName = GameSceneNames.None;

		// The scene comes from the category's configured scene_name; a category missing from the
		// config, or a scene that is neither dressup nor makeup, leaves None and nothing is
		// recorded.
		if (mCategorys.ContainsKey(category)) 
		{
			sceneName = StringToGameSceneNames(mCategorys[category].SceneName);
		}

		if (sceneName == GameSceneNames.None)
		{
			return false;
		}
		
		if (mSceneScores.ContainsKey(sceneName))
		{
			mSceneScores[sceneName].AddSceneCategary = category;
			mSceneScores[sceneName].AddSceneItem = modelItem;
		}
		else
		{
			// A scene first reached through worn items starts with base 0.
			GameSceneScore sceneScore = new GameSceneScore(sceneName, 0);
			sceneScore.AddSceneCategary = category;
			sceneScore.AddSceneItem = modelItem;
			mSceneScores.Add(sceneName, sceneScore);
		}

		return true;
	}

	//给化妆等没有Item的设置分数
	public void setModelWithoutItem(GameSceneNames pSceneName, int pScore)
	{
		// Sets the base score; for a scene with worn items, this base is added to their category
		// and suit scores.
		if (mSceneScores.ContainsKey(pSceneName))
		{
			mSceneScores[pSceneName].SceneScore = pScore;
		}
		else
		{
			mSceneScores.Add(pSceneName, new GameSceneScore(pSceneName, pScore));
		}
	}

	private GameSceneNames StringToGameSceneNames(string pStringSceneName)
	{
		// Exact, case-sensitive match on the config strings.
		if (pStringSceneName == "dressup")
		{
			return GameSceneNames.DressUp;
		}
		else if (pStringSceneName == "makeup")
		{
			return GameSceneNames.MakeUp;
		}

		return GameSceneNames.None;
	}
}
