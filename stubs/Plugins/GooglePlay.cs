// Stand-in for the Google Play in-app billing wrapper (GooglePlay): no store is reachable, so every purchase answers unpaid unless a test sets AnswerPaid.
using UnityEngine;

public class GooglePlay
{
    // Only a test sets this; nothing in the game does.
    public static bool AnswerPaid = false;

    private static GooglePlay m_instance = new GooglePlay();

    public static GooglePlay Instance
    {
        get { return m_instance; }
    }

    public int GetIabSupported()
    {
        return 1;
    }

    public void QuerySkuDetails()
    {
        Debug.Log("GooglePlay: QuerySkuDetails: no store, no prices");
    }

    public string GetPrice(UIShop.BankButtonType type)
    {
        return null;
    }

    public void BuyGoogleItem(UIShop.BankButtonType type)
    {
        Debug.Log("GooglePlay: BuyGoogleItem " + type + (AnswerPaid ? ": paid" : ": not paid"));
        if (AnswerPaid)
        {
            if (type >= UIShop.BankButtonType.HARD_1 && type <= UIShop.BankButtonType.HARD_7)
            {
                DataCache.CurrentPlayerInfo.AddSilicon(PurchaseManager.GemNumber[type - UIShop.BankButtonType.HARD_1]);
            }
            else
            {
                DataCache.CurrentPlayerInfo.AddGold(PurchaseManager.CoinNumber[type - UIShop.BankButtonType.SOFT_1]);
            }
        }
        UIShop.Active.ShowBuyResult(AnswerPaid, "");
    }

    public void BuyUnlockMap()
    {
        Debug.Log("GooglePlay: BuyUnlockMap" + (AnswerPaid ? ": paid" : ": not paid"));
        if (AnswerPaid)
        {
            DataCache.CurrentPlayerInfo.MapLocked = false;
        }
        UIShop.Active.ShowUnlockMapResult(AnswerPaid);
    }
}
