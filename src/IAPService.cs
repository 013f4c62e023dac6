using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using FitnessRun;
using FitnessRun.UI;
using System.Linq;

public class IAPService : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so another IAPService instance reuses the existing store connection instead of
    /// initializing again.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Labels are filled by index in the store's product order, so this list needs at least as many
    /// entries as the store returns products.
    /// </summary>
    public List<Text> productPrice;

    void Start()
    {
        
    }

    /// <summary>
    /// The first call starts asynchronous initialization. Later calls only refresh the price labels
    /// from the existing controller. AddProductID runs on both paths.
    /// </summary>
    public void Init()
    {
        if (m_StoreController == null)
        {
            ProductIDs.Instance.AddProductID();
            InitializePurchasing();
        }
        else
        {
            ProductIDs.Instance.AddProductID();
            // Uses the same index order as OnInitialized, so each label shows the same product's
            // price.
            for (int i = 0; i < m_StoreController.products.all.Length; i++)
            {
                productPrice[i].text = m_StoreController.products.all[i].metadata.localizedPriceString;
                Debug.Log(m_StoreController.products.all[i].metadata.localizedPriceString);
            }
        }
    }

    public void InitializePurchasing()
    { 
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier.
        builder.AddProduct(ProductIDs.Instance.packOfCoins, ProductType.Consumable);
        builder.AddProduct(ProductIDs.Instance.crateOfCoins, ProductType.Consumable);
        builder.AddProduct(ProductIDs.Instance.chestOfCoins, ProductType.Consumable);
        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);

    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyPackOfCoins()
    {
        BuyProductID(ProductIDs.Instance.packOfCoins);
    }

    public void BuyCrateOfCoins()
    {
        BuyProductID(ProductIDs.Instance.crateOfCoins);
    }

    public void BuyChestOfCoins()
    {
        BuyProductID(ProductIDs.Instance.chestOfCoins);
    }

    /// <summary>
    /// An uninitialized store, an unknown id or an unavailable product makes this do nothing, and
    /// no failure callback follows.
    /// </summary>
    private void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
        }
    }

    // --- IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;

        // The extension provider is stored only after this loop, so IsInitialized stays false
        // until this method has finished.
        for (int i = 0; i < m_StoreController.products.all.Length; i++)
        {
            productPrice[i].text = m_StoreController.products.all[i].metadata.localizedPriceString;
        }
        // This assumes the store returned at least one product.
        Debug.Log(m_StoreController.products.all[0].metadata.localizedPriceString);
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded.
    }


    /// <summary>
    /// Coins are added locally first and then pushed to the server. Complete is returned without
    /// waiting for that server reply, so the store treats the purchase as delivered either way.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        Singleton<UIManager>.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().Initialize(null);
        Singleton<UIManager>.Instance.mainMenuController.alertImage.SetActive(false);
        Singleton<UIManager>.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = "Purchase successfull!";

        // Ordinal comparison matches ids only on exact, case-sensitive text. The amounts are pack
        // 500, crate 3500 and chest 8000; for example, a crate bought with 1200 coins makes a
        // local total of 4700.
        if (string.Equals(args.purchasedProduct.definition.id, ProductIDs.Instance.packOfCoins, StringComparison.Ordinal))
        {
            AnalyticsController.Instance().PackOfCoinsEvent();
            int coins = SingletonManager.Instance.coinCount;
            coins = coins + 500;
            SingletonManager.Instance.SetCoin(coins);
            UserCharacterCustomUpdate();
            Debug.Log(SingletonManager.Instance.coinCount);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, ProductIDs.Instance.crateOfCoins, StringComparison.Ordinal))
        {
            AnalyticsController.Instance().CrateOfCoinsEvent();
            int coins = SingletonManager.Instance.coinCount;
            coins = coins + 3500;
            SingletonManager.Instance.SetCoin(coins);
            UserCharacterCustomUpdate();
            Debug.Log(SingletonManager.Instance.coinCount);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, ProductIDs.Instance.chestOfCoins, StringComparison.Ordinal))
        {
            AnalyticsController.Instance().ChestOfCoinsEvent();
            int coins = SingletonManager.Instance.coinCount;
            coins = coins + 8000;
            SingletonManager.Instance.SetCoin(coins);
            UserCharacterCustomUpdate();
            Debug.Log(SingletonManager.Instance.coinCount);
            
        }
        // Return a flag indicating that this product has completely been received.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed.
        Singleton<UIManager>.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().Initialize(null);
        Singleton<UIManager>.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = "Purchase Failed!";
    }

    /// <summary>
    /// Sends the full local total, not the amount just added, so the server value is replaced by
    /// the local one.
    /// </summary>
    public void UserCharacterCustomUpdate()
    {
        FitnessApi _api = new FitnessApi(ServerConstant.USER_UPDATE, ServerResponseForLogintoServer);
        _api.param("userId", ServerAPIManager.Instance.userID);
        _api.param("accessToken", ServerAPIManager.Instance.accessToken);
        _api.param("coin_count", SingletonManager.Instance.coinCount);

        _api.post(this);
    }

    /// <summary>
    /// Only response code 1 refreshes the coin label. Every other code leaves the label as it was.
    /// </summary>
    void ServerResponseForLogintoServer(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
    {
        if (output != null)
        {
            var responseInfo = (string)output["responseInfo"];

            switch (responseCode)
            {
                case 1:
                    Singleton<UIManager>.Instance.mainMenuController.setCoinValue.text = SingletonManager.Instance.coinCount.ToString();
                    break;
                case 207:


                    break;

                default:


                    break;
            }
        }
        else
        {
            Debug.Log("WWW Error from Server: " + MiniJSON.Json.Serialize(output) + " " + text);

        }
    }
}
