using System;

[Serializable]
public class PurchaseRequesetModel
{
    public string packageName;
    public string productId;
    public string orderId;
    public string token;
}
