using UnityEngine;

/// <summary>
/// The store: each Items id is a store item whose price shows in the PriceLabels entry at the same
/// index.
/// </summary>
public class ShopControler : MonoBehaviour
{
    [SerializeField]
    private string[] Items;
    [SerializeField]
    private UILabel[] PriceLabels;

    public void Open()
    {
        gameObject.SetActive(true);
        Refresh();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Refresh()
    {
        for (int i = 0; i < Items.Length; i++)
            PriceLabels[i].text = Unibiller.GetPurchasableItemById(Items[i]).localizedPriceString;
    }

    public void Buy(string id)
    {
        PurchaseManager.Instance.PurchaseWithIAP(Unibiller.GetPurchasableItemById(id));
    }
}
