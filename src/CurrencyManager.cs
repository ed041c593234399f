using UnityEngine;

// The player's coins are Unibill's local "Credits" balance.
public class CurrencyManager : MonoBehaviour
{
    public static CurrencyManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public decimal CheckBalance()
    {
        return Unibiller.GetCurrencyBalance("Credits");
    }

    public void Deposit(int amount)
    {
        Unibiller.CreditBalance("Credits", amount);
    }

    // Store item ids end with the build's IAP version, e.g. "free".
    public static string getVestionAppend()
    {
        return ControlScript.Instance.IAPVersion;
    }
}
