using com.amazon.device.iap.cpt;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AmazonManager : MonoBehaviour
{
    public static AmazonManager Instance;
    private Action<JSONNode> getProductsCallback;

    [TextArea]
    public string json;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // Destroy is deferred to the end of the frame, so the rest of Awake still runs on a
            // duplicate.
            GameObject.Destroy(this.gameObject);
        }

        #region "Singleton implementation of IAmazonIapV2"
        // Reading the plugin instance in Awake creates it before Start registers the listeners.
        IAmazonIapV2 p = AmazonIapV2Impl.Instance;
        #endregion
    }

    // Use this for initialization
    void Start()
    {
        #region "Register Callbacks"
        // 1.1 Register callback for getUserData @2.1
        AmazonIapV2Impl.Instance.AddGetUserDataResponseListener(GetUserDataResponse);

        // 1.2 Register callback for purchase 
        AmazonIapV2Impl.Instance.AddPurchaseResponseListener(PurchaseResponse);

        // 1.3 Register callback for getProductionData 
        AmazonIapV2Impl.Instance.AddGetProductDataResponseListener(GetProductDataResponse);

        // 1.4 Register callback for getPurchaseUpdates 
        AmazonIapV2Impl.Instance.AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponse);
        #endregion
    }

    // 2.1 Get User Data
    public void GetUserData()
    {
        // Only the request id comes back here; the user data itself arrives later in
        // GetUserDataResponse.
        RequestOutput getUserDataResponse = AmazonIapV2Impl.Instance.GetUserData();

        string requestId = getUserDataResponse.RequestId;
    }

    private void GetUserDataResponse(GetUserDataResponse args)
    {
        // Get RequestId from GetUserDataResponse 
        string requestId = args.RequestId;

        // Get User Data 
        string userId = args.AmazonUserData.UserId;
        string marketPlace = args.AmazonUserData.Marketplace;
        string status = args.Status;
        Debug.Log("USER DATA | " + requestId + " : " + userId + " : " + marketPlace + " : " + status);
    }

    public void StartPurchase( string sku)
    {
        SkuInput sku_one = new SkuInput();
        sku_one.Sku = sku;

        // The outcome of the purchase is delivered later to PurchaseResponse.
        RequestOutput purchaseResponse = AmazonIapV2Impl.Instance.Purchase(sku_one);

        // Get RequestId 
        string requestId = purchaseResponse.RequestId;
    }
    private void PurchaseResponse(PurchaseResponse args)
    {
        // Get RequestId from Purchase Response 
        string requestId = args.RequestId;

        // Get User Data 
        string userId = args.AmazonUserData.UserId;
        string marketPlace = args.AmazonUserData.Marketplace;

        var receiptId = args.PurchaseReceipt.ReceiptId;
        var cancelDate = args.PurchaseReceipt.CancelDate;  // Cancel date in ms since Epoch
        var purchaseDate = args.PurchaseReceipt.PurchaseDate; // Purchase date in ms since Epoch
        var sku = args.PurchaseReceipt.Sku;                // Get receipt Sku 
        var productType = args.PurchaseReceipt.ProductType;  // Get receipt ProductType 
        string purchaseResultStatus = args.Status;

        // A successful purchase goes to the server for checking: receipt and user id, and the
        // numeric product id from the sku ("coins_6_0" gives 6).
        if (purchaseResultStatus == "SUCCESSFUL")
        {
            Utils.buySuccess(new Purchase_sfs()
            {
                version = Utils.getVersion(),
                productId = int.Parse(sku.Split('_')[1]),
                p = int.Parse(sku.Split('_')[1]),
                request_id = requestId,
                o = receiptId,
                s = userId,
            });
        }
    }
    public void GetProducts(List<string> skus, Action<JSONNode> callBack)
    {
        // Only one callback is kept, so a second call before the first response arrives replaces
        // it and both responses go to the newer callback.
        getProductsCallback = callBack;
        SkusInput skus_getProductData = new SkusInput();
        skus_getProductData.Skus = skus;
        RequestOutput getProductData = AmazonIapV2Impl.Instance.GetProductData(skus_getProductData);

        string requestId = getProductData.RequestId;
    }

    void Update()
    {
        // Pressing the quote key parses the inspector's json text and logs it.
        if(Input.GetKeyDown(KeyCode.Quote))
        {
            var node = JSON.Parse(json);
            Debug.Log(node.ToString());
        }
    }

    private void GetProductDataResponse(GetProductDataResponse args)
    {
        // Get RequestId from GetProductDataResponse
        string requestId = args.RequestId;

        // Get ProductDataMap from GetProductDataResponse which is a Dictionary 
        Dictionary<string, ProductData> iapResponse = args.ProductDataMap;

        // Get unavailableSkus from GetProductDataResponse which is a List
        List<string> skusUnavailable = args.UnavailableSkus;

        // Get Status from GetProductDataResponse
        string status = args.Status;

        string product_list_string = "[";

        foreach(KeyValuePair<string,ProductData> kv in iapResponse )
        {
            // Each product becomes one object with a fixed currency code and type, followed by a
            // comma; two products give "[{...},{...},", which is trimmed below.
            product_list_string += "{ \"productId\" : \" " + kv.Value.Sku + " \" , \"price\" : \"" + kv.Value.Price + "\" , \"title\" : \"" + kv.Value.Title + "\" , \"price_currency_code\" : \"EUR\" , \"type\" : \"inapp\"  },";
        }
        // Dropping the trailing comma keeps the array parseable; with an empty map no comma is
        // added and the result is "[]".
        if (product_list_string.EndsWith(","))
        {
            product_list_string = product_list_string.Substring(0, product_list_string.Length - 1);
        }
        product_list_string += "]";

        JSONNode parsed = JSON.Parse(product_list_string);

        // GetProducts must have run before this response arrives, since otherwise the field is
        // null and Invoke throws.
        getProductsCallback.Invoke(parsed);

     }

    private void GetPurchaseUpdatesResponse(GetPurchaseUpdatesResponse args)
    {
        // Get RequestId from GetPurchaseUpdateResponse 
        string requestId = args.RequestId;


        // Get User Data 
        string userId = args.AmazonUserData.UserId;
        string marketPlace = args.AmazonUserData.Marketplace;

        // Get PurchaseReceipts list from GetPurchaseUpdatesResponse 
        List<PurchaseReceipt> receipts = args.Receipts;

        // Get Status from GetPurchaseUpdatesResponse 
        string purchaseResultStatus = args.Status;

        // Get Flag informing to iterate previous records if available.
        bool hasMore = args.HasMore;

        // get Receipt Details
        if (receipts != null && receipts.Count > 0)
        {
            // The guard above keeps this from indexing into a null or empty list.
            var receiptId = receipts[0].ReceiptId;
            var cancelDate = receipts[0].CancelDate;         // Cancel date in ms since Epoch
            var purchaseDate = receipts[0].PurchaseDate;     // Purchase date in ms since Epoch
            var sku = receipts[0].Sku;                       // Get receipt Sku 
            var productType = receipts[0].ProductType;       // Get receipt ProductType 
        }

        Debug.Log("| GET PURCHASE UPDATE RESPONSE |");
    }
}
