/*
 * Drives the shop from the skill loadout through map choice to a started level, checking the save
 * and the shown texts after each typed command. OpenSkills and ChooseMap hold the shared
 * navigation: each test opens the shop, may seed the best wave, and steps forward with NextGroup
 * presses, each followed by a run of frames so the next panel is up before its texts are read.
 * EquippedSkills and Turrets read the loadout back from the save rather than from the screen, so
 * the asserts check what was stored as well as what is shown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Skill and turret loadouts, map and difficulty choice, mission select and the scene each start loads.
public class LoadoutMapTests
{
    /// <summary>
    /// Integer form of the Gunner index, because the turret calls in Turrets and the check in
    /// TurretSlotHoldsOneTypeAndCancelEmptiesIt take an int character.
    /// </summary>
    const int Gunner = (int)Global.CharIndex.Gunner;

    // Opens the shop with the given best wave and goes to the skill loadout.
    static void OpenSkills(int wave)
    {
        Game.OpenShop();
        // A wave of 0 or less skips the write and keeps the save's own best wave; a positive wave
        // is written before NextGroup, so the panel reached next and every later panel in the test
        // sees it.
        if (wave > 0)
        {
            Game.Save.SetEndlessHighestWaveSingle(0, wave);
        }
        Game.Type("NextGroup");
        // One second of game frames lets the panel change finish before the caller reads texts
        // from it.
        Game.Run(1);
    }

    // From the skill loadout to the map select, then past it on the map reached by nextMaps presses of the map switch.
    static void ChooseMap(int nextMaps)
    {
        Game.Type("NextGroup");
        Game.Run(1);
        // The tests pass 0 to reach the turret loadout and 2 to reach the mission select.
        for (int i = 0; i < nextMaps; ++i)
        {
            Game.Type("NextMapSelect");
        }
        Game.Type("NextGroup");
        Game.Run(1);
    }

    static string[] EquippedSkills()
    {
        // Maps each equipped index of the Gunner back to its prefab name, in slot order, so the
        // asserts compare readable names and also the order in which slots were filled.
        return Game.Save.GetEquippedSkill(Global.CharIndex.Gunner).Select(i => DataCache.GetPerfabStrFromIndex(i)).ToArray();
    }

    static int[] Turrets()
    {
        // Turret type in each of the three slots; the tests read -1 as an empty slot.
        return Enumerable.Range(0, 3).Select(slot => Game.Save.GetFacilitiesPosType(slot, Gunner)).ToArray();
    }

    [Fact]
    public void SkillLoadoutEquipsIntoTheSlotsAndIsShownAgainAfterReturning()
    {
        OpenSkills(0);
        // With no wave seeded, the panel shows WAVE 0 and the third slot still shows its unlock
        // offer.
        Assert.Equal("EQUIP SKILLS", Game.Text("m_EquipNameText"));
        Assert.Equal("WAVE 0", Game.Text("m_WaveText"));
        Assert.Equal("UNLOCK", Game.Text("EquipSlot_Skill_Locked(Clone)/Text"));

        // Two skills fill the first two slots in the order typed.
        Game.Type("EquipSkill Skill_Gunner_Adrenaline", "EquipSkill Skill_Gunner_BlackHole");
        Assert.Equal(new[] { "Skill_Gunner_Adrenaline", "Skill_Gunner_BlackHole" }, EquippedSkills());
        Assert.Equal("EQUIPPED", Game.Text("SelectSkillShowButtonDown/Text"));

        // Leaving to the weapons tab and coming back builds the skill list again; the EQUIPPED
        // mark and the count of 2 show the loadout survived the round trip.
        Game.Type("ReturnGroup");
        Game.Run(1);
        Game.Type("TapWeapon");
        Game.Run(1);
        Assert.Equal("WEAPONS", Game.Text("m_TapNameText"));
        Game.Type("NextGroup");
        Game.Run(1);
        Assert.Contains("text UIShopScene/m_selectSkill/BG/ScrollList/EquipList_Skill(Clone)/SelectSkillShowButtonUp/Text: EQUIPPED", Game.Output);
        Assert.Equal(2, Game.Save.GetEquippedSkillCount(Global.CharIndex.Gunner));
    }

    [Fact]
    public void SkillSlotsFillInOrderReplaceTheChosenSlotAndCompactOnCancel()
    {
        OpenSkills(8);
        Game.Type("EquipSkill Skill_Gunner_Adrenaline", "EquipSkill Skill_Gunner_BlackHole");
        // the third slot is the paid one: the cursor stays on the second, so a third skill replaces it
        Game.Type("EquipSkill Skill_Gunner_Valkyrie");
        Assert.Equal(new[] { "Skill_Gunner_Adrenaline", "Skill_Gunner_Valkyrie" }, EquippedSkills());

        // SelectEquipSkillPos moves the cursor to slot 0, so the next skill replaces Adrenaline
        // there while Valkyrie stays second.
        Game.Type("SelectEquipSkillPos 0", "EquipSkill Skill_Gunner_Shield");
        Assert.Equal(new[] { "Skill_Gunner_Shield", "Skill_Gunner_Valkyrie" }, EquippedSkills());

        // Cancelling slot 0 moves Valkyrie to the front instead of leaving a hole.
        Game.Type("CancelEquipSkill 0");
        Assert.Equal(new[] { "Skill_Gunner_Valkyrie" }, EquippedSkills());
        // the cursor went to the first free slot: the next skill is added after the remaining one
        Game.Type("EquipSkill Skill_Gunner_Adrenaline");
        Assert.Equal(new[] { "Skill_Gunner_Valkyrie", "Skill_Gunner_Adrenaline" }, EquippedSkills());
    }

    [Fact]
    public void PaidSkillSlotIsBoughtWithGemsAndThenTakesAThirdSkill()
    {
        OpenSkills(0);
        Game.Type("EquipSkill Skill_Gunner_Adrenaline", "EquipSkill Skill_Gunner_BlackHole");
        // Gems before the offer, the baseline for every later gem check.
        int gems = Game.Save.GetRealSilicon();

        Game.Type("UnlockSkillSlot");
        Assert.Equal("Unlock an extra skill slot?", Game.Text("Text_Confirm"));
        Assert.Equal(Global.UNLOCK_SKILL_SLOT_PRICE.ToString(), Game.Text("Text_Price"));
        // Declining leaves both the slot lock and the gem count untouched.
        Game.Type("SkillSlotConfirmNo");
        Assert.False(Game.Save.IsSkillSlotUnlock(Global.CharIndex.Gunner));
        Assert.Equal(gems, Game.Save.GetRealSilicon());

        // Confirming takes exactly the price, and the gems counter Money_num_2 shows the new
        // total.
        Game.Type("UnlockSkillSlot", "SkillSlotConfirmYes");
        Assert.True(Game.Save.IsSkillSlotUnlock(Global.CharIndex.Gunner));
        Assert.Equal(gems - Global.UNLOCK_SKILL_SLOT_PRICE, Game.Save.GetRealSilicon());
        Assert.Equal((gems - Global.UNLOCK_SKILL_SLOT_PRICE).ToString(), Game.Text("Money_num_2"));

        // The bought slot has index 2 and is selected first, since the cursor would otherwise stay
        // on the second slot.
        Game.Type("SelectEquipSkillPos 2", "EquipSkill Skill_Gunner_Adrenaline");
        Assert.Equal(3, Game.Save.GetEquippedSkillCount(Global.CharIndex.Gunner));
    }

    [Fact]
    public void PaidSkillSlotRefusesWhenShortOfGems()
    {
        OpenSkills(0);
        // Removes the current gems minus (price - 1), so exactly one gem less than the price
        // remains.
        Game.Save.SubSilicon(Game.Save.GetRealSilicon() - (Global.UNLOCK_SKILL_SLOT_PRICE - 1));

        Game.Type("UnlockSkillSlot");
        Assert.Equal("Not enough gems.", Game.Text("Text_Confirm"));
        // Even confirming on the refusal buys nothing: the slot stays locked and the gems stay at
        // price minus one.
        Game.Type("SkillSlotConfirmYes");
        Assert.False(Game.Save.IsSkillSlotUnlock(Global.CharIndex.Gunner));
        Assert.Equal(Global.UNLOCK_SKILL_SLOT_PRICE - 1, Game.Save.GetRealSilicon());
    }

    [Fact]
    public void SingleMapWithAnUnlockedTurretOpensTheTurretLoadoutBeforeTheGame()
    {
        OpenSkills(0);
        ChooseMap(0);
        Assert.Equal("EQUIP TURRETS", Game.Text("m_EquipNameText"));
        Assert.Equal("START", Game.Text("startGroupButton/Text"));
        // All three turret slots start empty.
        Assert.Equal(new[] { -1, -1, -1 }, Turrets());

        // Slot 1 gets turret type 1; HideEquipFacilities closes the picker before the check.
        Game.Type("SelectFacilitiesPos 1", "EquipFacilities 1", "HideEquipFacilities");
        Assert.Equal(new[] { -1, 1, -1 }, Turrets());

        Game.Type("PressStartButton");
        // Starting from the first map loads Scene1 directly, with no difficulty or mission step in
        // between.
        Assert.Equal("Scene1", Application.loadedLevelName);
    }

    [Fact]
    public void TurretSlotHoldsOneTypeAndCancelEmptiesIt()
    {
        OpenSkills(10);
        ChooseMap(0);
        Game.Type("SelectFacilitiesPos 0", "EquipFacilities 1");
        // A second type put into the same slot replaces the first, and type 1 is then no longer
        // marked as equipped.
        Game.Type("SelectFacilitiesPos 0", "EquipFacilities 3");
        Assert.Equal(new[] { 3, -1, -1 }, Turrets());
        Assert.False(Game.Save.IsFacilitiesEquip(1, Gunner));

        Game.Type("SelectFacilitiesPos 2", "EquipFacilities 2");
        Assert.Equal(new[] { 3, -1, 2 }, Turrets());
        // Cancel empties slot 2 only; slot 0 keeps type 3.
        Game.Type("CancelFacilities 2");
        Assert.Equal(new[] { 3, -1, -1 }, Turrets());
        Assert.False(Game.Save.IsFacilitiesEquip(2, Gunner));
    }

    [Theory]
    [InlineData(false, "Scene1")]
    [InlineData(true, "LevelSelect")]
    public void SingleStartLoadsTheSceneOfTheFirstMap(bool cheat, string scene)
    {
        OpenSkills(0);
        // A multiplayer mode is set first, so the assert on Single shows that starting a single
        // game sets the mode.
        UILoading.GAME_MODE = "Mulit_Lan";
        // With the flag on, the start loads LevelSelect instead of the map's own Scene1.
        Cheat.IsCanSelectLevel = cheat;
        try
        {
            ChooseMap(0);
            Game.Type("MoreGames", "PressStartButton");
        }
        finally
        {
            // The flag is static, so it is reset even when the navigation throws, keeping it off
            // for later tests.
            Cheat.IsCanSelectLevel = false;
        }
        Assert.Equal(scene, Application.loadedLevelName);
        Assert.Equal("Single", UILoading.GAME_MODE);
    }

    [Fact]
    public void EndlessMapShowsTheDifficultyAndStartsTheLevelAtIt()
    {
        Game.OpenShop();
        Game.BuyMap();
        // The score is stored at index 2 and shown after choosing difficulty 3 below, so the save
        // index is one below the difficulty number.
        Game.Save.SetEndlessHighScoreSingle(2, 4321);
        // Here one NextGroup reaches the difficulty panel, where the NextGroup in OpenSkills
        // reaches the skill loadout.
        Game.Type("NextGroup", "wait 1");
        Assert.Equal("SELECT DIFFICULTY", Game.Text("m_EquipNameText"));

        Game.Type("ChangeSingleDiffTo3");
        Assert.Equal("HARD", Game.Text("Text_Difficulty"));
        Assert.Equal("Enemy strength 50%", Game.Text("Buttons/Text_Description"));
        Assert.Equal("HIGH SCORE: 4321", Game.Text("Text_HighScore"));

        Game.Type("PressStartButton");
        Game.Run(1);
        Assert.Equal("Scene2", Application.loadedLevelName);
        // The level keeps the chosen difficulty as m_star, 3 for HARD.
        Assert.Equal(3, EndlessLevel.Active.m_star);
    }

    [Theory]
    [InlineData(0, 1, "MISSION 1", null)]
    [InlineData(0, 0, "MISSION 1", "Scene3_1")]
    [InlineData(5, 2, "MISSION 3", "Scene3_3")]
    [InlineData(5, 3, "MISSION 3", null)]
    public void MissionStartsOnlyWhenItsWaveIsReached(int wave, int mission, string preselected, string scene)
    {
        OpenSkills(wave);
        ChooseMap(2);
        Assert.Equal("SELECT MISSION", Game.Text("m_EquipNameText"));
        // The mission shown on arrival follows the seeded wave: MISSION 1 with none, MISSION 3
        // with wave 5.
        Assert.Equal(preselected, Game.Text("Down/Text_Mission"));

        Game.Type("SelectMission " + mission);
        Assert.Equal("MISSION " + (mission + 1), Game.Text("Down/Text_Mission"));
        // The wave shown is column 0 of the mission's row in Global.MissionData.
        Assert.Equal("WAVE " + Global.MissionData[mission, 0], Game.Text("Down/Text_Wave"));
        Game.Type("PressStartButton");
        // Wave 0 lets mission 0 start but not mission 1; wave 5 lets mission 2 start but not
        // mission 3.
        Assert.Equal(scene ?? "Shop", Application.loadedLevelName);
    }

    // The README walk: shop, tabs, buy and equip, map select, the endless map bought (paid), single game, WASD.
    [Fact]
    public void ReadmeFlowBuysEquipsStartsTheEndlessLevelAndWalks()
    {
        Game.OpenShop();
        Game.Type("TapOutFits", "wait 1", "TapWeapon", "wait 1", "TapWeaponItem Gunner_A_Minigun", "BuyWeapon");
        // Buying the minigun equips it at once.
        Assert.Equal(PlayerInfo.EquipmentStatus.Equipped, Game.Save.GetEquipStatus("Gunner_A_Minigun"));

        // One NextMapSelect press on the map select reaches the endless map, Scene2 below.
        Game.Type("NextGroup", "wait 1", "EquipSkill Skill_Gunner_Adrenaline", "NextGroup", "wait 1", "NextMapSelect", "NextGroup", "wait 1");
        // AnswerPaid makes the store report the map purchase as paid; it is set back to false
        // right after so later tests get the default answer.
        GooglePlay.AnswerPaid = true;
        Game.Type("BuyUnlockMap", "wait 1", "HideBuyResult");
        GooglePlay.AnswerPaid = false;
        Game.Type("NextGroup", "wait 1", "PressStartButton");
        // Three seconds let Scene2 load with its single character and a Spawner.
        Game.Run(3);
        Assert.Equal("Scene2", Application.loadedLevelName);
        Assert.Single(LevelInfo.Active.m_currentCharObjects);
        Assert.NotNull(Object.FindObjectOfType(typeof(Spawner)));

        Transform character = LevelInfo.Active.m_currentCharObjects[0].transform;
        Vector3 start = character.position;
        Game.Type("key W down");
        Game.Run(1);
        Game.Type("key W up");
        // Holding W for one second must move the character more than one unit along +z; the
        // message carries both positions if it does not.
        Assert.True(character.position.z > start.z + 1, "moved from " + start + " to " + character.position);
    }
}
