// Stands in for Unibill's Unibiller: the store answers unpaid; the virtual currency is kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Unibill;

public static class Unibiller
{
    public static event Action<PurchasableItem> onPurchaseComplete;
    public static event Action<PurchaseFailedEvent> onPurchaseFailed;
    public static event Action<bool> onTransactionsRestored;

    // Stand-in only: a test sets it to make the store take payment.
    public static bool StorePays;

    static List<PurchasableItem> items;

    static Unibiller()
    {
        Engine.OnReset += () =>
        {
            StorePays = false;
            onPurchaseComplete = null;
            onPurchaseFailed = null;
            onTransactionsRestored = null;
        };
    }

    public static PurchasableItem GetPurchasableItemById(string id)
    {
        if (items == null)
        {
            items = new List<PurchasableItem>();
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "UnibillInventory.json");
            foreach (JsonElement e in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateArray())
                items.Add(new PurchasableItem
                {
                    Id = e.GetProperty("id").GetString(),
                    name = e.GetProperty("name").GetString(),
                    localizedDescription = e.GetProperty("description").GetString(),
                    localizedPriceString = e.GetProperty("localizedPriceString").GetString()
                });
        }
        PurchasableItem item = items.Find(i => i.Id == id);
        return item ?? new PurchasableItem { Id = id, name = id, localizedDescription = "", localizedPriceString = "" };
    }

    /// <summary>
    /// No store is asked: on the next frame the item completes if StorePays is set and otherwise
    /// fails with BillingUnavailable, while Unibill hands the purchase to the platform's store.
    /// </summary>
    public static void initiatePurchase(PurchasableItem item)
    {
        StandInQueue.Later(() =>
        {
            if (StorePays)
                onPurchaseComplete?.Invoke(item);
            else
                onPurchaseFailed?.Invoke(new PurchaseFailedEvent(item, PurchaseFailureReason.BillingUnavailable, "Billing is unavailable"));
        });
    }

    /// <summary>
    /// Restores nothing and only reports success on the next frame, while Unibill asks the store
    /// for past purchases.
    /// </summary>
    public static void restoreTransactions()
    {
        StandInQueue.Later(() => onTransactionsRestored?.Invoke(true));
    }

    public static decimal GetCurrencyBalance(string currencyId)
    {
        return decimal.Parse(PlayerPrefs.GetString("Unibill.Currency." + currencyId, "0"), CultureInfo.InvariantCulture);
    }

    public static void CreditBalance(string currencyId, decimal amount)
    {
        SetBalance(currencyId, GetCurrencyBalance(currencyId) + amount);
    }

    public static bool DebitBalance(string currencyId, decimal amount)
    {
        decimal balance = GetCurrencyBalance(currencyId);
        if (balance < amount) return false;
        SetBalance(currencyId, balance - amount);
        return true;
    }

    static void SetBalance(string currencyId, decimal balance)
    {
        PlayerPrefs.SetString("Unibill.Currency." + currencyId, balance.ToString(CultureInfo.InvariantCulture));
    }
}
