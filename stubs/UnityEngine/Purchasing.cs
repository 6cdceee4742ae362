// Stand-in for Unity IAP (UnityEngine.Purchasing), an own minimal billing API for the game's
// SDKManager. Nothing is bought: every purchase is answered unpaid unless a test sets Store.paid.
using System;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        public static bool paid;

        public static void Purchase(string productId, Action<bool> onResult)
        {
            Debug.Log("Unity IAP: purchase " + productId + (paid ? " paid" : " unpaid"));
            onResult(paid);
        }
    }
}
