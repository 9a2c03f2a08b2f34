using System;

/// <summary>
/// An Android billing receipt, read from its JSON; purchaseData and signature are set afterwards.
/// </summary>
[Serializable]
public class Purchase_android
{
    public int id;
    public string orderId;
    public string productId;
    public string purchaseData;
    public string signature;
}
