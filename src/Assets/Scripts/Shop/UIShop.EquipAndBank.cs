/*
 * Builds and refreshes the shop's equipment rows and bank (currency package) list, and sets up the
 * character level-up and switch widgets. Equipment rows are laid out from the player's equipment
 * status and the selected character's wave level, with every widget group shown or hidden to
 * match. The bank path has a required order: InitBankListStruct fills the shared m_bankList,
 * InitBankPanel binds each typed slot to a list item and calls InitBankSubMenu, UpdateNewPrice
 * later rewrites button titles from m_price, and DelBank tears the panel down.
 * InitCharacterLevelUp caches its widgets, calls InitCharacterSwitch, then starts the panel
 * transitions.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class UIShop : MonoBehaviour
{
    /// <summary>
    /// Tears down the weapon list by destroying the m_weaponCollect icon collection and emptying
    /// m_weaponScroll. The scroll is tested first because a missing or destroyed Unity object
    /// compares as false, so this can run when the list was never built.
    /// </summary>
    private void DelWeapon()
    {
        Destroy(m_weaponCollect);

        if (m_weaponScroll)
        {
            m_weaponScroll.ClearList(true);
        }
    }

    /// <summary>
    /// Lays out one shop row go for an equipment item from its status, unlock level and price. Each
    /// visibility flag starts true (hidden); the status branches clear only the flags the row
    /// needs, and every flag is applied in one pass at the end through SetHideForScroll. Returns at
    /// once, touching nothing, when go, equipScript or iconCollect is null.
    /// </summary>
    void UpdateEquipButton(GameObject go, Equipment equipScript, string equipName, Actor.EquipEnum equipType, GameObject iconCollect)
    {
        if (go == null || equipScript == null || iconCollect == null)
        {
            return;
        }

        // An item is open once its unlock level is at or below the wave level of the selected
        // character: unlock 5 with wave 5 is open, unlock 6 with wave 5 is not.
        bool isEquipOpen = false;
        //判断到装备开启的时候
        int waveLevel = DataCache.CurrentPlayerInfo.GetWaveLevel((int)UICharacterSelect.SelectCharacterType);
        if (equipScript.m_unlockLevel <= waveLevel)
        {
            isEquipOpen = true;
        }

        PlayerInfo.EquipmentStatus status = DataCache.CurrentPlayerInfo.GetEquipStatus(equipName);

        // Weapons show attack power and every other type shows hp, each prefixed with "+": an
        // m_attackPower of 12 reads "+12".
        SpriteText attrText = go.transform.FindChild("Attribute/Text").GetComponent<SpriteText>();

        if (equipType == Actor.EquipEnum.Weapon)
        {
            attrText.Text = "+" + equipScript.m_attackPower;
        }
        else
        {
            attrText.Text = "+" + equipScript.m_hp;
        }

        // Children are looked up by name; FindChild gives null for a missing child and the
        // gameObject or GetComponent access after it then throws, so these names must match the
        // row prefab.
        GameObject buyRockBtn = go.transform.FindChild("ButtonCoins").gameObject;
        GameObject buyCoinBtn = go.transform.FindChild("ButtonRocks").gameObject;

        SpriteText textRockPriceText = buyCoinBtn.transform.FindChild("Text").GetComponent<SpriteText>();
        SpriteText textCoinPriceText = buyRockBtn.transform.FindChild("Text").GetComponent<SpriteText>();

        PackedSprite rockUnitIcon = buyRockBtn.GetComponent<PackedSprite>();
        PackedSprite coinUnitIcon = buyCoinBtn.GetComponent<PackedSprite>();

        PackedSprite rockBtnBackgroundIcon = buyRockBtn.transform.FindChild("ButtonBG").GetComponent<PackedSprite>();
        PackedSprite coinBtnBackgroundIcon = buyCoinBtn.transform.FindChild("ButtonBG").GetComponent<PackedSprite>();

        // One flag per widget group, true meaning hidden. hideTextCountDown is never cleared
        // below, so the countdown text is hidden on every row.
        bool hideRockIcon = true;
        bool hideCoinIcon = true;

        GameObject equipBtn = go.transform.FindChild("ButtonEquip").gameObject;

        PackedSprite equipBtnBG = equipBtn.GetComponent<PackedSprite>();
        SpriteText equipBtnText = equipBtn.transform.FindChild("Text").GetComponent<SpriteText>();

        bool hideEquipBtn = true;

        GameObject equippedBtn = go.transform.FindChild("ButtonEquipped").gameObject;
        SpriteText equippedText = equippedBtn.GetComponent<SpriteText>();
        PackedSprite equippedCheckMark = equippedBtn.transform.FindChild("CheckMark").GetComponent<PackedSprite>();
        PackedSprite equippedBackGround = equippedBtn.transform.FindChild("EquippedBG").GetComponent<PackedSprite>();
        bool hideQquippedBtn = true;

        PackedSprite ownMark = go.transform.FindChild("OwnMark").GetComponent<PackedSprite>();

        PackedSprite equipIcon = go.transform.FindChild("Icon").GetComponent<PackedSprite>();
        SpriteText textNewMark = go.transform.FindChild("Text_New").GetComponent<SpriteText>();
        SpriteText textLockedMark = go.transform.FindChild("Text_Locked").GetComponent<SpriteText>();
        SpriteText textCountDown = go.transform.FindChild("CountDown").GetComponent<SpriteText>();

        textNewMark.Text = DataTables.GetTextDataByID(44, LanguageType);

        bool hideTextLocked = true;
        bool hideTextNewMark = true;
        bool hideTextCountDown = true;

        // The row icon copies its UVs from the child of iconCollect named by m_IconName, so the
        // collection needs a child for every icon name in use.
        PackedSprite resIcon = iconCollect.transform.FindChild(equipScript.m_IconName).GetComponent<PackedSprite>();

        UIButton btn = go.transform.FindChild("Button").GetComponent<UIButton>();

        equipIcon.SetUVs(resIcon.GetUVs());

        // Text_Off is optional in the row prefab: it is only touched when the child exists, and is
        // then shown with text 295 when m_Order is negative and hidden otherwise.
        SpriteText text_OffForDemo = null;
        Transform trans_Text_Off = go.transform.FindChild("Text_Off");
        if (trans_Text_Off)
        {
            text_OffForDemo = trans_Text_Off.GetComponent<SpriteText>();
        }
        if (text_OffForDemo)
        {
            if (equipScript)
            {
                if (equipScript.m_Order < 0)
                {
                    text_OffForDemo.SetHideForScroll(false);
                    text_OffForDemo.Text = DataTables.GetTextDataByID(295, LanguageType);
                }
                else
                {
                    text_OffForDemo.SetHideForScroll(true);
                }
            }
            else
            {
                text_OffForDemo.SetHideForScroll(true);
            }
        }


        // Equipped and Prepared items show only the equipped group: no price and no equip button.
        if (status == PlayerInfo.EquipmentStatus.Equipped || status == PlayerInfo.EquipmentStatus.Prepared)
        {
            equippedText.Text = DataTables.GetTextDataByID((int)TextIndex.HELP_TEXT_ID_14, LanguageType);
            hideRockIcon = true;
            hideCoinIcon = true;

            hideEquipBtn = true;

            hideQquippedBtn = false;
        }
        else if (status == PlayerInfo.EquipmentStatus.Owned)
        {
            // Owned but not worn: the equip button shows, and ownMark with it, since both follow
            // hideEquipBtn.
            equipBtnText.Text = DataTables.GetTextDataByID((int)TextIndex.HELP_TEXT_ID_13, LanguageType);
            hideRockIcon = true;
            hideCoinIcon = true;

            hideEquipBtn = false;

            hideQquippedBtn = true;
        }
        else
        {
            // Not owned: the row is either purchasable, when the item is open, or shown as locked
            // by wave level.
            if (isEquipOpen)
            {
                List<string> newEquipList;
                if (equipType == Actor.EquipEnum.Weapon)
                {
                    newEquipList = DataCache.CurrentPlayerInfo.GetNewWeapon(UICharacterSelect.SelectCharacterType);
                }
                else
                {
                    newEquipList = DataCache.CurrentPlayerInfo.GetNewOutfit(UICharacterSelect.SelectCharacterType);
                }

                // The new mark shows only when the name is in the character's new-weapon or
                // new-outfit list; a null list means no mark.
                if (newEquipList != null && newEquipList.Contains(equipName))
                {
                    hideTextNewMark = false;
                }

                // Hard currency wins when it is above zero, so an item with both prices shows only
                // its hard price; otherwise the soft price shows, even when it is zero.
                if (equipScript.GetHardCurrency() > 0)
                {
                    textRockPriceText.Text = equipScript.GetHardCurrency().ToString();
                    hideRockIcon = false;
                    hideCoinIcon = true;
                }
                else
                {
                    textCoinPriceText.Text = equipScript.GetSoftCurrency().ToString();
                    hideRockIcon = true;
                    hideCoinIcon = false;
                }

                // GetBlueprintLock returning false turns the row into a locked row: prices and new
                // mark hidden, locked text shown in MenuColorLightBlue. This overrides the price
                // choice made just above.
                bool isBlueprint = DataCache.CurrentPlayerInfo.GetBlueprintLock(UICharacterSelect.SelectCharacterType, equipType, equipName);

                if (!isBlueprint)
                {
                    textLockedMark.Text = DataTables.GetTextDataByID((int)TextIndex.HELP_TEXT_ID_15, LanguageType);
                    textLockedMark.Color = MenuColorLightBlue;
                    hideRockIcon = true;
                    hideCoinIcon = true;

                    hideEquipBtn = true;

                    hideQquippedBtn = true;

                    hideTextLocked = false;
                    hideTextNewMark = true;
                }
                else
                {
                    // Inside the half-price window both price texts are rewritten with integer
                    // halves, so odd prices round down: 25 shows 12. Which price group is visible
                    // stays as chosen above.
                    if (DataCache.CurrentPlayerInfo.IsInHalfPriceTime(UICharacterSelect.SelectCharacterType, equipType, equipName))
                    {
                        textCoinPriceText.Text = "" + equipScript.GetSoftCurrency() / 2;
                        textRockPriceText.Text = "" + equipScript.GetHardCurrency() / 2;
                    }
                }

                // Neither the equip nor the equipped group shows for an item that is not owned.
                hideEquipBtn = true;
                hideQquippedBtn = true;
            }
            else
            {
                // Below the unlock level only the locked text shows; the new mark text is set but
                // kept hidden.
                textLockedMark.Text = DataTables.GetTextDataByID((int)TextIndex.HELP_TEXT_ID_15, LanguageType);
                textNewMark.Text = DataTables.GetTextDataByID(44, LanguageType);
                hideRockIcon = true;
                hideCoinIcon = true;

                hideEquipBtn = true;

                hideQquippedBtn = true;

                hideTextNewMark = true;
                hideTextLocked = false;
            }
        }

        // Apply every flag in one place, so each widget group follows its flag whichever branch
        // set it.
        textCoinPriceText.SetHideForScroll(hideCoinIcon);
        coinUnitIcon.SetHideForScroll(hideCoinIcon);
        coinBtnBackgroundIcon.SetHideForScroll(hideCoinIcon);

        textRockPriceText.SetHideForScroll(hideRockIcon);
        rockUnitIcon.SetHideForScroll(hideRockIcon);
        rockBtnBackgroundIcon.SetHideForScroll(hideRockIcon);

        equipBtnBG.SetHideForScroll(hideEquipBtn);
        equipBtnText.SetHideForScroll(hideEquipBtn);
        ownMark.SetHideForScroll(hideEquipBtn);

        equippedText.SetHideForScroll(hideQquippedBtn);
        equippedCheckMark.SetHideForScroll(hideQquippedBtn);
        equippedBackGround.SetHideForScroll(hideQquippedBtn);

        textLockedMark.SetHideForScroll(hideTextLocked);
        textNewMark.SetHideForScroll(hideTextNewMark);
        textCountDown.SetHideForScroll(hideTextCountDown);
    }

    /// <summary>
    /// Derives the equipment slot from substrings of the name, tested in the order hat, pants,
    /// upper, so the first match wins. A null name, or one with none of them, is treated as a
    /// weapon. Matching is case-sensitive, so "Hat_01" comes back as Weapon.
    /// </summary>
    public Actor.EquipEnum GetEquipTypeWithName(string equipName)
    {
        if (equipName == null)
        {
            return Actor.EquipEnum.Weapon;
        }

        Actor.EquipEnum equipType = Actor.EquipEnum.Weapon;

        if (equipName.Contains("hat"))
        {
            equipType = Actor.EquipEnum.Hat;
        }
        else if (equipName.Contains("pants"))
        {
            equipType = Actor.EquipEnum.Pants;
        }
        else if (equipName.Contains("upper"))
        {
            equipType = Actor.EquipEnum.Upper;
        }

        return equipType;
    }

    /// <summary>
    /// Lays out a second kind of equipment row, switching per-status buttons (equip, equipped,
    /// lock, preview) and icons with Hide paired with IsNeedAlwayHide. Unlike UpdateEquipButton it
    /// finds the Equipment itself from the prefab Actor.GetEquipPerfabObject returns for
    /// SelectCharacterType. With no prefab, or no Equipment on it, the item counts as not open.
    /// Returns at once when go is null.
    /// </summary>
    void UpdateEquipItem(GameObject go, string equipName)
    {
        if (go == null)
        {
            return;
        }

        bool isEquipOpen = false;

        GameObject equipment = Actor.GetEquipPerfabObject(equipName, GetEquipTypeWithName(equipName), SelectCharacterType);

        Equipment equipScript = null;

        if (equipment)
        {
            equipScript = equipment.GetComponent<Equipment>();

            if (equipScript)
            {
                //判断到装备开启的时候
                int waveLevel = DataCache.CurrentPlayerInfo.GetWaveLevel((int)UICharacterSelect.SelectCharacterType);
                if (equipScript.m_unlockLevel <= waveLevel)
                {
                    isEquipOpen = true;
                }
            }
        }

        // Status is read even when no Equipment was found, so owned, prepared or equipped items
        // still get their layout.
        PlayerInfo.EquipmentStatus status = DataCache.CurrentPlayerInfo.GetEquipStatus(equipName);

        UIButton equipButton = go.transform.FindChild("EquipButton").GetComponent<UIButton>();
        SpriteText equipButtonText = go.transform.FindChild("EquipButtonText").GetComponent<SpriteText>();
        UIButton equipedButton = go.transform.FindChild("EquipedButton").GetComponent<UIButton>();
        SpriteText equipedButtonText = go.transform.FindChild("EquipedButtonText").GetComponent<SpriteText>();
        UIButton lockButton = go.transform.FindChild("LockButton").GetComponent<UIButton>();
        SpriteText lockButtonText = go.transform.FindChild("LockButtonText").GetComponent<SpriteText>();
        UIButton previewButton = go.transform.FindChild("PreviewButton").GetComponent<UIButton>();
        SpriteText previewButtonText = go.transform.FindChild("PrevieButtonText").GetComponent<SpriteText>();
        PackedSprite ownIcon = go.transform.FindChild("OwnIcon").GetComponent<PackedSprite>();
        PackedSprite equipIcon = go.transform.FindChild("EquipIcon").GetComponent<PackedSprite>();
        PackedSprite ownEffect = go.transform.FindChild("OwnEffect").GetComponent<PackedSprite>();
        SpriteText ownEffectText = go.transform.FindChild("OwnEffectText").GetComponent<SpriteText>();

        PackedSprite hardMoneyIcon = go.transform.FindChild("HardMoneyIcon").GetComponent<PackedSprite>();
        PackedSprite moneyIcon = go.transform.FindChild("MoneyIcon").GetComponent<PackedSprite>();

        SpriteText describeText = go.transform.FindChild("DescribeText").GetComponent<SpriteText>();

        // Start with the own icon, equip icon, own effect and its text hidden and flagged to stay
        // hidden; the branches below unflag only those the status needs.
        ownIcon.Hide(true);
        ownIcon.IsNeedAlwayHide = true;
        equipIcon.Hide(true);
        equipIcon.IsNeedAlwayHide = true;
        ownEffect.Hide(true);
        ownEffect.IsNeedAlwayHide = true;
        ownEffectText.Hide(true);
        ownEffectText.IsNeedAlwayHide = true;

        // Entered for items that are open or held in any form; a locked, unowned item skips it,
        // leaving those widgets hidden and describeText as it was.
        if (isEquipOpen || status == PlayerInfo.EquipmentStatus.Equipped || status == PlayerInfo.EquipmentStatus.Prepared || status == PlayerInfo.EquipmentStatus.Owned)
        {
            // Equipped or Prepared: the equip icon is unflagged, the money icons are hidden and
            // flagged, and the description and own effect are shown.
            if (status == PlayerInfo.EquipmentStatus.Equipped || status == PlayerInfo.EquipmentStatus.Prepared)
            {
                equipIcon.IsNeedAlwayHide = false;
                hardMoneyIcon.IsNeedAlwayHide = true;
                hardMoneyIcon.Hide(true);
                moneyIcon.IsNeedAlwayHide = true;
                moneyIcon.Hide(true);

                describeText.SetHideForScroll(false);
                ownEffect.SetHideForScroll(false);
            }
            else if (status == PlayerInfo.EquipmentStatus.Owned)
            {
                // Owned: the own icon and own effect text are shown, the own effect itself hidden,
                // and both money icons hidden.
                ownIcon.IsNeedAlwayHide = false;
                ownIcon.Hide(false);
                ownEffect.SetHideForScroll(true);
                ownEffectText.IsNeedAlwayHide = false;
                ownEffectText.Hide(false);
                hardMoneyIcon.IsNeedAlwayHide = true;
                hardMoneyIcon.Hide(true);
                moneyIcon.IsNeedAlwayHide = true;
                moneyIcon.Hide(true);
                describeText.SetHideForScroll(false);
            }
            else
            {
                // Open but not held: only the description is shown; the money icons keep their
                // current state.
                describeText.SetHideForScroll(false);
            }
        }

        // Exactly one of the four button pairs ends shown: equipped for Equipped or Prepared,
        // equip for Owned, preview for an open unheld item, lock otherwise. Each pair is a button
        // plus a separate text object, and showing one clears IsNeedAlwayHide before calling
        // Hide(false).
        switch (status)
        {
            case PlayerInfo.EquipmentStatus.Equipped:
            case PlayerInfo.EquipmentStatus.Prepared:
                {
                    // Hide Button

                    // Hide equip
                    equipButton.Hide(true);
                    equipButton.IsNeedAlwayHide = true;
                    equipButtonText.Hide(true);
                    equipButtonText.IsNeedAlwayHide = true;

                    // Hide lock
                    lockButton.Hide(true);
                    lockButton.IsNeedAlwayHide = true;
                    lockButtonText.Hide(true);
                    lockButtonText.IsNeedAlwayHide = true;

                    // Hide preview
                    previewButton.Hide(true);
                    previewButton.IsNeedAlwayHide = true;
                    previewButtonText.Hide(true);
                    previewButtonText.IsNeedAlwayHide = true;

                    // Show Button

                    // Show equipped
                    equipedButton.IsNeedAlwayHide = false;
                    equipedButton.Hide(false);
                    equipedButtonText.IsNeedAlwayHide = false;
                    equipedButtonText.Hide(false);
                }
                break;
            case PlayerInfo.EquipmentStatus.Owned:
                {
                    // Hide Button

                    // Hide lock
                    lockButton.Hide(true);
                    lockButton.IsNeedAlwayHide = true;
                    lockButtonText.Hide(true);
                    lockButtonText.IsNeedAlwayHide = true;

                    // Hide preview
                    previewButton.Hide(true);
                    previewButton.IsNeedAlwayHide = true;
                    previewButtonText.Hide(true);
                    previewButtonText.IsNeedAlwayHide = true;

                    // Hide equipped
                    equipedButton.Hide(true);
                    equipedButton.IsNeedAlwayHide = true;
                    equipedButtonText.Hide(true);
                    equipedButtonText.IsNeedAlwayHide = true;

                    // Show Button

                    // Show equip
                    equipButton.IsNeedAlwayHide = false;
                    equipButton.Hide(false);
                    equipButtonText.IsNeedAlwayHide = false;
                    equipButtonText.Hide(false);
                }
                break;
            default:
                {
                    // Every other status lands here; the choice between preview and lock rests
                    // only on isEquipOpen.
                    if (isEquipOpen)
                    {
                        // Hide Button

                        // Hide equip
                        equipButton.Hide(true);
                        equipButton.IsNeedAlwayHide = true;
                        equipButtonText.Hide(true);
                        equipButtonText.IsNeedAlwayHide = true;

                        // Hide lock
                        lockButton.Hide(true);
                        lockButton.IsNeedAlwayHide = true;
                        lockButtonText.Hide(true);
                        lockButtonText.IsNeedAlwayHide = true;

                        // Hide equipped
                        equipedButton.Hide(true);
                        equipedButton.IsNeedAlwayHide = true;
                        equipedButtonText.Hide(true);
                        equipedButtonText.IsNeedAlwayHide = true;

                        // Show Button

                        // Show preview
                        previewButton.IsNeedAlwayHide = false;
                        previewButton.Hide(false);
                        previewButtonText.IsNeedAlwayHide = false;
                        previewButtonText.Hide(false);
                    }
                    else
                    {
                        // Hide Button

                        // Hide equip
                        equipButton.Hide(true);
                        equipButton.IsNeedAlwayHide = true;
                        equipButtonText.Hide(true);
                        equipButtonText.IsNeedAlwayHide = true;

                        // Hide preview
                        previewButton.Hide(true);
                        previewButton.IsNeedAlwayHide = true;
                        previewButtonText.Hide(true);
                        previewButtonText.IsNeedAlwayHide = true;

                        // Hide equipped
                        equipedButton.Hide(true);
                        equipedButton.IsNeedAlwayHide = true;
                        equipedButtonText.Hide(true);
                        equipedButtonText.IsNeedAlwayHide = true;

                        // Show Button

                        // Show lock
                        lockButton.IsNeedAlwayHide = false;
                        lockButtonText.IsNeedAlwayHide = false;
                        lockButton.Hide(false);
                        lockButtonText.Hide(false);
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Returns the position of the first entry of AdSwitchAll that contains str, or -1 when none
    /// does or the list is empty. InitBankListStruct uses the result directly as an index into
    /// m_bankList.
    /// </summary>
    private int GetAdSwitchServerIndex(string str)
    {
        for (int index = 0, length = DataCache.CurrentPlayerInfo.AdSwitchAll.Count; index < length; index++)
        {
            if (DataCache.CurrentPlayerInfo.AdSwitchAll[index].Contains(str))
            {
                return index;
            }
        }
        return -1;
    }

    /// <summary>
    /// Fills m_bankList so that slot i describes the bank button whose BankButtonType value is i,
    /// since the switch compares the slot number with each enum value. Every slot first gets a new
    /// BankStruct, so cases that set nothing (EXCHANGE_ANTI, FREE and any value without a case)
    /// leave the slot as the constructor made it. Must run before InitBankPanel, which reads m_type
    /// of every slot.
    /// </summary>
    private void InitBankListStruct()
    {
        for (int j = 0; j < m_bankList.Length; j++)
        {
            m_bankList[j] = new BankStruct();
        }

        for (int i = 0; i < m_bankList.Length; i++)
        {
            switch (i)
            {
                
                case (int)BankButtonType.EXCHANGE:
                    m_bankList[i].m_type = BankButtonType.EXCHANGE;
                    m_bankList[i].m_iconName = "Exchange";
                    m_bankList[i].m_num = 0;
                    break;
                case (int)BankButtonType.EXCHANGE_ANTI:
                    break;
                case (int)BankButtonType.FREE:
               
                    break;
                case (int)BankButtonType.FREE_TAPJOY:
                    // The Tapjoy entry is filled only when AdSwitchTapjoy is 1 and the server list
                    // names Tapjoy, and it is written at the slot given by that list position, not
                    // at slot i.
                    int index = GetAdSwitchServerIndex("Tapjoy");
                    if (DataCache.CurrentPlayerInfo.AdSwitchTapjoy == 1 && index > -1)
                    {
                        m_bankList[index].m_type = BankButtonType.FREE_TAPJOY;
                        m_bankList[index].m_iconName = "Free";
                        m_bankList[index].m_num = 0;
                    }
                    break;
                case (int)BankButtonType.HARD_1:
                    m_bankList[i].m_type = BankButtonType.HARD_1;
                    m_bankList[i].m_iconName = "Hard_1";
		    // Gem amounts come from PurchaseManager.GemNumber at the slot's offset from HARD_1, so
		    // HARD_1 reads element 0; the array needs an element for each HARD offset used here.
		    m_bankList[i].m_num = PurchaseManager.GemNumber[i-(int)BankButtonType.HARD_1];
                    break;
                case (int)BankButtonType.HARD_2:
                    m_bankList[i].m_type = BankButtonType.HARD_2;
                    m_bankList[i].m_iconName = "Hard_2";
                    m_bankList[i].m_num = PurchaseManager.GemNumber[i-(int)BankButtonType.HARD_1];
                    break;
                case (int)BankButtonType.HARD_3:
                    m_bankList[i].m_type = BankButtonType.HARD_3;
                    m_bankList[i].m_iconName = "Hard_3";
                    m_bankList[i].m_num = PurchaseManager.GemNumber[i-(int)BankButtonType.HARD_1];
                    break;
                case (int)BankButtonType.HARD_4:
                    m_bankList[i].m_type = BankButtonType.HARD_4;
                    m_bankList[i].m_iconName = "Hard_4";
                    m_bankList[i].m_num = PurchaseManager.GemNumber[i-(int)BankButtonType.HARD_1];
                    break;
                case (int)BankButtonType.HARD_5:
                    m_bankList[i].m_type = BankButtonType.HARD_5;
                    m_bankList[i].m_iconName = "Hard_5";
                    m_bankList[i].m_num = PurchaseManager.GemNumber[i-(int)BankButtonType.HARD_1];
                    break;
                case (int)BankButtonType.HARD_6:
                    m_bankList[i].m_type = BankButtonType.HARD_6;
                    m_bankList[i].m_iconName = "Hard_6";
                    m_bankList[i].m_num = PurchaseManager.GemNumber[i-(int)BankButtonType.HARD_1];
                    break;
                case (int)BankButtonType.HARD_7:
                    m_bankList[i].m_type = BankButtonType.HARD_7;
                    m_bankList[i].m_iconName = "Hard_7";
                    m_bankList[i].m_num = PurchaseManager.GemNumber[i-(int)BankButtonType.HARD_1];
                    break;
                case (int)BankButtonType.SOFT_1:
                    m_bankList[i].m_type = BankButtonType.SOFT_1;
                    m_bankList[i].m_iconName = "Soft_1";
		    // Coin amounts come from PurchaseManager.CoinNumber at the slot's offset from SOFT_1,
		    // so SOFT_1 reads element 0.
		    m_bankList[i].m_num = PurchaseManager.CoinNumber[i-(int)BankButtonType.SOFT_1];    
                    break;
                case (int)BankButtonType.SOFT_2:
                    m_bankList[i].m_type = BankButtonType.SOFT_2;
                    m_bankList[i].m_iconName = "Soft_2";
                    m_bankList[i].m_num = PurchaseManager.CoinNumber[i-(int)BankButtonType.SOFT_1];
                    break;
                case (int)BankButtonType.SOFT_3:
                    m_bankList[i].m_type = BankButtonType.SOFT_3;
                    m_bankList[i].m_iconName = "Soft_3";
                    m_bankList[i].m_num = PurchaseManager.CoinNumber[i-(int)BankButtonType.SOFT_1];
                    break;
                case (int)BankButtonType.SOFT_4:
                    m_bankList[i].m_type = BankButtonType.SOFT_4;
                    m_bankList[i].m_iconName = "Soft_4";
                    m_bankList[i].m_num = PurchaseManager.CoinNumber[i-(int)BankButtonType.SOFT_1];
                    break;
                case (int)BankButtonType.SOFT_5:
                    m_bankList[i].m_type = BankButtonType.SOFT_5;
                    m_bankList[i].m_iconName = "Soft_5";
                    m_bankList[i].m_num = PurchaseManager.CoinNumber[i-(int)BankButtonType.SOFT_1];
                    break;
                case (int)BankButtonType.SOFT_6:
                    m_bankList[i].m_type = BankButtonType.SOFT_6;
                    m_bankList[i].m_iconName = "Soft_6";
                    m_bankList[i].m_num = PurchaseManager.CoinNumber[i-(int)BankButtonType.SOFT_1];
                    break;
				default:
					break;
            }
        }
    }

    /// <summary>
    /// Builds the bank scroll list from m_bankList: counts the slots with a type, splits them into
    /// sections of CountMaxContainItemNum items, and binds each item of each section to the next
    /// typed slot in array order. Every bound slot gets its button object, icon, ButtonParam, title
    /// and amount text. Ends by scrolling to the top and resetting the sub menus through
    /// InitBankSubMenu.
    /// </summary>
    private void InitBankPanel()
    {
        // Load ItemIconCollect
        GameObject go = Resources.Load("UI/SHOP/Icon_Bank") as GameObject;
        // The icon collection is instantiated and kept inactive; it only supplies UVs for the list
        // icons and is destroyed in DelBank.
        m_bankIconCollect = Instantiate(go) as GameObject;
        m_bankIconCollect.SetActiveRecursively(false);

        m_curSelectBankButtonType = BankButtonType.NONE;

        m_bankScroll = m_ShopPanel.transform.FindChild("ScrollList").GetComponent<UIScrollList>();
        m_bankScroll.ClearList(true);

        go = Resources.Load("UI/SHOP/Item_Bank") as GameObject;

        int totalItem = 0;

        // Only slots whose type is not NONE become list items.
        for (int i = 0; i < m_bankList.Length; i++)
        {
            if (m_bankList[i].m_type == BankButtonType.NONE)
            {
                continue;
            }
            ++totalItem;
        }

        GameObject goItem = null;
        // Sections are a ceiling division: 7 items with 3 per section gives 2 whole sections plus
        // a remainder, so 3. maxItem must be above zero or the division throws.
        int maxItem = CountMaxContainItemNum();
        int sectionCount = totalItem / maxItem;
        if (totalItem % maxItem != 0)
        {
            sectionCount++;
        }


        List<GameObject> itemList = null;
        int bankListIndex = 0;

        for (int s = 0; s < sectionCount; s++)
        {
            // CreateItemObject gets goItem, itemList and totalItem by reference; the loop below
            // binds each entry of the resulting itemList in turn.
            CreateItemObject(ref goItem, ref itemList, go, ref totalItem, maxItem);

            for (int j = 0; j < itemList.Count; j++)
            {
                // Advance bankListIndex past NONE slots so it lands on the next typed slot; the
                // increment at the end of the item moves it past the slot just bound.
                for (int m = bankListIndex; m < m_bankList.Length; m++)
                {
                    if (m_bankList[m].m_type == BankButtonType.NONE)
                    {
                        bankListIndex++;
                    }
                    else
                    {
                        break;
                    }
                }

                m_bankList[bankListIndex].m_bankButton = itemList[j];

                EZScreenPlacement screenPlaceMent = m_bankList[bankListIndex].m_bankButton.GetComponent<EZScreenPlacement>();

                UIButton btn = m_bankList[bankListIndex].m_bankButton.transform.FindChild("Button").GetComponent<UIButton>();

                PackedSprite icon = m_bankList[bankListIndex].m_bankButton.transform.FindChild("Icon").GetComponent<PackedSprite>();
                SpriteText buttonTitleText = m_bankList[bankListIndex].m_bankButton.transform.FindChild("Button/ButtonText").GetComponent<SpriteText>();
                SpriteText numText = m_bankList[bankListIndex].m_bankButton.transform.FindChild("NumText").GetComponent<SpriteText>();
                SpriteText hotText = m_bankList[bankListIndex].m_bankButton.transform.FindChild("Text_Hot").GetComponent<SpriteText>();

                PackedSprite resIcon;
                // HARD_7 takes its icon from the slot one position earlier in m_bankList, so it
                // shows that slot's icon (Hard_6 when that slot holds HARD_6).
                if (m_bankList[bankListIndex].m_type == BankButtonType.HARD_7)
                {
                    resIcon = m_bankIconCollect.transform.FindChild(m_bankList[bankListIndex - 1].m_iconName).GetComponent<PackedSprite>();
                }
                else
                {
                    resIcon = m_bankIconCollect.transform.FindChild(m_bankList[bankListIndex].m_iconName).GetComponent<PackedSprite>();
                }

                icon.SetUVs(resIcon.GetUVs());
                // The button carries its bank type as an int in ButtonParam.
                btn.ButtonParam = (int)m_bankList[bankListIndex].m_type;

                hotText.SetHideForScroll(true);

                BoxCollider box = btn.GetComponent<BoxCollider>();
                if (box != null)
                {
                    // Collider x and y are scaled by 640 over the screen height, z left alone: at
                    // 1280 pixels high they halve, at 640 they stay the same.
                    box.size = new Vector3(box.size.x * 640f / Screen.height, box.size.y * 640f / Screen.height, box.size.z);
                }

                // Exchange entries show the exchange title and no amount.
                if (m_bankList[bankListIndex].m_type == BankButtonType.EXCHANGE || m_bankList[bankListIndex].m_type == BankButtonType.EXCHANGE_ANTI)
                {
                    buttonTitleText.Text = DataTables.GetTextDataByID((int)TextIndex.SHOP_TEXT_ID_9, LanguageType);
                    numText.Text = string.Empty;
                }
                else if (m_bankList[bankListIndex].m_type == BankButtonType.FREE)
                {
                    buttonTitleText.Text = DataTables.GetTextDataByID((int)TextIndex.SHOP_TEXT_ID_10, LanguageType);
                    numText.Text = DataTables.GetTextDataByID((int)TextIndex.HELP_TEXT_ID_12, LanguageType);
                }
                else if (m_bankList[bankListIndex].m_type == BankButtonType.FREE_TAPJOY)
                {
                    buttonTitleText.Text = DataTables.GetTextDataByID((int)TextIndex.SHOP_TEXT_ID_10, LanguageType);
                    numText.Text = DataTables.GetTextDataByID((int)TextIndex.HELP_TEXT_ID_12, LanguageType) + "(TAPJOY)";
                }
                else if (m_bankList[bankListIndex].m_type == BankButtonType.HARD_1
                    || m_bankList[bankListIndex].m_type == BankButtonType.HARD_2
                    || m_bankList[bankListIndex].m_type == BankButtonType.HARD_3
                    || m_bankList[bankListIndex].m_type == BankButtonType.HARD_4
                    || m_bankList[bankListIndex].m_type == BankButtonType.HARD_5
                    || m_bankList[bankListIndex].m_type == BankButtonType.HARD_6
                    || m_bankList[bankListIndex].m_type == BankButtonType.HARD_7
                    || m_bankList[bankListIndex].m_type == BankButtonType.SOFT_1
                    || m_bankList[bankListIndex].m_type == BankButtonType.SOFT_2
                    || m_bankList[bankListIndex].m_type == BankButtonType.SOFT_3
                    || m_bankList[bankListIndex].m_type == BankButtonType.SOFT_4
                    || m_bankList[bankListIndex].m_type == BankButtonType.SOFT_5
                    || m_bankList[bankListIndex].m_type == BankButtonType.SOFT_6
                    )
                {
                    // Paid packages show the store price when GetIabSupported returns 1 and
                    // GetPrice gives a non-empty string, otherwise the local text SHOP_TEXT_ID_11;
                    // the amount from m_num shows in every case.
                    if (GooglePlay.Instance.GetIabSupported() == 1)
                    {
                        string price = GooglePlay.Instance.GetPrice(m_bankList[bankListIndex].m_type);
                        if (string.IsNullOrEmpty(price))
                        {
                            // from local
                            buttonTitleText.Text = DataTables.GetTextDataByID((int)TextIndex.SHOP_TEXT_ID_11, LanguageType);
                        }
                        else
                        {
                            // from google play
                            buttonTitleText.Text = price;
                        }
                    }
                    else
                    {
                        // google play not support
                        buttonTitleText.Text = DataTables.GetTextDataByID((int)TextIndex.SHOP_TEXT_ID_11, LanguageType);
                    }
                    numText.Text = m_bankList[bankListIndex].m_num.ToString();
                }
                else
                {
                    // Any remaining type uses its own m_price when set, otherwise the same local
                    // text.
                    if (m_bankList[bankListIndex].m_price != null && m_bankList[bankListIndex].m_price != string.Empty)
                    {
                        buttonTitleText.Text = m_bankList[bankListIndex].m_price;
                    }
                    else
                    {
                        buttonTitleText.Text = DataTables.GetTextDataByID((int)TextIndex.SHOP_TEXT_ID_11, LanguageType);
                    }
                    numText.Text = m_bankList[bankListIndex].m_num.ToString();
                }
                bankListIndex++;
            }

            // Each filled section is added to the scroll as a single item.
            m_bankScroll.AddItem(goItem);
        }

        // Jump to the first item with a zero scroll time.
        m_bankScroll.ScrollToItem(0, 0f);

        InitBankSubMenu();
    }

    /// <summary>
    /// Tears down the bank panel: destroys the icon collection made in InitBankPanel and empties
    /// the scroll when it still exists.
    /// </summary>
    void DelBank()
    {
        Destroy(m_bankIconCollect);

        if (m_bankScroll)
        {
            m_bankScroll.ClearList(true);
        }
    }

    /// <summary>
    /// Rewrites the title of paid bank buttons with m_price once a price is known. Exchange and
    /// free entries, slots without a bound button, and null or empty prices are skipped, so a
    /// fallback title stays until a real price arrives. Does nothing when m_bankList is null, and
    /// logs when a bound button has no Button/ButtonText child.
    /// </summary>
    void UpdateNewPrice()
    {
        if (m_bankList != null)
        {
            for (int i = 0; i < m_bankList.Length; i++)
            {
                if (m_bankList[i] != null)
                {
                    if (m_bankList[i].m_type != BankButtonType.EXCHANGE
                        && m_bankList[i].m_type != BankButtonType.EXCHANGE_ANTI
                        && m_bankList[i].m_type != BankButtonType.FREE
                        && m_bankList[i].m_type != BankButtonType.FREE_TAPJOY
                        && m_bankList[i].m_bankButton)
                    {
                        Transform trans = m_bankList[i].m_bankButton.transform.FindChild("Button/ButtonText");
                        if (trans)
                        {
                            SpriteText buttonTitleText = trans.GetComponent<SpriteText>();
                            if (buttonTitleText != null)
                            {
                                string shownText = buttonTitleText.Text;
                                string price = m_bankList[i].m_price;

                                // The text is assigned only when it differs from the shown title
                                // and the price is non-empty.
                                if (shownText != price)
                                {
                                    if (price != null && price != string.Empty)
                                    {
                                        buttonTitleText.Text = price;
                                    }
                                }
                            }
                        }
                        else
                        {
                            Debug.Log("No Button Text.");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets the bank overlays: loading and IAP result objects are deactivated, and the exchange
    /// sub menu gets its title before it is deactivated so the text is in place when it is next
    /// shown.
    /// </summary>
    void InitBankSubMenu()
    {
        m_bankLoading.SetActiveRecursively(false);
        m_IapReslut.SetActiveRecursively(false);

        SpriteText title = m_bankExchangeSubMenu.transform.FindChild("TitleText").GetComponent<SpriteText>();
        title.Text = DataTables.GetTextDataByID((int)TextIndex.SHOP_TEXT_ID_9, LanguageType);

        m_bankExchangeSubMenu.SetActiveRecursively(false);
    }

    /// <summary>
    /// Caches the level-up widgets, fills them from the selected character's level and the next
    /// level's data, caches and deactivates the simple level-up sub menu, wires the switch button,
    /// then starts the panel transitions.
    /// </summary>
    void InitCharacterLevelUp()
    {
        m_CharacterLevelUpPanel = m_CharacterLevelUp.GetComponent<UIPanel>();
        m_CharacterSwitchPanel = m_CharacterSwitch.GetComponent<UIPanel>();

        m_CharacterLevelUpMoneyText = m_CharacterLevelUp.transform.FindChild("MoneyNumText").GetComponent<SpriteText>();
        m_CharacterLevelUpUpgradText = m_CharacterLevelUp.transform.FindChild("UpgradeText").GetComponent<SpriteText>();
        m_CharacterLevelUpMaxText = m_CharacterLevelUp.transform.FindChild("MaxText").GetComponent<SpriteText>();

        m_CharacterLevelUpButton = m_CharacterLevelUp.GetComponent<UIButton>();

        m_CharacterLevelUpMaxText.Text = DataTables.GetTextDataByID((int)TextIndex.PAUSE_TEXT_ID_7, LanguageType);

        m_CharacterLevelUpMoneyIcon = m_CharacterLevelUp.transform.FindChild("IconMoney").GetComponent<PackedSprite>();
        m_CharacterLevelText = m_CharacterLevelUp.transform.FindChild("LevelText").GetComponent<SpriteText>();
        m_CharacterHpText = m_CharacterLevelUp.transform.FindChild("HpText").GetComponent<SpriteText>();

        PackedSprite arrow = m_CharacterLevelUp.transform.FindChild("Arrow").GetComponent<PackedSprite>();

        m_CharacterLevelUpUpgradText.Text = DataTables.GetTextDataByID((int)TextIndex.PAUSE_TEXT_ID_6, LanguageType);

        m_characterPanel = m_CharacterLevelUp.GetComponent<UIPanel>();
        int characterLevel = DataCache.CurrentPlayerInfo.GetCharacterLevel((int)SelectCharacterType);
        // The level text is text 46 followed by the number: at level 3 it ends in "3".
        m_CharacterLevelText.Text = DataTables.GetTextDataByID(46, LanguageType) + characterLevel.ToString();

        // Data for level+1 decides the layout: when it exists the upgrade button is enabled and
        // shows that level's m_cost; when GetCharacterData returns null the button is disabled,
        // the max text shown, and the cost, upgrade text and arrow hidden.
        CharacterData cData = DataTables.GetCharacterData(SelectCharacterType, characterLevel + 1);
        if (cData != null)
        {
            m_CharacterLevelUpButton.controlIsEnabled = true;
            m_CharacterLevelUpMoneyIcon.Hide(false);
            m_CharacterLevelUpMoneyText.Hide(false);
            m_CharacterLevelUpUpgradText.Hide(false);
            m_CharacterLevelUpMaxText.Hide(true);
            m_CharacterLevelUpMoneyText.Text = cData.m_cost.ToString();
        }
        else
        {
            m_CharacterLevelUpButton.controlIsEnabled = false;
            m_CharacterLevelUpMaxText.Hide(false);
            m_CharacterLevelUpMoneyIcon.Hide(true);
            m_CharacterLevelUpMoneyText.Hide(true);
            m_CharacterLevelUpUpgradText.Hide(true);

            arrow.Hide(true);
        }
        // Sub menu widgets are cached by child path before the sub menu is deactivated.
        m_SimpleLevelUpSubmenuBankButton = m_SimpleLevelUpSubmenu.transform.FindChild("ButtonMoreCoins").GetComponent<UIButton>();
        m_SimpleLevelUpSubmenuLvText = m_SimpleLevelUpSubmenu.transform.FindChild("LV_TEXT").GetComponent<SpriteText>();
        m_SimpleLevelUpSubmenuRecode = m_SimpleLevelUpSubmenu.transform.FindChild("Recoder").gameObject;
        m_SimpleLevelUpSubmenuMoneyText = m_SimpleLevelUpSubmenu.transform.FindChild("Money/MoneyNumText").GetComponent<SpriteText>();
        m_SimpleLevelUpSubmenuUpgradeButton = m_SimpleLevelUpSubmenu.transform.FindChild("ButtonLevelUp").GetComponent<UIButton>();

        m_SimpleLevelUpSubmenuUpgradeText = m_SimpleLevelUpSubmenu.transform.FindChild("ButtonLevelUp/UpgradeText").GetComponent<SpriteText>();
        m_SimpleLevelUpSubmenuUpgradeText.Text = DataTables.GetTextDataByID((int)TextIndex.PAUSE_TEXT_ID_6, LanguageType);

        m_SimpleLevelUpSubmenuUpgradeIcon = m_SimpleLevelUpSubmenu.transform.FindChild("Money/MoneyIcon").GetComponent<PackedSprite>();

        m_SimpleLevelUpSubmenu.SetActiveRecursively(false);

        // Runs before the transitions; it may deactivate the switch object, which the transition
        // below is then skipped for as well.
        InitCharacterSwitch();

        m_CharacterLevelUpPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);

        // The switch panel is brought in only when IsCanSelectExpload is true, the same test that
        // keeps its object active.
        if (DataCache.CurrentPlayerInfo.IsCanSelectExpload())
        {
            m_CharacterSwitchPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
        }
    }

    /// <summary>
    /// Points the switch button at this component's SwitchCharacter method by name, so renaming
    /// that method needs this string changed too. Deactivates the switch object when
    /// IsCanSelectExpload is false.
    /// </summary>
    void InitCharacterSwitch()
    {
        UIButton switchButton = m_CharacterSwitch.GetComponent<UIButton>();
        switchButton.scriptWithMethodToInvoke = this;
        switchButton.methodToInvoke = "SwitchCharacter";
        if (!DataCache.CurrentPlayerInfo.IsCanSelectExpload())
        {
            m_CharacterSwitch.SetActiveRecursively(false);
        }
    }
}
