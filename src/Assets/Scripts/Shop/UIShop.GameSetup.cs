/*
 * Drives the shop screen's game-setup flow: picking single and multiplayer difficulty, stepping
 * forward and back through panel groups, starting the chosen game mode, and preparing the LAN and
 * WAN naming submenus along with their server list. Navigation runs through NextState. NextGroup
 * and ReturnGroup move it along the shop, skill and map chain, and the GroupTo helpers set it to
 * map sub-screens. Whatever ChangeStartButtonState stores in m_StartButtonState decides what
 * PressStartButton does later. Difficulty, multiplayer mode and type, the selected mission index
 * and the selected WAN server live in shared fields. The handlers here read and rewrite those
 * fields, then refresh the widgets from them.
 */
using UnityEngine;
using System;

public partial class UIShop : MonoBehaviour
{
    private void UpdateSingleDiffUi()
    {

        // All four labels are looked up by child path on every refresh. A renamed child in the
        // difficulty panel makes FindChild return null, and the GetComponent call on it then
        // throws.
        SpriteText difficultyText = m_SinglePlayer_Difficulty.transform.FindChild("Buttons/Text_Difficulty").GetComponent<SpriteText>();
        SpriteText descriptionText = m_SinglePlayer_Difficulty.transform.FindChild("Buttons/Text_Description").GetComponent<SpriteText>();
        SpriteText highScoreText = m_SinglePlayer_Difficulty.transform.FindChild("HighScore/Text_HighScore").GetComponent<SpriteText>();
        SpriteText highestWaveText = m_SinglePlayer_Difficulty.transform.FindChild("HighScore/Text_BestWave").GetComponent<SpriteText>();

        // Holds one value per difficulty level, indexed by SingleDiffLeve. SingleDiffLeve must be
        // in 0..4, or the lookup below throws when the description text contains '@'.
        int[] speialTable = new int[5] { 5, 40, 50, 81, 100 };

        // The difficulty name text ID is 316 plus the level, so levels 0..4 read IDs 316 through
        // 320.
        difficultyText.Text = DataTables.GetTextDataByID((316 + SingleDiffLeve), LanguageType);
        string mSg = DataTables.GetTextDataByID(381, LanguageType);
        // Only the first '@' in the description is replaced by the table value. For example, "A@B"
        // at level 1 becomes "A40B", and text with no '@' is shown unchanged.
        int indexOfatValue = mSg.IndexOf("@");
        if (indexOfatValue > -1)
        {
            mSg = mSg.Substring(0, indexOfatValue) + speialTable[SingleDiffLeve] + mSg.Substring(indexOfatValue + 1, mSg.Length - (indexOfatValue + 1));
        }
        descriptionText.Text = mSg;
        // High score and best wave are read per difficulty level, so each level shows its own
        // record.
        highScoreText.Text = DataTables.GetTextDataByID(321, LanguageType) + DataCache.CurrentPlayerInfo.GetEndlessHighScoreSingle(SingleDiffLeve).ToString();
        highestWaveText.Text = DataTables.GetTextDataByID(349, LanguageType) + DataCache.CurrentPlayerInfo.GetEndlessHighestWaveSingle(SingleDiffLeve).ToString();

        UIRadioBtn radioBtn1 = m_SinglePlayer_Difficulty.transform.FindChild("Buttons/Button1").GetComponent<UIRadioBtn>();
        UIRadioBtn radioBtn2 = m_SinglePlayer_Difficulty.transform.FindChild("Buttons/Button2").GetComponent<UIRadioBtn>();
        UIRadioBtn radioBtn3 = m_SinglePlayer_Difficulty.transform.FindChild("Buttons/Button3").GetComponent<UIRadioBtn>();
        UIRadioBtn radioBtn4 = m_SinglePlayer_Difficulty.transform.FindChild("Buttons/Button4").GetComponent<UIRadioBtn>();
        UIRadioBtn radioBtn5 = m_SinglePlayer_Difficulty.transform.FindChild("Buttons/Button5").GetComponent<UIRadioBtn>();
        // Radio buttons work as a fill bar: level n puts buttons 1 through n+1 in state 0 and the
        // rest in state 1. At level 2, buttons 1 to 3 get state 0 and buttons 4 and 5 get state 1.
        // A level outside 0..4 leaves every button as it was.
        switch (SingleDiffLeve)
        {
            case 0:
                radioBtn1.SetState(0);
                radioBtn2.SetState(1);
                radioBtn3.SetState(1);
                radioBtn4.SetState(1);
                radioBtn5.SetState(1);
                break;
            case 1:
                radioBtn1.SetState(0);
                radioBtn2.SetState(0);
                radioBtn3.SetState(1);
                radioBtn4.SetState(1);
                radioBtn5.SetState(1);
                break;
            case 2:
                radioBtn1.SetState(0);
                radioBtn2.SetState(0);
                radioBtn3.SetState(0);
                radioBtn4.SetState(1);
                radioBtn5.SetState(1);
                break;
            case 3:
                radioBtn1.SetState(0);
                radioBtn2.SetState(0);
                radioBtn3.SetState(0);
                radioBtn4.SetState(0);
                radioBtn5.SetState(1);
                break;
            case 4:
                radioBtn1.SetState(0);
                radioBtn2.SetState(0);
                radioBtn3.SetState(0);
                radioBtn4.SetState(0);
                radioBtn5.SetState(0);
                break;
        }
    }
    
    /// <summary>
    /// Each of the five handlers stores a zero-based level, so button 1 maps to level 0, and then
    /// rebuilds the whole single-player panel from it.
    /// </summary>
    private void ChangeSingleDiffTo1()
    {
        SingleDiffLeve = 0;
        UpdateSingleDiffUi();
    }
    private void ChangeSingleDiffTo2()
    {
        SingleDiffLeve = 1;
        UpdateSingleDiffUi();
    }
    private void ChangeSingleDiffTo3()
    {
        SingleDiffLeve = 2;
        UpdateSingleDiffUi();
    }
    private void ChangeSingleDiffTo4()
    {
        SingleDiffLeve = 3;
        UpdateSingleDiffUi();
    }
    private void ChangeSingleDiffTo5()
    {
        SingleDiffLeve = 4;
        UpdateSingleDiffUi();
    }

    /// <summary>
    /// Multiplayer version of the difficulty refresh. It takes the naming submenu to update as a
    /// parameter and returns quietly on null, so it is harmless to call before either submenu
    /// exists.
    /// </summary>
    private void UpdateMultiDiffUi(GameObject uiGameobj)
    {
        if (uiGameobj==null)
            return;

        SpriteText difficultyText = uiGameobj.transform.FindChild("Buttons/Text_Difficulty").GetComponent<SpriteText>();
        // This uses the same 316-plus-level text ID scheme as the single-player panel, so both
        // panels show matching names for equal levels.
        difficultyText.Text = DataTables.GetTextDataByID((316 + MultiDiffLeve), LanguageType);

        UIRadioBtn radioBtn1 = uiGameobj.transform.FindChild("Buttons/Button1").GetComponent<UIRadioBtn>();
        UIRadioBtn radioBtn2 = uiGameobj.transform.FindChild("Buttons/Button2").GetComponent<UIRadioBtn>();
        UIRadioBtn radioBtn3 = uiGameobj.transform.FindChild("Buttons/Button3").GetComponent<UIRadioBtn>();
        UIRadioBtn radioBtn4 = uiGameobj.transform.FindChild("Buttons/Button4").GetComponent<UIRadioBtn>();
        UIRadioBtn radioBtn5 = uiGameobj.transform.FindChild("Buttons/Button5").GetComponent<UIRadioBtn>();
        // Uses the same fill-bar state pattern as the single-player panel: level n lights buttons
        // 1 through n+1 with state 0.
        switch (MultiDiffLeve)
        {
            case 0:
                radioBtn1.SetState(0);
                radioBtn2.SetState(1);
                radioBtn3.SetState(1);
                radioBtn4.SetState(1);
                radioBtn5.SetState(1);
                break;
            case 1:
                radioBtn1.SetState(0);
                radioBtn2.SetState(0);
                radioBtn3.SetState(1);
                radioBtn4.SetState(1);
                radioBtn5.SetState(1);
                break;
            case 2:
                radioBtn1.SetState(0);
                radioBtn2.SetState(0);
                radioBtn3.SetState(0);
                radioBtn4.SetState(1);
                radioBtn5.SetState(1);
                break;
            case 3:
                radioBtn1.SetState(0);
                radioBtn2.SetState(0);
                radioBtn3.SetState(0);
                radioBtn4.SetState(0);
                radioBtn5.SetState(1);
                break;
            case 4:
                radioBtn1.SetState(0);
                radioBtn2.SetState(0);
                radioBtn3.SetState(0);
                radioBtn4.SetState(0);
                radioBtn5.SetState(0);
                break;
        }
    }
    /// <summary>
    /// Sends the refresh to the submenu that matches the current multiplayer mode. If m_MultiState
    /// is neither LAN nor WAN, MultiDiffLeve still changes but no widget is redrawn.
    /// </summary>
    private void ChangeMultiDiffUi()
    {
        if (m_MultiState == MultiState.LAN)
        {
            UpdateMultiDiffUi(m_SM_LanNaming);
        }
        else if (m_MultiState == MultiState.WAN)
        {
            UpdateMultiDiffUi(m_SM_Naming);
        }
    }
    /// <summary>
    /// Sets a zero-based multiplayer level, so button 1 maps to level 0, then redraws whichever
    /// naming submenu is active.
    /// </summary>
    private void ChangeMultiDiffTo1()
    {
        MultiDiffLeve = 0;
        ChangeMultiDiffUi();
    }
    private void ChangeMultiDiffTo2()
    {
        MultiDiffLeve = 1;
        ChangeMultiDiffUi();
    }
    private void ChangeMultiDiffTo3()
    {
        MultiDiffLeve = 2;
        ChangeMultiDiffUi();
    }
    private void ChangeMultiDiffTo4()
    {
        MultiDiffLeve = 3;
        ChangeMultiDiffUi();
    }
    private void ChangeMultiDiffTo5()
    {
        MultiDiffLeve = 4;
        ChangeMultiDiffUi();
    }
    /// <summary>
    /// Does nothing until the menu background's alpha animation has finished. Once it has, it
    /// slides m_selectCharacter from its start position to its end position in a half-second linear
    /// move with no delay and no callbacks.
    /// </summary>
    private void playGroup1To2Anim()
    {
        if (m_menuBG.AnimateAlphaFinish)
        {
            Color menuBGSourceColor = m_menuBGColor;
            Color menuBGTargetColor = Color.black;

            AnimatePosition.Do(
                m_selectCharacter,
                EZAnimation.ANIM_MODE.FromTo,
                m_selectCharacterStarPos,
                m_selectCharacterEndPos,
                EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear),
                0.5f,
                0f,
                null,
                null);
        }
    }
    /// <summary>
    /// Mirror of playGroup1To2Anim. It moves m_selectCharacter from the end position back to the
    /// start position, under the same wait on the background alpha animation.
    /// </summary>
    private void playGroup2To1Anim()
    {
        if (m_menuBG.AnimateAlphaFinish)
        {
            Color menuBGSourceColor = Color.black;
            Color menuBGTargetColor = m_menuBGColor;

            AnimatePosition.Do(
                m_selectCharacter,
                EZAnimation.ANIM_MODE.FromTo,
                m_selectCharacterEndPos,
                m_selectCharacterStarPos,
                EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear),
                0.5f,
                0f,
                null,
                null);
        }
    }

    private void MoreGames()
    {
    }

    /// <summary>
    /// The last forward step out of the map group. It swaps the Next button for the Start button,
    /// then lets GoToSinglePlayUI choose the map-specific sub-screen.
    /// </summary>
    private void NextGroupMapToGame()
    {
        HideGroupNextButton();
        ShowGroupStartButton();
        GoToSinglePlayUI();
    }
    private void NextGroup()
    {
        // Forward navigation is ignored while a panel or tab animation is pending, so a second tap
        // cannot advance NextState twice during one transition.
        if (m_IsNeedPlayPanelAnim || m_IsNeedCheckTapAnim)
        {
            return;
        }

        // The Unity object test is false for both null and destroyed objects. The free-gem object
        // is hidden on every forward step.
        if (m_freeGem)
        {
            m_freeGem.SetActiveRecursively(false);
        }

        // NextState moves through GROUP_SHOP, then GROUP_SHOP_TO_SKILL, then GROUP_SKILL_TO_MAP,
        // each time after its transition starts. From the map group, control passes to
        // NextGroupMapToGame. The equip-turret state, and any state not listed, makes no forward
        // move here.
        switch (NextState)
        {
            case PanelGroupState.GROUP_SHOP:
                StarGroupShopToSkill();
                NextState = PanelGroupState.GROUP_SHOP_TO_SKILL; break;
            case PanelGroupState.GROUP_SHOP_TO_SKILL:
                StarGroupSkillToMap();
                NextState = PanelGroupState.GROUP_SKILL_TO_MAP; break;
            case PanelGroupState.GROUP_SKILL_TO_MAP: NextGroupMapToGame(); break;
            case PanelGroupState.GROUP_MAP_TO_EQUIP_TURRET: break;
        }
    }
    /// <summary>
    /// Closes network connections and runs OnExit before the character scene loads.
    /// </summary>
    private void ReturnToMainMenu()
    {
        CloseAllNetWorkConnect();
        OnExit();
        Global.LoadScene(Global.CharacterSceneName);
    }
    private void ReturnGroup() 
    {
        // The free gem is shown again only when stepping back from the skill group to the shop,
        // the one state in which ReturnGroup lands on GROUP_SHOP. Every other backward step hides
        // it.
        if (m_freeGem)
        {
            if (NextState == PanelGroupState.GROUP_SHOP_TO_SKILL)
            {
                m_freeGem.SetActiveRecursively(true);
            }
            else
            {
                m_freeGem.SetActiveRecursively(false);
            }
        }

        // Backward navigation. The shop goes to the main menu, skill goes back to shop, and map
        // goes back to skill. Every map sub-screen (equip turret, difficulty, host set, search
        // waiting, search list, host room, mission select) returns to GROUP_SKILL_TO_MAP. The one
        // exception is the connecting screen, which returns to the search list. The host-waiting
        // state does nothing.
        switch (NextState)
        {
            case PanelGroupState.GROUP_SHOP:
                ReturnToMainMenu();
                break;
            case PanelGroupState.GROUP_SHOP_TO_SKILL:
                StarGroupSkillToShop();
                NextState = PanelGroupState.GROUP_SHOP; break;
            case PanelGroupState.GROUP_SKILL_TO_MAP:
                StarGroupMapToSkill();
                NextState = PanelGroupState.GROUP_SHOP_TO_SKILL; break;
            case PanelGroupState.GROUP_MAP_TO_EQUIP_TURRET:
                StartGroupEquipTurretToMap();
                NextState = PanelGroupState.GROUP_SKILL_TO_MAP; break;
            case PanelGroupState.GROUP_MAP_TO_SINGLE_SELECT_DIFFICUTY:
                StartGroupSingleSelectDifficutyToMap();
                NextState = PanelGroupState.GROUP_SKILL_TO_MAP; break;
            case PanelGroupState.GROUP_MAP_TO_HOST_SET:
                StartGroupHostSetToMap();
                NextState = PanelGroupState.GROUP_SKILL_TO_MAP; break;
            case PanelGroupState.GROUP_MAP_TO_SERACH_WAITTING:
                StartGroupSearchWaittingToMap();
                NextState = PanelGroupState.GROUP_SKILL_TO_MAP; break;
            case PanelGroupState.GROUP_SERACH_WAITTING_TO_SEARCH_LIST:
                StartSearchListToMap();
                NextState = PanelGroupState.GROUP_SKILL_TO_MAP; break;
            case PanelGroupState.GROUP_SEARCH_LIST_TO_CONNECTING: 
                StartWaittingToSearchList();
                NextState = PanelGroupState.GROUP_SERACH_WAITTING_TO_SEARCH_LIST; break;
            case PanelGroupState.GROUP_SEARCH_LIST_TO_HOST_ROOM:
                // Returning from the host room also destroys the temporary network player object,
                // on top of the host-set-to-map transition.
                StartGroupHostSetToMap(); DestroyNetworkPlayerTemp();
                NextState = PanelGroupState.GROUP_SKILL_TO_MAP; break;
            case PanelGroupState.GROUP_HOST_WAITTING_TO_HOST_ROOM: break;

            case PanelGroupState.GROUP_MAP_TO_MISSON_SELECT:
                StartGroupMissionSelectToMap();
                NextState = PanelGroupState.GROUP_SKILL_TO_MAP; break;
        }
    }

    /// <summary>
    /// Each GroupTo helper starts its transition, records the matching NextState so ReturnGroup can
    /// undo it, and sets the start-button mode that PressStartButton will use.
    /// </summary>
    private void GroupToEquipTurret()
    {
        StartGroupMapToEquipTurret();
        NextState = PanelGroupState.GROUP_MAP_TO_EQUIP_TURRET;
        ChangeStartButtonState(StartButtonState.SINGLE_START);
    }
    private void GroupToSingleSelectDifficuty()
    {
        StartGroupMapToSingleSelectDifficuty();
        NextState = PanelGroupState.GROUP_MAP_TO_SINGLE_SELECT_DIFFICUTY;
        ChangeStartButtonState(StartButtonState.SINGLE_START);
    }
    private void GroupToMissionSelect()
    {
        StartGroupMapToMissionSelect();
        NextState = PanelGroupState.GROUP_MAP_TO_MISSON_SELECT;
        ChangeStartButtonState(StartButtonState.MISSION_SELECT_START);
    }

    private void ChangeStartButtonState(StartButtonState newState)
    {
        // The button label is looked up on every call. m_StartButtonState is stored before the
        // switch, so the new mode holds even if no case matches.
        SpriteText startText = startGroupButton.transform.FindChild("Text").GetComponent<SpriteText>();
        m_StartButtonState = newState;

        switch (newState)
        {
            // Single and mission starts share label text 312 and leave the button's visibility
            // alone.
            case StartButtonState.SINGLE_START:
            case StartButtonState.MISSION_SELECT_START:
                startText.Text = DataTables.GetTextDataByID(312, LanguageType);
                break;
            // A multiplayer start uses the same label, but only the server sees the button.
            // Clients have it hidden, so only the host can launch the game.
            case StartButtonState.MULIT_START:
                startText.Text = DataTables.GetTextDataByID(312, LanguageType);
                if (Network.isServer)
                {
                    ShowGroupStartButton();
                }
                else
                {
                    HideGroupStartButton();
                }
                break;
            case StartButtonState.MULIT_CHANCEL:
                startText.Text = DataTables.GetTextDataByID(313, LanguageType);
                break;
            // The done state shows text 314 and hides the button.
            case StartButtonState.MULIT_DONE:
                startText.Text = DataTables.GetTextDataByID(314, LanguageType);
                HideGroupStartButton();
                break;
        }
    }
    private void GoToSinglePlayUI()
    {
        // Chooses the sub-screen for the map. On the multiplayer map with a locked map, it shows
        // the unlock submenu and restores the Next button, and NextState stays unchanged. With the
        // map unlocked, it opens difficulty selection.
        switch (m_MapSelectState)
        {
            case MapSelectState.MULTI_MAP_1:
                if (DataCache.CurrentPlayerInfo.MapLocked)
                {
                    HideGroupStartButton();
                    ShowGroupNextButton();
                    ShowUnlockMapSubmenu();
                    break;
                }
                GroupToSingleSelectDifficuty(); break;
            case MapSelectState.SINGLE_MAP_1:
                // On the single map, unlocked facilities lead to the equip-turret screen first.
                // Otherwise the game starts straight away.
                if (isFacilitiesUnlock)
                {
                    GroupToEquipTurret();
                }
                else
                    GoToSingleGame();
                break;
            case MapSelectState.MISSION_MAP_1:
                // Marks the mission as single-player before opening mission select, so
                // GoToMissionGame later loads the mission scene directly and does not open a LAN
                // or WAN submenu.
                m_IsMissionSingle = true;
                GroupToMissionSelect();
                break;

        }
    }
    private void StartSinglePlay()
    {
        // The mission map has no case here. A mission started with SINGLE_START does nothing in
        // this method, and missions are started through MISSION_SELECT_START.
        switch (m_MapSelectState)
        {
            case MapSelectState.MULTI_MAP_1: GoToSinagleMap2Game(); break;
            case MapSelectState.SINGLE_MAP_1: GoToSingleGame(); break;
        }
    }
    private void PressStartButton()
    {
        // Acts on the mode ChangeStartButtonState last stored, so that mode must be set before the
        // button can be pressed.
        switch (m_StartButtonState)
        {
            case StartButtonState.SINGLE_START:
                OnExit();
                StartSinglePlay();
                RemoveAndCloseMasterServerConnect();
                // UILoading.GAME_MODE is a static string read across the scene load. Each start
                // path sets it to "Single", "Mulit_Lan" or "Mulit_Wan".
                UILoading.GAME_MODE = "Single";
                break;
            case StartButtonState.MULIT_DONE:
                StartMulitHost();
                break;
            case StartButtonState.MULIT_CHANCEL:
                ChancelMulitHost();
                break;
            case StartButtonState.MULIT_START:
                if (Network.isServer)
                {
                    // The level loader is looked up by type. If none exists, the master server
                    // connection is still closed, but no game load starts.
                    NetworkLevelLoad mNetworkLevelLoad = (NetworkLevelLoad)FindObjectOfType(typeof(NetworkLevelLoad));
                    if (m_MultiState == MultiState.LAN)
                    {
                        // On LAN, broadcasting is stopped before the game loads, so the room stops
                        // announcing itself once play begins.
                        if (m_lanBS)
                        {
                            m_lanBS.StopAllLANFunction();
                        }
                        UILoading.GAME_MODE = "Mulit_Lan";
                    }
                    else if (m_MultiState == MultiState.WAN)
                    {
                        UILoading.GAME_MODE = "Mulit_Wan";
                    }

                    RemoveAndCloseMasterServerConnect();
                    Network.maxConnections = -1;
                    if (mNetworkLevelLoad)
                    {
                        // Endless games load through the plain network load. Mission games pass
                        // SELECT_MISSION_INDEX so every peer loads the same mission.
                        if (m_MultiType==MultiType.ENDLESS)
                        {
                            mNetworkLevelLoad.OnStartLoadNetWorkGame();

                        }
                        else
                        {
                            mNetworkLevelLoad.OnStartLoadMissionNetWorkGame(SELECT_MISSION_INDEX);
                            
                        }
                        
                    }                  
                }
                else
                {
                    // A client that presses start gets a network message (text 337) and nothing
                    // else happens.
                    ShowNetworkMessageMenu(DataTables.GetTextDataByID(337, LanguageType));
                }
                break;

            case StartButtonState.MISSION_SELECT_START:
                GoToMissionGame();
                break;
        }
    }

    private void GoToMissionGame()
    {
        // The mission index must be a valid row of Global.MissionData. Column 0 of that row is the
        // wave level needed to play it.
        if (SELECT_MISSION_INDEX >= 0 && SELECT_MISSION_INDEX < Global.MissionData.GetLength(0))
        {              
            int playerWaveLevel=DataCache.CurrentPlayerInfo.GetWaveLevel((int)SelectCharacterType);
            int missonNeedWaveLevel=Global.MissionData[SELECT_MISSION_INDEX,0];
            // The mission is playable only if the selected character's wave level reaches the
            // requirement. If a mission needs 10 and the player has 12, play proceeds. At 8, the
            // method returns without feedback.
            if(missonNeedWaveLevel<=playerWaveLevel)
            {
                if (m_IsMissionSingle)
                {
            
                    // Single missions also need a matching scene entry in Scene3Array. The scene
                    // load is requested before OnExit runs.
                    if (SELECT_MISSION_INDEX >= 0 && SELECT_MISSION_INDEX < Global.Scene3Array.Length)
                    {
                        UILoading.GAME_MODE = "Single";
                        Global.LoadScene(Global.Scene3Array[SELECT_MISSION_INDEX]);
                        OnExit();
                    }

                }
                else
                {
                    // Multiplayer missions reopen the naming submenu. At this point NextState is
                    // the mission-select state, so PressLanButton and PressWanButton skip their
                    // mission-select redirect and show the submenu.
                    if (m_MultiState == MultiState.LAN)
                    {
                        PressLanButton();
                        UILoading.GAME_MODE = "Mulit_Lan";
                    }
                    else
                    {
                        PressWanButton();
                        UILoading.GAME_MODE = "Mulit_Wan";
                    }
                }
            } 
        }
    }
    private void GoToSingleGame()
    {
        // The character's new-skill, new-facility and new-equipment markers are cleared before the
        // scene changes.
        DataCache.CurrentPlayerInfo.ClearNewSkill(UICharacterSelect.SelectCharacterType);
        DataCache.CurrentPlayerInfo.ClearNewFacilities(UICharacterSelect.SelectCharacterType);
        DataCache.CurrentPlayerInfo.ClearNewEquip(UICharacterSelect.SelectCharacterType);
        OnExit();
        // When the cheat flag allows level selection, the level-select scene loads. Otherwise play
        // continues with the next level in sequence.
        if (Cheat.IsCanSelectLevel)
        {
            Global.LoadScene(Global.LevelSelectSceneName);
        }
        else
        {
            Global.LoadNextLevel();
        }
    }
    /// <summary>
    /// Clears the same new-item markers as GoToSingleGame, but always loads the second-map level
    /// and never checks the cheat flag.
    /// </summary>
    private void GoToSinagleMap2Game()
    {
        DataCache.CurrentPlayerInfo.ClearNewSkill(UICharacterSelect.SelectCharacterType);
        DataCache.CurrentPlayerInfo.ClearNewFacilities(UICharacterSelect.SelectCharacterType);
        DataCache.CurrentPlayerInfo.ClearNewEquip(UICharacterSelect.SelectCharacterType);
        OnExit();
        Global.LoadScene2Level();
    }

    private void UpdateLanLock()
    {
        UIRadioBtn btn = m_SM_LanNaming.transform.FindChild("Lock").GetComponent<UIRadioBtn>();
        // A null or empty room password shows lock state 1. Any other password shows state 0.
        if (Global.RoomPassword == null || Global.RoomPassword == string.Empty)
        {
            btn.SetState(1);
        }
        else
        {
            btn.SetState(0);
        }
    }

    private void UpdateWanLock()
    {
        // Uses the same password-to-state rule as UpdateLanLock, applied to the WAN naming
        // submenu.
        UIRadioBtn btn = m_SM_Naming.transform.FindChild("Lock").GetComponent<UIRadioBtn>();
        if (Global.RoomPassword == null || Global.RoomPassword == string.Empty)
        {
            btn.SetState(1);
        }
        else
        {
            btn.SetState(0);
        }
    }

    private void PressLanButton()
    {
        m_MultiState = MultiState.LAN;
        // The game type follows m_panelGroupState, which is a separate field from NextState. It is
        // MISSSION only while that field is the mission-select state, and ENDLESS otherwise.
        m_MultiType = m_panelGroupState == PanelGroupState.GROUP_MAP_TO_MISSON_SELECT ? MultiType.MISSSION : MultiType.ENDLESS;
        // Pressed from the map screen of the mission map, the button first routes through mission
        // select as a multiplayer mission. The later start then calls back into this method past
        // this branch.
        if (m_MapSelectState == MapSelectState.MISSION_MAP_1 && NextState == PanelGroupState.GROUP_SKILL_TO_MAP)
        {
            m_IsMissionSingle = false;
            GroupToMissionSelect();
            return;
        }

        // A locked map opens the unlock submenu, and the naming submenu is not shown.
        if (DataCache.CurrentPlayerInfo.MapLocked)
        {
            ShowUnlockMapSubmenu();
            return;
        }

        PlayShowSubMenuAnimation(m_SM_LanNaming);
        string playerName = DataCache.CurrentPlayerInfo.GetPlayerName();
        // A missing name is replaced by "Player" plus a random number in 1..9998, because Unity's
        // integer Random.Range excludes the maximum. For example, "Player4821" is saved at once as
        // the player's name.
        if (playerName == null || playerName == string.Empty)
        {
            playerName = "Player" + UnityEngine.Random.Range(1, 9999);
            DataCache.CurrentPlayerInfo.SetPlayerName(playerName);
        }
        // The starting name is kept so InputNameLostFouces can restore it if the player commits an
        // empty field.
        m_lastInputName = playerName;
        UITextField field = m_SM_LanNaming.transform.FindChild("NameBar").GetComponent<UITextField>();
        SpriteText infoText = m_SM_LanNaming.transform.FindChild("NameBar/Text_Title").GetComponent<SpriteText>();
        SpriteText buttonHost = m_SM_LanNaming.transform.FindChild("Button_Host/Text").GetComponent<SpriteText>();
        SpriteText buttonSearch = m_SM_LanNaming.transform.FindChild("Button_Search/Text").GetComponent<SpriteText>();
        infoText.Text = DataTables.GetTextDataByID(322, LanguageType);
        buttonHost.Text = DataTables.GetTextDataByID(323, LanguageType);
        buttonSearch.Text = DataTables.GetTextDataByID(324, LanguageType);
        field.Text = playerName;

        // Focus clears the field, commit saves the name, and the validator removes characters that
        // are not letters or digits.
        field.AddFocusDelegate(InputNameGetFouces);
        field.AddCommitDelegate(InputNameLostFouces);
        field.SetValidationDelegate(InputValidator);


        GameObject buttonsObj = m_SM_LanNaming.transform.FindChild("Buttons").gameObject;
        GameObject missionObj = m_SM_LanNaming.transform.FindChild("Mission").gameObject;
        SpriteText missonLabel = missionObj.transform.FindChild("Text_Mission").GetComponent<SpriteText>();
        SpriteText missionIndexLabel = missionObj.transform.FindChild("Text_num").GetComponent<SpriteText>();
        missonLabel.Text = DataTables.GetTextDataByID(422, LanguageType);
        // Mission numbers are shown one-based, so index 0 appears as "1".
        missionIndexLabel.Text = (SELECT_MISSION_INDEX + 1).ToString();

        // In mission select, the submenu shows the mission label instead of the difficulty
        // buttons. Otherwise it shows the buttons and hides the mission label.
        if (m_panelGroupState == PanelGroupState.GROUP_MAP_TO_MISSON_SELECT)
        {
            buttonsObj.SetActiveRecursively(false);
            missionObj.SetActiveRecursively(true);
        }
        else
        {
            buttonsObj.SetActiveRecursively(true);
            missionObj.SetActiveRecursively(false);
        }

        // Difficulty and lock widgets are refreshed after the mode is set, so both read the LAN
        // submenu.
        ChangeMultiDiffUi();
        UpdateLanLock();
    }
    private void PressRemovePlayerButton()
    {
        // Acts only on a host with at least one peer. The first connection is closed with a
        // disconnection notification sent to that peer.
        if (Network.isServer && Network.connections.Length > 0)
        {
            // The flag is raised before the connection closes, so it is already true when any
            // disconnect handling runs.
            IsServerRemove = true;
            Network.CloseConnection(Network.connections[0], true);
            // After the kick, the host goes back to the done state, refreshes the host screen,
            // drops the temporary player and announces the room on the LAN again.
            ChangeStartButtonState(StartButtonState.MULIT_DONE);
            UpdateHosetSetUi();
            DestroyNetworkPlayerTemp();
            StartLanBroadCasting();
        }
    }
    private void StartLanBroadCasting()
    {
        // Does nothing outside LAN mode.
        if (m_MultiState == MultiState.LAN)
        {
            if (m_lanBS == null)
            {
                // The broadcast component is added only once and reused on later calls.
                m_lanBS = gameObject.AddComponent<LANBroadcastService>();
            }
            // Mission rooms offset the broadcast port by the mission index. Endless rooms remove
            // any offset left by an earlier mission.
            if (m_MultiType == MultiType.MISSSION)
            {
                m_lanBS.EnableMissionPortOffset(SELECT_MISSION_INDEX);
            }
            else
            {
                m_lanBS.DisableMissionPortOffset();
            }

            // Any running LAN activity is stopped before announcing starts again, so repeated
            // calls do not stack broadcasts.
            m_lanBS.StopAllLANFunction();
            m_lanBS.StartAnnounceBroadCasting();

            // Callbacks are assigned with '=', so each call replaces the earlier handlers and does
            // not add to them.
            m_lanBS.delWhenServerFound = new LANBroadcastService.delJoinServer(OnFindLoaclServerOK);
            m_lanBS.delWhenServerMustStarted = new LANBroadcastService.delStartServer(OnFindLoaclServerNO);
        }
    }

    private void InputNameGetFouces(UITextField field)
    {
        // Clears the field on focus so the player types a new name from scratch.
        field.Text = string.Empty;
    }
    private void InputNameLostFouces(IKeyFocusable control)
    {
        string name = control.Content;

        // An empty commit restores the last accepted name. If "Alice" was shown and the player
        // commits nothing, the field goes back to "Alice" before it is saved.
        if (name == null || name == string.Empty)
        {
            int cursorPosition = 0;
            control.SetInputText(m_lastInputName, ref cursorPosition);
        }

        // Content is read again after the possible restore, so the saved name is never empty when
        // m_lastInputName held one.
        DataCache.CurrentPlayerInfo.SetPlayerName(control.Content);
        m_lastInputName = control.Content;
    }
    private void PressWanButton()
    {
        m_MultiState = MultiState.WAN;
        // Same setup as PressLanButton, but for the WAN submenu. It also rebuilds the server list
        // before refreshing difficulty and lock.
        m_MultiType = m_panelGroupState == PanelGroupState.GROUP_MAP_TO_MISSON_SELECT ? MultiType.MISSSION : MultiType.ENDLESS;
        if (m_MapSelectState == MapSelectState.MISSION_MAP_1 && NextState == PanelGroupState.GROUP_SKILL_TO_MAP)
        {
            m_IsMissionSingle = false;
            GroupToMissionSelect();
            return;
        }

        if (DataCache.CurrentPlayerInfo.MapLocked)
        {
            ShowUnlockMapSubmenu();
            return;
        }

        PlayShowSubMenuAnimation(m_SM_Naming);
        string playerName = DataCache.CurrentPlayerInfo.GetPlayerName();
        if (playerName == null || playerName == string.Empty)
        {
            playerName = "Player" + UnityEngine.Random.Range(1, 9999);
            DataCache.CurrentPlayerInfo.SetPlayerName(playerName);
        }
        m_lastInputName = playerName;
        UITextField field = m_SM_Naming.transform.FindChild("NameBar").GetComponent<UITextField>();
        SpriteText infoText = m_SM_Naming.transform.FindChild("NameBar/Text_Title").GetComponent<SpriteText>();
        SpriteText buttonHost = m_SM_Naming.transform.FindChild("Button_Host/Text").GetComponent<SpriteText>();
        SpriteText buttonSearch = m_SM_Naming.transform.FindChild("Button_Search/Text").GetComponent<SpriteText>();
        infoText.Text = DataTables.GetTextDataByID(322, LanguageType);
        buttonHost.Text = DataTables.GetTextDataByID(323, LanguageType);
        buttonSearch.Text = DataTables.GetTextDataByID(324, LanguageType);
        field.Text = playerName;


        field.AddFocusDelegate(InputNameGetFouces);
        field.AddCommitDelegate(InputNameLostFouces);
        field.SetValidationDelegate(InputValidator);

        GameObject buttonsObj = m_SM_Naming.transform.FindChild("Buttons").gameObject;
        GameObject missionObj = m_SM_Naming.transform.FindChild("Mission").gameObject;
        SpriteText missonLabel = missionObj.transform.FindChild("Text_Mission").GetComponent<SpriteText>();
        SpriteText missionIndexLabel = missionObj.transform.FindChild("Text_num").GetComponent<SpriteText>();
        missonLabel.Text = DataTables.GetTextDataByID(422, LanguageType);
        missionIndexLabel.Text = (SELECT_MISSION_INDEX + 1).ToString();

        if (m_panelGroupState == PanelGroupState.GROUP_MAP_TO_MISSON_SELECT)
        {
            buttonsObj.SetActiveRecursively(false);
            missionObj.SetActiveRecursively(true);
        }
        else
        {
            buttonsObj.SetActiveRecursively(true);
            missionObj.SetActiveRecursively(false);
        }


        // The server list is built first, which also re-applies the last selected server's master
        // and facilitator settings.
        InitWanServerList();
        ChangeMultiDiffUi();
        UpdateWanLock();
    }
    private string InputValidator(UITextField field, string text)
    {
        // Keeps only ASCII letters and digits. For example, "Bob_42!" becomes "Bob42".
        text = System.Text.RegularExpressions.Regex.Replace(text, @"[^A-Za-z0-9]", string.Empty);
        return text;
    }

    private void InitWanServerList()
    {
        UIScrollList scrollList = m_SM_Naming.transform.FindChild("ScrollList").GetComponent<UIScrollList>();
        // The list is rebuilt from scratch on each call from the "UI/SHOP/Item_Sever" resource.
        GameObject itemPrefab = (GameObject)Resources.Load("UI/SHOP/Item_Sever");
        scrollList.ClearList(true);

        // An empty server list gets one default entry built from the global master and facilitator
        // settings. It uses the same six-field, '|'-separated layout that the parser expects.
        if (Global.ServerInfoList.Count <= 0)
        {
            string defaultServerInfo = "Server1|0|"+Global.MasterServerIp+"|"+Global.MasterServerPort+ "|" + Global.FacilitatorServerIp + "|" + Global.FacilitatorServerPort;
            Global.ServerInfoList.Add(defaultServerInfo);
        }

        bool isLastSelectServerLive = false;
        int index = 0;

        for (int i = 0; i < Global.ServerInfoList.Count; ++i)
        {
            GameObject item = (GameObject)GameObject.Instantiate(itemPrefab);

            UIButton serverButton = item.transform.FindChild("Button").GetComponent<UIButton>();
            PackedSprite checkMark = item.transform.FindChild("CheckMark").GetComponent<PackedSprite>();
            PackedSprite sign_Bad = item.transform.FindChild("Signal/Bad").GetComponent<PackedSprite>();
            PackedSprite sign_Good = item.transform.FindChild("Signal/Good").GetComponent<PackedSprite>();
            PackedSprite sign_Perfect = item.transform.FindChild("Signal/Perfect").GetComponent<PackedSprite>();
            SpriteText checkText = item.transform.FindChild("Text").GetComponent<SpriteText>();

            // Fields are name, signal, master IP, master port, facilitator IP and facilitator
            // port. Entries without exactly six fields are not added, and index does not advance
            // for them.
            string[] serverInfo = Global.ServerInfoList[i].Split('|');
            if (serverInfo.Length == 6)
            {
                serverButton.ButtonStrParam = Global.ServerInfoList[i];
                // ButtonParam is the row's position in the scroll list. ButtonStrParam carries the
                // whole entry string for ChangeMasterServer.
                serverButton.ButtonParam = index;
                string name = serverInfo[0];
                // int.Parse throws on a non-numeric signal field, which stops the rest of the list
                // from being built.
                int signal = int.Parse(serverInfo[1]);

                // The previously chosen entry is applied to the network settings again while the
                // list is built.
                if (m_lastSelectServer == i)
                {
                    SetMasterServerInfo(Global.ServerInfoList[i]);
                }

                // Signal 0 shows the perfect icon, 1 the good icon and 2 the bad icon. Any other
                // value leaves all three icons as the prefab set them.
                switch (signal)
                {
                    case 0: sign_Perfect.SetHideForScroll(false); sign_Good.SetHideForScroll(true); sign_Bad.SetHideForScroll(true); break;
                    case 1: sign_Perfect.SetHideForScroll(true); sign_Good.SetHideForScroll(false); sign_Bad.SetHideForScroll(true); break;
                    case 2: sign_Perfect.SetHideForScroll(true); sign_Good.SetHideForScroll(true); sign_Bad.SetHideForScroll(false); break;
                }

                if (m_lastSelectServer == i)
                {
                    checkMark.SetHideForScroll(false);
                    isLastSelectServerLive = true;
                }
                else
                {
                    checkMark.SetHideForScroll(true);
                }

                checkText.Text = name;

                scrollList.AddItem(item);
                index++;
            }
        }
    }
    /// <summary>
    /// Shows the check mark on the row at indexParam and hides it on every other row. That row's
    /// index becomes the remembered selection, and strParam is applied. If indexParam is outside
    /// the list, every mark is hidden and the settings stay unchanged.
    /// </summary>
    public void ChangeMasterServer(string strParam, int indexParam)
    {
        UIScrollList scrollList = m_SM_Naming.transform.FindChild("ScrollList").GetComponent<UIScrollList>();
        if (scrollList)
        {
            for (int i = 0; i < scrollList.Count; ++i)
            {
                IUIListObject item = scrollList.GetItem(i);
                if (item != null)
                {
                    PackedSprite checkMark = item.transform.FindChild("CheckMark").GetComponent<PackedSprite>();

                    if (i == indexParam)
                    {
                        m_lastSelectServer = i;
                        checkMark.SetHideForScroll(false);
                        SetMasterServerInfo(strParam);
                    }
                    else
                    {
                        checkMark.SetHideForScroll(true);
                    }
                }
            }
        }
    }
    private void SetMasterServerInfo(string info)
    {

        // A null entry, or one without exactly six fields, is ignored. Any non-numeric signal or
        // port field throws from int.Parse.
        if (info != null)
        {
            string[] serverInfo = info.Split('|');
            if (serverInfo.Length == 6)
            {
                string name = serverInfo[0];
                int signal = int.Parse(serverInfo[1]);
                string masterIp = serverInfo[2];
                int masterPort = int.Parse(serverInfo[3]);
                string facilityIp = serverInfo[4];
                int facilityPort = int.Parse(serverInfo[5]);

                // Applies the entry to Unity's master server and NAT facilitator addresses and
                // records the server name globally.
                MasterServer.ipAddress = masterIp;
                MasterServer.port = masterPort;
                Network.natFacilitatorIP = facilityIp;
                Network.natFacilitatorPort = facilityPort;
                Global.ServerName = name;
            }
        }
    }
    /// <summary>
    /// Hides the WAN naming submenu. The companion method below hides the LAN one.
    /// </summary>
    private void HideSubmenuNameing()
    {
        PlayHideSubMenuAnimation(m_SM_Naming);
    }
    private void HideSubmenuLanNameing()
    {
        PlayHideSubMenuAnimation(m_SM_LanNaming);
    }
}
