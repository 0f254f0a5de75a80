using UnityEngine;

// The shop's step-by-step guide (prefab UIShop.m_shopGuideManager): a guide is logged and finishes at once,
// setting its PlayerInfo.m_shopGuideStatus flag.
public class ShopGuideManager : MonoBehaviour
{
    public enum ShopGuideIndex
    {
        ShopGuide_First,
        ShopGuide_WeaponSystem,
        ShopGuide_Bank,
        ShopGuide_Outfit,
        ShopGuide_Skill,
        ShopGuide_Facilities,
        ShopGuide_BlueprintHalfPrice
    }

    // m_shopGuideStatus index of each guide, in ShopGuideIndex order
    private static readonly int[] GUIDE_FLAG = { 0, 3, 5, 6, 7, 8, 10 };

    public static ShopGuideManager Active;

    void Awake()
    {
        Active = this;
    }

    void Start()
    {
        // The first guide sets flag 0 itself, so it starts on its own only once.
        if (!DataCache.CurrentPlayerInfo.m_shopGuideStatus[0])
        {
            StartShopGuide(ShopGuideIndex.ShopGuide_First);
        }
    }

    // a guide finishes as soon as it starts, so none is ever showing
    public bool IsActive()
    {
        return false;
    }

    public void StartShopGuide(ShopGuideIndex index)
    {
        // The flag is not saved here; it reaches PlayerPrefs with the next PlayerInfo change that
        // saves.
        Debug.Log("Shop guide: " + index);
        // the blueprint half-price guide runs while its flag is true; the others until theirs is set
        DataCache.CurrentPlayerInfo.m_shopGuideStatus[GUIDE_FLAG[(int)index]] = index != ShopGuideIndex.ShopGuide_BlueprintHalfPrice;
    }
}
