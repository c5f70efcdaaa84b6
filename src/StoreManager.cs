/*
 * Wraps the Soomla store for unlocking player characters. The last constructed instance becomes
 * Instance. StoreData must be set before Start calls Initialize, which subscribes to the store
 * events and waits for onSoomlaStoreInitialized before Restore, Refresh or BuyItem do anything.
 * BuyItem stores one pending callback and PlayerParam; the purchase, cancel and error handlers
 * pass them a status string once and clear them. The restore and refresh handlers update
 * PlayerParam unlock, bought and price fields by mapping store IDs through the GorioAsset data.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla;
using Soomla.Store;

public class StoreManager : MonoBehaviour {
	private static StoreManager s_StoreManager;
	public enum Status{
		None,
		Initializing,
		Initialized,
	}
	public delegate void Purchase( string status ,PlayerParam param);
	public delegate void RestoreTransactions( bool success);
	/// <summary>
	/// None until Initialize runs, Initializing while waiting for the store event, Initialized
	/// after it.
	/// </summary>
	private Status m_isInitialized = Status.None;
	private IStoreAssets m_StoreData = null;
	private PlayerParam m_BufPlayerParam = null;
	private Purchase m_CallbackPurchase = null;
	private RestoreTransactions m_CallbackRestoreTransactions = null;

	#region PUBLIC_FUNC(公開関数)

	public StoreManager(){
		s_StoreManager = this;
	}

	public static StoreManager Instance{
		get {
			return s_StoreManager;
		}
	}

	public IStoreAssets StoreData{
		set {
			m_StoreData = value;
		}
	}

	#endregion


	#region UNITY_FUNC(Unity関数)

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	void Awake ()
	{
	}

	/// <summary>
	/// Start is called on the frame when a script is enabled just before
	/// any of the Update methods is called the first time.
	/// </summary>
	void Start ()
	{
		Initialize();
	}
	/// <summary>
	/// Update is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	void Update ()
	{
		
	}

	#endregion

	#region PRIVATE_FUNC(内部関数)

	public bool Initialized(){
		return m_isInitialized == Status.Initialized;
	}
	/// <summary>
	/// Without StoreData it only logs an error and stays in None, so a later call can retry once
	/// the data is set.
	/// </summary>
	public void Initialize(){
		if(Initialized()){
			return;
		}
		if(m_StoreData != null){
			StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
			StoreEvents.OnMarketPurchase += OnMarketPurchase;
			StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
			StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;
			StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
			StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;

			m_isInitialized = Status.Initializing;
			SoomlaStore.Initialize( m_StoreData);

		} else {
			Debug.LogError("Not Set StoreData!");
		}
	}

	public void Restore(RestoreTransactions callback){
		if(Initialized()){
			m_CallbackRestoreTransactions = callback;
			SoomlaStore.RestoreTransactions();
		}
	}

	/// <summary>
	/// 価格情報を取得する
	/// </summary>
	public void Refresh(){
		if(Initialized()){
			// マーケットより、詳細情報を更新する
			SoomlaStore.RefreshMarketItemsDetails();
		}
	}

	/// <summary>
	/// UIから購入ボタンを押した際に呼び出される
	/// </summary>
	/// <param name="storeID">ストアアイテムのID</param>
	public void BuyItem(Purchase callback,string storeID,PlayerParam param){
		// Only one purchase is tracked: a second call before the first reports replaces the stored
		// callback and param. Calls before initialization are ignored and no callback is made.
		if(Initialized()){
			m_CallbackPurchase = callback;
			m_BufPlayerParam = param;
			StoreInventory.BuyItem( storeID );
		}
	}
	/// <summary>
	/// Sets every good's balance back to 0 and does nothing when the list is null.
	/// </summary>
	public void ResetItem(){
		List<VirtualGood> goods = StoreInfo.Goods;
		if(goods != null){
			for (int i = 0; i < goods.Count; i++) {
				goods[i].ResetBalance();//購入数を0に戻す;
			}
		}
	}
	/// <summary>
	/// リストア成功時に呼ばれてた
	/// </summary>
	public void ResetUnlock(){
		List<VirtualGood> goods = StoreInfo.Goods;
		GorioAsset storeData = m_StoreData as GorioAsset;
		if(storeData != null){
			for (int i = 0; i < goods.Count; i++) {
				PlayerParam param = storeData.GetPlayerParamWithStoreID( goods[i].ID );
				if(param != null){
					Debug.Log("restore name:"+param.Name+", unlock:"+StoreInventory.GetItemBalance( goods[i].ID ));
					// Only unlocks: a good with balance 1 or more unlocks its character, and a
					// zero balance leaves Unlock as it was.
					if( StoreInventory.GetItemBalance( goods[i].ID ) >= 1){
						param.Unlock = true;
					}
				}
			}
		}
	}
			
	#region SOOMLA

	public void onSoomlaStoreInitialized(){
		m_isInitialized = Status.Initialized;
	}

	/// <summary>
	/// Raises the market items refresh finished event.
	/// </summary>
	/// <param name="items">Items.</param>
	public void OnMarketItemsRefreshFinished(List<MarketItem> items)
	{
		GorioAsset storeData = m_StoreData as GorioAsset;

		foreach (var item in items)
		{
			PlayerParam param = storeData.GetPlayerParamWithStoreID( item.ProductId );
			if(param != null){

				Debug.Log("name:"+param.Name+", have:"+StoreInventory.GetItemBalance( item.ProductId ));
				// 購入済みかどうかのチェック
				param.IsBuyItem = StoreInventory.GetItemBalance( item.ProductId ) == 1;
				param.MarketPrice = item.MarketPriceAndCurrency;
			}
		}
	}
			
	/// <summary>
	/// リストアが終了したときに呼びだされる
	/// </summary>
	/// <param name="success">リストアが成功したどうか</param>
	public void OnRestoreTransactionsFinished(bool success)
	{
		if(success){
			//リストア成功
			Debug.Log("リストア成功");
			// Success re-applies unlocks from current balances; failure hands off to
			// CheckVersionLoader's error check.
			ResetUnlock();
		}else{
			//リストア失敗
			Debug.Log("リストア失敗");
			CheckVersionLoader.Instance.CheckError();
		}

		//モーダル
		if(m_CallbackRestoreTransactions != null){
			// Each callback is invoked at most once and then cleared, so a later event without a
			// new request calls nothing.
			m_CallbackRestoreTransactions(success);
			m_CallbackRestoreTransactions = null;
		}
		if(GameManager.Instance != null){
			GameManager.Instance.ShowIndicator( false );
		}
	}	

	/// <summary>
	/// 購入処理で謎のエラーが発生したときに呼びだされる
	/// </summary>
	/// <param name="error"></param>
	public void OnUnexpectedStoreError(int error){
		if(m_CallbackPurchase != null){
			// The status string carries the error code, e.g. error 3 gives "error3".
			m_CallbackPurchase("error"+error, m_BufPlayerParam);
			m_CallbackPurchase = null;
			m_BufPlayerParam = null;
			
		}
		m_BufPlayerParam = null;

		if(GameManager.Instance != null){
			GameManager.Instance.ShowIndicator( false );
		}
	}

	/// <summary>
	/// 購入ダイアログが閉じられたときに呼ばれる
	/// </summary>
	/// <param name="pvi"></param>
	public void OnMarketPurchaseCancelled(PurchasableVirtualItem pvi){
		Debug.Log("OnMarketPurchaseCancelled");
		if(m_CallbackPurchase != null){
			m_CallbackPurchase("cancel", m_BufPlayerParam);
			m_CallbackPurchase = null;
			m_BufPlayerParam = null;
		}

		GameManager.Instance.ShowIndicator( false );
	}

	/// <summary>
	/// 購入が成功したときに呼ばれる
	/// </summary>
	/// <param name="pvi"></param>
	/// <param name="purchaseToken"></param>
	/// <param name="payload"></param>
	public void OnMarketPurchase( PurchasableVirtualItem pvi, string purchaseToken, Dictionary<string, string> payload )
	{
		Debug.Log("OnMarketPurchase");
		List<VirtualGood> goods = StoreInfo.Goods;
		GorioAsset storeData = m_StoreData as GorioAsset;
		for (int i = 0; i < goods.Count; i++) {
			// Matches the purchased item by reference against the store's goods, then unlocks and
			// marks as bought the first one that maps to a character.
			if(goods[i] == pvi){
				PlayerParam param = storeData.GetPlayerParamWithStoreID( goods[i].ID );
				if(param != null){
					Debug.Log("Unlock "+param.Name);
					param.Unlock = true;
					param.IsBuyItem = true;
					break;
				}
			}
		}

		if(m_CallbackPurchase != null){
			// Passes the param buffered by BuyItem, independent of which character the loop above
			// unlocked.
			m_CallbackPurchase("success",m_BufPlayerParam);
			m_CallbackPurchase = null;
			m_BufPlayerParam = null;
		}

		GameManager.Instance.ShowIndicator( false );
	}

	#endregion

	#endregion
}
