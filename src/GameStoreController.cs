using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ZenmeNia;

/// <summary>
/// Unity singleton that opens one store prefab at a time through coroutines, and passes each store
/// event on to onStoreEvent after reacting to it itself.
/// </summary>
public class GameStoreController : MonoBehaviour {
	
	public enum EventState {
		None,
		Closed,
		EnterStore,
		BuySuccessful,
		BuyFailed,
		Restored
	}
	public delegate void OnStoreEvent( EventState pState );

	/// <summary>
	/// Invoked at the end of OnStoreProcessEvent for every state, after this controller has handled
	/// it.
	/// </summary>
	public OnStoreEvent onStoreEvent;
	
	private GameMainController mMainController;
	
	/// <summary>
	/// True only while UpdateProductInfosAndShowMiniStore runs; a BuySuccessful event uses it to
	/// decide whether to make the store disappear.
	/// </summary>
	private bool mMiniStoreIsProcessing;
	private bool mNormalStoreIsProcessing;
	
	public string miniStoreObjectPrefabName = "common_mini_store";
	public string normalStoreObjectPrefabName = "common_normal_store";
	
	private GameStoreManagerBase mStoreManager;
	
	/// <summary>
	/// True from the moment ShowStore commits to opening a store until the store sends Closed or
	/// EnterStore; any other ShowStore that reaches its check meanwhile gives up.
	/// </summary>
	private bool mStoreIsProcessing;
	/// <summary>
	/// True only while CheckStoreLimit runs, so ProcessBackEvent swallows back presses during that
	/// check.
	/// </summary>
	private bool mIsUpdatingStoreProductInfo;
	
	private bool mShouldCheckScenePopup;
	
	// Singleton
	private static GameStoreController mSharedController = null;
	
	public static GameStoreController SharedController {
		get { return mSharedController; }
	}
	
	// Use this for initialization
	void Awake () {
		
		// A second instance removes only this component, and the first stays the shared
		// controller.
		if( mSharedController != null )
		{
			Destroy( this );
			return;
		}
		
		DontDestroyOnLoad( this );
		mSharedController = this;
	}
	
	void Start () {
		
		mIsUpdatingStoreProductInfo = false;
		
		// 取得 GameMainController
		mMainController = GameMainController.SharedController;
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public IEnumerator UpdateProductInfosAndShowMiniStore( GameStoreProductId pProductId, bool pCheckScenePopup = true )
	{
		mMiniStoreIsProcessing = true;
		yield return StartCoroutine( ShowStore( false, pProductId, pCheckScenePopup ) );
		mMiniStoreIsProcessing = false;
	}
	
	public IEnumerator UpdateProductInfosAndEnterStore( bool pCheckScenePopup = true )
	{
		mNormalStoreIsProcessing = true;
		yield return StartCoroutine( ShowStore( true, GameStoreProductId.Unlock_All, pCheckScenePopup ) );
		mNormalStoreIsProcessing = false;
	}
	
	public void UpdateStoreProductItemPriceLabels()
	{
		if( mStoreManager != null )
		{
			mStoreManager.UpdateStoreProductItemPriceLabels();
		}
	}
	
	public bool StoreProductInfoIsUpdating {
		get { return mIsUpdatingStoreProductInfo; }
	}
	
	public bool StoreIsProcessing {
		get { return ( mMiniStoreIsProcessing || mNormalStoreIsProcessing ); }
	}
	public void StartDisappearStore()
	{
		if( mStoreManager != null )
		{
			mStoreManager.StartDisappear();
		}
	}
	
	/// <summary>
	/// Returns true when the back press is consumed: during the limit check, or while a store is
	/// open. In the second case the press goes to the manager only if that manager still reports
	/// itself busy.
	/// </summary>
	public bool ProcessBackEvent()
	{
		if( mIsUpdatingStoreProductInfo == true )
		{
			return true;
		}
		
		if( mStoreIsProcessing == true )
		{
			if( mStoreManager != null )
			{
				if( mStoreManager.StoreIsProcessing == true )
				{
					mStoreManager.ProcessBackEvent();
				}
			}
			
			return true;
		}
		
		return false;
	}
	
	private IEnumerator ShowStore( bool pNormalStore, GameStoreProductId pProductId, bool pCheckScenePopup )
	{
		// 等待 mStoreManager 有所回到確定為 null 時, 才進行下一步
		while( mStoreManager != null )
		{
			// Polls once per frame until the previous store's coroutine has destroyed its object
			// and cleared the reference; an EnterStore request from the mini store waits here for
			// that teardown.
			yield return new WaitForEndOfFrame();
		}
		
		mIsUpdatingStoreProductInfo = true;
		bool canEntered = false;
		
		//step1 檢查是否可以進入商店
		yield return StartCoroutine( GameGlobalDefs.CheckStoreLimit( 
		(pResult)=>{
			// The callback can only set the flag to true, so a false result leaves canEntered
			// false and nothing is shown.
			if (pResult == true) {
				canEntered =  true;
			}
		} ) );


		mIsUpdatingStoreProductInfo = false;
		
		if (canEntered == true) {
			if( mStoreIsProcessing == true )
			{
				yield break;
			}

			mStoreIsProcessing = true;
			// Set only by the request that opens its store, so one waiting does not change it.
			mShouldCheckScenePopup = pCheckScenePopup;
		
			Vector3 savedScreenMaskPos = Vector3.zero;
		
			if( pCheckScenePopup == true )
			{
				// Waits for any scene popup to close before masking the screen, so the mask and
				// the store do not overlap a popup.
				while( mMainController.ScreenPopupIsShowing == true )
				{
					yield return new WaitForEndOfFrame();
				}
			
				// 顯示螢幕遮罩
				mMainController.ShowScreenMask( true );
			}
		
			GameObject storeManagerObject = null;
		
			// 商店準備結束後, 載入商店
			if( pNormalStore == true )
			{
				// 創建一般商店
				storeManagerObject = GameObject.Instantiate( Resources.Load( normalStoreObjectPrefabName ) ) as GameObject;
		
				// 取得一般商店的場景元件
				if( storeManagerObject != null )
				{
					GameNormalStoreManager normalStoreManager = storeManagerObject.GetComponent <GameNormalStoreManager>();
					normalStoreManager.onStoreEvent += OnStoreProcessEvent;
			
					mStoreManager = normalStoreManager;
				}
			}
			else
			{
				// 創建迷你商店
				storeManagerObject = GameObject.Instantiate( Resources.Load( miniStoreObjectPrefabName ) ) as GameObject;
		
				// 取得迷你商店的場景元件
				if( storeManagerObject != null )
				{
					GameMiniStoreManager miniStoreManager = storeManagerObject.GetComponent <GameMiniStoreManager>();
					miniStoreManager.SingleStoreProductId = pProductId;
					miniStoreManager.onStoreEvent += OnStoreProcessEvent;
			
					mStoreManager = miniStoreManager;
				}
			}
		
			// 等待商店建立成功
			while( mStoreIsProcessing == true )
			{
				// OnStoreProcessEvent clears this flag on Closed or EnterStore.
				yield return new WaitForEndOfFrame();
			}
		
			// 等待 mStoreManager 有所回到確定非 null 時, 才進行下一步
			while( mStoreManager != null && mStoreManager.StoreIsProcessing == true )
			{
				// Then waits for the manager's own processing, such as disappearing, to end before
				// its object is destroyed.
				yield return new WaitForEndOfFrame();
			}
		
			// 刪除商店
			Object.Destroy( storeManagerObject );
		
			if( pCheckScenePopup == true )
			{
				// 隱藏螢幕遮罩
				mMainController.ShowScreenMask( false );
			}
		
			// Clearing the reference releases any ShowStore waiting in its first loop.
			mStoreManager = null;
			mStoreIsProcessing = false;
		}
		
	}
	
	#region Event Handler
	void OnStoreProcessEvent( EventState pState )
	{		
		switch( pState )
		{
		case EventState.EnterStore:
			{
				// Opens the normal store with the mini store's popup setting. Clearing
				// mStoreIsProcessing afterwards lets the mini store's ShowStore tear down, and the
				// new request then goes ahead.
				StartCoroutine( UpdateProductInfosAndEnterStore( mShouldCheckScenePopup ) );
				mStoreIsProcessing = false;
			}
			break;
			
		case EventState.BuySuccessful:
			{
				// A purchase dismisses only the mini store; the normal store stays open.
				if( mMiniStoreIsProcessing == true )
				{
					StartDisappearStore();
				}
			}
			break;
			
		case EventState.Closed:
			mStoreIsProcessing = false;
			break;
			
		default:
			break;
		}
		
		if( onStoreEvent != null )
		{
			onStoreEvent( pState );
		}
		
	}
	#endregion
}
