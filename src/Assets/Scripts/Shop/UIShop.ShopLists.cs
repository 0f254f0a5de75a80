/*
 * Builds and refreshes the UIShop scroll lists for skills, facilities, outfits and weapons,
 * packing items into row containers. Each Init method instantiates an icon collection prefab only
 * when none exists, keeps it inactive, and uses it as a source of sprite UVs or passes it to
 * UpdateEquipButton. It then works out the container count from CountMaxContainItemNum, fills each
 * container through CreateItemObject, and configures each returned item button. An item is locked
 * or unlocked by comparing the selected character's wave level with an unlock level, and shows an
 * upgrade cost only when the data table has a row for the next level. The Del methods destroy the
 * collections and clear the shared scroll list so that a later Init loads them again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using StriveEnums;
using Object = UnityEngine.Object;

public partial class UIShop : MonoBehaviour
{
    #region 技能道具
    /// <summary>
    /// Fills one skill slot from the skill prefab named skillName, and does nothing if that prefab
    /// or its Skill component is missing. The slot is locked when the skill's unlock wave is
    /// greater than the player's wave level for the selected character. For example, unlock level 5
    /// with wave level 4 is locked, and wave level 5 is not. Unlocked slots show the level and
    /// either the next level's cost or the max label. Locked slots hide the button and show the
    /// required wave instead.
    /// </summary>
    private void UpdateSkillButton(string skillName, GameObject go)
    {
        GameObject skillObj = Actor.GetSkillPerfabObject(skillName);
        if (skillObj)
        {
            Skill skillSript = skillObj.GetComponent<Skill>();
            if (skillSript)
            {
                int needWave = skillSript.m_unlockLevel;
                bool isLocked = false;
                int waveAmount = DataCache.CurrentPlayerInfo.GetWaveLevel((int)UICharacterSelect.SelectCharacterType);
                if (needWave > waveAmount)
                {
                    isLocked = true;
                }
               
                // The current level comes from the player's saved data for this character. The
                // table row for the next level decides whether an upgrade is still offered.
                int skillLevel = DataCache.CurrentPlayerInfo.GetSkillLevel((int)skillSript.m_skillType,(int)UICharacterSelect.SelectCharacterType);
                int nextSkillLevel = skillLevel + 1;
                SkillData curSkillData = DataTables.GetSkillData((int)skillSript.m_skillType, skillLevel);
                // A null nextSkillData means the table has no row for skillLevel + 1, and the
                // unlocked branch treats that as max level.
                SkillData nextSkillData = DataTables.GetSkillData((int)skillSript.m_skillType, nextSkillLevel);

                PackedSprite Icon = go.transform.FindChild("ICON").GetComponent<PackedSprite>();
                EZScreenPlacement IconPlacement = go.transform.FindChild("ICON").GetComponent<EZScreenPlacement>();

                // The slot's icon is not given its own texture. Its UVs are copied from a sprite
                // in m_skillCollect, found either by the skill's UI_NAME or by the child named
                // Locked.
                PackedSprite myIcon = m_skillCollect.transform.FindChild(skillSript.UI_NAME).GetComponent<PackedSprite>();
                PackedSprite lockedIcon = m_skillCollect.transform.FindChild("Locked").GetComponent<PackedSprite>();

                UIButton button = go.transform.FindChild("Button").GetComponent<UIButton>();
                // The skill name is stored on the button so the click handler can tell which skill
                // was pressed.
                button.ButtonStrParam = skillName;
                SpriteText unlock = go.transform.FindChild("TextUnlock").GetComponent<SpriteText>();
                SpriteText atWave = go.transform.FindChild("TextWave").GetComponent<SpriteText>();

                SpriteText lv = go.transform.FindChild("LV_TEXT").GetComponent<SpriteText>();
                SpriteText max = go.transform.FindChild("Button/MaxText").GetComponent<SpriteText>();
                SpriteText money_num = go.transform.FindChild("Button/MoneyNumText").GetComponent<SpriteText>();
                SpriteText upgrade = go.transform.FindChild("Button/UpgradeText").GetComponent<SpriteText>();
                PackedSprite arrow = go.transform.FindChild("Button/Arrow").GetComponent<PackedSprite>();
                PackedSprite money_icon = go.transform.FindChild("Button/IconMoney").GetComponent<PackedSprite>();
                
                unlock.Text = DataTables.GetTextDataByID(15, LanguageType);
                lv.Text = DataTables.GetTextDataByID(46, LanguageType) + skillLevel;
                max.Text = DataTables.GetTextDataByID(7, LanguageType);
                upgrade.Text = DataTables.GetTextDataByID(6, LanguageType);
                atWave.Text = DataTables.GetTextDataByID(42, LanguageType) + " " + needWave;
                unlock.Text = DataTables.GetTextDataByID(43, LanguageType);
                SpriteText new_text = go.transform.FindChild("New_Text").GetComponent<SpriteText>();
                new_text.Text = DataTables.GetTextDataByID(44, LanguageType);

                // The New marker shows only when this skill's type is in the player's new-skill
                // list for the selected character. A null list means no marker.
                List<short> NewSkillList = DataCache.CurrentPlayerInfo.GetNewSkill(UICharacterSelect.SelectCharacterType);
                bool needNewText = false;
                if (NewSkillList != null && NewSkillList.Contains((short)skillSript.m_skillType))
                {
                    needNewText = true;
                }
                
                if (!isLocked)
                {
                    // An upgrade is available here, so the next level's cost is shown with its
                    // money icon, arrow and upgrade text, and the max label is hidden.
                    if (nextSkillData != null)
                    {
                        
                        button.controlIsEnabled = true;
                        money_num.Text = nextSkillData.m_upgrade_cost.ToString();
                        upgrade.SetHideForScroll(false);
                        money_num.SetHideForScroll(false);
                        arrow.SetHideForScroll(false);
                        money_icon.SetHideForScroll(false);
                        max.SetHideForScroll(true);
                        button.controlIsEnabled = true;
                    }
                    else
                    {
                        // There is no next-level row, so the skill is at max. The button is
                        // disabled, and only the max label stays visible inside it.
                        button.controlIsEnabled = false;
                        max.SetHideForScroll(false);
                        button.controlIsEnabled = false;
                        upgrade.SetHideForScroll(true);
                        money_num.SetHideForScroll(true);
                        
                        money_icon.SetHideForScroll(true);
                        arrow.SetHideForScroll(true);
                    }
                    if (needNewText)
                    {
                        new_text.SetHideForScroll(false);
                    }
                    else
                    {
                        new_text.SetHideForScroll(true);
                    }
                    lv.SetHideForScroll(false);
                    unlock.SetHideForScroll(true);
                    atWave.SetHideForScroll(true);
                    // An unlocked skill uses its own icon sprite.
                    Icon.SetUVs(myIcon.GetUVs());
                }
                else
                {
                    // Locked: the whole button and every level and cost element are hidden, the
                    // unlock and wave texts are shown, and the icon takes the locked sprite's UVs.
                    button.controlIsEnabled = false;
                    button.SetHideForScroll(true);
                    lv.SetHideForScroll(true);
                    upgrade.SetHideForScroll(true);
                    money_num.SetHideForScroll(true);
                    money_icon.SetHideForScroll(true);
                    arrow.SetHideForScroll(true);
                    max.SetHideForScroll(true);
                    unlock.SetHideForScroll(false);
                    atWave.SetHideForScroll(false);
                    Icon.SetUVs(lockedIcon.GetUVs());
                    new_text.SetHideForScroll(true);
                }

            }
        }
    }
    #endregion

    #region 建筑系统
    /// <summary>
    /// Rebuilds the facilities list from three facility items. isFacilitiesUnlock is reset here,
    /// and UpdateFacilitiesButton sets it to true again for any unlocked item. Start is called on
    /// the manager component before FacilitiesManager.Active is checked. If Active is still null,
    /// no items are built, but the sub menu is still set up and hidden.
    /// </summary>
    private void InitFacilities()
    {
        isFacilitiesUnlock = false;
        m_facilitiesScroll = m_ShopPanel.transform.FindChild("ScrollList").GetComponent<UIScrollList>();
        if (m_facilitiesIconCollect == null)
        {
            // The icon collection is instantiated only when absent and kept inactive.
            // UpdateFacilitiesButton copies item icon UVs from its children.
            GameObject iconCollectObj = (Resources.Load("UI/SHOP/Icon_Turrets") as GameObject);
            m_facilitiesIconCollect = Instantiate(iconCollectObj) as GameObject;
            m_facilitiesIconCollect.SetActiveRecursively(false);
        }

        FacilitiesManager facilitiesManager = m_facilitiesManger.GetComponent<FacilitiesManager>();
        facilitiesManager.Start();

        if (FacilitiesManager.Active != null)
        {
            GameObject facilitiesItemObj = (Resources.Load("UI/SHOP/Item_Turret") as GameObject);  //默认有三个
            int needThreeFacilities = 3;
            int leavingNum = needThreeFacilities;
            GameObject container = null;
            List<GameObject> tmpBlockList = null;
            int maxItemInContainer = CountMaxContainItemNum();
            
            // Ceiling division of the three items by the row capacity. For example, capacity 2
            // gives 3 / 2 = 1 with remainder 1, so 2 containers, while capacity 4 gives 1
            // container.
            int hasNum = needThreeFacilities / maxItemInContainer;
            if ((needThreeFacilities % maxItemInContainer) != 0)
            { 
                hasNum++;
            }
            
            int PerfabObjIndex = 0;
            for (int indexContainer = 0; indexContainer < hasNum; indexContainer++)
            {
                CreateItemObject(ref container, ref tmpBlockList, facilitiesItemObj, ref leavingNum, maxItemInContainer);
                for (int indexItem = 0; indexItem < tmpBlockList.Count; indexItem++)
                {
                    // Facility prefabs are fetched from index 1 upward. PerfabObjIndex advances
                    // only when a prefab is found, so after a missing prefab the next slot asks
                    // for the same index again.
                    GameObject PerfabObj = FacilitiesManager.Active.GetFacilitiesPerfab(PerfabObjIndex+1);
                    if (PerfabObj)
                    {
                        FacilitiesBase Scripte = PerfabObj.GetComponent<FacilitiesBase>();
                        if (Scripte)
                        {
                            UpdateFacilitiesButton(Scripte, tmpBlockList[indexItem]);
                        }
                        PerfabObjIndex++;
                    }
                }
                // Each container joins the scroll list only after all of its items are configured.
                m_facilitiesScroll.AddItem(container);

            }
            // Positions are recomputed once all containers are added, and the view then returns to
            // the first item.
            m_facilitiesScroll.RepositionItems();
            m_facilitiesScroll.ScrollToItem(0, 0);
            
        }
        InitSubMenuBlackH(m_facilitiesSubMenu,0.34f);
        m_facilitiesSubMenu.SetActiveRecursively(false);
    }

    private void DelFacilities()
    { 
        // Once destroyed, a Unity object compares equal to null, so the next InitFacilities
        // instantiates a fresh icon collection.
        Destroy(m_facilitiesIconCollect);
        if (m_facilitiesScroll)
        {
            m_facilitiesScroll.ClearList(true);
        }
        
    }


    /// <summary>
    /// Sets isFacilitiesUnlock to true as soon as any facility type other than HARVEST has an
    /// unlock level at or below the player's wave level for SelectCharacterType. Missing prefabs or
    /// components are skipped. The method never sets the flag back to false; among the methods
    /// here, only InitFacilities resets it.
    /// </summary>
    private void CheckFacilitiesUnlock()
    {
        //check unclock state by waveLevel
        if (FacilitiesManager.Active)
        {
            // The loop index is used directly as the prefab index, from 0 up to MAX_TYPE - 1.
            for (int i = 0; i < (int)FacilitiesManager.FacilitiesType.MAX_TYPE;i++ )
            {
                if (i == (int)FacilitiesManager.FacilitiesType.HARVEST)
                {
                    continue;
                }
                GameObject ChildObj = FacilitiesManager.Active.GetFacilitiesPerfab(i);
                if (ChildObj)
                {
                    FacilitiesBase Script = ChildObj.GetComponent<FacilitiesBase>();
                    if (Script)
                    {
                        int unlockLevel = Script.unlockLevel;
                        int level = DataCache.CurrentPlayerInfo.GetWaveLevel((int)SelectCharacterType);
                        // Unlocking needs the wave level to be at least the unlock level. For
                        // example, unlock level 3 counts at wave 3.
                        if (level >= unlockLevel)
                        {
                            isFacilitiesUnlock = true;
                            break;
                        }
                    }
                }
            
            }
        
        }
    }

    /// <summary>
    /// Configures one facility item from its FacilitiesBase prefab script, and returns at once if
    /// either argument is null. The item is unlocked when waveLevel is at least unlockLevel. The
    /// level and cost section at the end runs for locked and unlocked items alike, so it can change
    /// cost elements that the locked branch already hid.
    /// </summary>
    private void UpdateFacilitiesButton(FacilitiesBase Scripte, GameObject facilitiesButton)
    {
        if (Scripte == null || facilitiesButton == null)
        {
            return;
        }
        bool isLocked = true;
        int waveLevel = DataCache.CurrentPlayerInfo.GetWaveLevel((int)UICharacterSelect.SelectCharacterType);
        int controlType = (int)Scripte.m_type;

        if (waveLevel >= Scripte.unlockLevel)
        {
            isLocked = false;
        }
        UIButton button = facilitiesButton.transform.FindChild("Button").GetComponent<UIButton>();
        // The facility type is stored as the button's int parameter. UpdateFacilitiesButton(int)
        // finds buttons by this value later.
        button.ButtonParam = controlType;
        PackedSprite Icon = facilitiesButton.transform.FindChild("ICON").GetComponent<PackedSprite>();
        PackedSprite icon_money1 = facilitiesButton.transform.FindChild("Button/IconMoney").GetComponent<PackedSprite>();
        PackedSprite arraw = facilitiesButton.transform.FindChild("Button/Arrow").GetComponent<PackedSprite>();
        EZScreenPlacement icon_moneyplace = icon_money1.GetComponent<EZScreenPlacement>();
        
        SpriteText lv = facilitiesButton.transform.FindChild("LV_TEXT").GetComponent<SpriteText>();

        SpriteText max_num = facilitiesButton.transform.FindChild("Button/MaxText").GetComponent<SpriteText>();
        SpriteText upgrade = facilitiesButton.transform.FindChild("Button/UpgradeText").GetComponent<SpriteText>();
        SpriteText money_num = facilitiesButton.transform.FindChild("Button/MoneyNumText").GetComponent<SpriteText>();
        SpriteText wave = facilitiesButton.transform.FindChild("TextWave").GetComponent<SpriteText>();
        SpriteText unlock = facilitiesButton.transform.FindChild("TextUnlock").GetComponent<SpriteText>();
        SpriteText new_text = facilitiesButton.transform.FindChild("New_Text").GetComponent<SpriteText>();
        new_text.Text = DataTables.GetTextDataByID(44, LanguageType);
        wave.Text = DataTables.GetTextDataByID(42, LanguageType) + " " + Scripte.unlockLevel;
        unlock.Text = DataTables.GetTextDataByID(43, LanguageType);

        // The New marker depends on whether this facility's type is in the player's new-facility
        // list for the selected character. A null list means no marker.
        List<short> NewFacilitiesList = DataCache.CurrentPlayerInfo.GetNewFacilities(UICharacterSelect.SelectCharacterType);
        bool needNewText = false;
        if (NewFacilitiesList != null && NewFacilitiesList.Contains((short)Scripte.m_type))
        {
            needNewText = true;
        }
        // Locked: the button is dimmed to half alpha and the icon uses the Unlock sprite. The
        // level, cost, upgrade, max and money icon elements get IsNeedAlwayHide and are hidden.
        // The button, arrow and New marker are only hidden through SetHideForScroll.
        if (isLocked)
        {
            Color curColor = button.Color;
            curColor.a = 0.5f;
            button.SetColor(curColor);
            Icon.SetUVs(m_facilitiesIconCollect.transform.FindChild("Unlock").GetComponent<PackedSprite>().GetUVs());
            lv.IsNeedAlwayHide = true;
            lv.Hide(true);
            money_num.IsNeedAlwayHide = true;
            money_num.Hide(true);
            upgrade.IsNeedAlwayHide = true;
            upgrade.Hide(true);
            max_num.IsNeedAlwayHide = true;
            max_num.Hide(true);
            icon_money1.IsNeedAlwayHide = true;
            icon_money1.Hide(true);
            button.SetHideForScroll(true);
            unlock.SetHideForScroll(false);
            new_text.SetHideForScroll(true);
            arraw.SetHideForScroll(true);
        }
        else
        {
            if (needNewText)
            {
                new_text.SetHideForScroll(false);
            }
            else
            {
                new_text.SetHideForScroll(true);
            }
            // Any unlocked facility marks the whole facilities section as unlocked.
            isFacilitiesUnlock = true;
            // An unlocked item takes its icon from the collection child named by the script's
            // iconName.
            Icon.SetUVs(m_facilitiesIconCollect.transform.FindChild(Scripte.iconName).GetComponent<PackedSprite>().GetUVs());
            wave.IsNeedAlwayHide = true;
            wave.Hide(true);
            unlock.SetHideForScroll(true);
            button.SetHideForScroll(false);
            arraw.SetHideForScroll(false);
        }
        // Level and cost come from the table rows for the current and the next level. If the
        // current row is missing, this section changes none of the cost or max elements.
        int cur_level = DataCache.CurrentPlayerInfo.GetFacilitiesLevel(controlType, (int)UICharacterSelect.SelectCharacterType);
        FacilitiesData curData = DataTables.GetFacilitiesData(controlType, cur_level); //当前建筑数据
        FacilitiesData nextData = DataTables.GetFacilitiesData(controlType, cur_level + 1); //下一级建筑数据

        lv.Text = DataTables.GetTextDataByID(46, LanguageType) + cur_level.ToString();
        max_num.Text = DataTables.GetTextDataByID(7, LanguageType);
        upgrade.Text = DataTables.GetTextDataByID(6, LanguageType);
        if (curData != null)
        {
            // A next row means an upgrade costs nextData.m_upgradeCost. Without one the facility
            // is at max, so the cost, money icon, upgrade text and arrow are hidden and the max
            // label is shown.
            if (nextData != null)
            {
                money_num.Text = nextData.m_upgradeCost.ToString();
                max_num.IsNeedAlwayHide = true;
                max_num.Hide(true);
            }
            else
            {
                upgrade.IsNeedAlwayHide = true;
                upgrade.Hide(true);
                money_num.IsNeedAlwayHide = true;
                money_num.Hide(true);
                icon_money1.IsNeedAlwayHide = true;
                icon_money1.Hide(true);
                max_num.SetHideForScroll(false);
                arraw.SetHideForScroll(true);
            }
        }
    }

    /// <summary>
    /// Refreshes the level and cost of every facility button whose ButtonParam equals type. It
    /// walks each scroll item and every child of its container, because one container holds up to
    /// four buttons. Unlike the full update, it also re-centres the money icon, and at max it
    /// clears IsNeedAlwayHide on the max label before showing it.
    /// </summary>
    private void UpdateFacilitiesButton(int type)
    {
        for (int i = 0; i < m_facilitiesScroll.Count; i++)
        {
            IUIListObject item = m_facilitiesScroll.GetItem(i);
            if (item != null)
            {
                for (int j = 0; j < item.gameObject.transform.GetChildCount(); j++)
                {
                    GameObject facilitiesButton = item.gameObject.transform.GetChild(j).gameObject;
                    UIButton btn = facilitiesButton.transform.FindChild("Button").GetComponent<UIButton>();
                    // Buttons for other facility types are left untouched.
                    if (btn != null && btn.ButtonParam == type)
                    {
                        PackedSprite icon_money1 = facilitiesButton.transform.FindChild("Button/IconMoney").GetComponent<PackedSprite>();
                        EZScreenPlacement icon_moneyplace = icon_money1.GetComponent<EZScreenPlacement>();

                        SpriteText lv = facilitiesButton.transform.FindChild("LV_TEXT").GetComponent<SpriteText>();

                        SpriteText max_num = facilitiesButton.transform.FindChild("Button/MaxText").GetComponent<SpriteText>();
                        SpriteText upgrade = facilitiesButton.transform.FindChild("Button/UpgradeText").GetComponent<SpriteText>();
                        SpriteText money_num = facilitiesButton.transform.FindChild("Button/MoneyNumText").GetComponent<SpriteText>();

                        int cur_level = DataCache.CurrentPlayerInfo.GetFacilitiesLevel(type, (int)UICharacterSelect.SelectCharacterType);
                        FacilitiesData curData = DataTables.GetFacilitiesData(type, cur_level); //当前建筑数据
                        FacilitiesData nextData = DataTables.GetFacilitiesData(type, cur_level + 1); //下一级建筑数据

                        lv.Text = DataTables.GetTextDataByID(46, LanguageType) + cur_level.ToString();
                        if (curData != null)
                        {
                            if (nextData != null)
                            {
                                money_num.Text = nextData.m_upgradeCost.ToString();
                                int w = (int)money_num.GetScreenWidth(money_num.Text);
                                // The money icon moves left by half the cost text's screen width.
                                // For example, a text 40 units wide places the icon at -20.
                                icon_moneyplace.PositionOnScreen(-w / 2, 0, 0);
                                max_num.IsNeedAlwayHide = true;
                                max_num.Hide(true);
                            }
                            else
                            {
                                upgrade.IsNeedAlwayHide = true;
                                upgrade.Hide(true);
                                money_num.IsNeedAlwayHide = true;
                                money_num.Hide(true);
                                icon_money1.IsNeedAlwayHide = true;
                                icon_money1.Hide(true);
                                max_num.IsNeedAlwayHide = false;
                                max_num.Hide(false);
                            }
                        }
                    }
                }
                // Reposition runs once for each non-null scroll item, after that item's children
                // have been updated.
                m_facilitiesScroll.RepositionItems();
            }
        }
    }
    #endregion
    
    #region 装备系统
    /// <summary>
    /// Rebuilds the outfit list for the selected character and equipment slot. The outfit icon
    /// collection and icon object are chosen by character type, and they are instantiated only
    /// while m_outfitsCollect is null. Showing the other character's set therefore requires
    /// DelOutfits to run first.
    /// </summary>
    private void InitOutfits()
    {
        UpdateOutfitSubMenuChange();
        m_outfitsScroll = m_ShopPanel.transform.FindChild("ScrollList").GetComponent<UIScrollList>();
        // The scroll list is shared with the other shop sections, so it is emptied before new
        // containers are added.
        m_outfitsScroll.ClearList(true);  
        GameObject obj = null;

        if (m_outfitsCollect == null)
        {
            if (SelectCharacterType == Global.CharIndex.Explode)
            {
                obj = (Resources.Load("UI/SHOP/Icon_ExploderOutfits") as GameObject);
                m_outfitsCollect = Instantiate(obj) as GameObject;
                if (m_outfitsIconGameobject == null)
                {
                    obj = (Resources.Load("UI/SHOP/Gameobject_Icon_Exploder_Outfit") as GameObject);
                    m_outfitsIconGameobject = Instantiate(obj) as GameObject;
                }
            }
            else
            {
                obj = (Resources.Load("UI/SHOP/Icon_GunnerOutfits") as GameObject);
                m_outfitsCollect = Instantiate(obj) as GameObject;
                if (m_outfitsIconGameobject == null)
                {
                    obj = (Resources.Load("UI/SHOP/Gameobject_Icon_Gunner_Outfit") as GameObject);
                    m_outfitsIconGameobject = Instantiate(obj) as GameObject;
                }
            }
        }

        List<string> DisplayList = new List<string>();

        // Outfit names come from DataCache, indexed by character and armor category.
        List<string> trousers = DataCache.m_stringArmor[(int)SelectCharacterType, (int)Armor.Category.Pants];
        List<string> headwear = DataCache.m_stringArmor[(int)SelectCharacterType, (int)Armor.Category.Hat];
        List<string> upperclothes = DataCache.m_stringArmor[(int)SelectCharacterType, (int)Armor.Category.Upper];

        // m_SelectEquipType picks the hat, pants or torso list. Any other value falls back to the
        // hat list.
        switch (m_SelectEquipType)
        { 
            case SelectEquipType.Outfits_Hat:
                DisplayList = headwear;
                break;
            case SelectEquipType.Outfits_Pants:
                DisplayList = trousers;
                break;
            case SelectEquipType.Outfits_Torso:
                DisplayList = upperclothes;
                break;
            default:
                DisplayList = headwear;
                break;
        }
        InitOutfitsList(DisplayList, m_outfitsScroll);
        m_outfitesSubmenu.SetActiveRecursively(false);
        // The collection is deactivated after the list is built, so it serves only as data for the
        // item buttons.
        m_outfitsCollect.SetActiveRecursively(false);
    }

    private void InitOutfitsList(List<string> outfitslist, UIScrollList UIList)
    {
        // Fills UIList with one button per outfit name, in list order. If either argument is null,
        // the method returns without adding anything.
        if (outfitslist == null || UIList == null)
        {
            return;
        }
        GameObject obj = null;
        if (SelectCharacterType == Global.CharIndex.Explode)
        {
            obj = (Resources.Load("UI/SHOP/Item_ExploderOutfit") as GameObject);
        }
        else 
        {
            obj = (Resources.Load("UI/SHOP/Item_GunnerOutfit") as GameObject);
        }
        // leavingNum starts at the name count, and CreateItemObject lowers it for each item it
        // creates.
        int leavingNum = outfitslist.Count;
        GameObject container = null;
        List<GameObject> tmpBlockList = null;
        int maxItemInContainer = CountMaxContainItemNum();
        // Ceiling division of the name count by the row capacity. For example, 5 names with
        // capacity 2 give 2 remainder 1, so 3 containers.
        int hasNum = outfitslist.Count / maxItemInContainer;
        if ((outfitslist.Count  % maxItemInContainer) != 0)
        {
            hasNum++;
        }
        int index = 0;
        for (int indexContainer = 0; indexContainer < hasNum; indexContainer++)
        {
            CreateItemObject(ref container, ref tmpBlockList, obj, ref leavingNum, maxItemInContainer);
            for (int indexItem = 0; indexItem < tmpBlockList.Count; indexItem++)
            {
                // index runs on across containers. With 5 names and capacity 2, the containers
                // hold names 0–1, 2–3 and 4. A name whose prefab or Equipment is missing still
                // uses a slot, which is left unconfigured.
                string key = outfitslist[index];
                // The equipment category for the prefab lookup is derived from the name by
                // GetEquipTypeWithName.
                GameObject outfitObj = Actor.GetEquipPerfabObject(key, GetEquipTypeWithName(key), SelectCharacterType);
                if (outfitObj)
                {
                    Equipment script = outfitObj.GetComponent<Equipment>();
                    if (script)
                    {
                        // The outfit name is stored on the button so the click handler can tell
                        // which item was chosen.
                        tmpBlockList[indexItem].transform.FindChild("Button").GetComponent<UIButton>().ButtonStrParam = key;
                        UpdateEquipButton(tmpBlockList[indexItem], script, key, GetEquipTypeWithName(key),m_outfitsCollect);
                    }            
                }
                index++;
            }
            UIList.AddItem(container);
        }
        // The view returns to the first item before the items are positioned.
        UIList.ScrollToItem(0, 0);
        UIList.PositionItems();
    }

    private void DelOutfits()
    {
        // Both outfit objects are destroyed, so the next InitOutfits loads the set that matches
        // the selected character.
        Destroy(m_outfitsCollect);
        Destroy(m_outfitsIconGameobject);
        if (m_outfitsScroll)
        {
            m_outfitsScroll.ClearList(true);
        }
    }
    #endregion
    
    #region 武器商店
    private void InitWeaponPanel()
    {
        // Builds the weapon panel and list for the selected character. The slot shown, A or B,
        // follows the current weapon's name: a null name, or one containing _A_, selects A, and
        // anything else selects B.
        string curWeapon = DataCache.CurrentPlayerInfo.GetCurrentWeapon(SelectCharacterType);
        if (curWeapon == null || curWeapon.Contains("_A_"))
        {
            m_SelectEquipType = SelectEquipType.Weapon_A;
        }
        else
        {
            m_SelectEquipType = SelectEquipType.Weapon_B;
        }
        GameObject obj = null;
        if (m_weaponCollect == null)
        {
            if (SelectCharacterType == Global.CharIndex.Explode)
            {
                obj = (Resources.Load("UI/SHOP/Icon_ExploderWeapon") as GameObject);
                m_weaponCollect = Instantiate(obj) as GameObject;
            }
            else
            {
                obj = (Resources.Load("UI/SHOP/Icon_GunerWeapon") as GameObject);
                m_weaponCollect = Instantiate(obj) as GameObject;
            }
        }
        
        m_weaponScroll = m_ShopPanel.transform.FindChild("ScrollList").GetComponent<UIScrollList>();
        m_weaponScroll.ClearList(true);    

        List<string> search_list = DataCache.m_stringWeapon[(int)SelectCharacterType];
        //名字按键
        SpriteText start_wpn = m_WeaponPanel.transform.FindChild("ButtonSystem/TextSystem").GetComponent<SpriteText>();
        //词条Panel按键
        UIButton buttonLevelUp = m_WeaponPanel.transform.FindChild("ButtonLevelUp").GetComponent<UIButton>();
        // The weapon text and button element references are cached in fields, presumably for later
        // updates outside this method.
        m_weaponLevelText = m_WeaponPanel.transform.FindChild("LevelText").GetComponent<SpriteText>();
        m_weaponAtkText = m_WeaponPanel.transform.FindChild("NumberATK").GetComponent<SpriteText>();

        
        m_weaponArrow = buttonLevelUp.transform.FindChild("Arrow").GetComponent<PackedSprite>();
        m_weaponIconMoney = buttonLevelUp.transform.FindChild("IconMoney").GetComponent<PackedSprite>();
        m_weaponMaxText = buttonLevelUp.transform.FindChild("MaxText").GetComponent<SpriteText>();
        m_weaponMoneyText = buttonLevelUp.transform.FindChild("MoneyNumText").GetComponent<SpriteText>();
        m_weaponUpgradText = buttonLevelUp.transform.FindChild("UpgradeText").GetComponent<SpriteText>();

        m_weaponMaxText.Text = DataTables.GetTextDataByID(7, LanguageType);

        // The levels of both weapons are read, so either slot's attack can be computed.
        int weapon1Level = DataCache.CurrentPlayerInfo.GetWeaponLevel(SelectCharacterType, Global.WeaponType.Weapon_1);
        int weapon2Level = DataCache.CurrentPlayerInfo.GetWeaponLevel(SelectCharacterType, Global.WeaponType.Weapon_2);

        // Displayed attack is the table's m_atkPow for the current level plus
        // GetCharacterWeaponAtk for that weapon. Both values are computed, but only the selected
        // slot's value is shown.
        int atk1 = (int)DataTables.GetWeaponData(SelectCharacterType, Global.WeaponType.Weapon_1, weapon1Level).m_atkPow;
        int atk2 = (int)DataTables.GetWeaponData(SelectCharacterType, Global.WeaponType.Weapon_2, weapon2Level).m_atkPow;

        atk1 += GetCharacterWeaponAtk(Global.WeaponType.Weapon_1);
        atk2 += GetCharacterWeaponAtk(Global.WeaponType.Weapon_2);
        WeaponData curWeaponData = null;
        
        if(m_SelectEquipType == SelectEquipType.Weapon_A)
        {
            // curWeaponData is the next level's row, so it supplies the upgrade cost. A null value
            // means the weapon is at max.
            curWeaponData = DataTables.GetWeaponData(SelectCharacterType, Global.WeaponType.Weapon_1, weapon1Level + 1);
                
            start_wpn.Text = "A";
            // For Arabic, the slot letter is replaced by text entry 251, or 252 for slot B.
            if (LanguageType == TextDataEnum.ARABIC)
            {
                start_wpn.Text = DataTables.GetTextDataByID(251, LanguageType);;
            }
            m_weaponLevelText.Text = DataTables.GetTextDataByID(46, LanguageType) + weapon1Level.ToString();
            
            m_weaponAtkText.Text = atk1.ToString();
        }
        else
        {
            curWeaponData = DataTables.GetWeaponData(SelectCharacterType, Global.WeaponType.Weapon_2, weapon2Level + 1);
            start_wpn.Text = "B";
            if (LanguageType == TextDataEnum.ARABIC)
            {
                start_wpn.Text = DataTables.GetTextDataByID(252, LanguageType);;
            }
            m_weaponLevelText.Text = DataTables.GetTextDataByID(46, LanguageType) + weapon2Level.ToString();
            
            m_weaponAtkText.Text = atk2.ToString();
        }

        // With a next-level row, the panel shows its cost, arrow, money icon and upgrade text.
        // Without one, only the max label remains.
        if (curWeaponData != null)
        {
            m_weaponMoneyText.Text = curWeaponData.m_cost.ToString();
            m_weaponUpgradText.Text = DataTables.GetTextDataByID(6, LanguageType);
            m_weaponArrow.Hide(false);
            m_weaponIconMoney.Hide(false);
            m_weaponMaxText.Hide(true);
            m_weaponMoneyText.Hide(false);
            m_weaponUpgradText.Hide(false);
        }
        else
        {
            m_weaponMaxText.Text = DataTables.GetTextDataByID(7, LanguageType);
            m_weaponArrow.Hide(true);
            m_weaponIconMoney.Hide(true);
            m_weaponMaxText.Hide(false);
            m_weaponMoneyText.Hide(true);
            m_weaponUpgradText.Hide(true);
        }

        int index = 0;
        int columnNumber = 0;
        if (SelectCharacterType == Global.CharIndex.Explode)
        {
            obj = (Resources.Load("UI/SHOP/Item_ExploderWeapon") as GameObject);
        }
        else
        {
            obj = (Resources.Load("UI/SHOP/Item_GunnerWeapon") as GameObject);
        }
        List<string> DisplayList = new List<string>();
        int leavingNum = 0;
        // Keeps names for the selected slot. In A mode, names containing _B_ are dropped, and in B
        // mode, names containing _A_ are dropped. Names with neither marker appear in both modes.
        // leavingNum ends equal to DisplayList.Count.
        for (int i = 0; i < search_list.Count; i++)
        {
            string key = search_list[i];
            if ((m_SelectEquipType == SelectEquipType.Weapon_A && key.Contains("_B_")) ||
                 (m_SelectEquipType == SelectEquipType.Weapon_B && key.Contains("_A_")))
            {
                continue;
            }
            DisplayList.Add(key);
            leavingNum++;
        }
        GameObject container = null;
        List<GameObject> tmpBlockList = null;
        int maxItemInContainer = CountMaxContainItemNum();

       
        // Ceiling division of the kept names by the row capacity, as in the other lists.
        int hasNum = DisplayList.Count / maxItemInContainer;

        if ((DisplayList.Count % maxItemInContainer) != 0)
        {
            hasNum++;
        }

        int displayIndex = 0;
        for (int indexContainer = 0; indexContainer < hasNum; indexContainer++)
        {
            CreateItemObject(ref container, ref tmpBlockList, obj, ref leavingNum, maxItemInContainer);
            for (int indexItem = 0; indexItem < tmpBlockList.Count; indexItem++)
            {
                // displayIndex runs on across containers. A name whose prefab or Equipment is
                // missing still uses a slot.
                string key = DisplayList[displayIndex];
                GameObject WeaponObj = Actor.GetEquipPerfabObject(key, Actor.EquipEnum.Weapon, SelectCharacterType);
                if (WeaponObj)//读表做法
                {
                    Equipment weaponScript = WeaponObj.GetComponent<Equipment>();
                    if (weaponScript)
                    {
                        PlayerInfo.EquipmentStatus weaponStatus = DataCache.CurrentPlayerInfo.GetEquipStatus(key);
                        tmpBlockList[indexItem].transform.FindChild("Button").GetComponent<UIButton>().ButtonStrParam = key;
                        UpdateEquipButton(tmpBlockList[indexItem], weaponScript, key, Actor.EquipEnum.Weapon,m_weaponCollect);
                       
                    }
                }
                displayIndex++;
            }
            m_weaponScroll.AddItem(container);
        }
        // The weapon icon collection is deactivated after being passed to every item, then the
        // list scrolls to the start and is positioned.
        m_weaponCollect.SetActiveRecursively(false);
        m_weaponScroll.ScrollToItem(0, 0);
        m_weaponScroll.PositionItems();

        m_weaponPrevieSubmenu.SetActiveRecursively(false);
    }
    #endregion
//--------------------------------------------------------------------------
    private int CountMaxContainItemNum()
    {
        // Items per row are the integer quotient of the scroll list width by the item width,
        // clamped to 1..4. For example, 700 / 180 = 3, 100 / 180 = 0 becomes 1, and 1000 / 180 = 5
        // becomes 4.
        int maxNum = m_ShopPanleScrollistWidth / m_ShopPanleScrollistItemWidth;
        if (maxNum < 1)
        {
            maxNum = 1;
        }
        if (maxNum > 4)
        {
            maxNum = 4;
        }
        return maxNum;
    }

    //创建一个黑洞生成装备列表
    private void CreateItemObject(ref GameObject ItemContainer, ref List<GameObject> list, GameObject resObj, ref int leavingNum, int maxNum)
    {
        // Creates a new container and up to maxNum instances of resObj under it, placed in a row.
        // The instances are returned through list, and leavingNum drops by one for each. If resObj
        // is null, the method logs and returns before assigning ItemContainer or list, so the
        // caller keeps whatever those references held before.
        if (resObj == null)
        {
            Debug.LogError("GetItemObject:resObj == null");
            return;
        }
        //装备边框间隔
        int dix = 87;

        // The container has no screen alignment of its own. Each item is aligned relative to it
        // further below.
        ItemContainer = new GameObject("ItemContailner");
        ItemContainer.AddComponent("UIListItemContainer");
        ItemContainer.AddComponent("EZScreenPlacement");
        ItemContainer.GetComponent<EZScreenPlacement>().relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.NONE;
        ItemContainer.GetComponent<EZScreenPlacement>().relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.NONE;

        UIListItemContainer container = ItemContainer.GetComponent<UIListItemContainer>();
        container.IsNeedControlEdge = true;
        container.ControlEdgeTopY = 100;
        container.ControlEdgeBottomY = -100;

        // list is replaced by a new empty list before any item is made. If leavingNum is already
        // 0, the caller's loop sees zero items in this container.
        list = new List<GameObject>();
        int curDix = 0;
        for (int i = 0; i < maxNum; i++)
        {
            // Filling stops once the caller's remaining count is used up, so the last container
            // can hold fewer than maxNum items.
            if (leavingNum <= 0)
            {
                return;
            }
            GameObject obj = (GameObject)Instantiate(resObj);
            if (obj)
            {
                EZScreenPlacement place = obj.GetComponent<EZScreenPlacement>();
                // An instance without EZScreenPlacement is not parented, added or counted, so
                // leavingNum does not change for it.
                if (place)
                {
                    obj.transform.parent = ItemContainer.transform;
                    place.relativeObject = ItemContainer.transform;
                    place.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.OBJECT;
                    place.relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.OBJECT;
                    // Slots are spread by row capacity, not by how many items are actually
                    // created. With spacing 87, two items sit at ±87, three at -174, 0 and 174,
                    // and four at -261, -87, 87 and 261. A short last row fills the leftmost
                    // slots.
                    switch (maxNum)
                    {
                        case 1:
                            place.PositionOnScreen(new Vector3(0, 0, 0));
                            break;
                        case 2:
                            if (i == 0)
                            {
                                place.PositionOnScreen(new Vector3(-dix, 0, 0));
                            }
                            else
                            {
                                place.PositionOnScreen(new Vector3(dix, 0, 0));
                            }
                            break;
                        case 3:
                            if (i == 0)
                            {
                                place.PositionOnScreen(new Vector3(-dix * 2, 0, 0));
                            }
                            else if (i == 1)
                            {
                                place.PositionOnScreen(new Vector3(0, 0, 0));
                            }
                            else
                            {
                                place.PositionOnScreen(new Vector3(dix * 2, 0, 0));
                            }
                            break;
                        case 4:
                            if (i == 0)
                            {
                                place.PositionOnScreen(new Vector3(-dix * 3, 0, 0));
                            }
                            else if (i == 1)
                            {
                                place.PositionOnScreen(new Vector3(-dix * 1, 0, 0));
                            }
                            else if (i == 2)
                            {
                                place.PositionOnScreen(new Vector3(dix * 1, 0, 0));
                            }
                            else
                            {
                                place.PositionOnScreen(new Vector3(dix * 3, 0, 0));
                            }
                            break;
                        default:
                            // Any maxNum outside 1..4 leaves the item at its default position.
                            // CountMaxContainItemNum keeps its result inside that range.
                            break;
                    }

                    list.Add(obj);
                    leavingNum--;
                }
            }
        }
    }
}
