/*
 * Sells and records the remove-ads purchase through Unity IAP and keeps the No Ads button in step
 * with it. Start shows or hides the button from the removeads PlayerPref and begins
 * initialization. The store answers asynchronously, and the buy and restore methods act only after
 * OnInitialized has stored both references. Every buy goes through BuyProductID. Completed
 * purchases arrive in ProcessPurchase, the only place that hides the button and saves the flag.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;


public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Hidden whenever removeads is 1 in PlayerPrefs, both at start and on purchase.
    /// </summary>
    public GameObject button_NoAds;


    /// <summary>
    /// Product IDs used by game code and matched in ProcessPurchase; the subscription also maps to
    /// per-store IDs during setup.
    /// </summary>
    public static string IDRemoveAds = "com.puzzle.iap.remove_ads";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    // Apple App Store-specific product identifier for the subscription product.
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

    // Google Play Store-specific product identifier subscription product.
    private static string kProductNameGooglePlaySubscription = "com.puzzle.JewelsDeluxe.Match_3";

    private IStoreController m_StoreController;          // The Unity Purchasing system.
    private IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // Use this for initialization
    void Start()
    {
        // The saved flag alone decides the button at start, so it is correct even before or
        // without store initialization.
        if (PlayerPrefs.GetInt("removeads") == 1)
        {
            button_NoAds.SetActive(false);
        }
        else
        {
            button_NoAds.SetActive(true);
        }
        // Initialization is requested only while no controller is held; InitializePurchasing also
        // returns early if already set up.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier.
        builder.AddProduct(IDRemoveAds, ProductType.Consumable);
        // Continue adding the non-consumable product.
        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
        // And finish adding the subscription product. Notice this uses store-specific IDs, illustrating
        // if the Product ID was configured differently between Apple and Google stores. Also note that
        // one uses the general kProductIDSubscription handle inside the game - the store-specific IDs 
        // must only be referenced here. 
        builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs(){
				{ kProductNameAppleSubscription, AppleAppStore.Name },
				{ kProductNameGooglePlaySubscription, GooglePlay.Name },
			});


        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyRemoveAds()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(IDRemoveAds);
    }


    public void BuyNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable);
    }


    public void BuySubscription()
    {
        // Buy the subscription product using its the general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        // Notice how we use the general product identifier in spite of this ID being mapped to
        // custom store-specific identifiers above.
        BuyProductID(kProductIDSubscription);
    }


    /// <summary>
    /// A request that can't proceed, because purchasing isn't initialized or the product is missing
    /// or unavailable, does nothing here and reports nothing.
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
            // Otherwise ...
            else
            {
            }
        }
        // Otherwise ...
        else
        {
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP.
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
            // ... begin restoring purchases
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The restore result is ignored; restored transactions are delivered through
            // ProcessPurchase.
            apple.RestoreTransactions((result) =>
            {
            });


        }
        // Otherwise ...
        else
        {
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
    /// The references stay null, so IsInitialized stays false and every buy or restore call does
    /// nothing.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded.

    }


    /// <summary>
    /// Returns Complete for every product ID, including those with no effect here, telling the
    /// store the purchase is fully handled.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // The remove-ads product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, IDRemoveAds, StringComparison.Ordinal))
        {
            // The ordinal comparison needs an exact ID match. The removeads = 1 flag saved here is
            // what Start reads on later launches.
            button_NoAds.SetActive(false);
            PlayerPrefs.SetInt("removeads", 1);
        }
        // Or ... a non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
        }
        // Or ... a subscription product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
        }
        // Return a flag indicating wither this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch.
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// A failure changes nothing: the button and the saved flag stay as they were.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed.
    }
}
