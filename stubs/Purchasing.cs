// Stand-in for Unity's billing service (UnityEngine.Purchasing): the purchase button that asks the store.
// No store is reached, and the stand-in answers unpaid: every purchase fails. Only the tests may set paid.
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        internal static bool paid;
        public string productId;
        public UnityEvent onPurchaseComplete = new UnityEvent();
        public UnityEvent onPurchaseFailed = new UnityEvent();

        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(Purchase);
        }

        void Purchase()
        {
            Debug.Log("Store: " + productId + (paid ? " paid" : " not paid"));
            (paid ? onPurchaseComplete : onPurchaseFailed).Invoke();
        }
    }
}
