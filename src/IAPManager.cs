/*
 * Forwards in-app purchase and restore requests to the purchase SDK and receives its callbacks,
 * hiding the no-ads button at start for premium players and after a purchase completes.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour,IPurchaseDelegate {
    private void Awake() {
        VoodooSauce.RegisterPurchaseDelegate(this);
    }

    void Start() {
        if (VoodooSauce.IsPremium()) {
            UIManager.instance.noAds.SetActive(false);
        }
    }

    public void BuyProductID(string productId) {
        VoodooSauce.Purchase(productId);
    }

    public void RestorePurchases() {
        VoodooSauce.RestorePurchases();
    }

    /// <summary>
    /// Any completed product, whatever its id, enables premium and hides the no-ads button.
    /// </summary>
    public void OnPurchaseComplete(string productId) {
        VoodooSauce.EnablePremium();
        UIManager.instance.noAds.SetActive(false);
    }

    public void OnInitializeFailure(InitializationFailureReason reason) {
    }

    public void OnPurchaseFailure(string productId, PurchaseFailureReason reason) {
    }

    public void OnInitializeSuccess() {
    }
}
