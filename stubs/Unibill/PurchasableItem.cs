// Stands in for Unibill's PurchasableItem: one item of the store catalogue.
public class PurchasableItem
{
    public string Id;
    public string name;
    public string localizedDescription;
    public string localizedPriceString;
}
