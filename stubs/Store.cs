// Stand-in for the in-app billing SDK (the store). There is no store here: every purchase is answered
// unpaid (PurchaseCanceled). Only a test's own call may switch it to paid; the host never does.
using System;
using UnityEngine;

public interface IGSSInAppPurchases
{
    void PurchaseSuccessful(string Id);
    void PurchaseCanceled(string Id);
}

public class GSSInAppPurchases : MonoBehaviour
{
    public class SKU
    {
        public string ID;
    }

    public SKU[] SKUS;

    internal static bool answersPaid;

    public static void PurchaseItem(string id, IGSSInAppPurchases listener)
    {
        Console.WriteLine("store: purchase " + id + (answersPaid ? " paid" : " unpaid"));
        if (answersPaid)
        {
            listener.PurchaseSuccessful(id);
        }
        else
        {
            listener.PurchaseCanceled(id);
        }
    }
}

// The same store under its other name.
public class PELDERIXInAppPurchases : GSSInAppPurchases
{
}
