using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Purchases through the store (BillingStore). A paid purchase grants its goods, adds its price to
/// the player's lifetime value and then calls back true; an unpaid one grants nothing and calls
/// back false.
/// </summary>
public class IAPService : MoreMountains.Tools.PersistentSingleton<IAPService>
{
    public const string PRODUCT_REMOVE_ADS = "com.evvezo.ttd.removeads";
    public const string PRODUCT_50_LIFES = "com.evvezo.ttd.50live";
    public const string PRODUCT_24H_FREE_LIFE = "com.evvezo.ttd.24h";
    public const string PRODUCT_CHARACTER = "com.evvezo.ttd.character";

    /// <summary>
    /// Registers every product with the store; onComplete gets whether the store is ready.
    /// </summary>
    public void Init(List<string> consumable, List<string> nonConsumable, List<string> subscription, Action<bool> onComplete)
    {
        List<string> productIds = new List<string>();
        productIds.AddRange(consumable);
        productIds.AddRange(nonConsumable);
        productIds.AddRange(subscription);
        BillingStore.Initialize(productIds, onComplete);
    }

    public string GetLocalPriceString(string productId)
    {
        return BillingStore.GetLocalPrice(productId);
    }

    public void BuyItemWithProductID(string productId, Action<bool> onComplete)
    {
        BillingStore.Purchase(productId, (bool isPaid) =>
        {
            if (isPaid)
            {
                GrantProduct(productId);
            }
            onComplete(isPaid);
        });
    }

    private void GrantProduct(string productId)
    {
        PlayerDataService playerDataService = PlayerDataService.Instance;
        switch (productId)
        {
            case PRODUCT_REMOVE_ADS:
                playerDataService.SetPremiumVersion();
                AdsService.Instance.isCanShowAds = false;
                break;
            case PRODUCT_50_LIFES:
                playerDataService.Add50Lifes();
                break;
            case PRODUCT_24H_FREE_LIFE:
                // Active24HourFreeLife does not save by itself.
                playerDataService.Active24HourFreeLife();
                playerDataService.SavePlayerData();
                break;
            case PRODUCT_CHARACTER:
                playerDataService.ActiveCharacter();
                break;
            default:
                Debug.LogError("UNKNOWN PRODUCT ID " + productId);
                break;
        }
        playerDataService.IncreaseLTVDollar(GetPriceValue(productId));
    }

    /// <summary>
    /// The number in the store's price text, e.g. 0.99 for "$0.99"; 0 when there is none.
    /// </summary>
    private float GetPriceValue(string productId)
    {
        string price = GetLocalPriceString(productId);
        float value = 0f;
        if (!string.IsNullOrEmpty(price))
        {
            Match match = Regex.Match(price, @"\d+(\.\d+)?");
            if (match.Success)
            {
                float.TryParse(match.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            }
        }
        return value;
    }
}
