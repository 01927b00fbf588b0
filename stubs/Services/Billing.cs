// Stand-in for the store's in-app billing (Google Play; not here): it answers unpaid — a purchase is turned
// down and nothing is owned — unless a test's own call sets Paid. Then a purchase answers with the store's
// receipt, a JSON text (orderId, packageName, productId, purchaseTime, purchaseState 0 = bought,
// developerPayload, purchaseToken), and Owned lists the receipts of what was bought.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Services
{
    public static class Billing
    {
        static readonly List<string> owned = new List<string>();
        static bool paid;
        static int orders;

        // Set only by a test; each setting starts over with nothing owned.
        public static bool Paid
        {
            get { return paid; }
            set { paid = value; owned.Clear(); }
        }

        // Buys the product: its receipt, or null when the store answers unpaid.
        public static string Purchase(string productId, string developerPayload)
        {
            if (!paid || string.IsNullOrEmpty(productId))
                return null;
            string receipt = JsonSerializer.Serialize(new
            {
                orderId = "GPA.0000-" + ++orders,
                packageName = "com.example.appid",
                productId,
                purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                purchaseState = 0,
                developerPayload,
                purchaseToken = Guid.NewGuid().ToString("N"),
            });
            owned.Add(receipt);
            return receipt;
        }

        // The receipts of the products bought (what a restore gets back).
        public static string[] Owned()
        {
            return owned.ToArray();
        }
    }
}
