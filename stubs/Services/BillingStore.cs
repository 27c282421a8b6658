// Stand-in for the app store's billing (the store behind IAPService): registers the products, shows a local
// price for each and answers every purchase unpaid; only a test's own call sets Paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BillingStore
{
    // Test-only: purchases succeed while true.
    public static bool Paid;

    // Local price per registered product; a test may change an entry.
    public static Dictionary<string, string> Prices = new Dictionary<string, string>();

    static BillingStore()
    {
        Engine.Resetting += () =>
        {
            Paid = false;
            Prices.Clear();
        };
    }

    public static void Initialize(List<string> productIds, Action<bool> onReady)
    {
        foreach (string id in productIds)
        {
            if (!Prices.ContainsKey(id))
            {
                Prices[id] = "$0.99";
            }
        }
        Engine.Post(() => onReady(true));
    }

    public static string GetLocalPrice(string productId)
    {
        string price;
        return productId != null && Prices.TryGetValue(productId, out price) ? price : null;
    }

    public static void Purchase(string productId, Action<bool> onResult)
    {
        bool result = Paid && productId != null && Prices.ContainsKey(productId);
        Debug.Log("BillingStore: purchase " + productId + (result ? " paid" : " not paid"));
        Engine.Post(() => onResult(result));
    }
}
