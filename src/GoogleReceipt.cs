/*
 * Holds the fields of a store purchase receipt as settable properties, with no behavior of its
 * own.
 */
using UnityEngine;

public class GoogleReceipt
{
    public string orderId { get; set;}
    public string packageName { get; set; }
    public string productId { get; set;}
    public long purchaseTime { get; set;}
    public int purchaseState { get; set; }
    public string developerPayload { get; set; }
    public string purchaseToken { get; set; }
};
