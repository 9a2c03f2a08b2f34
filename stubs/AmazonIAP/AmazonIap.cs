// Stand-in for the Amazon In-App Purchasing plugin (com.amazon.device.iap.cpt): billing that is never reached.
// Requests answer at once: no user data, every sku unavailable, every purchase FAILED. Only a test's own call
// (AmazonIapV2Impl.TestPayNextPurchase) makes the next purchase SUCCESSFUL, with a receipt.
using System;
using System.Collections.Generic;

namespace com.amazon.device.iap.cpt
{
    public delegate void GetUserDataResponseDelegate(GetUserDataResponse eventName);
    public delegate void PurchaseResponseDelegate(PurchaseResponse eventName);
    public delegate void GetProductDataResponseDelegate(GetProductDataResponse eventName);
    public delegate void GetPurchaseUpdatesResponseDelegate(GetPurchaseUpdatesResponse eventName);

    public interface IAmazonIapV2
    {
        void AddGetUserDataResponseListener(GetUserDataResponseDelegate responseDelegate);
        void AddPurchaseResponseListener(PurchaseResponseDelegate responseDelegate);
        void AddGetProductDataResponseListener(GetProductDataResponseDelegate responseDelegate);
        void AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate);
        RequestOutput GetUserData();
        RequestOutput GetProductData(SkusInput skusInput);
        RequestOutput Purchase(SkuInput skuInput);
    }

    public sealed class AmazonUserData
    {
        public string UserId { get; }
        public string Marketplace { get; }
    }
    public sealed class ProductData
    {
        public string Sku { get; }
        public string Price { get; }
        public string Title { get; }
    }
    public sealed class PurchaseReceipt
    {
        public string ReceiptId { get; internal set; }
        public long CancelDate { get; }
        public long PurchaseDate { get; internal set; }
        public string Sku { get; internal set; }
        public string ProductType { get; internal set; }
    }
    public sealed class GetUserDataResponse
    {
        public string RequestId { get; internal set; }
        public AmazonUserData AmazonUserData { get; internal set; }
        public string Status { get; internal set; }
    }
    public sealed class GetProductDataResponse
    {
        public string RequestId { get; internal set; }
        public Dictionary<string, ProductData> ProductDataMap { get; internal set; }
        public List<string> UnavailableSkus { get; internal set; }
        public string Status { get; internal set; }
    }
    public sealed class GetPurchaseUpdatesResponse
    {
        public string RequestId { get; }
        public AmazonUserData AmazonUserData { get; }
        public List<PurchaseReceipt> Receipts { get; }
        public string Status { get; }
        public bool HasMore { get; }
    }
    public sealed class PurchaseResponse
    {
        public string RequestId { get; internal set; }
        public AmazonUserData AmazonUserData { get; internal set; }
        public PurchaseReceipt PurchaseReceipt { get; internal set; }
        public string Status { get; internal set; }
    }
    public sealed class RequestOutput { public string RequestId { get; internal set; } }
    public sealed class SkuInput { public string Sku { get; set; } }
    public sealed class SkusInput { public List<string> Skus { get; set; } }

    public class AmazonIapV2Impl : IAmazonIapV2
    {
        public static IAmazonIapV2 Instance { get; } = new AmazonIapV2Impl();
        AmazonIapV2Impl() { }
        static bool payNext;
        int requests;
        GetUserDataResponseDelegate userData;
        PurchaseResponseDelegate purchase;
        GetProductDataResponseDelegate productData;
        GetPurchaseUpdatesResponseDelegate purchaseUpdates;

        // Stand-in only: a test makes the next purchase SUCCESSFUL.
        public static void TestPayNextPurchase() => payNext = true;

        public void AddGetUserDataResponseListener(GetUserDataResponseDelegate responseDelegate) => userData += responseDelegate;
        public void AddPurchaseResponseListener(PurchaseResponseDelegate responseDelegate) => purchase += responseDelegate;
        public void AddGetProductDataResponseListener(GetProductDataResponseDelegate responseDelegate) => productData += responseDelegate;
        /// <summary>
        /// Nothing in this stub ever calls this listener, because the interface has no
        /// purchase-updates request, so delegates added here never run.
        /// </summary>
        public void AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate) => purchaseUpdates += responseDelegate;

        RequestOutput Next() => new RequestOutput { RequestId = "request-" + ++requests };

        public RequestOutput GetUserData()
        {
            var r = Next();
            // The listener runs inside the request call, before the caller gets the RequestOutput
            // back; with the real plugin the response comes later, so code that stores the
            // RequestId first to match responses sees an id it does not yet hold here.
            userData?.Invoke(new GetUserDataResponse { RequestId = r.RequestId, AmazonUserData = new AmazonUserData(), Status = "FAILED" });
            return r;
        }

        public RequestOutput GetProductData(SkusInput skusInput)
        {
            var r = Next();
            productData?.Invoke(new GetProductDataResponse { RequestId = r.RequestId, ProductDataMap = new Dictionary<string, ProductData>(), UnavailableSkus = new List<string>(skusInput.Skus), Status = "SUCCESSFUL" });
            return r;
        }

        public RequestOutput Purchase(SkuInput skuInput)
        {
            var r = Next();
            Console.WriteLine("[AmazonIap] purchase " + skuInput.Sku + (payNext ? " paid" : " failed"));
            var receipt = payNext ? new PurchaseReceipt { ReceiptId = "test-receipt-" + requests, Sku = skuInput.Sku, ProductType = "CONSUMABLE", PurchaseDate = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() } : new PurchaseReceipt();
            string status = payNext ? "SUCCESSFUL" : "FAILED";
            payNext = false;
            purchase?.Invoke(new PurchaseResponse { RequestId = r.RequestId, AmazonUserData = new AmazonUserData(), PurchaseReceipt = receipt, Status = status });
            return r;
        }
    }
}
