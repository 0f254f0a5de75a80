// Stand-in for the Unity player: the scene table. For each scene, only which of the game's scripts its objects carry and
// which of its objects hold buttons.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    // scene name -> objects, each "object name: script, script" (the first script names the object's role)
    static readonly Dictionary<string, string[]> s_table = new Dictionary<string, string[]>
    {
        { "Shop", new[] { "FacilitiesManager: FacilitiesManager", "UIShop: UIShop, NetworkView", "NetworkLevelLoad: NetworkLevelLoad, NetworkView", "UIManager: UIManager", "Main Camera: Camera", "ShopGuideManager: ShopGuideManager" } },
        { "Scene2", new[] { "LevelInfo: LevelInfo", "EndlessLevel: EndlessLevel", "UserControlPlay: UserControlPlay", "UIGameManager: UIGameManager", "TutorialManager: TutorialManager", "NetworkLevelLoad: NetworkLevelLoad, NetworkView", "UIManager: UIManager", "Main Camera: Camera", "Ground: BoxCollider" } },
    };

    // the scene's objects that hold buttons and the methods those buttons call: "script.field[/child path]: method …", or
    // "<prefab>(Clone)/<child path>: method …" for the button of each list cell made from that prefab; "hidden": not shown
    // when the scene opens (the shop brings these in itself)
    static readonly Dictionary<string, string[]> s_buttons = new Dictionary<string, string[]>
    {
        { "Shop", new[] {
            "UIShop.startGroupButton: PressStartButton hidden", "UIShop.nextGroupButton: NextGroup", "UIShop.returnGroupButton: ReturnGroup",
            "UIShop.moreGamesButton: MoreGames", "UIShop.m_PanelButtons: ShowGoToMainMenuConfirm",
            "UIShop.m_buttonListGameObjct: TapBank TapWeapon TapOutFits TapSkill TapFacilites",
            "UIShop.m_CharacterLevelUp: TapCharacterLevelUpButton", "UIShop.m_CharacterSwitch: SwitchCharacter",
            "UIShop.m_WeaponPanel/ButtonLevelUp: ShowWeaponLlevelUp", "UIShop.m_WeaponPanel/ButtonSystem: ChangeSelectEquipWeapon",
            "UIShop.m_OutfitsPanel: ChangeSelectEquipForHat ChangeSelectEquipForPants ChangeSelectEquipForTorso hidden",
            "Item_GunnerWeapon(Clone)/Button: TapWeaponItem", "Item_ExploderWeapon(Clone)/Button: TapWeaponItem",
            "Item_GunnerOutfit(Clone)/Button: TapOutfitsItem", "Item_ExploderOutfit(Clone)/Button: TapOutfitsItem",
            "Item_Skill(Clone)/Button: ShowSkillSubmenu", "Item_Turret(Clone)/Button: ShowFacilitiesSubmenu", "Item_Bank(Clone)/Button: TapBankButton",
            "UIShop.m_weaponPrevieSubmenu: HideWeaponPreview", "UIShop.m_weaponPrevieSubmenu/ButtonBuy: BuyWeapon",
            "UIShop.m_weaponPrevieSubmenu/ButtonMoreCoins: HideWeaponPreviewSubMenuAndGoToBank",
            "UIShop.m_weaponPrevieSubmenu/ButtonMoreRocks: HideWeaponPreviewSubMenuAndGoToBank",
            "UIShop.m_outfitesSubmenu: HideOutfitesSubmenu", "UIShop.m_outfitesSubmenu/ButtonBuy: BuyOutfites",
            "UIShop.m_skillSubMenu: HideSkillUpdrade", "UIShop.m_skillSubMenu/ButtonLevelUp: SkillLevelUp",
            "UIShop.m_facilitiesSubMenu: HideFacilitiesUpgrade", "UIShop.m_facilitiesSubMenu/ButtonLevelUp: FacilitiesUpgrade",
            "UIShop.m_SimpleLevelUpSubmenu: HideSimpleLevelUpMenu", "UIShop.m_SimpleLevelUpSubmenu/ButtonLevelUp: PorcessUpgrade",
            "UIShop.m_SimpleLevelUpSubmenu/ButtonMoreCoins: HideCharacterSubMenuAndGoToBank",
            "UIShop.m_bankExchangeSubMenu: AddExchangeNum SubExchangeNum AddExchangeAntiNum SubExchangeAntiNum HideBankSubMenuExchange",
            "UIShop.m_bankExchangeSubMenu/ButtonBuy: ExchangeHardToSoft", "UIShop.m_bankExchangeSubMenu/ButtonBuy_Anti: ExchangeSoftToHard",
            "UIShop.m_IapReslut: HideBuyResult hidden", "UIShop.m_payPromptSubmenu: HidePromptMenu hidden", "UIShop.m_paySubmenu: HidePay hidden",
            "UIShop.m_DailyBonus: HideAndDelDailyBonus",
            "EquipList_Skill(Clone)/SelectSkillShowButtonUp/BG: EquipSkill", "EquipList_Skill(Clone)/SelectSkillShowButtonDown/BG: EquipSkill",
            "EquipSlot_Skill(Clone)/BG: SelectEquipSkillPos", "EquipSlot_Skill(Clone)/CancelButton: CancelEquipSkill",
            "EquipSlot_Skill_Locked(Clone)/BG: UnlockSkillSlot",
            "UIShop.m_skillSlotUnlockSubMenu/Yes: SkillSlotConfirmYes hidden", "UIShop.m_skillSlotUnlockSubMenu/No: SkillSlotConfirmNo hidden",
            "UIShop.m_SelectMap: NextMapSelect hidden", "UIShop.m_SelectMap/Buttons/Button_MultiPlayer_Lan: PressLanButton",
            "UIShop.m_SelectMap/Buttons/Button_MultiPlayer_Wan: PressWanButton",
            "UIShop.m_SinglePlayer_Difficulty: ChangeSingleDiffTo1 ChangeSingleDiffTo2 ChangeSingleDiffTo3 ChangeSingleDiffTo4 ChangeSingleDiffTo5 hidden",
            "EquipSlot_Turret(Clone)/Button: SelectFacilitiesPos", "EquipSlot_Turret(Clone)/CancelButton: CancelFacilities",
            "EquipList_Turret(Clone)/Button: EquipFacilities", "UIShop.m_SM_EquipFacilities: HideEquipFacilities hidden",
            "Scene3_Difficulty(Clone)/Difficulty_Up/BG: SelectMission", "Scene3_Difficulty(Clone)/Difficulty_Down/BG: SelectMission",
            "UIShop.m_unlockMapSubmenu: BuyUnlockMap HideUnlockMapSubmenu",
            "UIShop.m_SM_LanNaming: ShowLanHostSetting ShowLanSearch ShowPassWordInputMenu HideSubmenuLanNameing",
            "UIShop.m_SM_LanNaming/Buttons: ChangeMultiDiffTo1 ChangeMultiDiffTo2 ChangeMultiDiffTo3 ChangeMultiDiffTo4 ChangeMultiDiffTo5",
            "UIShop.m_SM_Naming: ShowWanHostSetting ShowWanSearch ShowPassWordInputMenu HideSubmenuNameing",
            "UIShop.m_SM_Naming/Buttons: ChangeMultiDiffTo1 ChangeMultiDiffTo2 ChangeMultiDiffTo3 ChangeMultiDiffTo4 ChangeMultiDiffTo5",
            "Item_Sever(Clone)/Button: ChangeMasterServer",
            "UIShop.m_MultiPlayer_Host/HighScore/NameBar_Player2/Button_Remove: PressRemovePlayerButton",
            "UIShop.m_MultiPlayer_Search: ShowSearch ShowSearchInput",
            "Item_Search(Clone)/ButtonJoin: PressConnectToHost", "Item_Search_Scene3(Clone)/ButtonJoin: PressConnectToHost",
            "UIShop.m_SM_Password: ConfimPassword HidePassWordInputMenu", "UIShop.m_SM_MultiPlayerMessage: HideNetworkMessageMenu",
            "UIShop.m_SM_GoToMainMenu: HideGoToMainMenuConfirm GoToMainMenu", "UIShop.m_quieGameSubmenu: QuitGame QuitGameCancell" } },
    };

    public static readonly List<MonoBehaviour> Scripts = new List<MonoBehaviour>();
    static string[] s_sceneButtons = new string[0];

    /// <summary>
    /// Unity builds a scene from its saved objects and field values; this table gives only object
    /// names and component types, and a scene missing from the table clears Scripts and reports an
    /// empty load, whereas Unity will not load a scene that is not in the build settings.
    /// </summary>
    public static void Load(string name)
    {
        Scripts.Clear();
        if (!s_buttons.TryGetValue(name, out s_sceneButtons))
        {
            s_sceneButtons = new string[0];
        }
        string[] objects;
        if (!s_table.TryGetValue(name, out objects))
        {
            Console.WriteLine("scene " + name + " loaded: empty (its scripts are not in the code)");
            return;
        }
        List<GameObject> created = new List<GameObject>();
        foreach (string line in objects)
        {
            string[] parts = line.Split(':');
            GameObject go = new GameObject(parts[0]);
            go.active = false;
            foreach (string typeName in parts[1].Split(','))
            {
                Component c = go.AddComponent(typeName.Trim());
                if (c is MonoBehaviour)
                {
                    Placeholder.FillNullFields(c);
                    Scripts.Add((MonoBehaviour)c);
                }
            }
            if (parts[0] == "Main Camera")
            {
                // Unity reads tags from the scene data; here the tag that Camera.main looks for is
                // set by object name.
                go.tag = "MainCamera";
            }
            else if (parts[0] == "Ground")
            {
                // The ground's layer, collider size and position come from code here, not from
                // scene data as in Unity.
                go.layer = LayerMask.NameToLayer(Global.Bg_Layer);
                go.GetComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);
                go.transform.position = new Vector3(0, -0.5f, 0);
            }
            created.Add(go);
        }
        foreach (string line in s_sceneButtons)
        {
            if (line.EndsWith(" hidden"))
            {
                Objects(line.Substring(0, line.IndexOf(':'))).ForEach(go => go.SetActiveRecursively(false));
            }
        }
        foreach (GameObject go in created)
        {
            go.active = true;
        }
        Console.WriteLine("scene " + name + " loaded");
    }

    // The shown objects holding a button that calls method; null when no button of the scene calls it.
    public static List<GameObject> ShownButtons(string method)
    {
        List<GameObject> shown = null;
        foreach (string line in s_sceneButtons)
        {
            if (Array.IndexOf(line.Split(' '), method, 1) > 0)
            {
                shown = shown ?? new List<GameObject>();
                shown.AddRange(Objects(line.Substring(0, line.IndexOf(':'))).FindAll(IsShown));
            }
        }
        return shown;
    }

    static List<GameObject> Objects(string spec)
    {
        List<GameObject> found = new List<GameObject>();
        int dot = spec.IndexOf('.');
        if (dot < 0)
        {
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
            {
                if (EndsWith(t, spec.Split('/')))
                {
                    found.Add(t.gameObject);
                }
            }
            return found;
        }
        MonoBehaviour script = Scripts.Find(c => c && c.GetType().Name == spec.Substring(0, dot));
        string[] path = spec.Substring(dot + 1).Split(new[] { '/' }, 2);
        object value = script.GetType().GetField(path[0]).GetValue(script);
        Transform target = value is Component ? ((Component)value).transform : ((GameObject)value).transform;
        target = path.Length > 1 ? target.FindChild(path[1]) : target;
        if (target != null)
        {
            found.Add(target.gameObject);
        }
        return found;
    }

    static bool EndsWith(Transform t, string[] path)
    {
        for (int i = path.Length - 1; i >= 0; --i, t = t.parent)
        {
            if (t == null || t.name != path[i])
            {
                return false;
            }
        }
        return true;
    }

    // shown: the object and each of its parents active
    static bool IsShown(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            if (!t.gameObject.active)
            {
                return false;
            }
        }
        return true;
    }
}
