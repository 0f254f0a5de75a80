/*
 * Builds and refreshes the shop's loadout screens for the selected character: a grid of available
 * skills, the row of equipped skill slots, a list of facilities with three placement slots on a
 * map background, and the screen-scaled frame of the shop panel. The data comes from
 * DataCache.CurrentPlayerInfo and from skill and facility prefabs. Icons are drawn by copying UVs
 * from hidden icon-collection objects instantiated from Resources, so InitSkill and
 * InitSelectFacilities must run before the update methods that read m_skillCollect,
 * m_facilitiesIconCollect or m_selectPosList. Each slot button stores its slot index in
 * ButtonParam, and the highlight methods match on that value. DelSkill and DelSelectFacilities
 * destroy what the init methods created.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public partial class UIShop : MonoBehaviour {
    /// <summary>
    /// Fills one equipped-skill slot. A null or empty name, or a name with no prefab or no Skill
    /// component, leaves skill null, so the slot's icon and cancel button are hidden.
    /// </summary>
    void UpdateSelectSkillButtonDown(string skillName,GameObject go,int index)
    {
        Skill skill = null;
        // An empty name marks an unused slot; UpdateSelectSkillAllButton passes string.Empty for
        // slots beyond the equipped list.
        if (skillName != null && skillName != string.Empty)
        {
            GameObject skillgo = Actor.GetSkillPerfabObject(skillName);
            if (skillgo)
            {
                skill = skillgo.GetComponent<Skill>();
            }
        }

        // BG, CancelButton, ACTIVE and ICON are required children; a missing one makes
        // GetComponent run on a null Transform and throw. The KB_ children below are optional and
        // are null-checked.
        UIButton bg = go.transform.FindChild("BG").GetComponent<UIButton>();
        UIButton cancel = go.transform.FindChild("CancelButton").GetComponent<UIButton>();
        PackedSprite active = go.transform.FindChild("ACTIVE").GetComponent<PackedSprite>();
        PackedSprite icon = go.transform.FindChild("ICON").GetComponent<PackedSprite>();

        UIButton kb_j=null;
        UIButton kb_k=null;
        UIButton kb_l=null;
        UIButton kb_Semicolon=null;

        Transform j = go.transform.FindChild("KB_J");
        if (j != null)
        {
            kb_j = j.GetComponent<UIButton>();
        }

        Transform k = go.transform.FindChild("KB_K");
        if (k != null)
        {
            kb_k = k.GetComponent<UIButton>();
        }

        Transform l = go.transform.FindChild("KB_L");
        if (l != null)
        {
            kb_l = l.GetComponent<UIButton>();
        }

        Transform sem = go.transform.FindChild("KB_Semicolon");
        if (sem != null)
        {
            kb_Semicolon = sem.GetComponent<UIButton>();
        }

        EZScreenPlacement placement = go.transform.FindChild("ICON").GetComponent<EZScreenPlacement>();

        // The slot index goes on both buttons so their press carries which slot it refers to;
        // SetSelectSkillActiveButton later matches BG.ButtonParam against m_CurSelectSkillIndex.
        bg.ButtonParam = index;
        cancel.ButtonParam = index;

        // Every KB_ child that exists is deactivated whether or not the slot holds a skill.
        if (kb_j != null)
        {
            kb_j.gameObject.SetActiveRecursively(false);
        }

        if (kb_k != null)
        {
            kb_k.gameObject.SetActiveRecursively(false);
        }

        if (kb_l != null)
        {
            kb_l.gameObject.SetActiveRecursively(false);
        }

        if (kb_Semicolon != null)
        {
            kb_Semicolon.gameObject.SetActiveRecursively(false);
        }

        if (skill)
        {
            // The icon is looked up by the skill's UI_NAME inside m_skillCollect, so InitSkill
            // must already have instantiated that collection.
            PackedSprite packSp = m_skillCollect.transform.FindChild(skill.UI_NAME).GetComponent<PackedSprite>();

            // UVs are copied only when they differ, so an unchanged slot is not re-set.
            if (icon.GetUVs() != packSp.GetUVs())
            {
                icon.SetUVs(packSp.GetUVs());
            }

            cancel.SetHideForScroll(false);
            icon.SetHideForScroll(false);
        }
        else
        {
            cancel.SetHideForScroll(true);
            icon.SetHideForScroll(true);
        }
    }

    /// <summary>
    /// Refreshes both skill lists. Each row of the upper list has two buttons,
    /// SelectSkillShowButtonUp and SelectSkillShowButtonDown, which are filled in turn from
    /// m_selectSkillNameListUp. With 5 names and 3 rows, row 0 gets names 0 and 1, row 1 gets 2 and
    /// 3, row 2's upper button gets 4, and its lower button is not updated.
    /// </summary>
    void UpdateSelectSkillAllButton()
    {
        int curIndex = 0;
        for (int i = 0; i < m_selectSkillScrollListUp.Count; ++i)
        {
            IUIListObject item = m_selectSkillScrollListUp.GetItem(i);
            if (item != null)
            {
                GameObject itemgoUp = item.transform.FindChild("SelectSkillShowButtonUp").gameObject;
                GameObject itemgoDown = item.transform.FindChild("SelectSkillShowButtonDown").gameObject;
                // curIndex runs across rows instead of restarting per row, and once the names run
                // out the remaining buttons keep whatever they showed before.
                if (itemgoUp && curIndex < m_selectSkillNameListUp.Count)
                {
                    UpdateSelectSkillButtonUp(m_selectSkillNameListUp[curIndex], itemgoUp);
                    ++curIndex;
                }

                if (itemgoDown && curIndex < m_selectSkillNameListUp.Count)
                {
                    // Both buttons of a row go through UpdateSelectSkillButtonUp; the Up/Down
                    // suffixes name the child positions only.
                    UpdateSelectSkillButtonUp(m_selectSkillNameListUp[curIndex], itemgoDown);
                    ++curIndex;
                }
            }
        }
        // Re-lays out the upper list after its buttons may have changed.
        m_selectSkillScrollListUp.PositionItems();

        // The equipped list holds short indices, which GetPerfabStrFromIndex turns back into
        // prefab names for each slot.
        List<short> equippedSkillStrList = DataCache.CurrentPlayerInfo.GetEquippedSkill(SelectCharacterType);

        int maxEquippedSkill = Global.MAX_EQUIPPED_SKILL;
        // When the character's extra slot is locked, one fewer slot is refreshed; for example, a
        // maximum of 4 gives 3 slots.
        if (!DataCache.CurrentPlayerInfo.IsSkillSlotUnlock(UICharacterSelect.SelectCharacterType))
        {
            maxEquippedSkill--;
        }

        for (int index = 0; index < maxEquippedSkill; ++index)
        {
            string skillStr = string.Empty;
            // Slots past the end of the equipped list get string.Empty and are drawn empty.
            if (index < equippedSkillStrList.Count)
            {
                skillStr = DataCache.GetPerfabStrFromIndex(equippedSkillStrList[index]);
            }
            // A missing list item at this index is skipped, so the loop tolerates a lower list
            // with fewer items than slots.
            IUIListObject item = m_selectSkillScrollListDown.GetItem(index);
            if (item != null)
            {
                UpdateSelectSkillButtonDown(skillStr, item.gameObject, index);
            }
        }
    }

    /// <summary>
    /// Highlights one equipped-skill slot. An index outside 0 to MAX_EQUIPPED_SKILL-1 is ignored
    /// and leaves m_CurSelectSkillIndex unchanged. The bound is the full maximum even when a slot
    /// is locked.
    /// </summary>
    void SetSelectSkillActiveButton(int index)
    {
        if (index >= 0 && index < Global.MAX_EQUIPPED_SKILL)
        {
            m_CurSelectSkillIndex = index;
            for (int i = 0; i < m_selectSkillScrollListDown.Count; ++i)
            {
                IUIListObject item = m_selectSkillScrollListDown.GetItem(i);
                if (item != null)
                {
                    UIButton bg = item.transform.FindChild("BG").GetComponent<UIButton>();
                    PackedSprite active = item.transform.FindChild("ACTIVE").GetComponent<PackedSprite>();

                    // Matches on the ButtonParam written by UpdateSelectSkillButtonDown rather
                    // than on the list position, so exactly the slot whose BG holds the index
                    // shows its ACTIVE sprite.
                    if (bg.ButtonParam == m_CurSelectSkillIndex)
                    {
                        active.SetHideForScroll(false);
                    }
                    else
                    {
                        active.SetHideForScroll(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets one available-skill button to one of three states. An equipped skill is disabled and
    /// highlighted with its own icon. A locked skill is disabled with the Locked icon and the
    /// unlock text shown. Otherwise the button is enabled with its own icon. A name with no prefab
    /// or no Skill component leaves the button untouched.
    /// </summary>
    void UpdateSelectSkillButtonUp(string skillName, GameObject go)
    {
        GameObject skillgo = Actor.GetSkillPerfabObject(skillName);
        if (skillgo)
        {
            Skill skill = skillgo.GetComponent<Skill>();
            if (skill)
            {
                int unlockLevel = skill.m_unlockLevel;
                bool isLocked = false;
                // Locked only when unlockLevel is strictly above the character's wave level; an
                // unlock level of 5 with wave level 5 counts as unlocked.
                if (unlockLevel > DataCache.CurrentPlayerInfo.GetWaveLevel((int)UICharacterSelect.SelectCharacterType))
                {
                    isLocked = true;
                }

                bool isEquip = DataCache.CurrentPlayerInfo.IsEquippedSkill(SelectCharacterType, skillName);

                UIButton bg = go.transform.FindChild("BG").GetComponent<UIButton>();
                PackedSprite active = go.transform.FindChild("ACTIVE").GetComponent<PackedSprite>();
                PackedSprite icon = go.transform.FindChild("ICON").GetComponent<PackedSprite>();
                SpriteText unlockText = go.transform.FindChild("Text").GetComponent<SpriteText>();

                PackedSprite packSp = m_skillCollect.transform.FindChild(skill.UI_NAME).GetComponent<PackedSprite>();
                PackedSprite lockedIcon = m_skillCollect.transform.FindChild("Locked").GetComponent<PackedSprite>();

                // The skill name travels on the button as ButtonStrParam, so its press identifies
                // which skill to equip.
                bg.ButtonStrParam = skillName;

                // Equipped status is checked before the lock, so an equipped skill always shows
                // its own icon even if its unlock level is above the wave level.
                if (isEquip)
                {
                    bg.controlIsEnabled = false;
                    active.SetHideForScroll(false);

                    if (icon.GetUVs() != packSp.GetUVs())
                    {
                        icon.SetUVs(packSp.GetUVs());
                    }

                    unlockText.SetHideForScroll(true);
                    // The text is assigned even though it is hidden in this state.
                    unlockText.Text = DataTables.GetTextDataByID(69, LanguageType);
                }
                else
                {
                    if (isLocked)
                    {
                        bg.controlIsEnabled = false;
                        active.SetHideForScroll(true);
                        if (icon.GetUVs() != lockedIcon.GetUVs())
                        {
                            icon.SetUVs(lockedIcon.GetUVs());
                        }
                        unlockText.SetHideForScroll(false);
                        unlockText.Text = DataTables.GetTextDataByID(15, LanguageType);
                    }
                    else
                    {
                        bg.controlIsEnabled = true;
                        active.SetHideForScroll(true);
                        if (icon.GetUVs() != packSp.GetUVs())
                        {
                            icon.SetUVs(packSp.GetUVs());
                        }
                        unlockText.SetHideForScroll(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the facility screen once per call. It sets up texts and the map background, scales
    /// the three backgrounds, creates the hidden icon collection, fills the list with one button
    /// per facility type except HARVEST, places three slot buttons, and picks the highlighted slot.
    /// A fresh m_selectPosList is created each time; DelSelectFacilities destroys the buttons it
    /// holds.
    /// </summary>
    void InitSelectFacilities()
    {
        m_selectPosList = new List<GameObject>();
        m_selectFacilitiesPanel = m_selectFacilities.GetComponent<UIPanel>();
        SimpleSprite rightBg = m_selectFacilities.transform.FindChild("RIGHT_BG").GetComponent<SimpleSprite>();
        SimpleSprite rightBg2 = m_selectFacilities.transform.FindChild("BG_Scene2").GetComponent<SimpleSprite>();
        SimpleSprite rightBg3 = m_selectFacilities.transform.FindChild("BG_Scene3").GetComponent<SimpleSprite>();
        EZScreenPlacement placement = m_selectFacilities.transform.FindChild("RIGHT_BG").GetComponent<EZScreenPlacement>();
        m_selectFacilitiesScrollList = m_SM_EquipFacilities.transform.FindChild("ScrollList").GetComponent<UIScrollList>();

        SpriteText nameText = m_EquipNameText.GetComponent<SpriteText>();
        SpriteText waveText = m_WaveText.GetComponent<SpriteText>();


        nameText.Text = DataTables.GetTextDataByID(68, LanguageType);


        waveText.Text = DataTables.GetTextDataByID(42, LanguageType) + " " + DataCache.CurrentPlayerInfo.GetWaveLevel((int)UICharacterSelect.SelectCharacterType);

        // Sets m_MapSelectState and which of the three backgrounds is active before they are
        // resized.
        ChangeMapSelect(m_MapSelectState);

        // Grows the background by the same pixel amount in both axes, the smaller of the two gaps
        // to the screen. An 800x480 image on a 1024x768 screen has gaps of 224 and 288, so it
        // becomes 1024x704. A larger image gives a negative amount and shrinks it.
        int scenePixelWidth = (int)rightBg.ImageSize.x;
        int scenePixelHeight = (int)rightBg.ImageSize.y;

        int incrementWidth = Screen.width - scenePixelWidth;
        int incrementHeight = Screen.height - scenePixelHeight;

        int incrementPixels = Mathf.Min(incrementWidth, incrementHeight);

        int width = (int)(rightBg.ImageSize.x + incrementPixels);
        int height = (int)(rightBg.ImageSize.y + incrementPixels);

        // All three backgrounds take the size computed from RIGHT_BG, and the slot offsets below
        // use the same width and height.
        rightBg.PixelSize = new Vector2(width, height);
        rightBg2.PixelSize = new Vector2(width, height);
        rightBg3.PixelSize = new Vector2(width, height);

        //icon collect
        if (m_facilitiesIconCollect == null)
        {
            GameObject icon = Resources.Load("UI/SHOP/Icon_Turrets") as GameObject;
            m_facilitiesIconCollect = (GameObject)Instantiate(icon);
        }
        m_facilitiesIconCollect.SetActiveRecursively(false);

        // Without an active FacilitiesManager no list items or slots are built, so m_selectPosList
        // stays empty and FindFacilitiesActiveButton is not called.
        if (FacilitiesManager.Active != null)
        {
            GameObject buttonPerfab = Resources.Load("UI/SHOP/EquipList_Turret") as GameObject;
            //wuqi perfab
            for (int typeIndex = 0; typeIndex < (int)FacilitiesManager.FacilitiesType.MAX_TYPE; typeIndex++)
            {
                // HARVEST is skipped, so it never appears as a selectable list item.
                if (typeIndex == (int)FacilitiesManager.FacilitiesType.HARVEST)
                {
                    continue;
                }
                GameObject fcitiesPerfab = FacilitiesManager.Active.GetFacilitiesPerfab(typeIndex);
                // Types without a prefab or without a FacilitiesBase component get no button, so
                // list positions do not map directly to type numbers; each button keeps its type
                // in ButtonParam instead.
                if (fcitiesPerfab)
                {
                    FacilitiesBase facilities = fcitiesPerfab.GetComponent<FacilitiesBase>();
                    if (facilities)
                    {
                        GameObject newButton = (GameObject)Instantiate(buttonPerfab);
                        UpdateSelectFacilitiesButton(facilities, newButton);

                        m_selectFacilitiesScrollList.AddItem(newButton);
                    }
                }
            }
            m_selectFacilitiesScrollList.ScrollToItem(0,0.0f);

            Transform tfPos = m_selectFacilities.transform.FindChild("RIGHT_BG");
            buttonPerfab = Resources.Load("UI/SHOP/EquipSlot_Turret") as GameObject;
            //wuqi pos
            for (int i = 0; i < 3; i++)
            {
                GameObject newButton = (GameObject)Instantiate(buttonPerfab);
                Transform selectPos = tfPos.transform.FindChild(i.ToString());
                if (selectPos)
                {
                    FacilitiesBase yesWuqi = null;
                    // The slot's stored type selects the facility shown. When no prefab comes
                    // back, yesWuqi stays null and the slot is drawn empty.
                    int fType = DataCache.CurrentPlayerInfo.GetFacilitiesPosType(i, (int)UICharacterSelect.SelectCharacterType);

                    GameObject fcitiesPerfab = FacilitiesManager.Active.GetFacilitiesPerfab(fType);
                    if (fcitiesPerfab)
                    {
                        yesWuqi = fcitiesPerfab.GetComponent<FacilitiesBase>();
                    }
                    UpdateSelectFacilitiesPosButton(yesWuqi, newButton, i);

                    EZScreenPlacement selectPosPlacement = selectPos.GetComponent<EZScreenPlacement>();
                    EZScreenPlacement posPlacement = newButton.GetComponent<EZScreenPlacement>();

                    // Offsets are fractions of the scaled background, using integer division that
                    // truncates toward zero. With 1024x704 they are (146,-58) for slot 0,
                    // (-51,176) for slot 1 and (-204,-140) for slot 2.
                    int x = 0;
                    int y = 0;
                    switch (i)
                    {
                        case 0:
                            x = width / 7;
                            y = -height / 12;
                            break;
                        case 1:
                            x = -width / 20;
                            y = height / 4;
                            break;
                        case 2:
                            x = -width / 5;
                            y = -height / 5;
                            break;
                    }

                    // The button goes under the same parent as its marker so it moves with the
                    // background.
                    newButton.transform.parent = selectPos.transform.parent;

                    // Placement is made relative to that parent object and not to the screen
                    // edges, so the offsets above are measured from the background. The z of -10
                    // sets its depth relative to the background.
                    posPlacement.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.OBJECT;
                    posPlacement.relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.OBJECT;
                    posPlacement.relativeObject = selectPos.transform.parent;

                    posPlacement.PositionOnScreen(new Vector3(x, y, -10.0f));

                    m_selectPosList.Add(newButton);
                }
            }

            // Chooses the highlighted slot only after all slot buttons are in m_selectPosList,
            // because the highlight walks that list.
            FindFacilitiesActiveButton();
        }

    }

    /// <summary>
    /// Plays the panel's bring-in transition; does nothing when nextGroupButton is not set.
    /// </summary>
    void ShowGroupNextButton()
    {
        if (nextGroupButton)
        {
            UIPanel panel = nextGroupButton.GetComponent<UIPanel>();
            panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
        }
    }

    /// <summary>
    /// The dismiss counterpart of ShowGroupNextButton, with the same null guard.
    /// </summary>
    void HideGroupNextButton()
    {
        if (nextGroupButton)
        {
            UIPanel panel = nextGroupButton.GetComponent<UIPanel>();
            panel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
        }
    }

    /// <summary>
    /// Same as ShowGroupNextButton, for startGroupButton.
    /// </summary>
    void ShowGroupStartButton()
    {
        if (startGroupButton)
        {
            UIPanel panel = startGroupButton.GetComponent<UIPanel>();
            panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
        }
    }

    void HideGroupStartButton()
    {
        if (startGroupButton)
        {
            UIPanel panel = startGroupButton.GetComponent<UIPanel>();
            panel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
        }
    }

    /// <summary>
    /// Deactivates every slot button still alive without destroying it; ShowSelectmTurretSomething
    /// reactivates them.
    /// </summary>
    void HideSelectmTurretSomething()
    {
        if (m_selectPosList != null)
        {
            foreach (GameObject temp in m_selectPosList)
            {
                if (temp)
                {
                    temp.SetActiveRecursively(false);
                }
            }
        }
    }

    /// <summary>
    /// These four methods only toggle the name and wave-level text objects and do not change their
    /// text.
    /// </summary>
    void HideEquipConfigText()
    {
        m_EquipNameText.SetActiveRecursively(false);
    }
    void ShowEquipConfigText()
    {
        m_EquipNameText.SetActiveRecursively(true);
    }

    void HideWaveLevelText()
    {
        m_WaveText.SetActiveRecursively(false);
    }

    void ShowWaveLevelText()
    {
        m_WaveText.SetActiveRecursively(true);
    }

    /// <summary>
    /// Only the single-map state shows the character's wave level. The multi and mission states
    /// show fixed texts, and any other state leaves the text as it was.
    /// </summary>
    void ChangeWaveLevelText()
    {
        SpriteText waveText = m_WaveText.GetComponent<SpriteText>();
        if (m_MapSelectState == MapSelectState.SINGLE_MAP_1)
        {
            waveText.Text = DataTables.GetTextDataByID(42, LanguageType) + " " + DataCache.CurrentPlayerInfo.GetWaveLevel((int)UICharacterSelect.SelectCharacterType);
        }
        else if (m_MapSelectState == MapSelectState.MULTI_MAP_1)
        {
            waveText.Text = DataTables.GetTextDataByID(372, LanguageType);
        }
        else if (m_MapSelectState == MapSelectState.MISSION_MAP_1)
        {
            waveText.Text = DataTables.GetTextDataByID(422, LanguageType);
        }
    }

    /// <summary>
    /// Stores the state first, because UpdateMapSelect and ChangeWaveLevelText read
    /// m_MapSelectState. Exactly one background matching the state is then activated; a state
    /// outside the three hides all of them.
    /// </summary>
    void ChangeMapSelect(MapSelectState state)
    {
        m_MapSelectState = state;
        UpdateMapSelect();
        ChangeWaveLevelText();
        m_selectFacilities.transform.FindChild("RIGHT_BG").gameObject.active = state == MapSelectState.SINGLE_MAP_1;
        m_selectFacilities.transform.FindChild("BG_Scene2").gameObject.active = state == MapSelectState.MULTI_MAP_1;
        m_selectFacilities.transform.FindChild("BG_Scene3").gameObject.active = state == MapSelectState.MISSION_MAP_1;
    }

    void NextMapSelect()
    {
        // Cycles through the states in enum order and wraps to 0 after the last one before
        // MAX_NUM. This relies on MAX_NUM being the count of real states.
        ChangeMapSelect((MapSelectState)(((int)m_MapSelectState + 1) % (int)MapSelectState.MAX_NUM));
    }

    /// <summary>
    /// Resets the equip-name text and reactivates the slot buttons that HideSelectmTurretSomething
    /// deactivated.
    /// </summary>
    void ShowSelectmTurretSomething()
    {
        SpriteText nameText = m_EquipNameText.GetComponent<SpriteText>();
        nameText.Text = DataTables.GetTextDataByID(68, LanguageType);
        if (m_selectPosList != null)
        {
            foreach (GameObject temp in m_selectPosList)
            {
                if (temp)
                {
                    temp.SetActiveRecursively(true);
                }
            }
        }
    }

    /// <summary>
    /// Undoes InitSelectFacilities by destroying the icon collection and the list items, then
    /// destroying and forgetting the slot buttons. Afterwards m_facilitiesIconCollect compares as
    /// null once the destroy takes effect, so the next init builds a new one.
    /// </summary>
    void DelSelectFacilities()
    {
        Destroy(m_facilitiesIconCollect);

        if (m_selectFacilitiesScrollList)
        {
            m_selectFacilitiesScrollList.ClearList(true);
        }

        if (m_selectPosList != null)
        {
            // The list is copied to an array before destroying, and then cleared so no destroyed
            // buttons remain in it.
            GameObject[] temp = m_selectPosList.ToArray();
            for (int i = 0; i < temp.Length; i++)
            {
                Destroy(temp[i]);
            }
            m_selectPosList.Clear();
        }
    }

    /// <summary>
    /// Highlights the first slot that holds a facility, with -1 meaning empty. Types -1, 3, -1 pick
    /// slot 1, and all empty falls back to slot 0.
    /// </summary>
    void FindFacilitiesActiveButton()
    {
        int activeIndex = 0;

        for (int i = 0; i < 3; i++)
        {
            int type = DataCache.CurrentPlayerInfo.GetFacilitiesPosType(i, (int)UICharacterSelect.SelectCharacterType);
            if (type != -1)
            {
                activeIndex = i;
                break;
            }
        }

        SetSelectFacilitiesActiveButton(activeIndex);
    }

    /// <summary>
    /// Refreshes list and slot buttons after an equip change without rebuilding them. Each list
    /// button's ButtonParam, set to the facility type in UpdateSelectFacilitiesButton, is used to
    /// find its prefab again. Requires FacilitiesManager.Active to be set.
    /// </summary>
    void UpdateSelectFacilities()
    {
        for (int i = 0; i < m_selectFacilitiesScrollList.Count; ++i)
        {
            IUIListObject item = m_selectFacilitiesScrollList.GetItem(i);
            if (item != null)
            {
                UIButton button = item.transform.FindChild("Button").GetComponent<UIButton>();
                GameObject fcitiesPerfab = FacilitiesManager.Active.GetFacilitiesPerfab(button.ButtonParam);
                if (fcitiesPerfab)
                {
                    FacilitiesBase facilities = fcitiesPerfab.GetComponent<FacilitiesBase>();
                    if (facilities)
                    {
                        UpdateSelectFacilitiesButton(facilities, item.gameObject);
                    }
                }
            }
        }
        m_selectFacilitiesScrollList.PositionItems();


        // Slot i in m_selectPosList corresponds to placement position i, as built in
        // InitSelectFacilities.
        for (int i = 0; i < m_selectPosList.Count; i++)
        {
            GameObject newButton = m_selectPosList[i];
            if (newButton)
            {
                FacilitiesBase yesWuqi = null;
                int fType = DataCache.CurrentPlayerInfo.GetFacilitiesPosType(i, (int)UICharacterSelect.SelectCharacterType);

                GameObject fcitiesPerfab = FacilitiesManager.Active.GetFacilitiesPerfab(fType);
                if (fcitiesPerfab)
                {
                    yesWuqi = fcitiesPerfab.GetComponent<FacilitiesBase>();
                }
                UpdateSelectFacilitiesPosButton(yesWuqi, newButton, i);
            }
        }
    }

    /// <summary>
    /// Highlights one of the three slots; indices outside 0 to 2 are ignored. Active and NoActive
    /// are toggled whether or not the slot holds a facility.
    /// </summary>
    void SetSelectFacilitiesActiveButton(int index)
    {
        if (index >= 0 && index < 3)
        {
            m_CurSelectFacilitiesIndex = index;

            for (int i = 0; i < m_selectPosList.Count; i++)
            {
                GameObject newButton = m_selectPosList[i];
                if (newButton != null)
                {
                    UIButton button = newButton.transform.FindChild("Button").GetComponent<UIButton>();
                    PackedSprite active = newButton.transform.FindChild("Active").GetComponent<PackedSprite>();
                    PackedSprite nonActive = newButton.transform.FindChild("NoActive").GetComponent<PackedSprite>();


                    // Matches on ButtonParam, which UpdateSelectFacilitiesPosButton sets to the
                    // slot index.
                    if (button.ButtonParam == m_CurSelectFacilitiesIndex)
                    {
                        active.Hide(false);
                        nonActive.Hide(true);
                    }
                    else
                    {
                        active.Hide(true);
                        nonActive.Hide(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets one facility list button. A locked facility shows the collection's Unlock sprite, has
    /// Selected hidden, and is disabled. An equipped facility shows its own icon with Selected
    /// shown. Otherwise it shows its own icon with Selected hidden. A null script or object returns
    /// without changes.
    /// </summary>
    void UpdateSelectFacilitiesButton(FacilitiesBase script, GameObject go)
    {
        if (script == null || go == null)
        {
            return;
        }

        bool isLocked = false;
        // Locked only when unlockLevel is strictly greater than the character's wave level.
        if (script.unlockLevel > DataCache.CurrentPlayerInfo.GetWaveLevel((int)UICharacterSelect.SelectCharacterType))
        {
            isLocked = true;
        }

        bool isEquip = DataCache.CurrentPlayerInfo.IsFacilitiesEquip((int)script.m_type, (int)UICharacterSelect.SelectCharacterType);

        UIButton button = go.transform.FindChild("Button").GetComponent<UIButton>();
        PackedSprite packSp = go.transform.FindChild("Icon").GetComponent<PackedSprite>();
        PackedSprite collectSp = m_facilitiesIconCollect.transform.FindChild(script.iconName).GetComponent<PackedSprite>();
        PackedSprite unlock = m_facilitiesIconCollect.transform.FindChild("Unlock").GetComponent<PackedSprite>();
        PackedSprite selected = go.transform.FindChild("Selected").GetComponent<PackedSprite>();

        // Stores the facility type on the button; UpdateSelectFacilities reads it back to find the
        // prefab.
        button.ButtonParam = (int)script.m_type;

        if (isLocked)
        {
            if (packSp.GetUVs() != unlock.GetUVs())
            {
                packSp.SetUVs(unlock.GetUVs());
            }
            selected.SetHideForScroll(true);
            button.controlIsEnabled = false;
        }
        else
        {
            if (isEquip)
            {
                if (packSp.GetUVs() != collectSp.GetUVs())
                {
                    packSp.SetUVs(collectSp.GetUVs());
                }
                selected.SetHideForScroll(false);
                button.controlIsEnabled = true;
            }
            else
            {
                if (packSp.GetUVs() != collectSp.GetUVs())
                {
                    packSp.SetUVs(collectSp.GetUVs());
                }
                selected.SetHideForScroll(true);
                button.controlIsEnabled = true;
            }
        }
    }

    /// <summary>
    /// Sets one placement slot. A null script shows the slot as empty and not highlighted, with no
    /// icon or cancel button, even if it is the current slot. A refresh after
    /// SetSelectFacilitiesActiveButton therefore removes the highlight from an empty current slot.
    /// </summary>
    void UpdateSelectFacilitiesPosButton(FacilitiesBase script, GameObject go, int posIndex)
    {
        UIButton button = go.transform.FindChild("Button").GetComponent<UIButton>();
        UIButton cancel = go.transform.FindChild("CancelButton").GetComponent<UIButton>();
        PackedSprite active = go.transform.FindChild("Active").GetComponent<PackedSprite>();
        PackedSprite nonActive = go.transform.FindChild("NoActive").GetComponent<PackedSprite>();
        PackedSprite packSp = go.transform.FindChild("Icon").GetComponent<PackedSprite>();

        // Both buttons carry the slot index so their press identifies the position.
        button.ButtonParam = posIndex;
        cancel.ButtonParam = posIndex;

        if (script == null)
        {
            packSp.Hide(true);
            active.Hide(true);
            nonActive.Hide(false);
            cancel.Hide(true);
        }
        else
        {
            PackedSprite collectSp = m_facilitiesIconCollect.transform.FindChild(script.iconName).GetComponent<PackedSprite>();
            if (packSp.GetUVs() != collectSp.GetUVs())
            {
                packSp.SetUVs(collectSp.GetUVs());
            }
            packSp.Hide(false);

            if (m_CurSelectFacilitiesIndex == posIndex)
            {
                active.Hide(false);
                nonActive.Hide(true);
            }
            else
            {
                active.Hide(true);
                nonActive.Hide(false);
            }
            cancel.Hide(false);
        }
    }

    /// <summary>
    /// The submenu's black bar is sized to 23% of the screen height, then the submenu starts
    /// inactive.
    /// </summary>
    void InitSkillSubmenu()
    {
        InitSubMenuBlackH(m_skillSubMenu, 0.23f);
        m_skillSubMenu.SetActiveRecursively(false);
    }

    void InitSubMenuBlackH(GameObject subMenu, float ratio)
    {
        PackedSprite black = subMenu.transform.FindChild("BGBlack").GetComponent<PackedSprite>();
        // Only the height follows the screen; on a 768-pixel screen it becomes about 176.6 pixels
        // while the width stays at the image width.
        black.PixelSize = new Vector2(black.ImageSize.x, Screen.height * ratio);
    }

    /// <summary>
    /// Fits the shop panel to the screen. The right border is placed at GetRightBorder, and the
    /// item area fills the width left of it minus 110 pixels. The slider runs the screen height
    /// minus 130 pixels at each end. The final width and the slider and arrow objects are cached
    /// for later use.
    /// </summary>
    void InitShopPanle()
    {
        EZScreenPlacement borderPlacement = m_ShopPanel.transform.FindChild("BorderRight").GetComponent<EZScreenPlacement>();
        borderPlacement.PositionOnScreen(new Vector3(GetRightBorder(), borderPlacement.screenPos.y, borderPlacement.screenPos.z));

        PackedSprite leftBorder = m_ShopPanel.transform.FindChild("BorderLeft").GetComponent<PackedSprite>();
        PackedSprite rightBorder = m_ShopPanel.transform.FindChild("BorderRight/Body").GetComponent<PackedSprite>();

        PackedSprite bgBelow = m_BGBoard.transform.FindChild("Below").GetComponent<PackedSprite>();
        PackedSprite bgUp = m_BGBoard.transform.FindChild("Up").GetComponent<PackedSprite>();

        // Both borders take the screen height as their x size.
        leftBorder.PixelSize = new Vector2(Screen.height, leftBorder.ImageSize.y);
        rightBorder.PixelSize = new Vector2(Screen.height, rightBorder.ImageSize.y);
        // The top and bottom strips are 10 pixels wider than the screen.
        bgBelow.PixelSize = new Vector2(Screen.width + 10, bgBelow.ImageSize.y);
        bgUp.PixelSize = new Vector2(Screen.width + 10, bgUp.ImageSize.y);

        PackedSprite bgLightUp = m_ShopPanel.transform.FindChild("BGLightUp").GetComponent<PackedSprite>();
        SimpleSprite bgItem = m_ShopPanel.transform.FindChild("BGItem").GetComponent<SimpleSprite>();
        PackedSprite bgLightBelow = m_ShopPanel.transform.FindChild("BGLightBelow").GetComponent<PackedSprite>();
        PackedSprite scanLight = m_ShopPanel.transform.FindChild("ScanLight/ScanLight").GetComponent<PackedSprite>();

        int releaseWidth = 110;

        // On a 1024x768 screen GetRightBorder gives 670, so the item area is 560 pixels wide.
        int itemWidth = GetRightBorder() - releaseWidth;
        bgLightUp.PixelSize = new Vector2(itemWidth, bgLightUp.ImageSize.y);
        bgItem.SetPixelDimensions(new Vector2(itemWidth, Screen.height));
        bgLightBelow.PixelSize = new Vector2(itemWidth, bgLightUp.ImageSize.y);
        scanLight.PixelSize = new Vector2(itemWidth, scanLight.ImageSize.y);

        UISlider slider = m_ShopPanel.transform.FindChild("BorderRight/Slider").GetComponent<UISlider>();
        PackedSprite sliderBg = borderPlacement.transform.FindChild("SliderBG").GetComponent<PackedSprite>();
        // sliderBg.Start is called directly here, before its size is set.
        sliderBg.Start();

        int edgePixelIncrement = 130;

        // On a 768-pixel screen the slider is 508 pixels long.
        int sliderIncrement = Screen.height - (edgePixelIncrement * 2);

        slider.PixelSize = new Vector2(sliderIncrement, slider.ImageSize.y);
        sliderBg.PixelSize = new Vector2(sliderIncrement, sliderBg.ImageSize.y);


        UIScrollList scroll = m_ShopPanel.transform.FindChild("ScrollList").GetComponent<UIScrollList>();
        EZScreenPlacement scrollPlacement = m_ShopPanel.transform.FindChild("ScrollList").GetComponent<EZScreenPlacement>();

        int scrollHeight = Screen.height;
        int scrollWidth = itemWidth;
        scroll.SetViewableAreaPixelDimensions(scroll.renderCamera, scrollWidth, scrollHeight);

        Vector3 scrollPosition = scrollPlacement.screenPos;
        // The scroll list is centered at half the right border plus 35, which is 370 on a 1024x768
        // screen, and moved 10 pixels along y.
        scrollPosition.x = GetRightBorder() / 2 + 35;
        scrollPosition.y += 10.0f;

        scrollPlacement.PositionOnScreen(scrollPosition);

        m_ShopPanleScrollistWidth = scrollWidth;

        m_shopSlider = borderPlacement.transform.FindChild("Slider").GetComponent<UISlider>();
        m_shopSliderArrowBleow = borderPlacement.transform.FindChild("ArrowBelow").GetComponent<PackedSprite>();
        m_shopSliderArrowUp = borderPlacement.transform.FindChild("ArrowUp").GetComponent<PackedSprite>();

        m_TapNameBg = m_TapNameText.transform.parent.FindChild("BG").gameObject;
    }

    /// <summary>
    /// Stretches the equip background to the full screen and its light strips to the screen width.
    /// </summary>
    void InitEquipBg()
    {
        SimpleSprite spBg = m_EquipBG.transform.FindChild("BG").GetComponent<SimpleSprite>();
        PackedSprite below = m_EquipBG.transform.FindChild("LightBelow").GetComponent<PackedSprite>();
        PackedSprite up = m_EquipBG.transform.FindChild("LightUp").GetComponent<PackedSprite>();
        up.PixelSize = new Vector2(Screen.width, up.ImageSize.y);
        spBg.SetPixelDimensions(new Vector2(Screen.width, Screen.height));
        below.PixelSize = new Vector2(Screen.width, below.ImageSize.y);
    }

    /// <summary>
    /// Subtracts half of the screen height minus 60 from the screen width, using integer division.
    /// A 1024x768 screen gives 1024 - 708/2 = 670. The 30-pixel margin here differs from the 130
    /// used for the slider in InitShopPanle.
    /// </summary>
    public int GetRightBorder()
    {
        int edgePixelIncrement = 30;
        int sliderIncrement = Screen.height - (edgePixelIncrement * 2);
        return Screen.width - sliderIncrement / 2;
    }

    /// <summary>
    /// Builds the skill grid only when m_skillCollect is null, so repeated calls do nothing until
    /// DelSkill has destroyed it. Skill names for the selected character are split into rows of
    /// CountMaxContainItemNum buttons each.
    /// </summary>
    void InitSkill()
    {
        if (m_skillCollect == null)
        {
            m_skillScroll = m_ShopPanel.transform.FindChild("ScrollList").GetComponent<UIScrollList>();
            GameObject icon = Resources.Load("UI/SHOP/Icon_Skills") as GameObject;
            m_skillCollect = (GameObject)Instantiate(icon);
            m_skillCollect.SetActiveRecursively(false);

            List<string> skillTypeList = DataCache.m_stringSkill[(int)UIShop.SelectCharacterType];

            GameObject buttonPerfab = Resources.Load("UI/SHOP/Item_Skill") as GameObject;
            int listCount = skillTypeList.Count;
            GameObject needCreateGo = null;
            List<GameObject> needCreateList = null;
            int maxItem = CountMaxContainItemNum();
            // Row count is the ceiling of names over items per row; 10 skills at 4 per row give 2
            // full rows plus 1 for the remainder, 3 in all.
            int maxCount = skillTypeList.Count / maxItem;
            if (skillTypeList.Count % maxItem != 0)
            {
                maxCount++;
            }

            int listIndex = 0;
            for (int index = 0; index < maxCount; index++)
            {
                // listCount is passed by ref, and the buttons of each row come back in
                // needCreateList. listIndex walks the skill names across rows, so each button gets
                // the next name in order.
                CreateItemObject(ref needCreateGo, ref needCreateList, buttonPerfab, ref listCount, maxItem);
                for (int i = 0; i < needCreateList.Count; i++)
                {
                    UpdateSkillButton(skillTypeList[listIndex], needCreateList[i]);
                    listIndex++;
                }
                m_skillScroll.AddItem(needCreateGo);
            }

            // Scrolls to the first row before positioning so the grid opens at its start.
            m_skillScroll.ScrollToItem(0, 0.0f);
            m_skillScroll.PositionItems();

            InitSkillSubmenu();
        }
    }

    /// <summary>
    /// Destroys the skill icon collection and clears the scroll list. Once the destroy takes
    /// effect, m_skillCollect compares as null and the next InitSkill rebuilds everything.
    /// </summary>
    void DelSkill()
    {
        Destroy(m_skillCollect);

        // The scroll list is fetched again from the panel instead of relying on the cached
        // m_skillScroll.
        m_skillScroll = m_ShopPanel.transform.FindChild("ScrollList").GetComponent<UIScrollList>();
        if (m_skillScroll)
        {
            m_skillScroll.ClearList(true);
        }
    }
}
