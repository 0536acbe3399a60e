// Stand-in for Unity IAP (a billing service, not rebuilt): the codeless purchase button. The store takes no
// payment here: every purchase answers failed. Only a test's own call reaches onPurchaseComplete.
using System;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class Product
    {
        public readonly string id;
        public Product(string id) => this.id = id;
    }

    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled, PaymentDeclined, Unknown }

    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public Action<Product> onPurchaseComplete;
        public Action<Product, PurchaseFailureReason> onPurchaseFailed;

        void Awake() => GetComponent<Button>().onClick.AddListener(Purchase);

        void Purchase()
        {
            print("Store: " + productId + " not paid");
            onPurchaseFailed(new Product(productId), PurchaseFailureReason.PaymentDeclined);
        }
    }
}
