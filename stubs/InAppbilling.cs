// Stand-in for the store's in-app billing service, which is not rebuilt: every product answers unpaid and Buy completes nothing.
using System.Collections.Generic;
using UnityEngine;

public class InAppbilling : MonoBehaviour
{
    readonly HashSet<string> bought = new HashSet<string>();

    // Only a test's own call marks a product as bought; nothing in the game or its start calls this.
    public void MarkPurchasedForTest(string productId) => bought.Add(productId);

    public int GetPurchased(string productId) => bought.Contains(productId) ? 1 : 0;

    public void Buy(string productId, GameObject receiver)
    {
        if (bought.Contains(productId)) receiver.SendMessage("BuySuccessed", productId);
    }
}
