using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;

public class ShopElement{
	
	public string overrideGooglePlay;
	public string overrideIOS;
	public ShopProductNames productName;

	public int order;

	public string storeID;
	public ProductType productType;

	public int value;

	public int price;

	public string isoCurrencyCode;

    public string priceString = "NA";

	public ShopElement(ShopProductNames _productName, string _storeId, ProductType _productType, int _value, string _overrideGooglePlay = "", string _overrideIOS = ""){
		productName = _productName;
		storeID = _storeId;
		productType = _productType;
		overrideGooglePlay = _overrideGooglePlay;
		overrideIOS = _overrideIOS;
		
		order = (int)_productName;

		value = _value;
	}

    public ShopElement()
    {
        
    }
}

public class Purchaser : MonoBehaviour, IStoreListener {
    // Unity IAP objects 
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    
    private UnityAction<PurchaseStatus, string, ShopElement> CompleteMethod;

    //products prices are mirrored here
    private ShopElement[] shopElements = {
    new ShopElement(ShopProductNames.TraineePack, "com.selvonex.flightsim2018.trainee", ProductType.Consumable, 1000000),
    new ShopElement(ShopProductNames.JuniorPack, "com.selvonex.flightsim2018.junior", ProductType.Consumable, 2500000),
    new ShopElement(ShopProductNames.SecondOfficerPack, "com.selvonex.flightsim2018.secondofficer", ProductType.Consumable, 7000000),
    new ShopElement(ShopProductNames.FirstOfficerPack, "com.selvonex.flightsim2018.firstofficer", ProductType.Consumable, 15000000),
    new ShopElement(ShopProductNames.Captain, "com.selvonex.flightsim2018.captain", ProductType.Consumable, 50000000),

    new ShopElement(ShopProductNames.TraineePackHard, "com.selvonex.flightsim2018.traineehard", ProductType.Consumable, 10000),
    new ShopElement(ShopProductNames.JuniorPackHard, "com.selvonex.flightsim2018.juniorhard", ProductType.Consumable, 25000),
    new ShopElement(ShopProductNames.SecondOfficerPackHard, "com.selvonex.flightsim2018.secondofficerhard", ProductType.Consumable, 70000),
    new ShopElement(ShopProductNames.FirstOfficerPackHard, "com.selvonex.flightsim2018.firstofficerhard", ProductType.Consumable, 150000),
    new ShopElement(ShopProductNames.CaptainHard, "com.selvonex.flightsim2018.captainhard", ProductType.Consumable, 500000),

	new ShopElement(ShopProductNames.AdsFree, "com.selvonex.flightsim2018.removeads", ProductType.NonConsumable, 0),
	new ShopElement(ShopProductNames.Subscription, "com.selvonex.flightsim2018.subscription", ProductType.Subscription, 0)
    };

    public void StartIntitializePurchaser()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
           InitializePurchasing();
        }
    }

    // This method is mandatory to have access to the buying functionality
    public void BuyProduct(ShopProductNames productName, UnityAction<PurchaseStatus, string, ShopElement> OnCompleteMethod){
        Debug.Log(productName);
        CompleteMethod = OnCompleteMethod;

        Debug.Log((int)productName);

        for (int i = 0; i < shopElements.Length; i++){
            if (shopElements[i].productName == productName){
                BuyProductID(shopElements[i].storeID);
                break;
            }
        }
    }

    private void InitializePurchasing(){
        // If we have already connected to Purchasing ...
        if (IsInitialized()){
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.

        for (int i = 0; i < shopElements.Length; i++){
            if (shopElements[i].overrideGooglePlay != string.Empty || shopElements[i].overrideIOS != string.Empty) {
                builder.AddProduct(shopElements[i].storeID, shopElements[i].productType, new IDs() {
                    { shopElements[i].overrideIOS, AppleAppStore.Name },
                    { shopElements[i].overrideGooglePlay, GooglePlay.Name },
                    });
            }else{
                builder.AddProduct(shopElements[i].storeID, shopElements[i].productType);
            }
        }
        
        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in IStoreListener.OnInitialized or IStoreListener.OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);

    }

    public int GetItemPrice(int index){
        for (int i=0; i<shopElements.Length; i++){
            if (shopElements[i].order == index){
                return shopElements[i].price;
            }
        }
        return -1;
    }

	public string GetItemPriceString(int index){
		for (int i=0; i<shopElements.Length; i++){
			if (shopElements[i].order == index){
				return shopElements[i].priceString;
			}
		}
		return "-";
	}

	public string GetItemPriceString(ShopProductNames product){
		for (int i=0; i<shopElements.Length; i++){
			if (shopElements[i].productName == product){
				return shopElements[i].priceString;
			}
		}
		return "-";
	}

	public string GetItemValue(int index){
		for (int i=0; i<shopElements.Length; i++){
			if (shopElements[i].order == index){
				return shopElements[i].value.ToString("N0");
			}
		}
		return "-";
	}

	public int GetItemValue (ShopProductNames name ){
		for (int i=0; i<shopElements.Length; i++){
				if (shopElements[i].productName == name) return shopElements[i].value;
		}
		return 0;
	}

	public string GetISOCurrencyCode(int index){
		for (int i=0; i<shopElements.Length; i++){
			if (shopElements[i].order == index){
				return shopElements[i].isoCurrencyCode;
			}
		}
		return "-";
	}

    public string GetItemName(int index){
        for (int i=0; i<shopElements.Length; i++)
        {
            if (shopElements[i].order == index)
            {
                    return shopElements[i].productName.ToString();
            }
        }
        return "-";
    }

	public string GetItemID(int index){
        for (int i=0; i<shopElements.Length; i++){
            if (shopElements[i].order == index){
                    return shopElements[i].storeID.ToString();
            }
        }
        return "-";
    }
	

    private bool IsInitialized(){
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    private void BuyProductID(string productId){
        // If Purchasing has been initialized ...
        if (IsInitialized()){
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase){
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }else{
				CompleteMethod(PurchaseStatus.Fail, "Not purchasing product, either is not found or is not available for purchase", null);
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }else{
			CompleteMethod(PurchaseStatus.Fail, "Not initialized.", null);
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    // This is the ONLY mandatory edit
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)  {

        Debug.Log("AM CUMPARAT "+args.purchasedProduct.definition.id);
        for (int i = 0; i < shopElements.Length; i++)
        {

            if (String.Equals(args.purchasedProduct.definition.id, shopElements[i].storeID, StringComparison.Ordinal))
            {
                Singleton<GameManager>.Instance.Analytics.NewDesignEvent("Shop:Succes");
                CompleteMethod(PurchaseStatus.Success, "Purchase Successful", shopElements[i]);
                break;
            }
        }
      
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason){
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Singleton<GameManager>.Instance.Analytics.NewDesignEvent("Shop:Failed");
		CompleteMethod(PurchaseStatus.Fail, string.Format("Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason), null);
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    // -- IStoreListener
    // Called when Unity IAP is ready to make purchases.
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions){
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        for (int i = 0; i < shopElements.Length; i++)
        {
            Product product = m_StoreController.products.WithID(shopElements[i].storeID);

            if (product != null && product.hasReceipt && shopElements[i].productName == ShopProductNames.AdsFree){
                    Singleton<GameManager>.Instance.GameStatus.AdsFree = true;
            }
            
            //product.hasReceipt == false --> se poate cumpara
            if (product != null && shopElements[i].productName == ShopProductNames.Subscription){
                print("Subscription " + product.hasReceipt.ToString());
                if( product.hasReceipt ){
                    Singleton<GameManager>.Instance.GameStatus.Subscription = true;
                }else{
                    Singleton<GameManager>.Instance.GameStatus.Subscription = false;
                }
            }

            if (product != null && product.availableToPurchase){
				shopElements[i].priceString = product.metadata.localizedPriceString;
                shopElements[i].price = Decimal.ToInt32(product.metadata.localizedPrice);
				shopElements[i].isoCurrencyCode = product.metadata.isoCurrencyCode;
            }
        }

		Singleton<GameManager>.Instance.GameStatus.SaveGameStatus(false);
    }

    // Called when Unity IAP encounters an unrecoverable initialization error.
    //
    // Note that this will not be called if Internet is unavailable; Unity IAP
    // will attempt initialization until it becomes available.
    public void OnInitializeFailed(InitializationFailureReason error){
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public void RestorePurchases(UnityAction<PurchaseStatus, string, ShopElement> OnCompleteMethod){
        // If Purchasing has not yet been set up ...
        if (!IsInitialized()){
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer){
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            CompleteMethod = OnCompleteMethod;

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }else{
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

}
