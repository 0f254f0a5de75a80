// Stand-in for the Tapjoy offer-wall plug-in (Tapjoy.TapjoyPlugin): shows no offer wall, only logs.
using UnityEngine;

namespace Tapjoy
{
    public class TapjoyPlugin
    {
        public static void ShowOffers()
        {
            Debug.Log("Tapjoy: ShowOffers: no offer wall");
        }
    }
}
