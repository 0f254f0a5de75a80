/*
 * Tests each shop tab by typing commands and comparing the save, the shown texts and the model the
 * shop character wears. Worn reads the last child under a mount of the shown character, so a
 * preview that puts on a model and a hide that takes it off can both be checked. State joins the
 * equipment statuses, gold, gems and the tracked levels into one string, so a test can compare it
 * before and after a sequence. The figures follow from 5000 gold and 20 gems at the start: buying
 * the 1500 minigun leaves 3500, the 3-gem vest leaves 17.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The shop's tabs (weapons, outfits, skills, turrets), character level-up and switch, the half-price offer and the shop guide.
public class ShopTabsTests
{
    const Global.CharIndex Gunner = Global.CharIndex.Gunner;

    static PlayerInfo.EquipmentStatus Status(string key)
    {
        return Game.Save.GetEquipStatus(key);
    }

    // Name of the model the shop character wears on a mount (Weapon, Hat, Upper, Pants).
    static string Worn(string mount)
    {
        // The mount is found by name, and its last child is read as the model shown.
        Transform slot = LevelInfo.Active.m_currentCharObjects[0].transform.FindChild(mount);
        return slot.GetChild(slot.childCount - 1).name;
    }

    static bool Hidden(Component panel, string path)
    {
        // True when the text at the path is hidden; used to tell the max label from the price.
        return panel.transform.FindChild(path).GetComponent<SpriteText>().IsHidden();
    }

    // Everything a purchase or upgrade may change.
    static string State()
    {
        PlayerInfo save = Game.Save;
        // Keys are the weapon list at index 0 and the three armor lists at [0, 0], [0, 1] and [0,
        // 2].
        string[] keys = DataCache.m_stringWeapon[0].Concat(DataCache.m_stringArmor[0, 0]).Concat(DataCache.m_stringArmor[0, 1]).Concat(DataCache.m_stringArmor[0, 2]).ToArray();
        return string.Join(",", keys.Select(k => k + "=" + save.GetEquipStatus(k))) + " gold " + save.GetRealGold() + " gems " + save.GetRealSilicon()
            + " level " + save.GetCharacterLevel(0) + " weapons " + save.GetWeaponLevel(Gunner, Global.WeaponType.Weapon_1) + "/" + save.GetWeaponLevel(Gunner, Global.WeaponType.Weapon_2)
            + " skill " + save.GetSkillLevel((int)Skill.SKILL_TYPE.ADRENALINE, 0) + " turret " + save.GetFacilitiesLevel(1, 0);
    }

    [Fact]
    public void WeaponsTabBuysOnSaleAtHalfPriceAndEquipsWithinTheSlot()
    {
        Game.OpenShop();
        Game.Type("TapWeapon", "TapWeaponItem Gunner_A_Minigun");
        // The preview shows the half price 1500 and puts the minigun on the character before any
        // purchase.
        Assert.Equal("1500", Game.Text("m_weaponPrevieSubmenu/Money/MoneyNumText"));
        Assert.Equal("45", Game.Text("m_weaponPrevieSubmenu/Recoder/Num2_TEXT"));
        Assert.Equal("Gunner_A_Minigun", Worn("Weapon"));

        Game.Type("BuyWeapon");
        // 5000 - 1500 = 3500; the purchase also ends the minigun's half-price offer.
        Assert.Equal(3500, Game.Save.GetRealGold());
        Assert.Equal("3500", Game.Text("Money_num_1"));
        Assert.False(Game.Save.IsInHalfPriceTime(Gunner, Actor.EquipEnum.Weapon, "Gunner_A_Minigun"));
        Assert.Equal(PlayerInfo.EquipmentStatus.Equipped, Status("Gunner_A_Minigun"));
        // The rifle drops to Owned, while the B slot's grenade stays Prepared.
        Assert.Equal(PlayerInfo.EquipmentStatus.Owned, Status("Gunner_A_Rifle"));
        Assert.Equal(PlayerInfo.EquipmentStatus.Prepared, Status("Gunner_B_Grenade"));
        Assert.Equal("45", Game.Text("m_WeaponPanel/NumberATK"));

        // an owned weapon is equipped by a tap, without a preview
        Game.Type("TapWeaponItem Gunner_A_Rifle");
        Assert.Equal(PlayerInfo.EquipmentStatus.Equipped, Status("Gunner_A_Rifle"));
        Assert.Equal(PlayerInfo.EquipmentStatus.Owned, Status("Gunner_A_Minigun"));
        Assert.Equal("Gunner_A_Rifle", Worn("Weapon"));
        // The rifle's ATK is 30 against the minigun's 45, and no gold is taken.
        Assert.Equal("30", Game.Text("m_WeaponPanel/NumberATK"));
        Assert.Equal(3500, Game.Save.GetRealGold());
    }

    [Fact]
    public void WeaponPreviewIsUndoneByHideAndByGoingToTheBank()
    {
        Game.OpenShop();
        Game.Type("TapWeaponItem Gunner_A_Laser");
        Assert.Equal("Laser Rifle", Game.Text("m_weaponPrevieSubmenu/WeaponName"));
        // The laser is locked, so the preview names its unlock level.
        Assert.Equal("Unlocks at level 3", Game.Text("m_weaponPrevieSubmenu/Text_Description"));
        Game.Run(1);
        Game.Type("HideWeaponPreview");
        // Hiding the preview puts the rifle back on.
        Assert.Equal("Gunner_A_Rifle", Worn("Weapon"));

        // short of coins, the preview offers the bank instead of the purchase
        Game.Save.SubGold(4000);
        // 5000 - 4000 leaves 1000 gold, below the 1500 price.
        Game.Type("TapWeaponItem Gunner_A_Minigun", "HideWeaponPreviewSubMenuAndGoToBank");
        Assert.Equal("Gunner_A_Rifle", Worn("Weapon"));
        Assert.Equal("BANK", Game.Text("m_TapNameText"));
        Assert.Equal(PlayerInfo.EquipmentStatus.NotOwned, Status("Gunner_A_Minigun"));
    }

    [Fact]
    public void WeaponSwitchMakesTheOtherSlotActiveAndLevelsUpTheShownSlot()
    {
        Game.OpenShop();
        // Switching makes B the active slot: the grenade becomes Equipped, the rifle Prepared, and
        // ATK shows the grenade's 45.
        Game.Type("ChangeSelectEquipWeapon");
        Assert.Equal("B", Game.Text("ButtonSystem/TextSystem"));
        Assert.Equal(PlayerInfo.EquipmentStatus.Equipped, Status("Gunner_B_Grenade"));
        Assert.Equal(PlayerInfo.EquipmentStatus.Prepared, Status("Gunner_A_Rifle"));
        Assert.Equal("Gunner_B_Grenade", Worn("Weapon"));
        Assert.Equal("45", Game.Text("m_WeaponPanel/NumberATK"));
        // Previewing a B weapon and hiding it puts the grenade back.
        Game.Type("TapWeaponItem Gunner_B_Rocket", "HideWeaponPreview");
        Assert.Equal("Gunner_B_Grenade", Worn("Weapon"));

        Game.Type("ShowWeaponLlevelUp");
        Assert.Equal("B", Game.Text("m_SimpleLevelUpSubmenu/LV_TEXT"));
        // Level-up acts on the shown slot B: Weapon_2 rises to 2, Weapon_1 stays 1, 800 gold goes
        // (5000 to 4200), and ATK goes from 45 to 53.
        Game.Type("PorcessUpgrade");
        Assert.Equal(2, Game.Save.GetWeaponLevel(Gunner, Global.WeaponType.Weapon_2));
        Assert.Equal(1, Game.Save.GetWeaponLevel(Gunner, Global.WeaponType.Weapon_1));
        Assert.Equal(4200, Game.Save.GetRealGold());
        Assert.Equal("53", Game.Text("m_WeaponPanel/NumberATK"));

        // Back on A the rifle is current again, and the next upgrade raises Weapon_1.
        Game.Type("ChangeSelectEquipWeapon");
        Assert.Equal("A", Game.Text("ButtonSystem/TextSystem"));
        Assert.Equal("Gunner_A_Rifle", Game.Save.GetCurrentWeapon(Gunner));
        Game.Type("ShowWeaponLlevelUp", "PorcessUpgrade");
        Assert.Equal(2, Game.Save.GetWeaponLevel(Gunner, Global.WeaponType.Weapon_1));
        Assert.Equal("LV.2", Game.Text("m_WeaponPanel/LevelText"));
    }

    [Fact]
    public void OutfitsTabBuysAndEquipsPerSlotAndUndoesPreviews()
    {
        Game.OpenShop();
        Game.Type("TapOutFits");
        Game.Run(1);
        Game.Type("TapOutfitsItem Gunner_hat_Helmet");
        // The helmet preview shows 1500 and puts the helmet on; hiding it puts the cap back.
        Assert.Equal("1500", Game.Text("m_outfitesSubmenu/Money/MoneyNumText"));
        Assert.Equal("Gunner_hat_Helmet", Worn("Hat"));
        Game.Type("HideOutfitesSubmenu");
        Assert.Equal("Gunner_hat_Cap", Worn("Hat"));

        // Buying the helmet equips it and leaves the upper and pants as they were.
        Game.Type("TapOutfitsItem Gunner_hat_Helmet", "BuyOutfites");
        Assert.Equal(3500, Game.Save.GetRealGold());
        Assert.Equal(PlayerInfo.EquipmentStatus.Equipped, Status("Gunner_hat_Helmet"));
        Assert.Equal(PlayerInfo.EquipmentStatus.Owned, Status("Gunner_hat_Cap"));
        Assert.Equal("Gunner_upper_Jacket", Game.Save.GetCurrentArmor(Gunner, Armor.Category.Upper));
        Assert.Equal("Gunner_pants_Jeans", Game.Save.GetCurrentArmor(Gunner, Armor.Category.Pants));
        // The helmet raises the shown HP from 100 to 120.
        Assert.Equal("HP120", Game.Text("m_CharacterLevelUp/HpText"));

        Game.Run(1);
        // Tapping the owned cap equips it at no cost, and HP returns to 100.
        Game.Type("TapOutfitsItem Gunner_hat_Cap");
        Assert.Equal(PlayerInfo.EquipmentStatus.Equipped, Status("Gunner_hat_Cap"));
        Assert.Equal(PlayerInfo.EquipmentStatus.Owned, Status("Gunner_hat_Helmet"));
        Assert.Equal("HP100", Game.Text("m_CharacterLevelUp/HpText"));

        // the torso list: the vest is on sale for gems
        Game.Type("ChangeSelectEquipForTorso", "TapOutfitsItem Gunner_upper_Vest");
        Assert.Equal("3", Game.Text("m_outfitesSubmenu/Money/MoneyNumText"));
        Game.Type("BuyOutfites");
        // 20 - 3 = 17 gems; changing the torso keeps the cap on.
        Assert.Equal(17, Game.Save.GetRealSilicon());
        Assert.Equal("Gunner_upper_Vest", Game.Save.GetCurrentArmor(Gunner, Armor.Category.Upper));
        Assert.Equal("Gunner_hat_Cap", Game.Save.GetCurrentArmor(Gunner, Armor.Category.Hat));
    }

    [Fact]
    public void SkillsTabShowsAnUnlockedSkillAndLevelsItUp()
    {
        Game.OpenShop();
        Game.Type("TapSkill");
        Game.Run(1);
        Game.Type("ShowSkillSubmenu Skill_Gunner_Valkyrie");
        // Valkyrie is not unlocked, so no submenu name is shown.
        Assert.Null(Game.Text("m_skillSubMenu/NameTxt"));

        Game.Type("ShowSkillSubmenu Skill_Gunner_Adrenaline");
        Assert.Equal("ADRENALINE", Game.Text("m_skillSubMenu/NameTxt"));
        Assert.Equal("800", Game.Text("m_skillSubMenu/Money/MoneyNumText"));
        Assert.Equal("95%", Game.Text("m_skillSubMenu/Recoder2/Num2_TEXT"));
        // Level 2 costs 800 (5000 to 4200), and the list shows the next price, 1600.
        Game.Type("SkillLevelUp Skill_Gunner_Adrenaline");
        Assert.Equal(2, Game.Save.GetSkillLevel((int)Skill.SKILL_TYPE.ADRENALINE, 0));
        Assert.Equal(4200, Game.Save.GetRealGold());
        Assert.Equal("LV.2", Game.Text("Item_Skill(Clone)/LV_TEXT"));
        Assert.Equal("1600", Game.Text("Item_Skill(Clone)/Button/MoneyNumText"));
    }

    [Fact]
    public void TurretsTabShowsAnUnlockedTurretAndUpgradesIt()
    {
        Game.OpenShop();
        Game.Type("TapFacilites");
        Game.Run(1);
        Game.Type("ShowFacilitiesSubmenu 2");
        // Turret type 2 is not unlocked, so no submenu name is shown.
        Assert.Null(Game.Text("m_facilitiesSubMenu/NameTxt"));

        Game.Type("ShowFacilitiesSubmenu 1");
        Assert.Equal("MACHINE GUN TURRET", Game.Text("m_facilitiesSubMenu/NameTxt"));
        Assert.Equal("1000", Game.Text("m_facilitiesSubMenu/Money/MoneyNumText"));
        // The upgrade costs 1000: 5000 to 4000.
        Game.Type("FacilitiesUpgrade 1");
        Assert.Equal(2, Game.Save.GetFacilitiesLevel(1, 0));
        Assert.Equal(4000, Game.Save.GetRealGold());
        Assert.Equal("LV.2", Game.Text("Item_Turret(Clone)/LV_TEXT"));
    }

    [Fact]
    public void CharacterLevelsUpThenGoesToTheBankAndSwitchReloadsTheShopWithTheOtherCharacter()
    {
        // the switch is shown once the Gunner's best wave has unlocked the other character
        Game.Start("Shop");
        // Seeded right after Start and before the three seconds of frames that bring the shop up.
        Game.Save.SetEndlessHighestWaveSingle(0, 5);
        Game.Run(3);
        Game.Type("TapCharacterLevelUpButton");
        Assert.Equal("1000", Game.Text("m_SimpleLevelUpSubmenu/Money/MoneyNumText"));
        // Level 2 costs 1000 (5000 to 4000) and raises HP from 100 to 120.
        Game.Type("PorcessUpgrade");
        Assert.Equal(2, Game.Save.GetCharacterLevel(0));
        Assert.Equal(4000, Game.Save.GetRealGold());
        Assert.Equal("LV.2", Game.Text("m_CharacterLevelUp/LevelText"));
        Assert.Equal("HP120", Game.Text("m_CharacterLevelUp/HpText"));

        // 4000 - 3000 leaves 1000 gold before the next level-up is tried.
        Game.Save.SubGold(3000);
        Game.Type("TapCharacterLevelUpButton", "HideCharacterSubMenuAndGoToBank");
        Assert.Equal("BANK", Game.Text("m_TapNameText"));

        UIShop shop = UIShop.Active;
        try
        {
            // The switch builds a new shop with the Explode character at level 1.
            Game.Type("SwitchCharacter");
            Game.Run(3);
            Assert.NotSame(shop, UIShop.Active);
            Assert.Equal(Global.CharIndex.Explode, UICharacterSelect.SelectCharacterType);
            Assert.Equal(Global.CharIndex.Explode, LevelInfo.Active.m_currentCharObjects[0].GetComponent<Actor>().m_characterType);
            Assert.Equal("LV.1", Game.Text("m_CharacterLevelUp/LevelText"));
            Assert.Equal("HP120", Game.Text("m_CharacterLevelUp/HpText"));
            Assert.Equal("1000", Game.Text("Money_num_1"));
        }
        finally
        {
            // Both selections are static; resetting them keeps later tests on the Gunner.
            UICharacterSelect.SelectCharacterType = Gunner;
            UIShop.SelectCharacterType = Gunner;
        }
    }

    [Fact]
    public void HalfPriceCountsDownThenThePriceIsFullAgain()
    {
        Game.OpenShop();
        Game.Type("TapWeapon");
        Game.Run(1.1f);
        // Just over a second after opening, the countdown reads just under two hours and the price
        // is half, 1500.
        Assert.Matches("^1:59:5[0-9]$", Game.Text("CountDown"));
        Assert.Equal("50% OFF", Game.Text("Text_Off"));
        Assert.Equal("1500", Game.Text("ButtonCoins/Text"));

        float left = Game.Save.GetHalfPriceLastTime(Gunner, Actor.EquipEnum.Weapon, "Gunner_A_Minigun");
        // Cuts the remaining time to 1.5 s; after 2.1 s the offer has ended and the price is back
        // to 3000.
        Game.Save.ReduceHalfPriceTime(Gunner, left - 1.5f);
        Game.Run(2.1f);
        Assert.False(Game.Save.IsInHalfPriceTime(Gunner, Actor.EquipEnum.Weapon, "Gunner_A_Minigun"));
        Assert.Equal("3000", Game.Text("ButtonCoins/Text"));
        // Two more seconds show the price stays full.
        Game.Run(2);
        Assert.Equal("3000", Game.Text("ButtonCoins/Text"));

        Game.Type("TapWeaponItem Gunner_A_Minigun");
        Assert.Equal("3000", Game.Text("m_weaponPrevieSubmenu/Money/MoneyNumText"));
        Game.Type("BuyWeapon");
        // 5000 - 3000 = 2000.
        Assert.Equal(2000, Game.Save.GetRealGold());
    }

    [Fact]
    public void EachTabStartsItsGuideOnceUntilItsFlagIsSet()
    {
        Game.OpenShop();
        // The flags are the save's own array, so the entry set below is seen by the shop.
        bool[] done = Game.Save.m_shopGuideStatus;
        // Opening the shop already marks entries 0 and 3 and prints the weapon guide.
        Assert.True(done[0]);
        Assert.True(done[3]);
        Assert.Contains("Shop guide: ShopGuide_WeaponSystem", Game.Output);
        // Entry 7 is set first; the end checks that TapSkill then starts no skill guide.
        done[7] = true;
        foreach (var tab in new[] { ("TapOutFits", 6), ("TapFacilites", 8), ("TapBank", 5) })
        {
            // Each tab's flag is off before its tap and on after two seconds.
            Assert.False(done[tab.Item2]);
            Game.Type(tab.Item1);
            Game.Run(2);
            Assert.True(done[tab.Item2], tab.Item1);
        }
        Game.Type("TapSkill");
        Game.Run(2);
        Assert.DoesNotContain("ShopGuide_Skill", Game.Output);
        // The weapon guide appears in exactly one output line: it ran once.
        Assert.Single(Game.Output.Split('\n'), l => l.Contains("ShopGuide_WeaponSystem"));
    }

    // A purchase or upgrade the money does not cover changes nothing.
    [Theory]
    [InlineData(4000, 0, "TapWeaponItem Gunner_A_Minigun", "BuyWeapon")]
    [InlineData(0, 0, "TapWeaponItem Gunner_A_Laser", "BuyWeapon")]
    [InlineData(4000, 0, "TapOutFits", "TapOutfitsItem Gunner_hat_Helmet", "BuyOutfites")]
    [InlineData(0, 18, "TapOutFits", "ChangeSelectEquipForTorso", "TapOutfitsItem Gunner_upper_Vest", "BuyOutfites")]
    [InlineData(4300, 0, "ShowWeaponLlevelUp", "PorcessUpgrade")]
    [InlineData(4100, 0, "TapCharacterLevelUpButton", "PorcessUpgrade")]
    [InlineData(4300, 0, "TapSkill", "ShowSkillSubmenu Skill_Gunner_Adrenaline", "SkillLevelUp Skill_Gunner_Adrenaline")]
    [InlineData(4100, 0, "TapFacilites", "ShowFacilitiesSubmenu 1", "FacilitiesUpgrade 1")]
    public void ShortOfMoneyNothingChanges(int spendGold, int spendGems, params string[] lines)
    {
        Game.OpenShop();
        // Each row leaves just too little: 4300 leaves 700 for an 800 level-up, 4100 leaves 900
        // for a 1000 one, 4000 leaves 1000 for the 1500 minigun or helmet, and 18 gems leave 2 for
        // the 3-gem vest; the laser row spends nothing, as the laser is locked.
        Game.Save.SubGold(spendGold);
        Game.Save.SubSilicon(spendGems);
        string before = State();
        foreach (string line in lines)
        {
            Game.Type(line);
            Game.Run(1);
        }
        Assert.Equal(before, State());
        // A refused purchase prints no error line either.
        Assert.DoesNotContain("Error:", Game.Output);
    }

    [Fact]
    public void UpgradesStopAtTheLastLevelOfTheirTables()
    {
        Game.OpenShop();
        Game.Save.AddGold(100000);
        // Five rounds go past the tables' ends, and the character and weapon stop at level 5.
        for (int i = 0; i < 5; ++i)
        {
            Game.Type("TapCharacterLevelUpButton", "PorcessUpgrade", "ShowWeaponLlevelUp", "PorcessUpgrade");
        }
        Assert.Equal(5, Game.Save.GetCharacterLevel(0));
        Assert.Equal(5, Game.Save.GetWeaponLevel(Gunner, Global.WeaponType.Weapon_1));
        // At the last level the max label shows and the price is hidden.
        Assert.False(Hidden(UIShop.Active.m_CharacterLevelUp.transform, "MaxText"));
        Assert.True(Hidden(UIShop.Active.m_CharacterLevelUp.transform, "MoneyNumText"));
        Assert.False(Hidden(UIShop.Active.m_WeaponPanel, "ButtonLevelUp/MaxText"));
        Assert.True(Hidden(UIShop.Active.m_WeaponPanel, "ButtonLevelUp/MoneyNumText"));

        Game.Type("TapSkill");
        Game.Run(1);
        for (int i = 0; i < 5; ++i)
        {
            Game.Type("ShowSkillSubmenu Skill_Gunner_Adrenaline", "SkillLevelUp Skill_Gunner_Adrenaline");
        }
        Game.Type("TapFacilites");
        Game.Run(1);
        // Four rounds take the turret to its last level, 4, as asserted below.
        for (int i = 0; i < 4; ++i)
        {
            Game.Type("ShowFacilitiesSubmenu 1", "FacilitiesUpgrade 1");
        }
        Assert.Equal(5, Game.Save.GetSkillLevel((int)Skill.SKILL_TYPE.ADRENALINE, 0));
        Assert.Equal(4, Game.Save.GetFacilitiesLevel(1, 0));
        // The gold shows the refused presses at the caps took nothing: only the listed costs are
        // gone from the start plus the 100000 added.
        Assert.Equal(100000 + 5000 - 15000 - 12000 - 12000 - 7000, Game.Save.GetRealGold());

        Game.Type("ShowFacilitiesSubmenu 1");
        // At its last level the turret submenu no longer opens.
        Assert.False(UIShop.Active.m_facilitiesSubMenu.active);
        string before = State();
        // Every further level-up press leaves the state unchanged.
        Game.Type("TapCharacterLevelUpButton", "PorcessUpgrade", "ShowWeaponLlevelUp", "PorcessUpgrade", "ShowSkillSubmenu Skill_Gunner_Adrenaline", "SkillLevelUp Skill_Gunner_Adrenaline");
        Assert.Equal(before, State());
        Assert.DoesNotContain("Error:", Game.Output);
    }
}
