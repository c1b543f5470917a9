/*
 * Runs purchases through Unity IAP: Start registers ten products and starts initialization, whose
 * controller is kept statically for BuyProductID. When a purchase succeeds, ProcessPurchase
 * records the full version in PlayerPrefs and refreshes the menu's buttons, or hands any other
 * product id to the scene's InAppPurchaseController.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseStoreController : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Product ids as the store knows them; Start registers each, and ProcessPurchase compares the
    /// bought id against them.
    /// </summary>
    public static string inApp500Gold = "inapp500gold";
    public static string inApp1200Gold = "inapp1200gold";
    public static string inApp1GoldKey = "inapp1goldkey";
    public static string inApp2000Gold = "inapp2000gold";
    public static string inApp3000Gold = "inapp3000gold";
    public static string inApp4500GoldAndKey = "inapp4500goldandkey";
    public static string inApp100Defense = "inapp100defense";
    public static string inApp100Attack = "inapp100attack";
    public static string inApp5000GoldAndKeyAnd100DefenseAnd100Attack = "inapp5000goldandkeyand100defenseand100attack";
    public static string inAppFullVersionID = "fullversion";

    /// <summary>
    /// Static so the static BuyProductID can reach it; it stays null until OnInitialized, and until
    /// then every purchase is refused.
    /// </summary>
    private static IStoreController storeController;

    private void Start()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(inApp500Gold, ProductType.Consumable);
        builder.AddProduct(inApp1200Gold, ProductType.Consumable);
        builder.AddProduct(inApp1GoldKey, ProductType.Consumable);
        builder.AddProduct(inApp2000Gold, ProductType.Consumable);
        builder.AddProduct(inApp3000Gold, ProductType.Consumable);
        builder.AddProduct(inApp4500GoldAndKey, ProductType.Consumable);
        builder.AddProduct(inApp100Defense, ProductType.Consumable);
        builder.AddProduct(inApp100Attack, ProductType.Consumable);
        builder.AddProduct(inApp5000GoldAndKeyAnd100DefenseAnd100Attack, ProductType.Consumable);
        // The only non-consumable, so it is bought once and stays owned, unlike the packs.
        builder.AddProduct(inAppFullVersionID, ProductType.NonConsumable);
        // Initialization is asynchronous; the result arrives in OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    public static void BuyProductID(string productId)
    {
        // A store not yet ready, or an id it doesn't know, gives a null product, and the purchase
        // is only logged.
        Product product = storeController == null ? null : storeController.products.WithID(productId);
        if (product == null || !product.availableToPurchase)
        {
            Debug.Log("BuyProductID: product not available: " + productId);
            return;
        }
        Debug.Log("Purchasing product: " + productId);
        storeController.InitiatePurchase(product);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Store initialization failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string productId = args.purchasedProduct.definition.id;
        Debug.Log("Purchase completed: " + productId);
        if (productId == inAppFullVersionID)
        {
            PlayerPrefs.SetFloat("FullVersion", 0.5241f);
            // Writes the preference to disk at once rather than when the application quits.
            PlayerPrefs.Save();
            FindObjectOfType<MenuController>().UpdatePurchaseButtons();
        }
        else
        {
            // Every other id goes on as its string, including ids InAppType doesn't name.
            FindObjectOfType<InAppPurchaseController>().PurchaseItem(productId);
        }
        // Complete tells the store the product is granted, so it is not delivered again and a
        // consumable can be bought again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Purchase failed: " + product.definition.id + ", " + failureReason);
    }
}
