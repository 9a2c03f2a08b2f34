using System;
using UnityEngine;
using UnityEngine.Purchasing;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : IStoreListener
{
    /// <summary>
    /// Static, so the store state is shared by every Purchaser instance.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private Action completeListener;

    public delegate void applePurchase(PurchaseEventArgs PEA);

    public static applePurchase OnApplePurchaseEvent;

    public void init()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Clearing the controller makes IsInitialized false, since it checks both references, so the
    /// product list is rebuilt from Vars.Instance.systemProducts. completeListener runs only in
    /// OnInitialized, and it must be set before then or that call throws.
    /// </summary>
    public void initWithProducts(Action complete)
    {
        this.completeListener = complete;
        m_StoreController = null;
        InitializePurchasing();
    }

    private static string kProductIDConsumable = "consumable";
    private static string kProductIDNonConsumable = "nonconsumable";
    private static string kProductIDSubscription = "subscription";

    // Initialization procedure for the IAP system.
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

        // Add products.
        for (int i = 0; i < Vars.Instance.systemProducts.Count; i++)
        {
            string id = null;
            string productStoreID = null;
            // Only products with status 1 get an id, which is grup_id_isoffer. Inactive ones keep
            // a null id and are skipped, because productStoreID stays null.
            if (Vars.Instance.systemProducts[i]["status"].AsInt == 1)
            {
                id = Vars.Instance.systemProducts[i]["grup"] + "_" + Vars.Instance.systemProducts[i]["id"] + "_" + Vars.Instance.systemProducts[i]["isoffer"];
                // Respin products go by "respin_<id>", as Popup_RespinSelector names them.
                if ((string)Vars.Instance.systemProducts[i]["grup"] == "respin")
                {
                    id = "respin_" + Vars.Instance.systemProducts[i]["id"];
                }
            }

            if(id != null)
            {
                productStoreID = Application.identifier + "." + id;
            }
            

            // These ids are registered under a store id with an extra suffix. The product's own id
            // stays unsuffixed, so lookups and receipts use the plain form.
            if (id == "coins_6_0")
            {
                productStoreID = Application.identifier + "." + id + "_b"; //coins_6_0_b
                if (productStoreID != null)
                {
                    // Every product is registered as consumable with an Apple App Store id only.
                    builder.AddProduct(id, ProductType.Consumable,

                      new IDs
                      {
                          {productStoreID, AppleAppStore.Name },
                          });
                }
            }else
                if(id == "vip_10_0")
            {
                productStoreID = Application.identifier + "." + id + "_c"; //vip_10_0_c
                if (productStoreID != null)
                {
                    builder.AddProduct(id, ProductType.Consumable,

                      new IDs
                      {
                          {productStoreID, AppleAppStore.Name },
                          });
                }
            }else
                if (id == "vip_11_0")
            {
                productStoreID = Application.identifier + "." + id + "_c"; //vip_11_0_c
                if (productStoreID != null)
                {
                    builder.AddProduct(id, ProductType.Consumable,

                      new IDs
                      {
                          {productStoreID, AppleAppStore.Name },
                          });
                }
            }else
                if (id == "vip_12_0")
            {
                productStoreID = Application.identifier + "." + id + "_c"; //vip_12_0_c
                if (productStoreID != null)
                {
                    builder.AddProduct(id, ProductType.Consumable,

                      new IDs
                      {
                          {productStoreID, AppleAppStore.Name },
                          });
                }
            }
            else
            {
                if (productStoreID != null)
                {
                    builder.AddProduct(id, ProductType.Consumable,

                         new IDs
                         {
                          {productStoreID, AppleAppStore.Name },
                         });
                }
            }
           
        }

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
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
        BuyProductID(kProductIDSubscription);
    }

    Action<int> tournamentBuySuccess;
    int troomid;
    /// <summary>
    /// The callback and room id are kept and passed on to Utils.buySuccess when ProcessPurchase
    /// arrives. The loading popup is closed here only when the purchase can't start.
    /// </summary>
    public void buyProductForTournament(string productId, Action<int> action, int troomid)
    {
        PopupManager.popup_loading(MainScreenManager.Instance.gameObject, true);
        this.tournamentBuySuccess = action;
        this.troomid = troomid;
        Vars.Instance.buyProductClicked = true;
        try
        {
            if (IsInitialized())
            {
                // Lookup the product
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
                    PopupManager.closeLoading();
                }
                // Otherwise ...
            }
            else
            {
                PopupManager.closeLoading();
            }
        }
        catch (Exception)
        {
            PopupManager.closeLoading();
        }
    }

    /// <summary>
    /// Reads m_StoreController directly, so it needs initialization to have completed first.
    /// </summary>
    public bool checkProductHasReceipt(string productId)
    {
        Product product = m_StoreController.products.WithID(productId);
        if (product != null && product.hasReceipt)
        {
            return true;
        }
        return false;
    }

    public void BuyProductID(string productId)
    {
        PopupManager.popup_loading("Purchasing|Satın alma", true, MainScreenManager.Instance.gameObject);
        // If Purchasing has been initialized ...
        try
        {
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);
                // The description is read before the null check below. A missing product throws
                // here, and the catch closes the popup.
                PopupManager.popup_loading(product.metadata.localizedDescription, true, MainScreenManager.Instance.gameObject);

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
                    PopupManager.closeLoading();
                }
                // Otherwise ...
            }
            else
            {
                PopupManager.closeLoading();
            }
        }
        catch (Exception)
        {
            PopupManager.closeLoading();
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
             apple.RestoreTransactions((result) => 
            {
            });
        }
    }

    void onRefreshError()
    {
    }

    void onRefreshReceipt(string obj)
    {
        foreach (Product p in m_StoreController.products.all)
        {
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // Runs asynchronously after UnityPurchasing.Initialize. completeListener is invoked with
        // no null check.
        Vars.Instance.StoreProducts = controller.products;
        completeListener();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    /// <summary>
    /// Returning Complete finishes the transaction with the store straight away. Delivery is left
    /// to Utils.buySuccess.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        buySuccess(args);

        return PurchaseProcessingResult.Complete;
    }

    void buySuccess(PurchaseEventArgs args)
    {
        if (OnApplePurchaseEvent != null)
        {
            OnApplePurchaseEvent(args);
        }

        // Receipts are only handed on when present. The purchase event above fires either way.
        if (!args.purchasedProduct.hasReceipt)
        {
            return;
        }

        SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(args.purchasedProduct.receipt);

        string payload = (string)node["Payload"];
        // The second underscore field of the product id is the numeric id, for example "coins_6_0"
        // gives 6. An id with no underscore throws here.
        int productId = int.Parse(args.purchasedProduct.definition.id.Split('_')[1]);
        string transactionId = args.purchasedProduct.transactionID;
        Utils.buySuccess(new Purchase_sfs()
        {
            o = payload,
            p = productId,
            s = transactionId,
            tournamentBuySuccess = tournamentBuySuccess,
            troomid = troomid,
        });
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        PopupManager.closeLoading();
    }
}
