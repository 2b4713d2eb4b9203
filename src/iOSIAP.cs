/*
 * Sells the game's five consumable products through Unity IAP on Apple platforms. Each game
 * product ID is mapped to an App Store ID when the products are registered. Start begins an
 * asynchronous initialisation, and OnInitialized keeps the controller and extensions in static
 * fields, so purchases work only after that callback has run. BuyProduct starts a purchase.
 * Results come back asynchronously: ProcessPurchase reports success through the game's IAP
 * interface, and OnPurchaseFailed reports failure through the same interface.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class iOSIAP : MonoBehaviour, IStoreListener
{
	static public iOSIAP mInst;
	/// <summary>
	/// These are static, so a later instance finds the store already set up and Start does not
	/// initialise it again.
	/// </summary>
	private static IStoreController m_StoreController; 
	private static IExtensionProvider m_StoreExtensionProvider; 
	
	public static string kAppleProductIDGemA = "com.pelririo.talvozo.iOS.GemA"; 
	public static string kAppleProductIDGemB = "com.pelririo.talvozo.iOS.GemB";
	public static string kAppleProductIDGemC = "com.pelririo.talvozo.iOS.GemC"; 
	public static string kAppleProductIDGemD = "com.pelririo.talvozo.iOS.GemD";
	public static string kAppleProductIDGiftBox = "com.pelririo.talvozo.iOS.GiftBox";

	/// <summary>
	/// Set by BuyProduct and used by both result callbacks; it stays null until the first buy
	/// unless ProcessPurchase fills it.
	/// </summary>
	talvozoIAPInterface _iapMgr = null;

	public static iOSIAP Instance()
	{
		return mInst;
	}
	
	void Awake ()
	{
		mInst = this;
	}
	
	void Start ()
	{
		if (m_StoreController == null)
		{
			// Begin to configure our connection to Purchasing
			InitializePurchasing(); 
		}
	}	
	
	public void InitializePurchasing() { 
		if (IsInitialized()) 
		{ 
			return; 
		}
		ConfigurationBuilder builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		// Products are registered under the game's ID and overridden with the App Store ID, so
		// lookups and ProcessPurchase use the game ID.
		builder.AddProduct(TALVOZODefine.ProductIDGemA, ProductType.Consumable, new IDs
		                   {
			{ kAppleProductIDGemA,       AppleAppStore.Name },
		}
		                   );
		
		builder.AddProduct(TALVOZODefine.ProductIDGemB, ProductType.Consumable, new IDs
		                   {
			{ kAppleProductIDGemB,       AppleAppStore.Name },
		}
		                   );
		builder.AddProduct(TALVOZODefine.ProductIDGemC, ProductType.Consumable, new IDs
		                   {
			{ kAppleProductIDGemC,       AppleAppStore.Name },
		}
		                   );
		builder.AddProduct(TALVOZODefine.ProductIDGemD, ProductType.Consumable, new IDs
		                   {
			{ kAppleProductIDGemD,       AppleAppStore.Name },
		}
		                   );
		builder.AddProduct(TALVOZODefine.ProductIDGiftBox, ProductType.Consumable, new IDs
		                   {
			{ kAppleProductIDGiftBox,       AppleAppStore.Name },
		}
		                   );

		// This call returns at once; the outcome arrives in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize (this, builder); 
	} 
	
	private bool IsInitialized() { 
		// Both are set together in OnInitialized, so either one being null means initialisation
		// has not finished.
		return m_StoreController != null && m_StoreExtensionProvider != null; 
	}
	
	public void BuyProduct(string productId, talvozoIAPInterface iapMgr)
	{
		_iapMgr = iapMgr;
		// Buy the consumable product using its general identifier. Expect a response either  
		// through ProcessPurchase or OnPurchaseFailed asynchronously.  
		if (IsInitialized()) 
		{ 
			// The lookup is by game product ID; an unregistered ID gives null.
			Product product = m_StoreController.products.WithID (productId);
			if (product != null && product.availableToPurchase) {
				Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));

				m_StoreController.InitiatePurchase (product);
			} else {
				// This path and the not-initialised path only log, and the caller's interface gets
				// no FailBuy call.
				Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		} else {
			Debug.Log ("BuyProductID FAIL. Not initialized.");
		} 
	}
	
	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.  
	public void RestorePurchases() 
	{ 
		if (!IsInitialized()) 
		{ 
			Debug.Log("RestorePurchases FAIL. Not initialized."); 
			return; 
		} 
		
		if (Application.platform == RuntimePlatform.IPhonePlayer ||  
		    Application.platform == RuntimePlatform.OSXPlayer) 
		{ 
			Debug.Log("RestorePurchases started ..."); 
			
			// Fetch the Apple store-specific subsystem, and call its RestoreTransactions method. 
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>(); 
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in  
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore. 
			apple.RestoreTransactions((result) => { 
				// The first phase of restoration. If no more responses are received on ProcessPurchase then  
				// no purchases are available to be restored. 
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore."); 
			}); 
		} 
		else 
		{ 
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform); 
		} 
	}
	
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) 
	{ 
		Debug.Log("OnInitialized: PASS"); 
		m_StoreController = controller; 
		m_StoreExtensionProvider = extensions; 
	}
	
	public void OnInitializeFailed(InitializationFailureReason error) 
	{ 
		// After a failure both fields stay null, so later buy and restore calls log "Not
		// initialized".
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error); 
	}
	
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
	{ 
		// A purchase restored or left from an earlier launch comes before any buy call: the game's
		// manager grants it, and while there is none the store delivers it again at the next launch.
		if (_iapMgr == null) {
			_iapMgr = talvozoIAPManager.Instance();
		}
		if (_iapMgr != null) {
			// Passes the game product ID, the definition id, which differs from the store-specific
			// ID that OnPurchaseFailed reports.
			_iapMgr.SuccessBuy(args.purchasedProduct.definition.id);
		} else {
			return PurchaseProcessingResult.Pending;
		}
 
		// Return a flag indicating whether this product has completely been received, or if the application needs  
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still  
		// saving purchased products to the cloud, and when that save is delayed.     
		return PurchaseProcessingResult.Complete; 
	}
	
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) 
	{ 
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing  
		// this reason with the user to guide their troubleshooting actions. 
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason)); 
		
		if (_iapMgr != null) {
			// Passes the store-specific App Store ID together with the failure reason as text.
			_iapMgr.FailBuy(product.definition.storeSpecificId, "PurchaseFailureReason: " + failureReason);
		}
	}
}
