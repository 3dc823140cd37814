/*
 * Keeps one shared object holding the game's configuration tables and saved progress. The tables
 * cover dress, makeup and spa categories, music, camera and animation flows, character pose sets,
 * face presets and store products. The saved progress covers invitation counts, scene unlocks, ad
 * removal and the daily present date, all backed by PlayerPrefs. Init builds the tables in a fixed
 * order and then calls LoadRecord, which reads saved values into the tables built earlier. Most
 * saved values are stored under the hash code of a readable name, with a check value hashed from
 * EncryptionPrefix plus the value. A value is accepted on load only when its check matches.
 * Popularity scores live only in memory and are cleared by ResetPopularValue.
 */
using System.Collections.Generic;
using UnityEngine;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;
using RenreRia.SceneManagement;
public class GameData
{
	/// <summary>
	/// Compared against the number stored under "record_version" at load. Raising it makes
	/// RecordVersionIsChanged true for the whole next launch on every existing install.
	/// UpdateRecordVersion then writes the new number, so the launch after that reads it as
	/// current.
	/// </summary>
	private const int RECORD_VERSION = 1;
	/// <summary>
	/// Created on the first read of SharedData and never replaced, so every caller shares the same
	/// tables, counters and flags.
	/// </summary>
	private static GameData mSharedInstance;
	/// <summary>
	/// These are mutable statics rather than instance state. Neither Init nor ResetPopularValue
	/// touches them, and any code that changes them changes them for every later reader.
	/// </summary>
	public static int mDanceShowTime = 1770;
	public static int mDanceShowTimeEnd = 2220;
	//==========Share===========
	
	public static GameData SharedData
	{
		// Creates the instance only. All of its tables stay null until someone calls Init, so a
		// lookup such as DressUISubCategoryInfos throws a NullReferenceException if it runs first.
		get{
			if(mSharedInstance == null){
				mSharedInstance = new GameData();
				// The prefix is left empty so the first read of EncryptionPrefix fetches the
				// platform settings UUID. That lookup therefore happens when a saved value is
				// first hashed, not at construction.
				mSharedInstance.mEncryptionPrefix = string.Empty;
			}
			return mSharedInstance;
		}
	}
	
	/// <summary>
	/// The order matters. InitMainCharacerInfos must run before InitDressConfigurationInfos, which
	/// passes on the dress pose player built there. InitDressUICategoryInfos must run before
	/// InitDressConfigurationInfos and InitSelectFaceMode, which index its category table.
	/// InitStoreProductInfos must run before LoadRecord, which walks the scene-limitation keys and
	/// the product lists that method creates. A second call rebuilds the tables, and the dress
	/// asset manager receives every category registration again.
	/// </summary>
	public void Init(){
		InitBgMusicInfos();
		
		InitMainCharacerInfos();
		InitDressUICategoryInfos();
		
		
		InitDressConfigurationInfos();
		InitStoreProductInfos();
		InitSceneAnimFlowInfos();
		InitSceneSignAnimInfos();
		InitSelectFaceMode();
		InitAwardSceneNpcNameInfo();
		//====加载游戏数据记录===
		LoadRecord();			
	}
	
	//========Record============
	//是否为第一次启动游戏
	
	private string mRecordVersionKey = "record_version";
	/// <summary>
	/// Empty until EncryptionPrefix is first read; from then on it holds the UUID for the rest of
	/// the run. Every check value this class saves or compares is hashed with it.
	/// </summary>
	private string mEncryptionPrefix;
	/// <summary>
	/// Holds the version read from PlayerPrefs at load, or -1 when no version key exists. It is not
	/// updated after UpdateRecordVersion writes the new number, so the version properties keep
	/// describing what was found at launch.
	/// </summary>
	private int mLoadedRecordVersion;
	private bool mIsFirstCheckNewVersion = true;
	
	/// <summary>
	/// If the UUID comes back empty, the getter asks again on each read. Every check value depends
	/// on this prefix. If a later run gets a different UUID, every check fails and the guarded
	/// values fall back: no invitations, the listed scenes locked, ads not removed, and a present
	/// interval of 0.
	/// </summary>
	public string EncryptionPrefix{
		get{
			if(string.IsNullOrEmpty(mEncryptionPrefix)){
				mEncryptionPrefix = TallenorPlatformSpecialSettings.UUID;
			}
			return mEncryptionPrefix;
		}
	}
	
	/// <summary>
	/// Each step reads PlayerPrefs into a table the Init steps built, so calling LoadRecord on an
	/// object without Init fails at the null scene table. The version is read first so
	/// UpdateRecordVersion can compare it. mIsFirstCheckNewVersion is set last, from that same
	/// loaded number.
	/// </summary>
	public void LoadRecord(){
		//==============================
		LoadRecrodVersion();
		//==============================
		UpdateRecordVersion();
		//===================================
		InvitationLoadRemainingTimes();
		//===================================
		LoadSceneLimitation();
		//===============
		LoadRemoveAdsState();
		//=============
		foreach(TallenorStoreProductItemData p in mStoreProductDatas){
			// Each listed product restores its own purchase status, so the list must already be
			// filled by InitStoreProductInfos.
			p.LoadPurchaseStatus();
		}
		//============
		foreach(TallenorStoreProductItemData p in mHiddenProductDatas.Values){
			p.LoadPurchaseStatus();
		}
		//============================
		mIsFirstCheckNewVersion = mLoadedRecordVersion != RECORD_VERSION;
	}
	
	public void SaveRecord(){
		// Flushes every pending PlayerPrefs write to disk. Until this runs, or Unity saves on
		// quit, the Set calls elsewhere only change the in-memory copy.
		PlayerPrefs.Save();
	}
	
	//记录需更新版本
	public bool RecordVersionIsChanged {
		// Also true on a fresh install, where the loaded version is -1.
		get{return mLoadedRecordVersion != RECORD_VERSION;}
	}
	
	//是否为此次程序运行第一次检测需更新的数据
	public bool IsFristCheckNewVersion{
		get{return mIsFirstCheckNewVersion;}
		set{mIsFirstCheckNewVersion = value;}
	}
	
	//当前记录是否为新安装的
	public bool RecordIsNewInstalled{
		// Only the -1 sentinel from a missing key makes this true. A stored version of 0 or
		// higher, even an old one, counts as an existing install.
		get{return mLoadedRecordVersion < 0;}
	}
	
	private void LoadRecrodVersion(){
		// HasKey is checked first because GetInt returns 0 for a missing key, which could not be
		// told apart from a stored version of 0.
		if(PlayerPrefs.HasKey(mRecordVersionKey))
		{
			mLoadedRecordVersion = PlayerPrefs.GetInt(mRecordVersionKey);
		}
		else{
			//第一次启动游戏
			mLoadedRecordVersion = -1;
		}
		// A missing key reads as 0. Nothing in this class writes this key, so any other value
		// comes from elsewhere.
		isFristOpenGame = PlayerPrefs.GetInt("isFristOpenGame");
	}
	
	private void UpdateRecordVersion(){
		// Writes at most once per launch. When the versions already match it returns, which avoids
		// a disk flush on every start.
		if(!RecordVersionIsChanged) return;
		//===========================
		PlayerPrefs.SetInt(mRecordVersionKey,RECORD_VERSION);
		SaveRecord();
	}
	
	//=======Dress================
	private Dictionary<GameDressMainCategory,Dictionary<GameDressSubCategory,string>> mDressCategoryStepInfos;
	private GameDressMainCategory[] mDressCategoryStepOrders;
	private HashSet<string> mDressAllowCleanUICategories;
	private HashSet<string> mDressAllowShowSuitUICategories;
	private HashSet<string> mDressAllowMakuupCategories;
	private HashSet<string> mDressOnceMakeUpCategories;
	private HashSet<string> mDressMakeUpEaseMode;
	private Dictionary <string,int>mDressMakeUpIndex;
	private Dictionary<string,string> mDressMakeUpPropName;
	private List<string> mDressSupportChangeColorCategories;
	/// <summary>
	/// Builds the one table the rest of the class uses to turn sub-category enums into UI category
	/// name strings. It then fills the feature sets and maps that are keyed by those strings. Set
	/// entries are read back through mDressCategoryStepInfos rather than written as literals, so
	/// changing a string in the table changes it in every set that uses it.
	/// </summary>
	private void InitDressUICategoryInfos(){
		mDressCategoryStepInfos = new Dictionary<GameDressMainCategory,Dictionary<GameDressSubCategory,string>>();
		Dictionary<GameDressSubCategory,string> subCategoryInfos = null;
		//
		subCategoryInfos = new Dictionary<GameDressSubCategory, string>();
		// Sub-category names are unique across the four main categories, so GetCategoryName can
		// stop at the first hit. Gloves maps to "glove", which matches the model pack and
		// light-effect lists further down.
		subCategoryInfos.Add(GameDressSubCategory.Dress,"dress");
		subCategoryInfos.Add(GameDressSubCategory.Suit,"suit");
		subCategoryInfos.Add(GameDressSubCategory.Tops,"tops");
		subCategoryInfos.Add(GameDressSubCategory.Skirt,"skirt");
		subCategoryInfos.Add(GameDressSubCategory.Pants,"pants");
		subCategoryInfos.Add(GameDressSubCategory.Hair,"hair");
		subCategoryInfos.Add(GameDressSubCategory.Accessories,"accessories");
		subCategoryInfos.Add(GameDressSubCategory.Vmask,"vmask");
		subCategoryInfos.Add(GameDressSubCategory.Glasses,"glasses");
		subCategoryInfos.Add(GameDressSubCategory.Necklace,"necklace");
		subCategoryInfos.Add(GameDressSubCategory.Earrings,"earrings");
		subCategoryInfos.Add(GameDressSubCategory.Stockings,"stockings");
		subCategoryInfos.Add(GameDressSubCategory.Shoes,"shoes");
		subCategoryInfos.Add(GameDressSubCategory.Wings,"wings");
		subCategoryInfos.Add(GameDressSubCategory.Fur,"fur");
		subCategoryInfos.Add(GameDressSubCategory.Gloves,"glove");
		mDressCategoryStepInfos.Add(GameDressMainCategory.Dressup,subCategoryInfos);
		//
		subCategoryInfos = new Dictionary<GameDressSubCategory, string>();
		subCategoryInfos.Add(GameDressSubCategory.eyebrow,"eyebrow");
		subCategoryInfos.Add(GameDressSubCategory.lipstick,"lipstick");
		subCategoryInfos.Add(GameDressSubCategory.lip_gloss,"lip_gloss");
		subCategoryInfos.Add(GameDressSubCategory.cheek,"cheek");
		subCategoryInfos.Add(GameDressSubCategory.eyeshadow,"eyeshadow");
		subCategoryInfos.Add(GameDressSubCategory.eyeliner,"eyeliner");
		subCategoryInfos.Add(GameDressSubCategory.eyelash,"eyelash");
		subCategoryInfos.Add(GameDressSubCategory.eyecolor,"eyecolor");
		subCategoryInfos.Add(GameDressSubCategory.painting,"painting");
		mDressCategoryStepInfos.Add(GameDressMainCategory.Makeup,subCategoryInfos);
		//
		subCategoryInfos = new Dictionary<GameDressSubCategory, string>();
		subCategoryInfos.Add(GameDressSubCategory.cleanser,"cleanser");
		subCategoryInfos.Add(GameDressSubCategory.corneum,"corneum");
		subCategoryInfos.Add(GameDressSubCategory.pimple,"pimple");
		subCategoryInfos.Add(GameDressSubCategory.mask,"mask");
		subCategoryInfos.Add(GameDressSubCategory.steam,"steam");
		subCategoryInfos.Add(GameDressSubCategory.pouch,"pouch");
		subCategoryInfos.Add(GameDressSubCategory.concealer,"concealer");
		subCategoryInfos.Add(GameDressSubCategory.perfume,"perfume");
		mDressCategoryStepInfos.Add(GameDressMainCategory.Spa,subCategoryInfos);
		//
		subCategoryInfos = new Dictionary<GameDressSubCategory, string>();
		subCategoryInfos.Add(GameDressSubCategory.Skin,"skin");
		mDressCategoryStepInfos.Add(GameDressMainCategory.Skins,subCategoryInfos);
				
		// Only Dressup is listed. Callers stepping through DressCategoryStepOrders therefore see a
		// single step, even though four main categories are defined in the table above.
		mDressCategoryStepOrders = new GameDressMainCategory[]{
			GameDressMainCategory.Dressup,
		};
		//==========================
		
		mDressAllowCleanUICategories = new HashSet<string>();
	
		//==========================
		mDressAllowShowSuitUICategories = new HashSet<string>();
		//==========================
		mDressAllowMakuupCategories = new HashSet<string>();
		
		mDressAllowMakuupCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.lip_gloss]);
		mDressAllowMakuupCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.cheek]);
		mDressAllowMakuupCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyeshadow]);
		
		mDressAllowMakuupCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.lipstick]);
		mDressAllowMakuupCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyeliner]);
		
		mDressAllowMakuupCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.cleanser]);
		//===========================
		mDressMakeUpIndex = new Dictionary<string, int>();
		mDressMakeUpIndex.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.lip_gloss],0);
		mDressMakeUpIndex.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.cheek],1);
		mDressMakeUpIndex.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyeshadow],2);
		mDressMakeUpIndex.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.lipstick],3);
		mDressMakeUpIndex.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyeliner],4);
		mDressMakeUpIndex.Add(mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.cleanser],0);
		//==========================
		//==========================
		mDressOnceMakeUpCategories = new HashSet<string>();
		//==========================
		
		mDressMakeUpEaseMode = new HashSet<string>();
		mDressMakeUpEaseMode.Add(mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.concealer]);
		//==========================
		mDressMakeUpPropName = new Dictionary<string, string>();
		mDressMakeUpPropName.Add(mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.cleanser],"Prop/cleanser");
		mDressMakeUpPropName.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.lipstick],"Prop/lipsticks");
		
		mDressMakeUpPropName.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.lip_gloss],"Prop/lip_gloss");
		mDressMakeUpPropName.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.cheek],"Prop/blushbrush");
		mDressMakeUpPropName.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyeliner],"Prop/eyeliner");
		mDressMakeUpPropName.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyeshadow],"Prop/eyeshadowbrush");
		//===========================
		mDressSupportChangeColorCategories = new List<string>();
		mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Dress]);
		mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Tops]);
		mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Skirt]);
		mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Pants]);
		mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair]);
		mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Shoes]);
		mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Stockings]);
		
		//========
		mDressAddPopularValueCategories = new Dictionary<string, bool>();
		mDressAddPopularValueCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyelash], false);
		//=============
		mScenePopularValues = new Dictionary<GameSceneId, int>();
		mScenePopularValues.Add(GameSceneId.Spa, 0);
		mScenePopularValues.Add(GameSceneId.MakeUp, 0);
		mScenePopularValues.Add(GameSceneId.Dress, 0);
		mScenePopularValues.Add(GameSceneId.Dance, 0);
		//=======
		mDressCategoryPopularValue = new Dictionary<string, int>();
	
		//=================
		mDressColorSliderDefaultPalette = "party_dressup_ui_biansetiao1";
		mDressColorSliderPalettes = new Dictionary<string, string>();
	}
	
	/// <summary>
	/// Returns the stored inner dictionary itself, so a caller that edits it changes the names
	/// every other lookup sees. An unknown main category returns null.
	/// </summary>
	public Dictionary<GameDressSubCategory, string> DressUISubCategoryInfos(GameDressMainCategory pMainCategory){
		if(!mDressCategoryStepInfos.ContainsKey(pMainCategory)) return null;
		return mDressCategoryStepInfos[pMainCategory];
	}
	
	/// <summary>
	/// Returns the stored array itself, so writing to an element changes the step order for every
	/// caller.
	/// </summary>
	public GameDressMainCategory[] DressCategoryStepOrders{
		get{return mDressCategoryStepOrders;}
	}
	
	/// <summary>
	/// Null or empty names return false without a lookup; the same guard opens each of the category
	/// queries below.
	/// </summary>
	public bool DressUICategoryAllowCleaned(string pUICategoryName){
		if(string.IsNullOrEmpty(pUICategoryName)){return false;}
		return mDressAllowCleanUICategories.Contains(pUICategoryName);
	}
	/// <summary>
	/// The suit set is created empty, so this returns false for every name.
	/// </summary>
	public bool DressAllowShowSuitUICategories(string pUICategoryName)
	{
		if(string.IsNullOrEmpty(pUICategoryName)){return false;}
		return mDressAllowShowSuitUICategories.Contains(pUICategoryName);
	}
	
	public bool DressUICategoryAllowMakeup(string pUICategoryName){
		if(string.IsNullOrEmpty(pUICategoryName)){return false;}
		return mDressAllowMakuupCategories.Contains(pUICategoryName);
	}
	
	public bool DressUICategoryAllowOnceMakeup(string pUICategoryName){
		if(string.IsNullOrEmpty(pUICategoryName)){return false;}
		return mDressOnceMakeUpCategories.Contains(pUICategoryName);
	}
	
	public bool DressUICategoryMakeupEaseMode(string pUICategoryName){
		if(string.IsNullOrEmpty(pUICategoryName)){return false;}
		return mDressMakeUpEaseMode.Contains(pUICategoryName);
	}
	
	/// <summary>
	/// A null or empty name returns 0, the same index lip gloss and cleanser map to, so a caller
	/// cannot tell a missing name from those two. Any other unmapped name throws
	/// KeyNotFoundException.
	/// </summary>
	public int GetDressMakeUpIndex(string pUICategoryName){
		if(string.IsNullOrEmpty(pUICategoryName)){return 0;}
		return mDressMakeUpIndex[pUICategoryName];
	}
	
	/// <summary>
	/// An empty name returns an empty path, and any other unmapped name throws
	/// KeyNotFoundException. The six names accepted by DressUICategoryAllowMakeup are exactly the
	/// keys here.
	/// </summary>
	public string GetDressMakeUpPropName(string pUICategoryName){
		if(string.IsNullOrEmpty(pUICategoryName)){return string.Empty;}
		return mDressMakeUpPropName[pUICategoryName];
	}
	
	/// <summary>
	/// Linear Contains over the seven recolorable names; null or empty names return false.
	/// </summary>
	public bool GetDressSupportChangeColor(string pUICategoryName){
		if(string.IsNullOrEmpty(pUICategoryName)){return false;}
		return mDressSupportChangeColorCategories.Contains(pUICategoryName);
	}
	
	/// <summary>
	/// Falls back to the default palette in two cases: an empty name, and a name with no palette
	/// entry. No entries are added in this class, so every call returns the default.
	/// </summary>
	public string GetDressColorSliderPalette(string pUICategoryName){
		if(string.IsNullOrEmpty(pUICategoryName)){return mDressColorSliderDefaultPalette;}
		if(!mDressColorSliderPalettes.ContainsKey(pUICategoryName)){return mDressColorSliderDefaultPalette;}
		return mDressColorSliderPalettes[pUICategoryName];
	}
	
	/// <summary>
	/// Linear search across the inner tables in dictionary order. For example, Gloves is found in
	/// the Dressup table and returns "glove". A sub-category found in none of them returns an empty
	/// string.
	/// </summary>
	public string GetCategoryName(GameDressSubCategory pSubCategory){
		foreach(KeyValuePair<GameDressMainCategory,Dictionary<GameDressSubCategory,string>> kv in mDressCategoryStepInfos){
			if(kv.Value.ContainsKey(pSubCategory)){
				return kv.Value[pSubCategory];
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Registers each UI tab with the dress asset manager: a category name from the step table,
	/// three sprite names for its button, and the part names it shows. Some tabs group several
	/// parts: Vmask covers vmask and glasses, Necklace covers necklace and earrings, and Wings
	/// covers wings, fur and glove. Those grouped sub-categories get no tab of their own. The
	/// method then hands over the model pack settings, the light-effect lists and the dress pose
	/// player.
	/// </summary>
	private void InitDressConfigurationInfos(){
		TallenorDressAssetManager assetManager = TallenorDressAssetManager.SharedManager;
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Dress],
				new TallenorUIFrameSpriteButtonData(
					"party_dressup_ui_dress",
					"party_dressup_ui_tubiaoweixuanzhong",
					"party_dressup_ui_tubiaoxuanzhong"),
				new string[]{"dress"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Suit],
				new TallenorUIFrameSpriteButtonData(
					"party_dressup_ui_suit",
					"party_dressup_ui_tubiaoweixuanzhong",
					"party_dressup_ui_tubiaoxuanzhong"),
				new string[]{"suit"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Tops],
				new TallenorUIFrameSpriteButtonData(
					"party_dressup_ui_tops",
					"party_dressup_ui_tubiaoweixuanzhong",
					"party_dressup_ui_tubiaoxuanzhong"),
				new string[]{"tops"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Skirt],
				new TallenorUIFrameSpriteButtonData(
					"party_dressup_ui_skirt",
					"party_dressup_ui_tubiaoweixuanzhong",
					"party_dressup_ui_tubiaoxuanzhong"),
				new string[]{"skirt"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Pants],
				new TallenorUIFrameSpriteButtonData(
					"party_dressup_ui_pants",
					"party_dressup_ui_tubiaoweixuanzhong",
					"party_dressup_ui_tubiaoxuanzhong"),
				new string[]{"pants"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair],
				new TallenorUIFrameSpriteButtonData(
					"party_dressup_ui_hair",
					"party_dressup_ui_tubiaoweixuanzhong",
					"party_dressup_ui_tubiaoxuanzhong"),
				new string[]{"hair"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Accessories],
				new TallenorUIFrameSpriteButtonData(
					"party_dressup_ui_accessories",
					"party_dressup_ui_tubiaoweixuanzhong",
					"party_dressup_ui_tubiaoxuanzhong"),
				new string[]{"accessories"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Vmask],
				new TallenorUIFrameSpriteButtonData(
					"party_dressup_ui_mask",
					"party_dressup_ui_tubiaoweixuanzhong",
					"party_dressup_ui_tubiaoxuanzhong"),
				new string[]{"vmask","glasses"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Necklace],
				new TallenorUIFrameSpriteButtonData(
					"party_dressup_ui_necklace",
					"party_dressup_ui_tubiaoweixuanzhong",
					"party_dressup_ui_tubiaoxuanzhong"),
				new string[]{"necklace","earrings"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Stockings],
				new TallenorUIFrameSpriteButtonData(
					"party_dressup_ui_stockings",
					"party_dressup_ui_tubiaoweixuanzhong",
					"party_dressup_ui_tubiaoxuanzhong"),
				new string[]{"stockings"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Shoes],
				new TallenorUIFrameSpriteButtonData(
					"party_dressup_ui_shoes",
					"party_dressup_ui_tubiaoweixuanzhong",
					"party_dressup_ui_tubiaoxuanzhong"),
				new string[]{"shoes"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Wings],
				new TallenorUIFrameSpriteButtonData(
					"party_dressup_ui_wings",
					"party_dressup_ui_tubiaoweixuanzhong",
					"party_dressup_ui_tubiaoxuanzhong"),
				new string[]{"wings","fur", "glove"}));
		//Add towel
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				"aaaaa",
				new TallenorUIFrameSpriteButtonData(
					"party_dressup_ui_wings",
					"party_dressup_ui_tubiaoweixuanzhong",
					"party_dressup_ui_tubiaoxuanzhong"),
				new string[]{"towel"}));
		
		//
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyelash],
				new TallenorUIFrameSpriteButtonData(
					"party_makeup_ui_eyelash",
					"party_makeup_ui_tubiaoweixuanzhong",
					"party_makeup_ui_tubiaoxuanzhong"),
				new string[]{"eyelash"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyebrow],
				new TallenorUIFrameSpriteButtonData(
					"party_makeup_ui_eyebrow",
					"party_makeup_ui_tubiaoweixuanzhong",
					"party_makeup_ui_tubiaoxuanzhong"),
				new string[]{"eyebrow"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.lipstick],
				new TallenorUIFrameSpriteButtonData(
					"party_makeup_ui_lipstick",
					"party_makeup_ui_tubiaoweixuanzhong",
					"party_makeup_ui_tubiaoxuanzhong"),
				new string[]{"lipstick"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.lip_gloss],
				new TallenorUIFrameSpriteButtonData(
					"party_makeup_ui_lip_gloss",
					"party_makeup_ui_tubiaoweixuanzhong",
					"party_makeup_ui_tubiaoxuanzhong"),
				new string[]{"lip_gloss"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.cheek],
				new TallenorUIFrameSpriteButtonData(
					"party_makeup_ui_cheek",
					"party_makeup_ui_tubiaoweixuanzhong",
					"party_makeup_ui_tubiaoxuanzhong"),
				new string[]{"cheek"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyeshadow],
				new TallenorUIFrameSpriteButtonData(
					"party_makeup_ui_eyeshadow",
					"party_makeup_ui_tubiaoweixuanzhong",
					"party_makeup_ui_tubiaoxuanzhong"),
				new string[]{"eyeshadow"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyeliner],
				new TallenorUIFrameSpriteButtonData(
					"party_makeup_ui_eyeliner",
					"party_makeup_ui_tubiaoweixuanzhong",
					"party_makeup_ui_tubiaoxuanzhong"),
				new string[]{"eyeliner"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyecolor],
				new TallenorUIFrameSpriteButtonData(
					"party_makeup_ui_eyecolor",
					"party_makeup_ui_tubiaoweixuanzhong",
					"party_makeup_ui_tubiaoxuanzhong"),
				new string[]{"eyecolor"}));
		assetManager.AddUICategoryData(
			new TallenorUIDressStyleCategoryData(
				mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.painting],
				new TallenorUIFrameSpriteButtonData(
					"party_makeup_ui_painting",
					"party_makeup_ui_tubiaoweixuanzhong",
					"party_makeup_ui_tubiaoxuanzhong"),
				new string[]{"painting"}));
		//
		assetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(
			mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.cleanser],
			new TallenorUIFrameSpriteButtonData(
				"party_spa_ui_cleanser",
				"party_spa_ui_zhantai",
				"party_spa_ui_zhantaixua_xz"),
			new string[]{"cleanser"}));
		// Spa tabs share one pair of frame sprites and differ only in the icon. Each spa tab shows
		// a single part with the same name as the category.
		assetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(
			mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.corneum],
			new TallenorUIFrameSpriteButtonData(
				"party_spa_ui_corneum",
				"party_spa_ui_zhantai",
				"party_spa_ui_zhantaixua_xz"),
			new string[]{"corneum"}));
		assetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(
			mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.pimple],
			new TallenorUIFrameSpriteButtonData(
				"party_spa_ui_pimlpe",
				"party_spa_ui_zhantai",
				"party_spa_ui_zhantaixua_xz"),
			new string[]{"pimple"}));
		assetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(
			mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.mask],
			new TallenorUIFrameSpriteButtonData(
				"party_spa_ui_mask",
				"party_spa_ui_zhantai",
				"party_spa_ui_zhantaixua_xz"),
			new string[]{"mask"}));
		assetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(
			mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.steam],
			new TallenorUIFrameSpriteButtonData(
				"party_spa_ui_steam",
				"party_spa_ui_zhantai",
				"party_spa_ui_zhantaixua_xz"),
			new string[]{"steam"}));
		assetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(
			mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.pouch],
			new TallenorUIFrameSpriteButtonData(
				"party_spa_ui_pouch",
				"party_spa_ui_zhantai",
				"party_spa_ui_zhantaixua_xz"),
			new string[]{"pouch"}));
		assetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(
			mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.concealer],
			new TallenorUIFrameSpriteButtonData(
				"party_spa_ui_concealer",
				"party_spa_ui_zhantai",
				"party_spa_ui_zhantaixua_xz"),
			new string[]{"concealer"}));
		assetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(
			mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.perfume],
			new TallenorUIFrameSpriteButtonData(
				"party_spa_ui_perfume",
				"party_spa_ui_zhantai",
				"party_spa_ui_zhantaixua_xz"),
			new string[]{"perfume"}));
//-----------------------------
		Dictionary<string,TallenorDressModelPackConfigurationData> configurationInfos = new Dictionary<string, TallenorDressModelPackConfigurationData>();
		// Eighteen model packs, each with the same two flags. The names match the dressModels
		// array that InitStoreProductInfos puts in the Unlock_All and Dresses products, so a new
		// pack has to be added in both places.
		configurationInfos.Add("model_dress_002",new TallenorDressModelPackConfigurationData(true,false));
		configurationInfos.Add("model_tops_002",new TallenorDressModelPackConfigurationData(true,false));
		configurationInfos.Add("model_skirt_002",new TallenorDressModelPackConfigurationData(true,false));
		configurationInfos.Add("model_pants_002",new TallenorDressModelPackConfigurationData(true,false));
		configurationInfos.Add("model_hair_002",new TallenorDressModelPackConfigurationData(true,false));
		configurationInfos.Add("model_suit_002",new TallenorDressModelPackConfigurationData(true,false));
		configurationInfos.Add("model_accessories_002",new TallenorDressModelPackConfigurationData(true,false));
		configurationInfos.Add("model_vmask_002",new TallenorDressModelPackConfigurationData(true,false));
		configurationInfos.Add("model_glasses_002",new TallenorDressModelPackConfigurationData(true,false));
		configurationInfos.Add("model_necklace_002",new TallenorDressModelPackConfigurationData(true,false));
		configurationInfos.Add("model_earring_002",new TallenorDressModelPackConfigurationData(true,false));
		configurationInfos.Add("model_stocking_002",new TallenorDressModelPackConfigurationData(true,false));
		configurationInfos.Add("model_shoes_002",new TallenorDressModelPackConfigurationData(true,false));
		configurationInfos.Add("model_wings_002",new TallenorDressModelPackConfigurationData(true,false));
		configurationInfos.Add("model_fur_002",new TallenorDressModelPackConfigurationData(true,false));
		configurationInfos.Add("model_glove_002",new TallenorDressModelPackConfigurationData(true,false));
		configurationInfos.Add("model_basic_002",new TallenorDressModelPackConfigurationData(true,false));
		configurationInfos.Add("model_makeup_002",new TallenorDressModelPackConfigurationData(true,false));
		// The manager receives the whole pack table in one call, after all the UI categories above
		// are registered.
		assetManager.InitConfigurationDatas(configurationInfos);
		//====Light Effect==
		Dictionary<string,bool> lightEffectCategories = new Dictionary<string, bool>();
		//=============
		lightEffectCategories.Add("dress",false);
		// Fifteen Dressup part names, all flagged false, make up the first light-effect table.
		// Five of them also go into the set built next, and both collections are handed over
		// together.
		lightEffectCategories.Add("tops",false);
		lightEffectCategories.Add("skirt",false);
		lightEffectCategories.Add("pants",false);
		lightEffectCategories.Add("hair",false);
		
		lightEffectCategories.Add("accessories",false);
		lightEffectCategories.Add("vmask",false);
		lightEffectCategories.Add("glasses",false);
		lightEffectCategories.Add("necklace",false);
		lightEffectCategories.Add("earrings",false);
		lightEffectCategories.Add("stockings",false);
		lightEffectCategories.Add("shoes",false);
		lightEffectCategories.Add("wings",false);
		lightEffectCategories.Add("fur",false);
		lightEffectCategories.Add("glove",false);
		
		//=============
		HashSet<string> noLightEffectCategories = new HashSet<string>();
		// This set is passed as the second argument. Its five names are a subset of the fifteen
		// names in the table above.
		noLightEffectCategories.Add("dress");
		noLightEffectCategories.Add("tops");
		noLightEffectCategories.Add("skirt");
		noLightEffectCategories.Add("pants");
		noLightEffectCategories.Add("shoes");
		
		// This passes the dress pose player built in InitMainCharacerInfos, which is why that
		// method runs first in Init.
		assetManager.InitLightEffectCategoryConfigurationDatas(lightEffectCategories,noLightEffectCategories);
		//=========Bone Animation===
		assetManager.InitRoleAnimationConfigurationDatas(mCharacterDressPoseAnimPlayerData);
	}
	
	//==========Audio============
	private Dictionary<GameBgMusicType,GameBgMusicContentInfo[]> mBgMusicResNamess;
	
	/// <summary>
	/// Picks one track for a music type. It returns null when the type has no entry or an empty
	/// array, the sole entry when there is one, and otherwise a uniform pick. Random.Range with int
	/// arguments excludes its upper bound, so three entries give index 0, 1 or 2. With the
	/// single-entry arrays built below, each call returns the same track.
	/// </summary>
	public GameBgMusicContentInfo BgMusicResourceName(GameBgMusicType pMusicType){
		if(!mBgMusicResNamess.ContainsKey(pMusicType)) return null;
		GameBgMusicContentInfo[] musicInfos = mBgMusicResNamess[pMusicType];
		if(musicInfos == null || musicInfos.Length <= 0) return null;
		if(musicInfos.Length == 1) return musicInfos[0];
		return musicInfos[Random.Range(0,musicInfos.Length)];
	}
	
	/// <summary>
	/// Each music type maps to an array, so one type can hold several candidate tracks. Every entry
	/// here is given 1f as its second argument.
	/// </summary>
	private void InitBgMusicInfos(){
		mBgMusicResNamess = new Dictionary<GameBgMusicType, GameBgMusicContentInfo[]>();
		
		//============================ bgm-character-scene bgm======================================
		mBgMusicResNamess.Add(GameBgMusicType.MapAndHome,new GameBgMusicContentInfo[]{
			new GameBgMusicContentInfo("map",1f),
		});
		mBgMusicResNamess.Add(GameBgMusicType.Spa,new GameBgMusicContentInfo[]{
			new GameBgMusicContentInfo("spa",1f),
		});
		mBgMusicResNamess.Add(GameBgMusicType.DressUpScene,new GameBgMusicContentInfo[]{
			new GameBgMusicContentInfo("dressup",1f),
		});
		mBgMusicResNamess.Add(GameBgMusicType.MakeUpScene,new GameBgMusicContentInfo[]{
			new GameBgMusicContentInfo("makeup",1f),
		});
		mBgMusicResNamess.Add(GameBgMusicType.PhotoAndStoreScene,new GameBgMusicContentInfo[]{
			new GameBgMusicContentInfo("photo",1f),
		});
		//dance scene
		mBgMusicResNamess.Add(GameBgMusicType.Dance_Music,new GameBgMusicContentInfo[]{
			new GameBgMusicContentInfo("dance_music",1f),
		});
		mBgMusicResNamess.Add(GameBgMusicType.Dance_Entrance,new GameBgMusicContentInfo[]{
			new GameBgMusicContentInfo("dance_entrance",1f),
		});
		mBgMusicResNamess.Add(GameBgMusicType.Dance_Select,new GameBgMusicContentInfo[]{
			new GameBgMusicContentInfo("dance_select",1f),
		});
		
		mBgMusicResNamess.Add(GameBgMusicType.Dance_Finished,new GameBgMusicContentInfo[]{
			new GameBgMusicContentInfo("dance_finished",1f), 
		});
	}
	
	//==========Animation========
	private Dictionary<GameRedCarpetFlowClipType,List<TallenorSceneRoleAnimFlowClipInfo[]>> mSceneAnimFlowInfos;
	
	//地图场景,角色的根节点的名字
	public string RedCarpetCarRootBoneName{
		// Constant name of the car's root node in the map scene.
		get{return "limo_002";}
	}
	
	//红毯场景中用主角的 Limo 的父节点init作为摄像机跟随点初始值名字,加前缀 map_
	public string RedCarpetInitCameraFollowPath{
		// Constant camera motion path name; the car-entry flow step below reads it through this
		// property.
		get{return "camera_motion_1_CarEnter";}
	}
	
	//红毯场景中 typeCarEnter 的 Limo 中的主角坐下时注视位置的名字,加前缀 map_
	public string RedCarpetInitCameraFocusPath{
		get{return "camera_focus_1_CarEnter";}
	}
	
	/// <summary>
	/// Returns the stored list for a clip type, or null when none is registered. Each list element
	/// is one array of flow steps.
	/// </summary>
	public List<TallenorSceneRoleAnimFlowClipInfo[]> AvailabelRoleAnimFlowClipInfos(GameRedCarpetFlowClipType pClipType){
		if(mSceneAnimFlowInfos.ContainsKey(pClipType)){
			return mSceneAnimFlowInfos[pClipType];
		}
		return null;
	}
	
	/// <summary>
	/// Builds the camera and animation flow table. Each clip type maps to a list of arrays of flow
	/// clips. Each flow clip pairs one or more animation clips, each with a camera focus path and
	/// easing, with camera motion paths and two trailing integers. In the name pairs used around
	/// the car, the first slot names a character clip and the second a map-prefixed car clip. An
	/// empty string marks a slot with nothing to play.
	/// </summary>
	private void InitSceneAnimFlowInfos(){
		#region typeCarEnter
		mSceneAnimFlowInfos = new Dictionary<GameRedCarpetFlowClipType, List<TallenorSceneRoleAnimFlowClipInfo[]>>();
		
		List<TallenorSceneRoleAnimFlowClipInfo[]> flowInfos = new List<TallenorSceneRoleAnimFlowClipInfo[]>();
		
		// The car-entry step takes its focus and motion paths from the two RedCarpet properties
		// above instead of literals, so changing those properties also moves the camera here.
		flowInfos.Add(new TallenorSceneRoleAnimFlowClipInfo[]{
			new TallenorSceneRoleAnimFlowClipInfo(
				new TallenorSceneRoleAnimClipInfo[]{
					new TallenorSceneRoleAnimClipInfo(new string[]{string.Empty,"map_Limo_CarEnter"},new TallenorSceneRoleAnimFlowFollowInfoByPath(RedCarpetInitCameraFocusPath,iTween.EaseType.easeOutSine),0f),
				},
				new TallenorSceneRoleAnimFlowFollowInfoBase[]{new TallenorSceneRoleAnimFlowFollowInfoByPath(RedCarpetInitCameraFollowPath,iTween.EaseType.easeOutSine)},
				1,1)
		});		
		mSceneAnimFlowInfos.Add(GameRedCarpetFlowClipType.RedCarpet_CarEnter,flowInfos);
		#endregion
		
		
		#region typeOpenDoor
		// Each region starts a new list object, so no two clip types share a list.
		flowInfos = new List<TallenorSceneRoleAnimFlowClipInfo[]>();
		flowInfos.Add(new TallenorSceneRoleAnimFlowClipInfo[]{
			new TallenorSceneRoleAnimFlowClipInfo(
				new TallenorSceneRoleAnimClipInfo[]{
					new TallenorSceneRoleAnimClipInfo(new string[]{string.Empty,"map_Limo_OpenDoor"},new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_1_OpenCarDoor",iTween.EaseType.easeInOutSine),0f),
				},
				new TallenorSceneRoleAnimFlowFollowInfoBase[]{new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_1_OpenCarDoor",iTween.EaseType.easeInOutSine)},
				1,1)
		});		
		mSceneAnimFlowInfos.Add(GameRedCarpetFlowClipType.RedCarpet_OpenDoor,flowInfos);
		#endregion
		
		
		#region typeGotoffCar
		flowInfos = new List<TallenorSceneRoleAnimFlowClipInfo[]>();
		//1
		flowInfos.Add(new TallenorSceneRoleAnimFlowClipInfo[]{
			new TallenorSceneRoleAnimFlowClipInfo(
				new TallenorSceneRoleAnimClipInfo[]{
					new TallenorSceneRoleAnimClipInfo(new string[]{"carpetShow_001",string.Empty},new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_1_CharacterGotoffCar",iTween.EaseType.easeOutBack),0f),
				},
				new TallenorSceneRoleAnimFlowFollowInfoBase[]{new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_1_CharacterGotoffCar",iTween.EaseType.easeOutBack)},
				1,1)
		});		
		mSceneAnimFlowInfos.Add(GameRedCarpetFlowClipType.RedCarpet_GotoffCar,flowInfos);
		#endregion
		
		
		#region typeCloseOfDoor
		flowInfos = new List<TallenorSceneRoleAnimFlowClipInfo[]>();
		//1
		flowInfos.Add(new TallenorSceneRoleAnimFlowClipInfo[]{
			new TallenorSceneRoleAnimFlowClipInfo(
				new TallenorSceneRoleAnimClipInfo[]{
					new TallenorSceneRoleAnimClipInfo(new string[]{"carpetPOSS_006","map_Limo_CloseDoor"},new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_1_ClosedCarDoor",iTween.EaseType.easeInOutSine),0f),
				},
				new TallenorSceneRoleAnimFlowFollowInfoBase[]{new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_1_ClosedCarDoor",iTween.EaseType.easeInOutSine)},
				1,1)
		});		
		mSceneAnimFlowInfos.Add(GameRedCarpetFlowClipType.RedCarpet_CloseDoor,flowInfos);
		#endregion
		
		#region carpetShow
		// The pose step holds five pose clips that share one focus path. It is the only step whose
		// trailing integers are 3 and 5 rather than 1 and 1.
		flowInfos = new List<TallenorSceneRoleAnimFlowClipInfo[]>();
		//1
		flowInfos.Add(new TallenorSceneRoleAnimFlowClipInfo[]{
			new TallenorSceneRoleAnimFlowClipInfo(
				new TallenorSceneRoleAnimClipInfo[]{
					new TallenorSceneRoleAnimClipInfo(new string[]{"carpetPOSS_001",string.Empty},new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_1_ShowPose",iTween.EaseType.easeInOutSine),0f),
					new TallenorSceneRoleAnimClipInfo(new string[]{"carpetPOSS_002",string.Empty},new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_1_ShowPose",iTween.EaseType.easeInOutSine),0f),
					new TallenorSceneRoleAnimClipInfo(new string[]{"carpetPOSS_003",string.Empty},new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_1_ShowPose",iTween.EaseType.easeInOutSine),0f),
					new TallenorSceneRoleAnimClipInfo(new string[]{"carpetPOSS_004",string.Empty},new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_1_ShowPose",iTween.EaseType.easeInOutSine),0f),
					new TallenorSceneRoleAnimClipInfo(new string[]{"carpetPOSS_005",string.Empty},new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_1_ShowPose",iTween.EaseType.easeInOutSine),0f),
				},
				new TallenorSceneRoleAnimFlowFollowInfoBase[]{
					new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_1_ShowPose",iTween.EaseType.easeInOutSine)
				},
				3,5)
		});		
		mSceneAnimFlowInfos.Add(GameRedCarpetFlowClipType.RedCarpet_ShowPose,flowInfos);
		#endregion
		
		#region Fans_WallOfSignin
		// Sign-in and signing are stored as two separate clip types, each with a one-name clip
		// array and no car slot. The signing camera motion is the only path in this method eased
		// linearly.
		flowInfos = new List<TallenorSceneRoleAnimFlowClipInfo[]>();
		//1
		flowInfos.Add(new TallenorSceneRoleAnimFlowClipInfo[]{
			new TallenorSceneRoleAnimFlowClipInfo(
				new TallenorSceneRoleAnimClipInfo[]{
					new TallenorSceneRoleAnimClipInfo(new string[]{"Signature_001"},new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_1_WallSignIn",iTween.EaseType.easeInOutSine),0f),
				},
				new TallenorSceneRoleAnimFlowFollowInfoBase[]{new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_1_WallSignIn",iTween.EaseType.easeInOutSine)},
				1,1)
		});		
		mSceneAnimFlowInfos.Add(GameRedCarpetFlowClipType.WallSignIn,flowInfos);
		
		//2
		flowInfos = new List<TallenorSceneRoleAnimFlowClipInfo[]>();
		//1
		flowInfos.Add(new TallenorSceneRoleAnimFlowClipInfo[]{
			new TallenorSceneRoleAnimFlowClipInfo(
				new TallenorSceneRoleAnimClipInfo[]{
					new TallenorSceneRoleAnimClipInfo(new string[]{"Signature_002"},new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_1_WallSigning",iTween.EaseType.easeInOutSine),0f),
				},
				new TallenorSceneRoleAnimFlowFollowInfoBase[]{new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_1_WallSigning",iTween.EaseType.linear)},
				1,1)
		});		
		mSceneAnimFlowInfos.Add(GameRedCarpetFlowClipType.WallSigning,flowInfos);
		#endregion
		
	}
	
	//=======Sign Animation============
	private TallenorRoleIdleAnimPlayerData mFansSignInAnimPlayerData;
	private TallenorRoleIdleAnimPlayerData mFansSigningAnimPlayerData;
	
	/// <summary>
	/// Builds two players for the fan signing animations. Each uses SpecialOneByOneOnce mode with
	/// 1f, a null base idle and a list holding one clip.
	/// </summary>
	private void InitSceneSignAnimInfos(){
		List<TallenorRoleIdleAnimData> signAnimDatas = null;
		//
		signAnimDatas = new List<TallenorRoleIdleAnimData>();
		signAnimDatas.Add(new TallenorRoleIdleAnimData("sign_in",null,null));
		mFansSignInAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce,1f,
		null,signAnimDatas,null,null);
		//
		signAnimDatas = new List<TallenorRoleIdleAnimData>();
		signAnimDatas.Add(new TallenorRoleIdleAnimData("signing",null,null));
		mFansSigningAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce,1f,
		null,signAnimDatas,null,null);
	}
	
	/// <summary>
	/// Both players exist only after Init; before that these getters return null.
	/// </summary>
	public TallenorRoleIdleAnimPlayerData FansSignInAnimPlayerData{get{return mFansSignInAnimPlayerData;}}
	public TallenorRoleIdleAnimPlayerData FansSigningAnimPlayerData{get{return mFansSigningAnimPlayerData;}}
	
	//=======Invitation Opportunity============
	
	//====
	private string mInvitationRemainngTimesKey = "invitation_remaining_times";
	/// <summary>
	/// Stores the count under the hash of the key name and writes a check value next to it. The
	/// check is the hash of EncryptionPrefix followed by the count's decimal text; for a count of
	/// 2, it is the hash of the prefix with "2" appended. InvitationLoadRemainingTimes recomputes
	/// the same hash and keeps the count only on a match. Nothing is flushed here; SaveRecord does
	/// that.
	/// </summary>
	private void InvitationSaveRemainingTimes(){
		//=====
		string key = mInvitationRemainngTimesKey.GetHashCode().ToString();
		PlayerPrefs.SetInt(key,mInvitationRemainingTimes);
		
		//====
		string verificationKey = (mInvitationRemainngTimesKey + "_verification").GetHashCode().ToString();
		int hashCodeString = (EncryptionPrefix + mInvitationRemainingTimes.ToString()).GetHashCode();
		PlayerPrefs.SetInt(verificationKey,hashCodeString);
	}
	
	//=====
	private void InvitationLoadRemainingTimes(){
		// A missing key means there is no record yet. The count starts at 1 and is written with
		// its check value at once.
		string key = mInvitationRemainngTimesKey.GetHashCode().ToString();
		if(!PlayerPrefs.HasKey(key)){
			mInvitationRemainingTimes = 1;
			InvitationSaveRemainingTimes();
			return;
		}
		int times = PlayerPrefs.GetInt(key);
		//=====
		string verificationKey = (mInvitationRemainngTimesKey + "_verification").GetHashCode().ToString();
		int hashCodeString = (EncryptionPrefix + times.ToString()).GetHashCode();
		// On a mismatch the field is left as it was, which on a fresh instance is 0. A count whose
		// check fails therefore yields no invitations, not the starting 1.
		if(hashCodeString == PlayerPrefs.GetInt(verificationKey)){
			mInvitationRemainingTimes = times;
		}
	}
	
	public bool InvitationTimesLimitationIsReleased{
		// int.MaxValue marks the limit as lifted. It is saved and checked like any other count, so
		// it survives later loads.
		get{return mInvitationRemainingTimes == int.MaxValue;}
	}
	
	public void InvitationReleaseRemainingTimesLimitation(){
		// Once released, the count stays at int.MaxValue; InvitationAddRemainingTimes also returns
		// early in that state. The early return here avoids rewriting the same value.
		if(InvitationTimesLimitationIsReleased) return;
		mInvitationRemainingTimes = int.MaxValue;
		InvitationSaveRemainingTimes();
	}
	//=======
	private int mInvitationRemainingTimes; //<第N此赞助获得进入广告牌场景的次数
	//======
	public bool InvitationHasRemainingTimes{
		get{
			if(InvitationTimesLimitationIsReleased) return true;
			// A count of zero or below means no invitations are left.
			return mInvitationRemainingTimes > 0;
		}
	}
	
	/// <summary>
	/// Raw count. While the limit is lifted this reads int.MaxValue, a state that
	/// InvitationTimesLimitationIsReleased identifies.
	/// </summary>
	public int InvitationRemainingTimes{get{return mInvitationRemainingTimes;}}
	
	/// <summary>
	/// A negative pTimes lowers the count. Every change is saved at once with a new check value,
	/// but not flushed.
	/// </summary>
	public void InvitationAddRemainingTimes(int pTimes){
		if(InvitationTimesLimitationIsReleased) return;
		mInvitationRemainingTimes += pTimes;
		InvitationSaveRemainingTimes();
	}
	
	//========Daily Present=============
	//记录最后一次获得每日礼物的日期
	//====
	private string mDailyPresentLastDayKey = "daily_present_last_date";
	/// <summary>
	/// Records today as the last present date. If the stored text already equals today's short date
	/// it returns. Otherwise it writes the date, plus a check value stored as a string: the hash of
	/// EncryptionPrefix followed by the date text. The text comes from ToShortDateString, so its
	/// format follows the device's current culture.
	/// </summary>
	public void DailyPresentSaveDate(){
		string key = mDailyPresentLastDayKey.GetHashCode().ToString();
		string lastDate = PlayerPrefs.GetString(key);
		string today = System.DateTime.Today.ToShortDateString();
		if(lastDate == today) return;
		
		//=========
		PlayerPrefs.SetString(key,today);
		//===
		string verificationKey = (mDailyPresentLastDayKey + "_verification").GetHashCode().ToString();
		string hashString = (EncryptionPrefix + today).GetHashCode().ToString();
		PlayerPrefs.SetString(verificationKey,hashString);
	}
	
	//==计算最后日期与现在日期的相隔日期,两者日期相同返回0============
	public int DailyPresentIntervalDays{
		// Days from the stored date to today: a date saved yesterday gives 1, one saved a week ago
		// gives 7. It returns 0 when nothing is stored, the text does not parse, or the check
		// fails. A missing record and a same-day record therefore look the same, and a stored date
		// later than today gives a negative count.
		get{
			//=========
			string key = mDailyPresentLastDayKey.GetHashCode().ToString();
			string lastDateStr = PlayerPrefs.GetString(key);
			//=========
			if(string.IsNullOrEmpty(lastDateStr)) return 0;
			//========
			System.DateTime lastDate; 
			// TryParse reads with the current culture, so a date written under another culture may
			// parse differently or fail and give 0.
			if(!System.DateTime.TryParse(lastDateStr,out lastDate)) return 0;
			//==============
			string verificationKey = (mDailyPresentLastDayKey + "_verification").GetHashCode().ToString();
			string hashString = (EncryptionPrefix + lastDateStr).GetHashCode().ToString();
			// The check is recomputed from the raw stored text rather than the parsed date, so it
			// matches exactly what DailyPresentSaveDate hashed.
			if(hashString != PlayerPrefs.GetString(verificationKey)) return 0;
			//=============
			return (System.DateTime.Today - lastDate).Days;
		}
	}
	
	//========Scene Allow To Enter============
	//====
	private string mSceneAllowEnterKey = "scene_allow_enter_id";
	/// <summary>
	/// Per-scene unlock flags. InitStoreProductInfos builds the table, LoadSceneLimitation can set
	/// entries to true from saved data, and ReleaseSceneAllowEnter changes them at run time.
	/// </summary>
	private Dictionary<GameSceneId,bool> mSceneAllowEnterLimitation;
	/// <summary>
	/// SelectPlace opens while invitations remain, even if its unlock flag is false. Every other
	/// scene, and SelectPlace with no invitations left, falls through to the stored flag.
	/// </summary>
	public bool IsSceneAllowEnter(GameSceneId pSceneId){
		if(pSceneId == GameSceneId.SelectPlace && InvitationHasRemainingTimes){
			return true;
		}
		return IsSceneReleasedAllowEnter(pSceneId);
	}
	
	/// <summary>
	/// Scenes missing from the limitation table are always open. InitStoreProductInfos lists only
	/// Spa, Photo and SelectPlace, each starting locked.
	/// </summary>
	public bool IsSceneReleasedAllowEnter(GameSceneId pSceneId){
			if(mSceneAllowEnterLimitation.ContainsKey(pSceneId)){
				return mSceneAllowEnterLimitation[pSceneId];
			}
			return true;
	}
	
	/// <summary>
	/// Sets and saves the flag for each scene in turn. For SelectPlace the invitation limit is also
	/// lifted, whatever pAllowEnter is.
	/// </summary>
	public void ReleaseSceneAllowEnter(GameSceneId[] pSceneIds,bool pAllowEnter){
		//=======================
		foreach(GameSceneId id in pSceneIds){			
			mSceneAllowEnterLimitation[id] = pAllowEnter;
			//======
			if(id == GameSceneId.SelectPlace){
				InvitationReleaseRemainingTimesLimitation();
			}
			SaveSceneLimitation(id,pAllowEnter);
		}		
	}
	//============Save and load record=================
	private void LoadSceneLimitation(){
		// The keys are copied into a list first because the loop assigns through the dictionary
		// indexer. Changing a dictionary while enumerating its Keys can throw
		// InvalidOperationException.
		List<GameSceneId> keyList = new List<GameSceneId>();
		//=======================
		keyList.AddRange(mSceneAllowEnterLimitation.Keys);
		foreach(GameSceneId id in keyList){
			//====
			string key = MakeSceneAllowEnterKey(id);
			//=========
			if(!PlayerPrefs.HasKey(key)) continue;
			// Only a non-zero stored value with a matching check unlocks a scene. A stored 0 or a
			// failed check leaves the flag false, as InitStoreProductInfos set it, so loading
			// never sets a flag to false itself.
			int isUnlocked = PlayerPrefs.GetInt(key);
			if(isUnlocked != 0) {
				//验证数据有效性
				string verificationKey = (key + "_verification").GetHashCode().ToString();
				int hashCodeString = (EncryptionPrefix + isUnlocked.ToString()).GetHashCode();
				if(hashCodeString == PlayerPrefs.GetInt(verificationKey)){
					mSceneAllowEnterLimitation[id] = true;
				}
			}
		}
	}
	
	private void SaveSceneLimitation(GameSceneId pSceneId,bool pAllowEnter){
		//===============
		string key = MakeSceneAllowEnterKey(pSceneId);
		// Flags are stored as 1 or 0, and the check value hashes the prefix followed by that
		// digit.
		int isUnlocked = pAllowEnter == true? 1 : 0;
		PlayerPrefs.SetInt(key,isUnlocked);
		//=========
		string verificationKey = (key + "_verification").GetHashCode().ToString();
		int hashCodeString = (EncryptionPrefix + isUnlocked.ToString()).GetHashCode();
		PlayerPrefs.SetInt(verificationKey,hashCodeString);
	}
	
	/// <summary>
	/// Joins the key base and the scene enum's name, so GameSceneId.Spa gives
	/// "scene_allow_enter_id_Spa". It returns that string's hash code as text. Renaming an enum
	/// member therefore changes its saved key.
	/// </summary>
	private string MakeSceneAllowEnterKey(GameSceneId pSceneId){
		string str = string.Format("{0}_{1}",mSceneAllowEnterKey,pSceneId);
		return str.GetHashCode().ToString();
	}
	
	//========Ads============
	//====
	private string mRemoveAdsStateKey = "remove_ads";
	private bool mAdsIsRemoved;
	public bool AdsIsRemoved{get{return mAdsIsRemoved;}}
	
	/// <summary>
	/// A one-way switch: nothing here sets it back to false, and a repeat call returns without
	/// writing.
	/// </summary>
	public void RemoveAds(){
		if(mAdsIsRemoved){return;}
		mAdsIsRemoved = true;
		SaveRemoveAdsState(mAdsIsRemoved);
	}
	
	//save
	private void SaveRemoveAdsState(bool pRemoveAds){
		//===
		string key = mRemoveAdsStateKey.GetHashCode().ToString();
		// Stored as 1 or 0; LoadRemoveAdsState treats only 1 as removed.
		int value = pRemoveAds == true? 1 : 0;
		PlayerPrefs.SetInt(key,value);
		//====
		string verificationKey = (mRemoveAdsStateKey + "_verification").GetHashCode().ToString();
		int hashCodeString = (EncryptionPrefix + value.ToString()).GetHashCode();
		
		PlayerPrefs.SetInt(verificationKey,hashCodeString);
	}
	
	//load
	private void LoadRemoveAdsState(){
		// Reset first, so a missing key and a failed check both leave ads not removed.
		mAdsIsRemoved = false;
		//===
		string key = mRemoveAdsStateKey.GetHashCode().ToString();
		if(!PlayerPrefs.HasKey(key)) return;
		//===
		int value = PlayerPrefs.GetInt(key);
		//===
		string verificationKey = (mRemoveAdsStateKey + "_verification").GetHashCode().ToString();
		int hashCodeString = (EncryptionPrefix + value.ToString()).GetHashCode();
		if(hashCodeString == PlayerPrefs.GetInt(verificationKey)){
			// Only a stored 1 counts as removed. Any other value with a valid check gives false.
			mAdsIsRemoved = value == 1? true : false;//==1 和 ==0以外的情况就是数据不是预期的数据
		}	
	}
	//======StoreProduct=========
	private List<TallenorStoreProductItemData> mStoreProductDatas;
	private Dictionary<GameStoreProductId,TallenorStoreProductItemData> mHiddenProductDatas;
	/// <summary>
	/// Rebuilds the scene limitation table and the product list, clearing them if they already
	/// exist so a second Init adds no duplicates. The three listed scenes start locked here, and
	/// LoadSceneLimitation may unlock them later. Every product is built with EncryptionPrefix, and
	/// no earlier Init step reads the prefix, so during Init the UUID is first fetched here.
	/// </summary>
	private void InitStoreProductInfos(){
		#region scene-enter-limitation
		//===============
		if(mSceneAllowEnterLimitation == null){
			mSceneAllowEnterLimitation = new Dictionary<GameSceneId,bool>();
		}
		else{
			// Clear keeps the same dictionary, so the Add calls that follow do not hit duplicate
			// keys on a repeat Init.
			mSceneAllowEnterLimitation.Clear();
		}
		//=====return spa dress room===
		mSceneAllowEnterLimitation.Add(GameSceneId.Spa,false);
		mSceneAllowEnterLimitation.Add(GameSceneId.Photo,false);
		//======
		mSceneAllowEnterLimitation.Add(GameSceneId.SelectPlace,false);
		//====
		#endregion
		//===============================================
		GamePluginManager mgr = GamePluginManager.ShareManager;
		TallenorStoreProductItemData data = null;
		// The list object is kept and emptied rather than replaced when it already exists.
		if(mStoreProductDatas == null){
			mStoreProductDatas = new List<TallenorStoreProductItemData>();
		}
		else{
			mStoreProductDatas.Clear();
		}
		//======
		string[] dressModels = new string[]{
			"model_basic_002",
			"model_dress_002",
			"model_tops_002",
			"model_skirt_002",
			"model_pants_002",
			"model_hair_002",
			"model_suit_002",
			"model_accessories_002",
			"model_vmask_002",
			"model_glasses_002",
			"model_necklace_002",
			"model_earring_002",
			"model_stocking_002",
			"model_shoes_002",
			"model_wings_002",
			"model_fur_002",
			"model_glove_002",
			"model_makeup_002"};
		
		// Unlock_All bundles four contents: all eighteen dress model packs, the invitation limit,
		// the SelectPlace, Spa and Photo scene unlocks, and ad removal. Each product's bundle id
		// comes from the plugin manager, and PurchaseStoreProduct matches purchases against it.
		data = new TallenorStoreProductItemData(EncryptionPrefix,mgr.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All),
			"txt_store_product_title_01",new TallenorUISpriteButtonData(string.Empty,string.Empty),
			string.Empty,new TallenorStoreProductItemContentBaseData[]{
			new GameStoreProductItemContentDressModelPackData(dressModels),
			new GameStoreProductItemContentInvitationLimitationData(),
			new GameStoreProductItemContentSceneLimitationData(new GameSceneId[]{GameSceneId.SelectPlace,GameSceneId.Spa,GameSceneId.Photo}),
			new GameStoreProductItemContentRemoveAdsData()});
		mStoreProductDatas.Add(data);
		
		//========
		data = new TallenorStoreProductItemData(EncryptionPrefix,mgr.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Dance),
			"txt_store_product_title_02",new TallenorUISpriteButtonData(string.Empty,string.Empty),
			string.Empty,new TallenorStoreProductItemContentBaseData[]{
			new GameStoreProductItemContentSceneLimitationData(new GameSceneId[]{GameSceneId.SelectPlace}),
		});
		
		// The SceneLimitation_Dance product holds one content: the SelectPlace scene unlock, which
		// is also the scene gated by invitations.
		mStoreProductDatas.Add(data);
		
		data = new TallenorStoreProductItemData(EncryptionPrefix,mgr.StoreProductBundleIdentifier(GameStoreProductId.Dresses),
			"txt_store_product_title_05",new TallenorUISpriteButtonData(string.Empty,string.Empty),
			string.Empty,new TallenorStoreProductItemContentBaseData[]{
			new GameStoreProductItemContentDressModelPackData(dressModels)});
		// The Dresses product holds only the eighteen model packs it shares with Unlock_All.
		mStoreProductDatas.Add(data);
		
		data = new TallenorStoreProductItemData(EncryptionPrefix,mgr.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Spa),
			"txt_store_product_title_03",new TallenorUISpriteButtonData(string.Empty,string.Empty),
			string.Empty,new TallenorStoreProductItemContentBaseData[]{
			new GameStoreProductItemContentSceneLimitationData(new GameSceneId[]{GameSceneId.Spa})});
		
		mStoreProductDatas.Add(data);
		
		data = new TallenorStoreProductItemData(EncryptionPrefix,mgr.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Photo),
			"txt_store_product_title_04",new TallenorUISpriteButtonData(string.Empty,string.Empty),
			string.Empty,new TallenorStoreProductItemContentBaseData[]{
			new GameStoreProductItemContentSceneLimitationData(new GameSceneId[]{GameSceneId.Photo})});
		
		mStoreProductDatas.Add(data);
		//=======
		data = new GameStoreProductItemData(EncryptionPrefix,mgr.StoreProductBundleIdentifier(GameStoreProductId.RemoveAds),
			"txt_store_remove_ads",new TallenorUISpriteButtonData(string.Empty,string.Empty),
			string.Empty,new TallenorStoreProductItemContentBaseData[]{
			new GameStoreProductItemContentRemoveAdsData()},
			"txt_store_no_ads");
		// The ad-removal product is built as GameStoreProductItemData, which fits the list's item
		// type. It is the only product that takes an extra text key as its last argument.
		mStoreProductDatas.Add(data);
		
		// Hidden products are kept apart from the listed ones and are looked up by product id
		// through HiddenStoreData. This method only creates or empties the table.
		if(mHiddenProductDatas == null){
			mHiddenProductDatas = new Dictionary<GameStoreProductId,TallenorStoreProductItemData>();
		}
		else{
			mHiddenProductDatas.Clear();
		}
		
	}
	
	public List<TallenorStoreProductItemData> StoreProductDatas{
		get{return mStoreProductDatas;}
	}
	
	/// <summary>
	/// Returns null for an id with no hidden entry.
	/// </summary>
	public TallenorStoreProductItemData HiddenStoreData(GameStoreProductId pProductId){
		if(!mHiddenProductDatas.ContainsKey(pProductId)) return null;
		return mHiddenProductDatas[pProductId];
	}
	
	/// <summary>
	/// Finds the first listed product whose bundle id equals the given string, calls its Purchase
	/// and flushes PlayerPrefs. The break stops at the first match. Hidden products are not
	/// searched, and an unknown id does nothing.
	/// </summary>
	public void PurchaseStoreProduct(string pProductBundleId){
		foreach(TallenorStoreProductItemData data in mStoreProductDatas){
			if(data.BundleId == pProductBundleId){
				data.Purchase();
				SaveRecord();
				break;
			}
		}
	}
	//=======Main Character============
	//==========Name=========
	public string CharacterRootBoneName{get{return "doll";}}
	//=======Animation=======
	//dress配置
	private TallenorRoleIdleAnimPlayerData mCharacterDressPoseAnimPlayerData;
	//dress催妆前配置
	private TallenorRoleIdleAnimPlayerData mCharacterDressWithStickPoseAnimPlayerData;
	
	//makeup配置
	private TallenorRoleIdleAnimPlayerData mCharacterMakeupPoseAnimPlayerData;
	//Spa的眼部配置
	private TallenorRoleIdleAnimPlayerData mCharacterSpaEyeAnimPlayerData;
	//Spa的SPA服务
	private TallenorRoleIdleAnimPlayerData mCharacterSpaAnimPlayerData;
	//Photo pose 合照姿势配置
	private TallenorRoleIdleAnimPlayerData mCharacterPhotoPoseAnimPlayerData;
	//Dance pose 舞厅配置
	private TallenorRoleIdleAnimPlayerData mCharacterDancePoseAnimPlayerData;
	//entrance pose
	private TallenorRoleIdleAnimPlayerData[] mCharacterDanceEntancePoseAnimPlayerDatas;
	
	//Photo with stick 合照姿势配置
	private TallenorRoleIdleAnimPlayerData mCharacterPhotoWithStickPoseAnimPlayerData;
	
	private TallenorRoleIdleAnimPlayerData mCharacterDanceMusicAnimPlayerData;
	
		//红毯姿势配置
	private TallenorRoleIdleAnimPlayerData mCharacterRedCarpetAnimPlayerData;
	//红毯随机
	private TallenorRoleIdleAnimPlayerData mCharacterRedCarpetPoseOneByOneData;
	//红毯随机
	private TallenorRoleIdleAnimPlayerData mCharacterRedCarpetGetOffData;
	
	private TallenorRoleIdleAnimPlayerData mCharacterCupIdelAnimPlayerData;
	private TallenorRoleIdleAnimPlayerData mCharacterCupPoseAnimPlayerData;
	private TallenorRoleIdleAnimPlayerData mCharacterCupAwardAnimPlayerData;
	private TallenorRoleIdleAnimPlayerData mCharacterCupLoseAnimPlayerData;
	
	/// <summary>
	/// Base idle clips that most pose players take as their first clip argument. The stick variant
	/// carries an empty clip name.
	/// </summary>
	private TallenorRoleIdleAnimData mCharacterBasicIdleAnimData;
	private TallenorRoleIdleAnimData mCharacterWithStickBasicIdleAnimData;

	/// <summary>
	/// The pose player getters return null until InitMainCharacerInfos has run.
	/// </summary>
	public TallenorRoleIdleAnimPlayerData CharacterDressPoseAnimPlayerData{get{return mCharacterDressPoseAnimPlayerData;}}
	public TallenorRoleIdleAnimPlayerData CharacterDressWithStickPoseAnimPlayerData{get{return mCharacterDressWithStickPoseAnimPlayerData;}}
	public TallenorRoleIdleAnimPlayerData CharacterMakeupPoseAnimPlayerData{get{return mCharacterMakeupPoseAnimPlayerData;}}
	public TallenorRoleIdleAnimPlayerData CharacterSpaEyeAnimPlayerData{get{return mCharacterSpaEyeAnimPlayerData;}}
	public TallenorRoleIdleAnimPlayerData CharacterSpaAnimPlayerData{get{return mCharacterSpaAnimPlayerData;}}
	public TallenorRoleIdleAnimPlayerData CharacterPhotoPoseAnimPlayerData{get{return mCharacterPhotoPoseAnimPlayerData;}}
	public TallenorRoleIdleAnimPlayerData CharacterDancePoseAnimPlayerData{get{return mCharacterDancePoseAnimPlayerData;}}
	public TallenorRoleIdleAnimPlayerData[] CharacterDanceEntancePoseAnimPlayerDatas{get{return mCharacterDanceEntancePoseAnimPlayerDatas;}}
	
	public TallenorRoleIdleAnimPlayerData CharacterPhotoWithStickPoseAnimPlayerData{get{return mCharacterPhotoWithStickPoseAnimPlayerData;}}
	public TallenorRoleIdleAnimPlayerData CharacterDanceMusicAnimPlayerData{get{return mCharacterDanceMusicAnimPlayerData;}}
	
	public TallenorRoleIdleAnimPlayerData CharacterRedCarpetAnimPlayerData{get{return mCharacterRedCarpetAnimPlayerData;}}
	
	public TallenorRoleIdleAnimPlayerData CharacterRedCarpetOneByOnePlayerData{get{return mCharacterRedCarpetPoseOneByOneData;}}
	public TallenorRoleIdleAnimPlayerData CharacterRedCarpetGetOffData{get{return mCharacterRedCarpetGetOffData;}}
	
	public TallenorRoleIdleAnimPlayerData CharacterCupIdelAnimPlayerData{get{return mCharacterCupIdelAnimPlayerData;}}
	public TallenorRoleIdleAnimPlayerData CharacterCupPoseAnimPlayerData{get{return mCharacterCupPoseAnimPlayerData;}}
	public TallenorRoleIdleAnimPlayerData CharacterCupAwardPlayerData{get{return mCharacterCupAwardAnimPlayerData;}}
	public TallenorRoleIdleAnimPlayerData CharacterCupLosePlayerData{get{return mCharacterCupLoseAnimPlayerData;}}
	
	/// <summary>
	/// Public single clips that other code reads directly. They are created in
	/// InitMainCharacerInfos and stay null until Init runs.
	/// </summary>
	public TallenorRoleIdleAnimData mCharacterBow;
	public TallenorRoleIdleAnimData mCharacterReBow;
	public TallenorRoleIdleAnimData mCharacterLookUp;
	public TallenorRoleIdleAnimData mCharacterReLookUp;
	public TallenorRoleIdleAnimData mCharacterClosedEyes;
	public TallenorRoleIdleAnimData mCharacterOpenEyes;
	public TallenorRoleIdleAnimData mCharacterPain;
	public TallenorRoleIdleAnimData mCharacterSmell;
	public TallenorRoleIdleAnimData mCharacterLeftORRight;
	public TallenorRoleIdleAnimData mCharacterOpenEyeAfterSteam;
	public TallenorRoleIdleAnimData mCharacterCloseEyeAfterSteam;
	public TallenorRoleIdleAnimData mCharacterFaceIdleAnimData;
	//
	public TallenorRoleIdleAnimData mCharacterOnStickAppear;
	public TallenorRoleIdleAnimData mCharacterOnStickDisappear;
	public GameObject mLastStickObj;
	//===========
	private TallenorRoleIdleAnimData mCharacterDanceMusicAnimData;
	private TallenorRoleIdleAnimData mCharacterAwardAnimData;
    public TallenorRoleIdleAnimData[] mCharacterDanceEntanceAnimDatas;
    //==
    //Dress Pose
	private List<TallenorRoleIdleAnimData> mCharacterDressPoseAnimDatas;
	//Dress催妆前Pose
	private List<TallenorRoleIdleAnimData> mCharacterDressWithStickPoseAnimDatas;
	//Makeup Pose
	private List<TallenorRoleIdleAnimData> mCharacterMakeupPoseAnimDatas;
	//spa eye Pose
	private List<TallenorRoleIdleAnimData> mCharacterSpaEyePoseAnimDatas;
	//spa Pose
	private List<TallenorRoleIdleAnimData> mCharacterSpaPoseAnimDatas;
	//Red Carpet Pose
	private List<TallenorRoleIdleAnimData> mCharacterCarpetPoseAnimDatas;
	//getOff Pose
	private List<TallenorRoleIdleAnimData> mCharacterGetOffAnimDatas;
	//Red Carpet wave Pose 
	private List<TallenorRoleIdleAnimData> mCharacterCarpetWaveAnimDatas;
	//patt Pose
	private List<TallenorRoleIdleAnimData> mCharacterPhotoPoseAnimDatas;
	//Dance Pose
	private List<TallenorRoleIdleAnimData> mCharacterDancePoseAnimDatas;
	
	private List<TallenorRoleIdleAnimData> mCharacterWalkStopAnimDatas;
	
	private List<TallenorRoleIdleAnimData> mCharacterCupRandomAnimDatas;
	private List<TallenorRoleIdleAnimData> mCharacterLoseAnimDatas;
	
	/// <summary>
	/// Creates the character's single clips, then groups clips into player data. Most players take
	/// a mode, a float, a base idle clip and a list of special clips. SpecialOneByOneOnce players
	/// such as the dance entrances take one base clip and no list. Makeup and spa players use the
	/// face_breathe idle, while dress, photo, dance, red carpet and cup players use breathe. The
	/// method also builds the spa mark position tables, their flags and the scene name table.
	/// </summary>
	private void InitMainCharacerInfos(){
		mCharacterBasicIdleAnimData = new TallenorRoleIdleAnimData("breathe",null,null);
		mCharacterWithStickBasicIdleAnimData = new TallenorRoleIdleAnimData(string.Empty,null,null);
		mCharacterFaceIdleAnimData = new TallenorRoleIdleAnimData("face_breathe",null,null);
		
		mCharacterDanceMusicAnimData = new TallenorRoleIdleAnimData("dance",null,null);
		mCharacterAwardAnimData = new TallenorRoleIdleAnimData(string.Empty,null,null);
	    // Three entrance clips; their indexes line up with the three entrance players built
	    // further down.
	    mCharacterDanceEntanceAnimDatas = new TallenorRoleIdleAnimData[3];
	    mCharacterDanceEntanceAnimDatas[0] = new TallenorRoleIdleAnimData("entrance01",null,null);
	    mCharacterDanceEntanceAnimDatas[1] = new TallenorRoleIdleAnimData("entrance02",null,null);
	    mCharacterDanceEntanceAnimDatas[2] = new TallenorRoleIdleAnimData("entrance03",null,null);
		mCharacterBow = new TallenorRoleIdleAnimData("face_headdown",null,null);
		mCharacterReBow = new TallenorRoleIdleAnimData("face_headdown0",null,null);
		mCharacterLookUp = new TallenorRoleIdleAnimData("face_headup",null,null);
		mCharacterReLookUp = new TallenorRoleIdleAnimData("face_headup0",null,null);
		mCharacterClosedEyes = new TallenorRoleIdleAnimData("face_closeeyes",null,null);
		mCharacterOpenEyes = new TallenorRoleIdleAnimData("face_openeyes",null,null);
		// Spa reaction clips carry audio data. The open-eyes and close-eyes clips after steam
		// share one audio id.
		mCharacterPain = new TallenorRoleIdleAnimData("spa_pain",new TallenorRoleIdleAnimAudioData("3.17",false),null);
		mCharacterSmell = new TallenorRoleIdleAnimData("spa_perfume",new TallenorRoleIdleAnimAudioData("3.14",false),null);
		mCharacterLeftORRight = new TallenorRoleIdleAnimData("spa_look",new TallenorRoleIdleAnimAudioData("3.6",false),null);
		mCharacterOpenEyeAfterSteam = new TallenorRoleIdleAnimData("spa_zhengmian0",new TallenorRoleIdleAnimAudioData("3.16",false),null);
		mCharacterCloseEyeAfterSteam = new TallenorRoleIdleAnimData("spa_zhengmian",new TallenorRoleIdleAnimAudioData("3.16",false),null);
		//==========Dress======
		mCharacterDressPoseAnimDatas = new List<TallenorRoleIdleAnimData>();
		List<TallenorRoleIdleAnimAppendContentData> appendDatas = new List<TallenorRoleIdleAnimAppendContentData>();
		
		// Five dress poses, each with its own audio id, used by the dress player in
		// SpecialRandomDifferently mode with 0.4f.
		mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("shangzhuangshow",new TallenorRoleIdleAnimAudioData("3.3",false),null));
		mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("xiazhuangshow",new TallenorRoleIdleAnimAudioData("3.4",false),null));
		mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("turn",new TallenorRoleIdleAnimAudioData("3.2",false),null));
		mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("hi",new TallenorRoleIdleAnimAudioData("3.1",false),null));
		mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("shakehead",new TallenorRoleIdleAnimAudioData("3.5",false),null));
		//
		mCharacterDressPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,0.4f,
		mCharacterBasicIdleAnimData,mCharacterDressPoseAnimDatas,null,null);
		
		//==========Dress催妆前======
		mCharacterDressWithStickPoseAnimDatas = new List<TallenorRoleIdleAnimData>();
		
		// The with-stick dress player gets an empty special list and an empty-named base idle. The
		// photo-with-stick player below reuses the same list object, so adding a clip to it
		// changes both players.
		mCharacterDressWithStickPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,0.4f,
		mCharacterWithStickBasicIdleAnimData,mCharacterDressWithStickPoseAnimDatas,null,null);

		
		//==========Makeup======
		mCharacterMakeupPoseAnimDatas = new List<TallenorRoleIdleAnimData>();
		//=======
		mCharacterMakeupPoseAnimDatas.Add(new TallenorRoleIdleAnimData("face_look",new TallenorRoleIdleAnimAudioData("3.6",false),null));
		mCharacterMakeupPoseAnimDatas.Add(new TallenorRoleIdleAnimData("face_shakehead",new TallenorRoleIdleAnimAudioData("3.7",false),null));
		mCharacterMakeupPoseAnimDatas.Add(new TallenorRoleIdleAnimData("face_sing",new TallenorRoleIdleAnimAudioData("3.2",false),null));

		// The makeup player combines the face_breathe base idle with three face clips.
		mCharacterMakeupPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,0.5f,
		mCharacterFaceIdleAnimData,mCharacterMakeupPoseAnimDatas,null,null);
		//==========Spa=========
		mCharacterSpaPoseAnimDatas = new List<TallenorRoleIdleAnimData>();
		
		mCharacterSpaPoseAnimDatas.Add(new TallenorRoleIdleAnimData("facenod",new TallenorRoleIdleAnimAudioData("3.8",false),null));
		mCharacterSpaPoseAnimDatas.Add(new TallenorRoleIdleAnimData("facelookhappy",new TallenorRoleIdleAnimAudioData("3.9",false),null));
		mCharacterSpaPoseAnimDatas.Add(new TallenorRoleIdleAnimData("facehi",new TallenorRoleIdleAnimAudioData("3.10",false),null));
		
		mCharacterSpaEyePoseAnimDatas = new List<TallenorRoleIdleAnimData>();
		
		//已经改成了只有一个面部，不会动到脸和眼睛的部分。
		mCharacterSpaEyePoseAnimDatas.Add(new TallenorRoleIdleAnimData("face_breathe",null,null));
		
		// The spa eye player's only special clip is face_breathe, the same clip as its base idle.
		mCharacterSpaEyeAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,0.8f
		,mCharacterFaceIdleAnimData,mCharacterSpaEyePoseAnimDatas,null,null);
		//
		mCharacterSpaAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,0.5f,
		mCharacterFaceIdleAnimData,mCharacterSpaPoseAnimDatas,null,null);
		//==========Photo Pose=========
		mCharacterPhotoPoseAnimDatas = new List<TallenorRoleIdleAnimData>();
		
		mCharacterPhotoPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose1",new TallenorRoleIdleAnimAudioData("3.11",false),null));
		mCharacterPhotoPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose2",new TallenorRoleIdleAnimAudioData("3.12",false),null));
		mCharacterPhotoPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose3",new TallenorRoleIdleAnimAudioData("3.13",false),null));
		mCharacterPhotoPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose4",null,null));
		mCharacterPhotoPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose5",null,null));
		
		mCharacterPhotoPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,0.6f,
		mCharacterBasicIdleAnimData,mCharacterPhotoPoseAnimDatas,null,null);
		
		
		
		
		//==========Dance Pose=========
		mCharacterDancePoseAnimDatas = new List<TallenorRoleIdleAnimData>();
		
		// Three dance pose clips go under the breathe base idle in the dance pose player.
		mCharacterDancePoseAnimDatas.Add(new TallenorRoleIdleAnimData("entrance01circle",null,null));
		mCharacterDancePoseAnimDatas.Add(new TallenorRoleIdleAnimData("entrance02circle",null,null));
		mCharacterDancePoseAnimDatas.Add(new TallenorRoleIdleAnimData("entrance03circle",null,null));
		
		mCharacterDancePoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,0.6f,
		mCharacterBasicIdleAnimData,mCharacterDancePoseAnimDatas,null,null);
		
		
		// One entrance player per entrance clip. The loop bound of 3 matches the size of
		// mCharacterDanceEntanceAnimDatas.
		mCharacterDanceEntancePoseAnimPlayerDatas = new TallenorRoleIdleAnimPlayerData[3];
		
		for (int i=0; i<3;i++)
		{
			mCharacterDanceEntancePoseAnimPlayerDatas[i] =  new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce,-1f,
			mCharacterDanceEntanceAnimDatas[i],null,null,null);
		}
		
		// The dance music player has no special list; its only clip is the dance base clip, with
		// the same mode and -1f as the entrance players.
		mCharacterDanceMusicAnimPlayerData =  new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce,-1f,
		mCharacterDanceMusicAnimData,null,null,null);
		
		
		
		//==========Photo with Stick Pose=========
		mCharacterPhotoWithStickPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,0.6f,
			mCharacterWithStickBasicIdleAnimData,mCharacterDressWithStickPoseAnimDatas,null,null);
		
		//=========Red Carpet=========
		
		mCharacterRedCarpetAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,0.1f,
		mCharacterBasicIdleAnimData,mCharacterCarpetPoseAnimDatas,null,null);

		mCharacterRedCarpetPoseOneByOneData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOne,1.0f,mCharacterBasicIdleAnimData,mCharacterCarpetPoseAnimDatas,null,null);
		
		mCharacterRedCarpetGetOffData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOne,1.0f,mCharacterBasicIdleAnimData,mCharacterGetOffAnimDatas,null,null);
		
		
		mCharacterCupIdelAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce,-1f,
		mCharacterBasicIdleAnimData,null,null,null);
		
		mCharacterCupPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,1f,mCharacterBasicIdleAnimData,mCharacterCarpetPoseAnimDatas,null,null);
		
		
		// The award player's base clip has an empty name.
		mCharacterCupAwardAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce,-1f,
		mCharacterAwardAnimData,null,null,null);
		mCharacterCupLoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOne,1.0f,mCharacterBasicIdleAnimData,mCharacterLoseAnimDatas,null,null);
		
		//
		mRandPimplePos = new float[,]{
			{0.42089844f,0.36816406f},//eye
			{0.36523438f,0.4404297f},
			{0.49804688f,0.6425781f},
			{0.57421875f,0.63671875f},
			{0.6484375f,0.42578125f},//eye
			{0.5683594f,0.55859375f}
		};
		mIsCanEaserPimple = new bool[10];
		// Six flags, one per row of the pimple position table. Each row is an (x, y) pair of
		// fractions between 0 and 1.
		mIsOverPimple = new bool[6];
		mRandMaskMarkPos = new float[,]{
			{0.4638672f,0.64746094f},
			{0.64160156f,0.6435547f},
			{0.44433594f,0.42871094f},
			{0.5527344f,0.47851562f},
			{0.6611328f,0.42871094f},
			{0.5517578f,0.47851562f}
		};
		// The cleanser, corneum and mask flag arrays each hold six entries, one per row of the
		// mask mark table above.
		mIsOverCleanser = new bool[6];
		mIsOverCorneum = new bool[6];
		mIsOverMask = new bool[6];
		mIsOverConcealer = new bool[6];
		
		mRandPouchMarkPos = new float[,]{
			{0.3466797f,0.47753906f},
			{0.75878906f,0.47558594f}
		};
		// Two pouch positions with one flag each.
		mIsOverPouch = new bool[2];
		
		mRandconcealerMarkPos = new float[,]{
			{0.44433594f,0.42871094f},
			{0.6611328f,0.42871094f}
		};
		// Display name per scene; Main and Map map to empty strings.
		mSceneName = new Dictionary<GameSceneId, string>();
		mSceneName.Add(GameSceneId.Main, string.Empty);
		mSceneName.Add(GameSceneId.Role, "Tallenor's Home Scene");
		mSceneName.Add(GameSceneId.Spa, "Spa Scene");
		mSceneName.Add(GameSceneId.MakeUp, "MakeUp Scene"); 
		mSceneName.Add(GameSceneId.Dress, "DressUp Scene");
		mSceneName.Add(GameSceneId.Store, "Store Scene"); 
		mSceneName.Add(GameSceneId.SelectPlace, "SelectPlace Scene");
		mSceneName.Add(GameSceneId.Photo, "Photo Scene");
		mSceneName.Add(GameSceneId.Dance, "Dance Scene"); 
		mSceneName.Add(GameSceneId.Dance_02, "Dance Scene 02");
		mSceneName.Add(GameSceneId.Map, string.Empty);
	}
	//==========red carpet===============
	public System.Collections.Generic.List<string> CharacterNpcNames{get{return mCharacterNpcNames;}}
	//配置: 红毯场景中随机选择的npc角色
	private List<string> mCharacterNpcNames;
	/// <summary>
	/// Fills the fifteen NPC names returned through CharacterNpcNames as the stored list itself.
	/// </summary>
	private void InitAwardSceneNpcNameInfo(){
		mCharacterNpcNames = new List<string>();
		mCharacterNpcNames.Add("Amy");
		mCharacterNpcNames.Add("Angelina");
		mCharacterNpcNames.Add("Anne");
		mCharacterNpcNames.Add("Ava");
		mCharacterNpcNames.Add("Emma");
		mCharacterNpcNames.Add("Isabella");
		mCharacterNpcNames.Add("Jennifer");
		mCharacterNpcNames.Add("Judi");
		mCharacterNpcNames.Add("Julia");
		mCharacterNpcNames.Add("Mania");
		mCharacterNpcNames.Add("Mary");
		mCharacterNpcNames.Add("Sally");
		mCharacterNpcNames.Add("Sandra");
		mCharacterNpcNames.Add("Sara");
		mCharacterNpcNames.Add("Sophie");
	}
	//==========gesture message===============
	public void GestureIconUsed(GameSceneId pSceneId,TallenorGestureType pGestureType){
		// The key is the scene enum name, an underscore and the gesture enum name, stored unhashed
		// and with no check value. Only 1 is ever written, and it is not flushed here.
		PlayerPrefs.SetInt(pSceneId+"_"+pGestureType,1);
	}
	
	public bool GestureIconIsUsed(GameSceneId pSceneId,TallenorGestureType pGestureType){
		// A missing key reads as 0, so a gesture never recorded counts as unused. Any non-zero
		// value counts as used.
		if(PlayerPrefs.GetInt(pSceneId+"_"+pGestureType)==0)
		{
			return false;
		}
		return true;
	}
	
	//==========back message===============
	public Dictionary<GameSceneId,string> mSceneName;
	
	//
	private string mDressColorSliderDefaultPalette;
	private Dictionary<string,string> mDressColorSliderPalettes;
	//======Dress Category Popular Value===========
	private Dictionary<string,bool> mDressAddPopularValueCategories;
	private Dictionary<GameSceneId,int> mScenePopularValues;
	
	//
	private Dictionary<string,int> mDressCategoryPopularValue;
  
	/// <summary>
	/// Scores a category once per reset. The name must already be in the flag table and not yet
	/// flagged, and the scene sets the points: Spa 6, MakeUp 5. For example, eyelash in Spa raises
	/// the Spa bucket from 0 to 6 and sets its flag, so a second call only logs. Dress and Dance
	/// are refused with an error naming the method to use. Any other scene is refused too.
	/// </summary>
	public void AddPopularValue(GameSceneId pSceneId,string pUICategoryName){
		if(string.IsNullOrEmpty(pUICategoryName) || !mDressAddPopularValueCategories.ContainsKey(pUICategoryName)) return;

		if(mDressAddPopularValueCategories[pUICategoryName]){
			Debug.Log("[ PopularValue: " + TotalPopularValues + " ]category-" + pUICategoryName + " has added.");
			return;
		}
		//===========
		if(!mScenePopularValues.ContainsKey(pSceneId)){
			Debug.LogError("SceneId is Valid");
			return;
		}
		
		int popularValue = 0;
		switch(pSceneId){
		case GameSceneId.Spa:
			popularValue = 6;
			break;
		case GameSceneId.MakeUp:
			popularValue = 5;
			break;
		case GameSceneId.Dress:
			Debug.LogError("Call UpdateDressPopularValue() instead.");
			return;
		case GameSceneId.Dance:
			Debug.LogError("Call AddRedCarpetPopularValue() instead.");
			return;
		default:
			Debug.LogError("Invalid SceneId.");
			return;
		}
		//=============
		mScenePopularValues[pSceneId] += popularValue;
		//=============
		mDressAddPopularValueCategories[pUICategoryName] = true; 
		
		Debug.Log("[ PopularValue: " + TotalPopularValues + " ]category-" +  pUICategoryName + " successfully added.");
	}
	
	/// <summary>
	/// Adds pPopularValue to the Dance bucket once per interaction name, registering unknown names
	/// in the flag table AddPopularValue reads. A first call with 10 raises Dance by 10; a repeat
	/// with the same name only logs. Because the table is shared, a name scored here also counts as
	/// already added for AddPopularValue until ResetPopularValue runs.
	/// </summary>
	public void AddRedCarpetPopularValue(string pInteractionName,int pPopularValue){
		if(string.IsNullOrEmpty(pInteractionName)) return;
		//
		if(!mDressAddPopularValueCategories.ContainsKey(pInteractionName)){
			mDressAddPopularValueCategories.Add(pInteractionName,false);
		}
		//
		if(mDressAddPopularValueCategories[pInteractionName]){
			Debug.Log("[ PopularValue: " + TotalPopularValues + " ]category-" + pInteractionName + " has added.");
			return;
		}
		//
		mScenePopularValues[GameSceneId.Dance] += pPopularValue;
		mDressAddPopularValueCategories[pInteractionName] = true;

		Debug.Log("[ PopularValue: " + TotalPopularValues + " ]category-" + pInteractionName + " successfully added.");
	}
	
	/// <summary>
	/// Replaces the Dress bucket rather than adding to it: 30 plus the bonus of each listed
	/// category found in mDressCategoryPopularValue. With that table empty, ["dress", "hair"]
	/// yields 30, as does an empty list. Unknown names add nothing.
	/// </summary>
	public void UpdateDressPopularValue(List<string> pDressCategorys){
		if(!mScenePopularValues.ContainsKey(GameSceneId.Dress)) return;

		//
		int popularValue = 30;
		foreach(string str in pDressCategorys){
			if(!mDressCategoryPopularValue.ContainsKey(str)) continue;
			popularValue += mDressCategoryPopularValue[str];
		}
		
		//
		mScenePopularValues[GameSceneId.Dress] = popularValue;
		
		Debug.Log("[ PopularValue: " + TotalPopularValues + " ] dress scene successfully update.");

	}
	

	/// <summary>
	/// Keeps every registered name, including those added by AddRedCarpetPopularValue, but clears
	/// its flag. It then sets every scene bucket to 0. Keys are copied into lists first so the
	/// loops can assign through the indexer while walking them.
	/// </summary>
	public void ResetPopularValue(){
		//=========
		List<string> categoryList = new List<string>();
		categoryList.AddRange(this.mDressAddPopularValueCategories.Keys);
		foreach(string str in categoryList){
			if(this.mDressAddPopularValueCategories.ContainsKey(str))
				this.mDressAddPopularValueCategories[str] = false;
		}
		//=========
		List<GameSceneId> keyList = new List<GameSceneId>();
		keyList.AddRange(mScenePopularValues.Keys);
		foreach(GameSceneId sceneId in keyList){
			if(this.mScenePopularValues.ContainsKey(sceneId))
				this.mScenePopularValues[sceneId] = 0;
		}
	}
	
	/// <summary>
	/// An unknown scene reads as 0 rather than throwing.
	/// </summary>
	public int GetScenePopularValue(GameSceneId pSceneId){
		if(mScenePopularValues.ContainsKey(pSceneId)){
			return mScenePopularValues[pSceneId];
		}
		return 0;
	}
	
	/// <summary>
	/// Sum of all scene buckets; with Spa at 6 and Dance at 10 it returns 16.
	/// </summary>
	public int TotalPopularValues{
		get{
			int value = 0;
			foreach(int i in mScenePopularValues.Values){
				value += i;
			}
			return value;
		}
	}
	//==========
	public List<string> DressStepCategoryNames(GameDressMainCategory pGameDressMainCategory){
		List<string> names = new List<string>();
		if(mDressCategoryStepInfos[pGameDressMainCategory] != null){
			names.AddRange(mDressCategoryStepInfos[pGameDressMainCategory].Values);
		}
		return names;
	}
	//==========Select Face================
	private Dictionary<GameSelectFaceType,SelectFaceModes> mSelectFaceModes;
	
	/// <summary>
	/// Linear scan over the presets. A type with no preset, such as None, falls back to the Face1
	/// preset.
	/// </summary>
	public SelectFaceModes SelectFaceModes(GameSelectFaceType pGameSelectFaceType)
	{
		foreach( KeyValuePair<GameSelectFaceType, SelectFaceModes> kv in mSelectFaceModes )
		{
			if( kv.Key == pGameSelectFaceType )
			{
				return kv.Value;
			}
		}
		
		return mSelectFaceModes[GameSelectFaceType.Face1];
	}
	
	
	
	private GameSelectFaceType mFaceType;
	/// <summary>
	/// Reads PlayerPrefs only while the field holds None, defaulting to Face1 when no choice is
	/// stored; later reads use the cached value. The setter caches, stores and flushes at once, so
	/// a chosen face is on disk immediately.
	/// </summary>
	public GameSelectFaceType SelectedFaceType
	{
		get
		{
			if(mFaceType == GameSelectFaceType.None)
			{
				mFaceType = (GameSelectFaceType)PlayerPrefs.GetInt("GameSelectFaceType", (int)GameSelectFaceType.Face1);
			}
			return mFaceType;
		}
		set
		{
			mFaceType = value;
			PlayerPrefs.SetInt("GameSelectFaceType",(int)value);
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Builds four presets, each with hair and skin colors, pairs of opposing face shape values,
	/// and four starting items keyed by UI category name. In every pair at most one side is
	/// non-zero; Face1, for example, has faceLitte 56.8 and faceBig 0. Presets are assigned through
	/// the indexer, so a repeat Init replaces them instead of throwing.
	/// </summary>
	private void InitSelectFaceMode()
	{
		if( mSelectFaceModes == null )
			mSelectFaceModes = new Dictionary<GameSelectFaceType, SelectFaceModes>();
		
		SelectFaceModes mode = new SelectFaceModes();
		mode.hairColor = new SelectFaceModeColor( 0.5f, Color.blue );
		// Skin components above 1 are later divided by 255 in ChangeColorToColor, so (255, 221,
		// 207) becomes about (1.0, 0.867, 0.812).
		mode.skinColor = new SelectFaceModeColor( 0.01f, new Color(255, 221, 207)  );
		
		mode.faceBig = 0;
		mode.faceLitte = 56.8f;
		
		mode.eyeUp = 38.2f;
		mode.eyeDown = 0;
		
		mode.eyeWidth = 0;
		mode.eyeNarrow = 56.2f;
		
		mode.noseDown = 18.5f;
		mode.noseUp = 0;
		
		mode.noseWidth = 0;
		mode.noseNarrow = 69.4f;

		mode.noseHigh = 0;
		mode.noseLow = 51.2f;
		
		mode.mouthThick = 4.6f;
		mode.mouthThin = 0;
		
		mode.mouthWidth = 0;
		mode.mouthNarrow = 32.25f;
		
		mode.chinLong = 0;
		mode.chinShort = 26.7f;
			
		mode.designDresses = new Dictionary<string, string>();
		
		// The item keys come from the step table, so InitDressUICategoryInfos must run before this
		// method.
		mode.designDresses.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair] ,"hair_003" );
		mode.designDresses.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Dress] ,"dress_008" );
		mode.designDresses.Add( mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyecolor] ,"party_makeup_ui_eyecolor_005" );
		mode.designDresses.Add( mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyebrow] ,"party_makeup_ui_eyebrow_013" );

		mSelectFaceModes[GameSelectFaceType.Face1] = mode;
	//=============================
		mode = new SelectFaceModes();
		mode.hairColor = new SelectFaceModeColor( 0.5f, Color.blue );
		mode.skinColor = new SelectFaceModeColor( 0.72597f, new Color(162, 108, 66)	);
		
		mode.faceBig = 0;
		mode.faceLitte = 84f;
		
		mode.eyeUp = 63.8f;
		mode.eyeDown = 0;
		
		mode.eyeWidth = 0;
		mode.eyeNarrow = 10.4f;
		
		mode.noseDown = 18.5f;
		mode.noseUp = 0;
		
		mode.noseWidth = 92.2f;
		mode.noseNarrow = 0;
		
		mode.noseHigh = 34.9f;
		mode.noseLow = 0;
		
		mode.mouthThick = 91.6f;
		mode.mouthThin = 0;
		
		mode.mouthWidth = 91.4f;
		mode.mouthNarrow = 0;
		
		mode.chinLong = 0;
		mode.chinShort = 48.6f;

		mode.designDresses = new Dictionary<string, string>();
		
		mode.designDresses.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair] ,"hair_010" );
		mode.designDresses.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Dress] ,"dress_004" );
		mode.designDresses.Add( mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyecolor] ,"party_makeup_ui_eyecolor_001" );
		mode.designDresses.Add( mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyebrow] ,"party_makeup_ui_eyebrow_005" );
		
		mSelectFaceModes[GameSelectFaceType.Face2] = mode;
		//=============================
		mode = new SelectFaceModes();
		mode.hairColor = new SelectFaceModeColor( 0.5f, Color.blue );
		mode.skinColor = new SelectFaceModeColor( 0.2f, new Color( 245, 199, 205) );
		
		mode.faceBig = 0;
		mode.faceLitte = 31.9f;
		
		mode.eyeUp = 0;
		mode.eyeDown = 60.9f;
		
		mode.eyeWidth = 42.3f;
		mode.eyeNarrow = 0;
		
		mode.noseDown = 16.8f;
		mode.noseUp = 0;
		
		mode.noseWidth = 42.3f;
		mode.noseNarrow = 0;
		
		mode.noseHigh = 80.2f;
		mode.noseLow = 0;
		
		mode.mouthThick = 10.2f;
		mode.mouthThin = 0;
		
		mode.mouthWidth = 69.9f;
		mode.mouthNarrow = 0;

		mode.chinLong = 35.1f;
		mode.chinShort = 0;
		
		mode.designDresses = new Dictionary<string, string>();
		
		mode.designDresses.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair] ,"hair_002" );
		mode.designDresses.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Dress] ,"dress_020" );
		mode.designDresses.Add( mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyecolor] ,"party_makeup_ui_eyecolor_013" );
		mode.designDresses.Add( mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyebrow] ,"party_makeup_ui_eyebrow_010" );
		
		mSelectFaceModes[GameSelectFaceType.Face3] = mode;
		//=============================
		mode = new SelectFaceModes();
		mode.hairColor = new SelectFaceModeColor( 0.5f, Color.blue );
		mode.skinColor = new SelectFaceModeColor( 0.1f, new Color( 251, 213, 207)  );
		
		mode.faceBig = 0;
		mode.faceLitte = 0;
		
		mode.eyeUp = 0;
		mode.eyeDown = 41.7f;
		
		mode.eyeWidth = 0;
		mode.eyeNarrow = 0;
		
		mode.noseDown = 0;
		mode.noseUp = 0;
		
		mode.noseWidth = 8.1f;
		mode.noseNarrow = 0;
		
		mode.noseHigh = 10.1f;
		mode.noseLow = 0;
		
		mode.mouthThick = 48.4f;
		mode.mouthThin = 0;
		
		mode.mouthWidth = 0;
		mode.mouthNarrow = 25.2f;
		
		mode.chinLong = 9.5f;
		mode.chinShort = 0;
		
		mode.designDresses = new Dictionary<string, string>();
		
		mode.designDresses.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair] ,"hair_007" );
		mode.designDresses.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Dress] ,"dress_013" );
		mode.designDresses.Add( mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyecolor] ,"party_makeup_ui_eyecolor_004" );
		mode.designDresses.Add( mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyebrow] ,"party_makeup_ui_eyebrow_015" );
		
		mSelectFaceModes[GameSelectFaceType.Face4] = mode;
	}
	
	/// <summary>
	/// Color.clear marks the color as unset. While the field equals it, the getter returns the
	/// selected preset's skin color instead.
	/// </summary>
	private Color mCurrentPlayerSkinColor = Color.clear;
	/// <summary>
	/// Twelve slider positions, each starting at 0.5.
	/// </summary>
	public float[] mUisliderValue = new float[]{0.5f,0.5f,0.5f,0.5f,0.5f,0.5f,0.5f,0.5f,0.5f,0.5f,0.5f,0.5f};
	public Color CurrentPlayerSkinColor
	{
		get
		{
			// Both branches pass through ChangeColorToColor, so a custom color set on the 0–255
			// scale is normalized on read. The None branch is reached only when the stored face
			// type itself is None, because SelectedFaceType otherwise returns Face1 or the saved
			// choice.
			if(mCurrentPlayerSkinColor == Color.clear)
			{
				if(SelectedFaceType == GameSelectFaceType.None)
					return ChangeColorToColor(mSelectFaceModes[GameSelectFaceType.Face1].skinColor.colorValue);
				else
					return ChangeColorToColor(mSelectFaceModes[SelectedFaceType].skinColor.colorValue);
			}
			else
				return ChangeColorToColor(mCurrentPlayerSkinColor);
		}
		set
		{
			mCurrentPlayerSkinColor = value;
		}
	}
	public Texture mMakeupTexture;
	
	/// <summary>
	/// Scales r, g and b independently. A component at or below 1 is kept and one above 1 is
	/// divided by 255, so 0.5 stays 0.5 and 128 becomes about 0.502. A value of exactly 1 is
	/// therefore read as full intensity, not as 1 out of 255.
	/// </summary>
	public Color ChangeColorToColor(Color pColor)
	{
		return new Color(){ 
                r = pColor.r <= 1? pColor.r : pColor.r / 255.0f,
                g = pColor.g <= 1? pColor.g : pColor.g / 255.0f,
                b = pColor.b <= 1? pColor.b : pColor.b / 255.0f };
	}
	
	
	
	/// <summary>
	/// Plain in-memory flag with no persistence; it starts false on every launch.
	/// </summary>
	public bool CanShowRetausPopup
	{
		get
		{
			return mCanShowRetausPopup;
		}
		set
		{
			mCanShowRetausPopup = value;
		}
	}

	private bool mCanShowRetausPopup = false;
  
	/// <summary>
	/// Public spa mark tables and flag arrays filled by InitMainCharacerInfos; they stay null until
	/// Init runs.
	/// </summary>
	public float[,] mRandPimplePos;
	public bool[] mIsCanEaserPimple;
	public bool[] mIsOverPimple;
	
	public float[,] mRandMaskMarkPos;
	public bool[] mIsOverCleanser;
	public bool[] mIsOverMask;
	public bool[] mIsOverCorneum;
	public bool[] mIsOverConcealer;
	
	public float[,] mRandPouchMarkPos;
	public bool[] mIsOverPouch;
	
	public float[,] mRandconcealerMarkPos;
	
	public bool HasUpdateCharacterInfo = false;
	
	public string prince;
	 
	public float mInterstitialsFinishedTime;//插屏广告最后一次展示开始的时间
	/// <summary>
	/// LoadRecrodVersion overwrites this from PlayerPrefs each time LoadRecord runs, replacing any
	/// value set in between.
	/// </summary>
	public int isFristOpenGame;
	public bool mFristTutorialShowed;
}
