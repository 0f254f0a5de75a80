// Stand-in for the game's store wrapper PurchaseManager (store plug-in): no store is loaded; pack sizes are game data.
using UnityEngine;

public class PurchaseManager
{
    public static string Gem = "Gem";
    public static string Coin = "Coin";

    // gems per HARD_1..HARD_7, coins per SOFT_1..SOFT_6
    public static int[] GemNumber = { 5, 12, 30, 65, 140, 380, 800 };
    public static int[] CoinNumber = { 3000, 8000, 20000, 45000, 100000, 250000 };

    public static void LoadStore()
    {
        Debug.Log("PurchaseManager: LoadStore: no store");
    }
}
