using UnityEngine;

// The store: each Items id is a store item whose price shows in the PriceLabels entry at the same
// index.
public class ShopControler : MenuPanel
{
    [SerializeField]
    private string[] Items;
    [SerializeField]
    private UILabel[] PriceLabels;

    public override void Open()
    {
        base.Open();
        Refresh();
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
