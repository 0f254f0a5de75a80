// Stand-in for the AdMob banner plug-in wrapper (AdMobManager): shows no ad, only logs.
using UnityEngine;

public class AdMobManager
{
    public static void ShowAdMob()
    {
        Debug.Log("AdMob: ShowAdMob: no ad shown");
    }

    public static void HideAdMob()
    {
        Debug.Log("AdMob: HideAdMob");
    }
}
