/*
 * Holds one purchase's package name, product id, order id and token, marked serializable.
 */
using System;

[Serializable]
public class PurchaseRequestModel
{
    public string packageName;
    public string productId;
    public string orderId;
    public string token;
}
