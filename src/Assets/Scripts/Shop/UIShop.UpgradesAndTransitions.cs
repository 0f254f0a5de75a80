/*
 * Runs the shop's facility and skill upgrade sub-menus and the panel transitions between the
 * shop's screen groups. The two Show…Submenu methods load a prefab and read the current-level and
 * next-level data rows for the selected character. They fill the sub-menu's text, icon, price and
 * stat rows, then show either the upgrade button or a more-coins button depending on gold. The two
 * upgrade methods deduct the next level's cost through SubGold, raise the stored level and refresh
 * the matching button in the scroll list. The Start…/Star… methods each start a fixed set of
 * UIPanel transitions, swap the next/start buttons, set the header text and record the step in
 * m_panelGroupState, while the network steps also set NextState.
 */
using System.Collections.Generic;
using UnityEngine;
using TextEnums;

public partial class UIShop : MonoBehaviour
{
    /// <summary>
    /// Returns false while m_characterPanel is mid-transition and true otherwise, so it is just the
    /// negation of m_characterPanel.IsTransitioning.
    /// </summary>
    private bool IsPlayFirstPanelAnimIsOK()
    {
        bool isOk = true;
        
        if(m_characterPanel.IsTransitioning == true)
        {
            isOk = false;
        }
        return isOk;
    }
    
    /// <summary>
    /// Fills and opens the upgrade sub-menu for facility `type` as seen by the currently selected
    /// character. It returns without showing anything if the prefab or its FacilitiesBase is
    /// missing, if the facility is still locked, or if either data row is null. So a facility with
    /// no table row for level + 1 never opens a menu.
    /// </summary>
    private void ShowFacilitiesSubmenu(int type)
    {
        GameObject facilitiesObj = FacilitiesManager.Active.GetFacilitiesPerfab(type);
        if (facilitiesObj)
        {
            FacilitiesBase facilities = facilitiesObj.GetComponent<FacilitiesBase>();

            if (facilities)
            {
                // Lock check against the selected character's wave level, for example wave level 3
                // with unlockLevel 5 returns here, before the preview analytics event is logged.
                if(DataCache.CurrentPlayerInfo.GetWaveLevel((int)UICharacterSelect.SelectCharacterType) < facilities.unlockLevel)
                {                    
                    return;
                }
                FlurryManager.LogEventWithPara("PreviewFacilities", string.Empty + facilitiesObj.name, "FacilitiesName");
                // Facility levels are stored per facility type and per character, so switching
                // character can change the level, stats and price shown for the same facility.
                int facilitiesLevel = DataCache.CurrentPlayerInfo.GetFacilitiesLevel(type, (int)UICharacterSelect.SelectCharacterType);
                int nextLevel = facilitiesLevel + 1;

                FacilitiesData facilitiesData = DataTables.GetFacilitiesData(type, facilitiesLevel);
                FacilitiesData nextFacilitiesData = DataTables.GetFacilitiesData(type, nextLevel);

                // The current row supplies the "before" stat values, and the next row supplies the
                // "after" values and the upgrade price, so both rows are needed.
                if (facilitiesData != null && nextFacilitiesData != null)
                {
                    GameObject facilitiesSubMenu = m_facilitiesSubMenu;
                    GameObject facilitiesIconCollect = m_facilitiesIconCollect;

                    // Everything under the sub-menu is activated first, and the buttons and stat
                    // rows are selectively deactivated further down. If this line moved below
                    // those steps, it would re-show children that were meant to stay hidden.
                    facilitiesSubMenu.SetActiveRecursively(true);

                    // These are fixed paths into the sub-menu hierarchy; if a child is renamed,
                    // FindChild returns null and the following .gameObject access throws a
                    // NullReferenceException.
                    GameObject moreCoins = facilitiesSubMenu.transform.FindChild("ButtonMoreCoins").gameObject;
                    GameObject moreRocks = facilitiesSubMenu.transform.FindChild("ButtonMoreRocks").gameObject;

                    SpriteText describeText = facilitiesSubMenu.transform.FindChild("BGBlack/ScrollList/Mover/DescribeTxt").gameObject.GetComponent<SpriteText>();
                    UIScrollList describeScroll = facilitiesSubMenu.transform.FindChild("BGBlack/ScrollList").gameObject.GetComponent<UIScrollList>();

                    SpriteText levelNumText = facilitiesSubMenu.transform.FindChild("BGBlack/ICON/LevelTxt").gameObject.GetComponent<SpriteText>();
                    SpriteText nameText = facilitiesSubMenu.transform.FindChild("NameTxt").gameObject.GetComponent<SpriteText>();
                    PackedSprite iconPackSprite = facilitiesSubMenu.transform.FindChild("BGBlack/ICON").gameObject.GetComponent<PackedSprite>();
                    EZScreenPlacement iconPos = facilitiesSubMenu.transform.FindChild("BGBlack/ICON").gameObject.GetComponent<EZScreenPlacement>();
                                        
                    UIButton levelUpBtn = facilitiesSubMenu.transform.FindChild("ButtonLevelUp").gameObject.GetComponent<UIButton>();
                    PackedSprite moneySprite = facilitiesSubMenu.transform.FindChild("Money/MoneyIcon").gameObject.GetComponent<PackedSprite>();
                    EZScreenPlacement moneySpritePos = facilitiesSubMenu.transform.FindChild("Money/MoneyIcon").gameObject.GetComponent<EZScreenPlacement>();
                    SpriteText moneyText = facilitiesSubMenu.transform.FindChild("Money/MoneyNumText").gameObject.GetComponent<SpriteText>();
                    SpriteText levelUp = facilitiesSubMenu.transform.FindChild("ButtonLevelUp/UpgradeText").gameObject.GetComponent<SpriteText>();

                    // The icon is found by facilities.iconName in a separate icon collection, and
                    // only its UV rectangle is copied. The one shared ICON sprite then shows that
                    // facility's texture region.
                    PackedSprite billboardIcon = facilitiesIconCollect.transform.FindChild(facilities.iconName).gameObject.GetComponent<PackedSprite>();
                    EZScreenPlacement billboardIconPos = facilitiesIconCollect.transform.FindChild(facilities.iconName).gameObject.GetComponent<EZScreenPlacement>();

                    iconPackSprite.SetUVs(billboardIcon.GetUVs());
                    //简介文字
                    describeText.Text = DataTables.GetTextDataByID(facilities.DescribeTextId, LanguageType);
                    //滚动列表刷新
                    describeScroll.RepositionItems();
                    describeScroll.ScrollToItem(0, 0);
                    nameText.Text = DataTables.GetTextDataByID(facilities.NameTextId, LanguageType);
                    // Shows the localized prefix followed by the current level (not the next
                    // level), for example prefix + 2 when the facility is at level 2.
                    levelNumText.Text = DataTables.GetTextDataByID(TextEnums.TextDataEnum.PULSEWAVELEVELTEXT, LanguageType) + facilitiesLevel;
                    //升级按钮＋价格显示
                    levelUpBtn.ButtonParam = type;
                    // The price shown is the cost to reach level + 1; FacilitiesUpgrade deducts
                    // this same m_upgradeCost value.
                    moneyText.Text = nextFacilitiesData.m_upgradeCost.ToString();
                    // Text width in screen units times the x scale, truncated to int. The coin
                    // icon is then shifted left by half of it, for example a width of 81 gives -81
                    // / 2 = -40 with C# integer division truncating toward zero.
                    int moneyTextWidth = (int)(moneyText.GetScreenWidth(moneyText.Text) * moneyText.transform.localScale.x);
                    moneySpritePos.PositionOnScreen(-moneyTextWidth / 2, 0, 0.0f);

                    levelUp.Text = DataTables.GetTextDataByID(TextEnums.TextDataEnum.MENU_SHOP_UPGRADE_TEXT, LanguageType);

                    // There are only two stat slots, and Recoder2 is added before Recoder1, so the
                    // first stat shown goes into Recoder2. The checks run in the order hp, attack
                    // count, attack power, interval, radius, and only the first two with a
                    // positive current value appear. For example, hp 0, attackNum 3 and attackPow
                    // 10 fill Recoder2 and Recoder1, and a positive interval or radius is then
                    // dropped.
                    GameObject Recoder1 = facilitiesSubMenu.transform.FindChild("Recoder1").gameObject;
                    GameObject Recoder2 = facilitiesSubMenu.transform.FindChild("Recoder2").gameObject;
                    List<GameObject> recoderList = new List<GameObject>();
                    recoderList.Add(Recoder2);
                    recoderList.Add(Recoder1);
                    int currentRecodeIndex = 0;
                    // Whether a stat row appears depends only on the current level's value; a stat
                    // that is 0 now but positive at the next level is not listed.
                    if (facilitiesData.m_hp > 0 && currentRecodeIndex < recoderList.Count)
                    {
                        this.processRecodeShow(recoderList[currentRecodeIndex], DataTables.GetTextDataByID(TextDataEnum.FACILITIES_LIFE, LanguageType), facilitiesData.m_hp, nextFacilitiesData.m_hp, false);
                        currentRecodeIndex++;
                    }
                    if (facilitiesData.m_attackNum > 0 && currentRecodeIndex < recoderList.Count)
                    {
                        this.processRecodeShow(recoderList[currentRecodeIndex], DataTables.GetTextDataByID(TextDataEnum.FACILITIES_ATTACK, LanguageType), facilitiesData.m_attackNum, nextFacilitiesData.m_attackNum, false);
                        currentRecodeIndex++;
                    }
                    if (facilitiesData.m_attackPow > 0 && currentRecodeIndex < recoderList.Count)
                    {
                        this.processRecodeShow(recoderList[currentRecodeIndex], DataTables.GetTextDataByID(TextDataEnum.FACILITIES_ATTACK_POW, LanguageType), facilitiesData.m_attackPow, nextFacilitiesData.m_attackPow, false);
                        currentRecodeIndex++;
                    }
                    if (facilitiesData.m_attackInterval > 0 && currentRecodeIndex < recoderList.Count)
                    {
                        this.processRecodeShow(recoderList[currentRecodeIndex], DataTables.GetTextDataByID(TextDataEnum.FACILITIES_ATTACK_INTERVAL, LanguageType), facilitiesData.m_attackInterval, nextFacilitiesData.m_attackInterval, false);
                        currentRecodeIndex++;
                    }
                    if (facilitiesData.m_radius > 0 && currentRecodeIndex < recoderList.Count)
                    {
                        this.processRecodeShow(recoderList[currentRecodeIndex], DataTables.GetTextDataByID(TextDataEnum.FACILITIES_ATTACK_PHLANX_RANGE, LanguageType), facilitiesData.m_radius, nextFacilitiesData.m_radius, false);
                        currentRecodeIndex++;
                    }

                    // Equal gold counts as enough, for example 500 gold against a cost of 500
                    // takes the else branch. When short, the upgrade button is disabled and
                    // hidden, the price turns red and blinks, and the more-coins button replaces
                    // it. The more-rocks button is hidden in both branches.
                    if (DataCache.CurrentPlayerInfo.GetRealGold() < nextFacilitiesData.m_upgradeCost)
                    {
                        levelUpBtn.controlIsEnabled = false;
                        moneyText.SetColor(MenuColorRed);
                        moneyText.gameObject.animation.Play(Global.Animation_Blink, PlayMode.StopAll);
                        moreCoins.SetActiveRecursively(true);
                        moreRocks.SetActiveRecursively(false);
                        levelUpBtn.gameObject.SetActiveRecursively(false);
                    }
                    else
                    {
                        
                        levelUpBtn.controlIsEnabled = true;
                        moneyText.SetColor(MenuColorWhite);
                        moneyText.gameObject.animation.Play(Global.Animation_Static, PlayMode.StopAll);
                        moreCoins.SetActiveRecursively(false);
                        moreRocks.SetActiveRecursively(false);
                        levelUpBtn.gameObject.SetActiveRecursively(true);

                    }
                    // The stat rows are set after the recursive activation and the show animation
                    // start. Rows with an index below currentRecodeIndex stay active and the rest
                    // are turned off, so with one stat only Recoder2 is visible.
                    PlayShowSubMenuAnimation(facilitiesSubMenu);
                    for (int i = 0; i < recoderList.Count; i++)
                    {
                        if (i < currentRecodeIndex)
                        {
                            recoderList[i].SetActiveRecursively(true);
                        }
                        else
                        {
                            recoderList[i].SetActiveRecursively(false);
                        }
                    }
                    
                }
            }
        }
    }
    /// <summary>
    /// Plays the hide animation only when the sub-menu is active, so calling this while it is
    /// already hidden does nothing.
    /// </summary>
    private void HideFacilitiesUpgrade()
    {
        if (m_facilitiesSubMenu.active == true)
        {
            this.PlayHideSubMenuAnimation(m_facilitiesSubMenu);
        }
    }
    /// <summary>
    /// Reads the level and both data rows again instead of relying on what the sub-menu displayed.
    /// After a successful charge it raises the level, refreshes texts, hides the sub-menu, logs the
    /// spend and refreshes the one matching button in the facilities scroll list.
    /// </summary>
    private void FacilitiesUpgrade(int type)
    {        
        int facilitiesLevel = DataCache.CurrentPlayerInfo.GetFacilitiesLevel(type, (int)UICharacterSelect.SelectCharacterType);

        FacilitiesData facilitiesData = DataTables.GetFacilitiesData(type, facilitiesLevel);
        FacilitiesData nextFacilitiesData = DataTables.GetFacilitiesData(type, facilitiesLevel + 1);
        // The && chain short-circuits, so SubGold runs, and gold is taken, only when both rows
        // exist. If SubGold returns false, nothing after it changes.
        if (facilitiesData != null && nextFacilitiesData != null && DataCache.CurrentPlayerInfo.SubGold(nextFacilitiesData.m_upgradeCost))
        {
            DataCache.CurrentPlayerInfo.FacilitiesUpLevel(type, (int)UICharacterSelect.SelectCharacterType);            
            UpdateText();            
            HideFacilitiesUpgrade();
            FlurryManager.LogEventWithPara("SpendCoins", string.Empty + nextFacilitiesData.m_upgradeCost, "FacilityLevelUp");
            // Each scroll item is a container whose direct children are facility buttons, and each
            // button has a child named "Button" whose ButtonParam holds the facility type. The
            // search stops at the first match, after re-laying out the list. If nothing matches,
            // the upgrade has still been charged and applied, but no button is refreshed.
            for (int i = 0; i < m_facilitiesScroll.Count; ++i)
            {
                GameObject buttonPackage = m_facilitiesScroll.GetItem(i).gameObject;
                for (int j = 0; j < buttonPackage.transform.GetChildCount(); ++j)
                {
                    GameObject facilitiesButton = buttonPackage.transform.GetChild(j).gameObject;
                    // A container child without a "Button" child makes FindChild return null, so
                    // every child of every item must follow this layout.
                    int facilitiesType = facilitiesButton.transform.FindChild("Button").GetComponent<UIButton>().ButtonParam;
                    if (facilitiesType == type)
                    {
                        GameObject facilitiesObj = FacilitiesManager.Active.GetFacilitiesPerfab(type);
                        if (facilitiesObj)
                        {
                            FacilitiesBase facilities = facilitiesObj.GetComponent<FacilitiesBase>();
                            if (facilities)
                            {
                                UpdateFacilitiesButton(facilities, facilitiesButton);
                                this.m_facilitiesScroll.PositionItems();
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same flow as ShowFacilitiesSubmenu but keyed by skill name. The data rows are indexed by the
    /// prefab's m_skillType and the character, and there are four stat slots instead of two. The
    /// same early returns apply: missing prefab or component, locked skill, or a missing current or
    /// next row.
    /// </summary>
    private void ShowSkillSubmenu(string skillName)
    {
        GameObject skillObj = Actor.GetSkillPerfabObject(skillName);
        if (skillObj)
        {
            Skill skill = skillObj.GetComponent<Skill>();

            if (skill)
            {
                // Skills use the Skill component's m_unlockLevel against the selected character's
                // wave level, for example wave 4 against an unlock level of 6 returns without
                // logging.
                if (DataCache.CurrentPlayerInfo.GetWaveLevel((int)UICharacterSelect.SelectCharacterType) < skill.m_unlockLevel)
                {
                    return;
                }
                FlurryManager.LogEventWithPara("PreviewSkill", skillName, "SkillName");
                int skillLevel = DataCache.CurrentPlayerInfo.GetSkillLevel((int)skill.m_skillType, (int)UICharacterSelect.SelectCharacterType);
                int nextLevel = skillLevel + 1;

                SkillData skillData = DataTables.GetSkillData((int)skill.m_skillType, skillLevel);
                SkillData nextSkillData = DataTables.GetSkillData((int)skill.m_skillType, nextLevel);

                if (skillData != null && nextSkillData != null)
                {
                    GameObject skillSubMenu = m_skillSubMenu;
                    GameObject skillIconCollect = m_skillCollect;

                    skillSubMenu.SetActiveRecursively(true);

                    GameObject moreCoins = skillSubMenu.transform.FindChild("ButtonMoreCoins").gameObject;
                    GameObject moreRocks = skillSubMenu.transform.FindChild("ButtonMoreRocks").gameObject;

                    SpriteText describeText = skillSubMenu.transform.FindChild("BGBlack/ScrollList/Mover/DescribeTxt").gameObject.GetComponent<SpriteText>();

                    SpriteText levelNumText = skillSubMenu.transform.FindChild("BGBlack/ICON/LevelTxt").gameObject.GetComponent<SpriteText>();
                    SpriteText nameText = skillSubMenu.transform.FindChild("NameTxt").gameObject.GetComponent<SpriteText>();
                    PackedSprite iconPackSprite = skillSubMenu.transform.FindChild("BGBlack/ICON").gameObject.GetComponent<PackedSprite>();
                    EZScreenPlacement iconPos = skillSubMenu.transform.FindChild("BGBlack/ICON").gameObject.GetComponent<EZScreenPlacement>();
                    UIButton levelUpBtn = skillSubMenu.transform.FindChild("ButtonLevelUp").gameObject.GetComponent<UIButton>();
                    SpriteText moneyText = skillSubMenu.transform.FindChild("Money/MoneyNumText").gameObject.GetComponent<SpriteText>();
                    EZScreenPlacement moneySpritePos = skillSubMenu.transform.FindChild("Money/MoneyIcon").gameObject.GetComponent<EZScreenPlacement>();
                    SpriteText levelUp = levelUpBtn.transform.FindChild("UpgradeText").gameObject.GetComponent<SpriteText>();

                    UIScrollList describeScroll = skillSubMenu.transform.FindChild("BGBlack/ScrollList").gameObject.GetComponent<UIScrollList>();

                    // The skill icon is found by skill.UI_NAME in m_skillCollect, and only its UVs
                    // are copied onto the shared ICON sprite.
                    PackedSprite skillIcon = skillIconCollect.transform.FindChild(skill.UI_NAME).gameObject.GetComponent<PackedSprite>();
                    EZScreenPlacement skillIconPos = skillIconCollect.transform.FindChild(skill.UI_NAME).gameObject.GetComponent<EZScreenPlacement>();

                    iconPackSprite.SetUVs(skillIcon.GetUVs());
                    //简介文字
                    describeText.Text = DataTables.GetTextDataByID(skill.m_describeId, LanguageType);
                    nameText.Text = DataTables.GetTextDataByID(skill.m_nameTextId, LanguageType);
                    levelNumText.Text = DataTables.GetTextDataByID(TextEnums.TextDataEnum.PULSEWAVELEVELTEXT, LanguageType) + skillLevel;
                    //滚动列表刷新
                    describeScroll.RepositionItems();
                    describeScroll.ScrollToItem(0,0);
                    //升级按钮＋价格显示
                    levelUpBtn.ButtonStrParam = skillName;
                    moneyText.Text = nextSkillData.m_upgrade_cost.ToString();
                    // Width comes from TotalScreenWidth here rather than GetScreenWidth(Text) as
                    // in the facilities menu. The same halving applies, for example a width of 60
                    // at scale 0.5 gives 30 and an icon x of -15.
                    int moneyTextWidth = (int)(moneyText.TotalScreenWidth * moneyText.transform.localScale.x);
                    moneySpritePos.PositionOnScreen(new Vector3(-moneyTextWidth / 2, 0.0f, 0.0f));
                    levelUp.Text = DataTables.GetTextDataByID(TextEnums.TextDataEnum.MENU_SHOP_UPGRADE_TEXT, LanguageType);

                    // The four slots are filled in reverse order, starting at Recoder4. Nine stats
                    // are checked in order: duration, energy orbs, valkyries, attack power, attack
                    // interval, radius, slow time, shield hp and cooldown. Only the first four
                    // with a positive current value get a row, and the rest are dropped by the
                    // Count guard.
                    GameObject Recoder1 = skillSubMenu.transform.FindChild("Recoder1").gameObject;
                    GameObject Recoder2 = skillSubMenu.transform.FindChild("Recoder2").gameObject;
                    GameObject Recoder3 = skillSubMenu.transform.FindChild("Recoder3").gameObject;
                    GameObject Recoder4 = skillSubMenu.transform.FindChild("Recoder4").gameObject;
                    List<GameObject> recoderList = new List<GameObject>();
                    recoderList.Add(Recoder4);
                    recoderList.Add(Recoder3);
                    recoderList.Add(Recoder2);
                    recoderList.Add(Recoder1);
                    int currentRecodeIndex = 0;

                    if (skillData.m_duration > 0 && currentRecodeIndex < recoderList.Count)
                    {
                        this.processRecodeShow(recoderList[currentRecodeIndex], DataTables.GetTextDataByID(TextDataEnum.SKILL_DURATION, LanguageType), skillData.m_duration, nextSkillData.m_duration, false);
                        currentRecodeIndex++;
                    }
                    if (skillData.m_energy_orb_number > 0 && currentRecodeIndex < recoderList.Count)
                    {
                        this.processRecodeShow(recoderList[currentRecodeIndex], DataTables.GetTextDataByID(TextDataEnum.SKILL_ENERGY, LanguageType), skillData.m_energy_orb_number, nextSkillData.m_energy_orb_number, false);
                        currentRecodeIndex++;
                    }
                    if (skillData.m_valkyrie_number > 0 && currentRecodeIndex < recoderList.Count)
                    {
                        this.processRecodeShow(recoderList[currentRecodeIndex], DataTables.GetTextDataByID(TextDataEnum.SKILL_VALKYRIE, LanguageType), skillData.m_valkyrie_number, nextSkillData.m_valkyrie_number, false);
                        currentRecodeIndex++;
                    }
                    if (skillData.m_attack_power > 0 && currentRecodeIndex < recoderList.Count)
                    {
                        int attackPowerOne = skillData.m_attack_power;
                        int attackPowerTwo = nextSkillData.m_attack_power;

                        // For the adrenaline skill on the Explode character, both the current and
                        // next attack power are multiplied by Global.ExploaderFixAttack before
                        // display. The int cast drops any fractional part of each product
                        // separately.
                        if (skill.m_skillType == Skill.SKILL_TYPE.ADRENALINE && UICharacterSelect.SelectCharacterType == Global.CharIndex.Explode)
                        {
                            attackPowerOne = (int)(attackPowerOne * Global.ExploaderFixAttack);
                            attackPowerTwo = (int)(attackPowerTwo * Global.ExploaderFixAttack);
                        }

                        // The skill attack-power row reuses the facilities attack-power label
                        // text.
                        this.processRecodeShow(recoderList[currentRecodeIndex], DataTables.GetTextDataByID(TextDataEnum.FACILITIES_ATTACK_POW, LanguageType), attackPowerOne, attackPowerTwo, false);
                        currentRecodeIndex++;
                    }
                    if (skillData.m_attack_interval > 0 && currentRecodeIndex < recoderList.Count)
                    {
                        // This row, the slow-time row and the cooldown row are the only ones that
                        // pass true as the last argument to processRecodeShow; all other stat rows
                        // pass false.
                        this.processRecodeShow(recoderList[currentRecodeIndex], DataTables.GetTextDataByID(TextDataEnum.SKILL_ATTACK_INTERVAL, LanguageType), skillData.m_attack_interval, nextSkillData.m_attack_interval, true);
                        currentRecodeIndex++;
                    }
                    if (skillData.m_radius > 0 && currentRecodeIndex < recoderList.Count)
                    {
                        // Black hole and vacuum label their radius with the application-radius
                        // text, and every other skill uses the attack range label.
                        if (skill.m_skillType == Skill.SKILL_TYPE.BLACK_HOLE || skill.m_skillType == Skill.SKILL_TYPE.VACUUM)
                        {
                            this.processRecodeShow(recoderList[currentRecodeIndex], DataTables.GetTextDataByID(TextDataEnum.APPLICATION_RADIUS, LanguageType), skillData.m_radius, nextSkillData.m_radius, false);
                        }
                        else
                        {
                            this.processRecodeShow(recoderList[currentRecodeIndex], DataTables.GetTextDataByID(TextDataEnum.FACILITIES_ATTACK_PHLANX_RANGE, LanguageType), skillData.m_radius, nextSkillData.m_radius, false);
                        }
                        
                        currentRecodeIndex++;
                    }
                    if (skillData.m_slowTime > 0 && currentRecodeIndex < recoderList.Count)
                    {
                        // The slow-time row is labelled with the same SKILL_ATTACK_INTERVAL text
                        // as the attack-interval row.
                        this.processRecodeShow(recoderList[currentRecodeIndex], DataTables.GetTextDataByID(TextDataEnum.SKILL_ATTACK_INTERVAL, LanguageType), skillData.m_slowTime, nextSkillData.m_slowTime, true);
                        currentRecodeIndex++;
                    }
                    if (skillData.m_shieldHp > 0 && currentRecodeIndex < recoderList.Count)
                    {
                        this.processRecodeShow(recoderList[currentRecodeIndex], DataTables.GetTextDataByID(TextDataEnum.SKILL_SHIELD, LanguageType), skillData.m_shieldHp, nextSkillData.m_shieldHp, false);
                        currentRecodeIndex++;
                    }
                    if (skillData.m_skillCd > 0 && currentRecodeIndex < recoderList.Count)
                    {
                        this.processRecodeShow(recoderList[currentRecodeIndex], DataTables.GetTextDataByID(TextDataEnum.SKILL_CD_TIME, LanguageType), skillData.m_skillCd, nextSkillData.m_skillCd, true);
                        currentRecodeIndex++;
                    }

                    // Same affordability rule as the facilities menu, where equal gold counts as
                    // enough. This branch only toggles visibility and colour and does not change
                    // levelUpBtn.controlIsEnabled.
                    if (DataCache.CurrentPlayerInfo.GetRealGold() < nextSkillData.m_upgrade_cost)
                    {
                        levelUpBtn.gameObject.SetActiveRecursively(false);
                        moreCoins.SetActiveRecursively(true);
                        moreRocks.SetActiveRecursively(false);
                        moneyText.SetColor(MenuColorRed);
                        moneyText.gameObject.animation.Play(Global.Animation_Blink, PlayMode.StopAll);
                    }
                    else
                    {
                        levelUpBtn.gameObject.SetActiveRecursively(true);
                        moreCoins.SetActiveRecursively(false);
                        moreRocks.SetActiveRecursively(false);
                        moneyText.SetColor(MenuColorWhite);
                        moneyText.gameObject.animation.Play(Global.Animation_Static, PlayMode.StopAll);
                    }

                    PlayShowSubMenuAnimation(skillSubMenu);

                    for (int i = 0; i < recoderList.Count; i++)
                    {
                        if (i < currentRecodeIndex)
                        {
                            recoderList[i].SetActiveRecursively(true);
                        }
                        else
                        {
                            recoderList[i].SetActiveRecursively(false);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Hides the skill sub-menu before any check, so the menu closes even when the upgrade does not
    /// happen. Only the next-level row is required here, unlike FacilitiesUpgrade, which also
    /// requires the current row.
    /// </summary>
    private void SkillLevelUp(string skillName)
    {
        HideSkillUpdrade();
        GameObject skillObj = Actor.GetSkillPerfabObject(skillName);
        if (skillObj)
        {
            Skill skill = skillObj.GetComponent<Skill>();

            if (skill)
            {
                int skillLevel = DataCache.CurrentPlayerInfo.GetSkillLevel((int)skill.m_skillType, (int)UICharacterSelect.SelectCharacterType);                
                int nextLevel = skillLevel + 1;
                SkillData nextSkillData = DataTables.GetSkillData((int)skill.m_skillType, nextLevel);

                // SubGold is called only when the next row exists; a false result leaves level,
                // gold and the list untouched.
                if (nextSkillData != null && DataCache.CurrentPlayerInfo.SubGold(nextSkillData.m_upgrade_cost))
                {
                    DataCache.CurrentPlayerInfo.SkillLevelUp((int)skill.m_skillType, (int)UICharacterSelect.SelectCharacterType);
                    // The level is read back after SkillLevelUp, so the event reports the level
                    // just reached, for example "3" after upgrading from 2.
                    FlurryManager.LogEventWithPara("UpgradeSkill", string.Empty + DataCache.CurrentPlayerInfo.GetSkillLevel((int)skill.m_skillType, (int)UICharacterSelect.SelectCharacterType), skillName);
                    UpdateText();
                    FlurryManager.LogEventWithPara("SpendCoins", string.Empty + nextSkillData.m_upgrade_cost, "SkillLevelUp");
                    // Same container layout as the facilities list, but buttons are matched by the
                    // skill name in ButtonStrParam. It stops after refreshing and re-positioning
                    // the first match.
                    for (int i = 0; i < m_skillScroll.Count; ++i)
                    {
                        GameObject buttonPackage = m_skillScroll.GetItem(i).gameObject;
                        for (int j = 0; j < buttonPackage.transform.GetChildCount(); ++j)
                        {
                            GameObject skillButton = buttonPackage.transform.GetChild(j).gameObject;
                            string key = skillButton.transform.FindChild("Button").GetComponent<UIButton>().ButtonStrParam;
                            if (key == skillName)
                            { 
                                UpdateSkillButton(skillName, skillButton);
                                this.m_skillScroll.PositionItems();
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Guarded like HideFacilitiesUpgrade: the hide animation plays only when the skill sub-menu is
    /// active.
    /// </summary>
    private void HideSkillUpdrade()
    {
        if(m_skillSubMenu.active == true)
        {
            this.PlayHideSubMenuAnimation(m_skillSubMenu);
        }
    }
    /// <summary>
    /// Brings in the first group. Only the weapon or outfits panel for the current tab is shown,
    /// and the character switch panel only when IsCanSelectExpload returns true. The shop, level-up
    /// and button list panels are brought in every time.
    /// </summary>
    private void PlayFirstPanelGroundShow()
    {
        if(m_curTap == UIShop.TapState.WEAPON)
        {
            m_WeaponPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
        }
        else if (m_curTap == UIShop.TapState.OUTFITS)
        {
            m_OutfitsPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
        }        
        m_ShopPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
        if (DataCache.CurrentPlayerInfo.IsCanSelectExpload())
        {
            m_CharacterSwitchPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
        }        
        m_CharacterLevelUpPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
        m_buttonListPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
    }
    /// <summary>
    /// Dismisses all six first-group panels regardless of tab or of whether the character switch
    /// panel was brought in.
    /// </summary>
    private void PlayFirstPanelGroundHide()
    {
        m_WeaponPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
        m_OutfitsPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);        
        m_ShopPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
        m_CharacterSwitchPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
        m_CharacterLevelUpPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
        m_buttonListPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);

    }  
    
    //groupSKill
    private void PlaySelectSkillShow()
    {        
        m_selectSkillPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
        m_WaveText.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
        m_EquipNameText.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.BringInForward);     
    }
    /// <summary>
    /// Dismisses the skill panel together with the wave text and equipment name panels, which
    /// PlaySelectSkillShow brought in as a set.
    /// </summary>
    private void PlaySelectSkill2TO1()
    {
        m_selectSkillPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
        m_WaveText.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
        m_EquipNameText.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
    }
    /// <summary>
    /// Only the skill panel is dismissed, backwards; the wave text and equipment name panels stay
    /// in place for the next group.
    /// </summary>
    private void PlaySelectSkill2TO3()
    {
        m_selectSkillPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);        
    }

    //groupFaclitier
    private void PlaySelectFacilitiesShow()
    {
        m_selectFacilitiesPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
    }
    private void PlaySelectFacilitiesHide()
    {
        m_selectFacilitiesPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);        
    }

    //groupMap
    private void PlayMapSelectAnimBringIn()
    {
        // The map, difficulty and mission panels below are each a plain pair: bring in forward and
        // dismiss forward on the object's UIPanel, with no activation changes.
        m_SelectMap.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
    }
    private void PlayMapSelectAnimDismiss()
    {
        m_SelectMap.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
    }
    private void PlaySingleMapDiffSelectAnimBringIn()
    {
        m_SinglePlayer_Difficulty.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
    }
    private void PlaySingleMapDiffSelectAnimDismiss()
    {
        m_SinglePlayer_Difficulty.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
    }
    private void PlayMissionSelectAnimBringIn()
    {
        m_MissionSelectMap.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
    }
    private void PlayMissionSelectAnimDismiss()
    {
        m_MissionSelectMap.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
    }
    // host and search panels start hidden (InitMultiPlayerUI)
    private void PlayHostSetAnimBringIn()
    {
        m_MultiPlayer_Host.SetActiveRecursively(true);
        m_MultiPlayer_Host.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
    }
    private void PlayHostSetAnimDismiss()
    {
        // The dismiss only starts the transition and does not deactivate the host panel; the same
        // holds for the search list dismiss.
        m_MultiPlayer_Host.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
    }
    private void PlaySearchListAnimBringIn()
    {
        m_MultiPlayer_Search.SetActiveRecursively(true);
        m_MultiPlayer_Search.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
    }
    private void PlaySearchListAnimDismiss()
    {
        m_MultiPlayer_Search.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
    }
        
    /// <summary>
    /// Initializes the skill selection before recording GROUP_SHOP_TO_SKILL and starting the hide
    /// and group 1 to 2 animations.
    /// </summary>
    private void StarGroupShopToSkill()
    {
        this.InitSelectSkill();
        this.m_panelGroupState = PanelGroupState.GROUP_SHOP_TO_SKILL;
        this.PlayCurSelectPanelHide();
        this.playGroup1To2Anim();
    }
    /// <summary>
    /// Moves forward from skills to the map. It initializes facility selection, hides the turret
    /// selection and brings in the map and facilities panels while the skill panel is dismissed
    /// backwards. The skill selection is deleted last, after the transitions have been started.
    /// </summary>
    private void StarGroupSkillToMap()
    {
        this.InitSelectFacilities();
        this.HideSelectmTurretSomething();
        this.PlayMapSelectAnimBringIn();
        this.m_panelGroupState = PanelGroupState.GROUP_SKILL_TO_MAP;
        this.PlaySelectSkill2TO3();
        this.PlaySelectFacilitiesShow();
        this.DelSelectSkill();
    }
    /// <summary>
    /// Returns to the shop. The first group's panels come back and the skill panels leave. The
    /// skill selection is deleted only when the current tab is not SKILLS, so the skills tab keeps
    /// it.
    /// </summary>
    private void StarGroupSkillToShop()
    {
         this.m_panelGroupState = PanelGroupState.GROUP_SKILL_TO_SHOP;        
        PlayFirstPanelGroundShow();
        PlaySelectSkill2TO1();

        if (m_curTap != TapState.SKILLS)
        {
            this.DelSelectSkill();
        }

         this.playGroup2To1Anim();
    }
    /// <summary>
    /// Mirrors StarGroupSkillToMap: facilities and map panels leave, the skill panel returns, the
    /// facility selection is deleted and the skill selection is initialized again.
    /// </summary>
    private void StarGroupMapToSkill()
    {
        this.PlaySelectFacilitiesHide();
        this.PlayMapSelectAnimDismiss();
        this.ShowGroupNextButton();
        this.PlaySelectSkillShow();
        this.m_panelGroupState = PanelGroupState.GROUP_MAP_TO_SKILL;        
        this.DelSelectFacilities();
        this.InitSelectSkill();
    }    

    /// <summary>
    /// Enters turret equipping from the map by swapping the next button for the start button and
    /// bringing in the equipment background.
    /// </summary>
    private void StartGroupMapToEquipTurret()
    {
        this.HideGroupNextButton();
        m_EquipBG.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
        this.PlayMapSelectAnimDismiss();
        this.ShowGroupStartButton();
        this.ShowSelectmTurretSomething();        
        this.m_panelGroupState = PanelGroupState.GROUP_MAP_TO_EQUIP_TURRET;
    }

    /// <summary>
    /// Reverses the turret step and resets the header to the EQUIP_TURRET_LEVEL_1 text. The
    /// difficulty, mission, host and search-waiting returns to the map set this same header.
    /// </summary>
    private void StartGroupEquipTurretToMap()
    {
        m_EquipBG.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
        this.PlayMapSelectAnimBringIn();
        this.HideGroupStartButton();
        this.HideSelectmTurretSomething();
        this.m_panelGroupState = PanelGroupState.GROUP_EQUIP_TURRET_TO_MAP;
        SpriteText equipNameText = this.m_EquipNameText.GetComponent<SpriteText>();
        equipNameText.Text = DataTables.GetTextDataByID(TextEnums.TextDataEnum.EQUIP_TURRET_LEVEL_1, LanguageType);
        this.ShowGroupNextButton();
    }

    /// <summary>
    /// Enters single-player difficulty selection. It sets the header to the select-difficulty text,
    /// then calls UpdateSingleDiffUi after the panel's bring-in has started.
    /// </summary>
    private void StartGroupMapToSingleSelectDifficuty()
    {
        this.HideGroupNextButton();
        m_EquipBG.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
        this.PlayMapSelectAnimDismiss();
        this.PlaySingleMapDiffSelectAnimBringIn();
        this.ShowGroupStartButton();
        this.m_panelGroupState = PanelGroupState.GROUP_MAP_TO_SINGLE_SELECT_DIFFICUTY;   
        SpriteText equipNameText = this.m_EquipNameText.GetComponent<SpriteText>();
        equipNameText.Text = DataTables.GetTextDataByID(TextEnums.TextDataEnum.SELECT_DIFFICULTY, LanguageType);
        this.UpdateSingleDiffUi();
    }
    private void StartGroupSingleSelectDifficutyToMap()
    {
        m_EquipBG.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
        this.PlayMapSelectAnimBringIn();
        this.PlaySingleMapDiffSelectAnimDismiss();
        this.HideGroupStartButton();
        this.m_panelGroupState = PanelGroupState.GROUP_SINGLE_SELECT_DIFFICUTY_TO_MAP;
        SpriteText equipNameText = this.m_EquipNameText.GetComponent<SpriteText>();
        equipNameText.Text = DataTables.GetTextDataByID(TextEnums.TextDataEnum.EQUIP_TURRET_LEVEL_1, LanguageType);
        this.ShowGroupNextButton();
    }

    /// <summary>
    /// Enters mission selection. InitSelectMission runs before the map is dismissed and the mission
    /// panel is brought in.
    /// </summary>
    private void StartGroupMapToMissionSelect()
    {
        this.HideGroupNextButton();
        m_EquipBG.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.BringInForward);        
        this.ShowGroupStartButton();
        SpriteText equipNameText = this.m_EquipNameText.GetComponent<SpriteText>();
        equipNameText.Text = DataTables.GetTextDataByID(TextEnums.TextDataEnum.MISSION_SELECT, LanguageType);
        this.InitSelectMission();
        this.PlayMapSelectAnimDismiss();
        this.PlayMissionSelectAnimBringIn();        
        this.m_panelGroupState = PanelGroupState.GROUP_MAP_TO_MISSON_SELECT;
    }
    private void StartGroupMissionSelectToMap()
    {
        this.ShowGroupNextButton();
        m_EquipBG.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.DismissForward);        
        this.HideGroupStartButton();
        SpriteText equipNameText = this.m_EquipNameText.GetComponent<SpriteText>();
        equipNameText.Text = DataTables.GetTextDataByID(TextEnums.TextDataEnum.EQUIP_TURRET_LEVEL_1, LanguageType);
        this.PlayMapSelectAnimBringIn();
        this.PlayMissionSelectAnimDismiss();
        this.m_panelGroupState = PanelGroupState.GROUP_MISSON_SELECT_TO_MAP;
    }

    /// <summary>
    /// Enters host setup. It also dismisses the search list and mission panels, so only the host
    /// panel is brought in whichever of them was showing. m_selectCharacter is animated from its
    /// end position to its start position, and UpdateMultiDiffUi is given the host panel.
    /// </summary>
    private void StartGroupMapToHostSet()
    {
        this.HideGroupNextButton();
        m_EquipBG.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
        this.PlayMapSelectAnimDismiss();
        this.PlayHostSetAnimBringIn();
        this.PlaySearchListAnimDismiss();
        this.PlayMissionSelectAnimDismiss();
        this.ShowGroupStartButton();
        this.m_panelGroupState = PanelGroupState.GROUP_MAP_TO_HOST_SET;
        SpriteText equipNameText = this.m_EquipNameText.GetComponent<SpriteText>();
        equipNameText.Text = DataTables.GetTextDataByID(TextEnums.TextDataEnum.HOST_GAME, LanguageType);
        AnimatePosition.Do(m_selectCharacter, EZAnimation.ANIM_MODE.FromTo, m_selectCharacterEndPos, m_selectCharacterStarPos,
            EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0f, null, null);
        UpdateMultiDiffUi(m_MultiPlayer_Host);
    }
    /// <summary>
    /// Leaves host setup. The character is animated back from start to end position, then
    /// ChancelMulitHost and ShowWaveLevelText are called after the state and header are set.
    /// </summary>
    private void StartGroupHostSetToMap()
    {
        this.ShowGroupNextButton();
        m_EquipBG.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.DismissForward);        
        this.PlayMapSelectAnimBringIn();
        this.PlayHostSetAnimDismiss();        
        this.HideGroupStartButton();
        this.m_panelGroupState = PanelGroupState.GROUP_HOST_SET_TO_MAP;
        SpriteText equipNameText = this.m_EquipNameText.GetComponent<SpriteText>();
        equipNameText.Text = DataTables.GetTextDataByID(TextEnums.TextDataEnum.EQUIP_TURRET_LEVEL_1, LanguageType);

        AnimatePosition.Do(m_selectCharacter, EZAnimation.ANIM_MODE.FromTo, m_selectCharacterStarPos, m_selectCharacterEndPos,
            EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0f, null, null);

        this.ChancelMulitHost();
        this.ShowWaveLevelText();
    }    
    /// <summary>
    /// Starts searching. NextState and m_panelGroupState are both set to
    /// GROUP_MAP_TO_SERACH_WAITTING, and the waiting menu opens with the first WLAN message while
    /// the map is dismissed.
    /// </summary>
    private void StartGroupMapToSearchWaitting()
    {        
        this.HideGroupNextButton();
        this.NextState = PanelGroupState.GROUP_MAP_TO_SERACH_WAITTING;
        m_EquipBG.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
        this.PlayMapSelectAnimDismiss();

        this.m_panelGroupState = PanelGroupState.GROUP_MAP_TO_SERACH_WAITTING;
        SpriteText equipNameText = this.m_EquipNameText.GetComponent<SpriteText>();
        equipNameText.Text = DataTables.GetTextDataByID(TextEnums.TextDataEnum.WLAN_FUNCTION_TITLE, LanguageType);

        this.ShowWaittingMenu(DataTables.GetTextDataByID(TextEnums.TextDataEnum.WLAN_FUNCTION_MESSAGE_1, LanguageType));
    }
    /// <summary>
    /// Only NextState advances here; m_panelGroupState keeps the value set when the search started.
    /// </summary>
    private void StartWaittingToSearchList()
    {
        this.NextState = PanelGroupState.GROUP_SERACH_WAITTING_TO_SEARCH_LIST;
        this.HideWaittingMenu();
        this.PlaySearchListAnimBringIn();
    }
    /// <summary>
    /// Returns to the map from the search list, clearing the waiting menu and every found host.
    /// Unlike the other returns to the map, it sets neither m_panelGroupState nor the header text.
    /// </summary>
    private void StartSearchListToMap()
    {
        this.ShowGroupNextButton();
        m_EquipBG.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.DismissForward);        
        this.PlayMapSelectAnimBringIn();
        this.HideWaittingMenu();
        this.PlaySearchListAnimDismiss();
        this.SearchHostClear();
    }    
    /// <summary>
    /// Calls DestroyPing on each entry and then empties the list; an empty list is left as is.
    /// </summary>
    private void SearchHostClear()
    {
        if (m_searchPlayerPingList.Count > 0)
        {
            for (int i = 0; i < m_searchPlayerPingList.Count; ++i)
            {               
                m_searchPlayerPingList[i].DestroyPing();
            }
            m_searchPlayerPingList.Clear();
        }
    }
    /// <summary>
    /// Restarts m_connectingTimer from m_connectingTime on every call, so each connection attempt
    /// gets the full time.
    /// </summary>
    private void StartSearchListToConnecting()
    {
        this.m_connectingTimer = m_connectingTime;
        this.NextState = PanelGroupState.GROUP_SEARCH_LIST_TO_CONNECTING;
        this.ShowWaittingMenu(DataTables.GetTextDataByID(TextEnums.TextDataEnum.WLAN_FUNCTION_MESSAGE_3, LanguageType));
        this.PlaySearchListAnimDismiss();
    }

    /// <summary>
    /// Cancels the search wait back to the map and resets m_networkSearchTimer to 0, so the next
    /// search starts timing from zero.
    /// </summary>
    private void StartGroupSearchWaittingToMap()
    {
        this.ShowGroupNextButton();
        m_EquipBG.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
        this.PlayMapSelectAnimBringIn();
        this.HideWaittingMenu();
        this.m_panelGroupState = PanelGroupState.GROUP_SERACH_WAITTING_TO_MAP;
        SpriteText equipNameText = this.m_EquipNameText.GetComponent<SpriteText>();
        equipNameText.Text = DataTables.GetTextDataByID(TextEnums.TextDataEnum.EQUIP_TURRET_LEVEL_1, LanguageType);
        this.m_networkSearchTimer = 0.0f;
    }  
}
