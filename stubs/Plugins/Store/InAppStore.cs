// Stand-in of the in-app store SDK: there is no store here, so every purchase answers unpaid and a
// restore finds nothing. Only a test's own call (ApproveNextPurchaseForTest) makes one purchase succeed.
using System;
using UnityEngine;

namespace StoreSdk
{
    public static class InAppStore
    {
        static bool approveNext;

        public static void ApproveNextPurchaseForTest() => approveNext = true;

        public static void Purchase(string productId, Action<bool> onResult)
        {
            bool paid = approveNext;
            approveNext = false;
            Debug.Log("Store purchase " + productId + ": " + (paid ? "paid" : "unpaid"));
            onResult?.Invoke(paid);
        }

        /// <summary>Reports how many purchases were restored: none.</summary>
        public static void RestorePurchases(Action<int> onResult)
        {
            Debug.Log("Store restore: nothing to restore");
            onResult?.Invoke(0);
        }
    }
}
