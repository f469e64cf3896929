// Stand-in for the app store's in-app purchase service. It lists the products it is asked for
// with their prices in dollars, and answers every purchase unpaid; only a test's own call to
// PayForTest makes a purchase go through. Nothing is charged.
using System;
using System.Collections.Generic;
using System.Globalization;

public static class StoreService
{
    static readonly Dictionary<string, decimal> catalogue = new Dictionary<string, decimal>();
    static bool paysForTest;
    static int receipts;

    public static void PayForTest(bool pays) { paysForTest = pays; }

    /// <summary>Fails when a product has no id; otherwise answers each id with its localized price.</summary>
    public static void Initialize(Dictionary<string, decimal> products, Action<Dictionary<string, string>> onReady, Action<string> onFailed)
    {
        Dictionary<string, string> prices = new Dictionary<string, string>();
        foreach (KeyValuePair<string, decimal> p in products)
        {
            if (string.IsNullOrEmpty(p.Key)) { onFailed("Unknown product"); return; }
            catalogue[p.Key] = p.Value;
            prices[p.Key] = "$" + p.Value.ToString("0.00", CultureInfo.InvariantCulture);
        }
        onReady(prices);
    }

    public static void Purchase(string productId, Action<string, decimal> onPaid, Action<string> onFailed)
    {
        if (!catalogue.ContainsKey(productId)) onFailed("Unknown product");
        else if (!paysForTest) onFailed("Payment declined");
        else onPaid("receipt-" + productId + "-" + (++receipts), catalogue[productId]);
    }
}
