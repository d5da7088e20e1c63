/*
 * Registers six consumable coin packs with Unity Purchasing and credits coins to a GameManager2
 * when a purchase arrives. Start fetches the GameManager2 from the linked object and begins
 * initialization. The store references are set only later, in OnInitialized, and BuyProductID and
 * RestorePurchases do nothing until both are present. ProcessPurchase maps the bought product id
 * to a coin amount. BuyCoin bypasses the store: it calls into a native Android class and adds
 * coins directly.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;
// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class StorePurchaser : MonoBehaviour, IStoreListener {
	public static string kProductIDConsumable =  "consumable";
	/// <summary>
	/// Each id is both the general product id and the store-specific id for the App Store and
	/// Google Play. ProcessPurchase matches it again to choose the coin amount.
	/// </summary>
	public static string IDBuy100Coin = "iap_100coin";
	public static string IDBuy250Coin = "iap_250coin";
	public static string IDBuy400Coin = "iap_400coin";
	public static string IDBuy1000Coin = "iap_1000coin";
	public static string IDBuy2000Coin = "iap_2000coin";
	public static string IDBuy5000Coin = "iap_5000coin";
	private static string kProductNameAppleSubscription =  "com.casual.game.fruitburst";
	private static string kProductNameGooglePlaySubscription =  "com.casual.game.fruitburst";

	private IStoreController m_StoreController;          // The Unity Purchasing system.
	private IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
	public GameObject manager2Gameobject;
	/// <summary>
	/// Start assigns it before starting initialization, so purchase callbacks, which follow
	/// initialization, can credit coins to it.
	/// </summary>
	private GameManager2 _gamemanager2;
	void Awake()
	{
	}
	
	void Start()
	{
		// If we haven't set up the Unity Purchasing reference
		_gamemanager2 = manager2Gameobject.GetComponent<GameManager2> ();
		if (m_StoreController == null)
		{
			// Begin to configure our connection to Purchasing
			InitializePurchasing();
		}
	}



	/// <summary>
	/// Returns early once both store references are set. Otherwise it registers the six packs and
	/// hands this listener to UnityPurchasing, whose answer comes later through OnInitialized or
	/// OnInitializeFailed.
	/// </summary>
	public void InitializePurchasing() 
	{
		// If we have already connected to Purchasing ...
		if (IsInitialized())
		{
			// ... we are done here.
			return;
		}
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		// Consumable, so the same pack can be bought repeatedly, and ProcessPurchase credits each
		// purchase separately.
		builder.AddProduct(IDBuy100Coin, ProductType.Consumable, new IDs(){
			{ IDBuy100Coin, AppleAppStore.Name },
			{ IDBuy100Coin, GooglePlay.Name },
		});

	
		builder.AddProduct(IDBuy250Coin, ProductType.Consumable, new IDs(){
			{ IDBuy250Coin, AppleAppStore.Name },
			{ IDBuy250Coin, GooglePlay.Name },
		});


		builder.AddProduct(IDBuy400Coin, ProductType.Consumable, new IDs(){
			{ IDBuy400Coin, AppleAppStore.Name },
			{ IDBuy400Coin, GooglePlay.Name },
		});

		
		builder.AddProduct(IDBuy1000Coin, ProductType.Consumable, new IDs(){
			{ IDBuy1000Coin, AppleAppStore.Name },
			{ IDBuy1000Coin, GooglePlay.Name },
		});
		
		builder.AddProduct(IDBuy2000Coin, ProductType.Consumable, new IDs(){
			{ IDBuy2000Coin, AppleAppStore.Name },
			{ IDBuy2000Coin, GooglePlay.Name },
		});
		
		builder.AddProduct(IDBuy5000Coin, ProductType.Consumable, new IDs(){
			{ IDBuy5000Coin, AppleAppStore.Name },
			{ IDBuy5000Coin, GooglePlay.Name },
		});
		// Asynchronous: until OnInitialized runs, IsInitialized stays false and purchase requests
		// are ignored.
		UnityPurchasing.Initialize(this, builder);
	}


	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}
	
	
	public void BuyConsumable()
	{
		// Buy the consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(kProductIDConsumable);
	}

	/// <summary>
	/// Without network, it calls one static method on a native Android class with a "checknet"
	/// argument. Otherwise it calls another static method there and adds 20 coins immediately,
	/// without waiting for any result.
	/// </summary>
	public void BuyCoin(int amountcoin){
		if(Application.internetReachability==NetworkReachability.NotReachable){
			AndroidJavaClass adsVideo = new AndroidJavaClass("com.velretro.comfo.Vistati");
			adsVideo.CallStatic("newShowAd","checknet");
		}else{
			AndroidJavaClass adsVideo = new AndroidJavaClass("com.velretro.comfo.Vistati");
			adsVideo.CallStatic("newVideo");
			_gamemanager2.Coin += 20;
		}

	}
	public void BuyNonConsumable()
	{
	}
	

	public void BuySubscription()
	{
	}
	


	/// <summary>
	/// Quietly does nothing when not initialized or when the product is missing or unavailable, so
	/// neither ProcessPurchase nor OnPurchaseFailed runs in those cases.
	/// </summary>
	void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = m_StoreController.products.WithID(productId);
			
			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
				// asynchronously.
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
			}
		}
		else
		{
		}
	}



	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... stop restoring.
			return;
		}
		
		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
		    Application.platform == RuntimePlatform.OSXPlayer)
		{
			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
			});
		}
		else
		{
			// We are not running on an Apple device. No work is necessary to restore purchases.
		}
	}
	
	



	
	//  
	// --- IStoreListener
	//
	
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		
		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;
	}

	
	/// <summary>
	/// Empty, so after a failed initialization the references stay null and every later purchase or
	/// restore request is ignored.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
	}
	/// <summary>
	/// Ids are compared ordinally, so case must match; for example, "iap_250coin" adds 250 to Coin.
	/// An id outside the six packs credits nothing.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		// A consumable product has been purchased by this user.
		if (String.Equals(args.purchasedProduct.definition.id, IDBuy100Coin, StringComparison.Ordinal))
		{
			_gamemanager2.Coin += 100;
		}else if (String.Equals(args.purchasedProduct.definition.id,  IDBuy250Coin, StringComparison.Ordinal))
		{
			_gamemanager2.Coin += 250;
		}else if (String.Equals(args.purchasedProduct.definition.id,  IDBuy400Coin, StringComparison.Ordinal))
		{
			_gamemanager2.Coin += 400;
		}else if (String.Equals(args.purchasedProduct.definition.id,  IDBuy1000Coin, StringComparison.Ordinal))
		{
			_gamemanager2.Coin += 1000;
		}else if (String.Equals(args.purchasedProduct.definition.id,  IDBuy2000Coin, StringComparison.Ordinal))
		{
			_gamemanager2.Coin += 2000;
		}else if (String.Equals(args.purchasedProduct.definition.id,  IDBuy5000Coin, StringComparison.Ordinal))
		{
			_gamemanager2.Coin += 5000;
		}
		
		// Returned for every id, telling Unity Purchasing the purchase is finished so it is not
		// delivered again.
		return PurchaseProcessingResult.Complete;
	}
	
	
	/// <summary>
	/// Empty: a failed or cancelled purchase leaves coins unchanged and shows nothing.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
	}
}
