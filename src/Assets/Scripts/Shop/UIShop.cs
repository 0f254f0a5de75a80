/*
 * Drives the shop menu scene as a Unity MonoBehaviour whose state lives in instance fields plus a
 * few statics that other code can read. Start locks UI input, runs Init once (only while the
 * static Active is still null), loads the store and starts native and server-time requests. Each
 * LateUpdate first retries InitCharacter until LevelInfo has spawned character objects; only after
 * that does it run the per-frame update chain, the Escape check and the one-time ad banner. The
 * skill picker and the mission picker both build scroll lists from prefabs loaded through
 * Resources. The mission picker then selects the highest unlocked mission, or clears the selection
 * when none is unlocked.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using StriveEnums;

public partial class UIShop : MonoBehaviour
{
    private const int m_ShopPanleScrollistItemWidth = 174;
    private const float m_networkSearchTime = 8F;
    private const float m_connectingTime = 10F;
    /// <summary>
    /// Acts as the single-instance guard: Init does its work only while this is null and assigns it
    /// as its very last step. If any Init step throws, it stays null. Nothing shown here sets it
    /// back to null, so a later UIShop whose Active is still set skips Init entirely.
    /// </summary>
    public static UIShop Active = null;
    public GameObject m_BeginBgPerfab;
    public GameObject m_levelInfoObj;
    private GameObject m_BeginBg;
    public Camera m_bgCamera;
    /// <summary>
    /// Copied from UICharacterSelect in Init. It picks which character's skills and wave level the
    /// pickers read, and which actor InitCharacter creates.
    /// </summary>
    public static Global.CharIndex SelectCharacterType = Global.CharIndex.Gunner;
    /// <summary>
    /// Copied from UICharacterSelect in Init. Every DataTables.GetTextDataByID call in this class
    /// passes it to choose the language of the label.
    /// </summary>
    public static TextDataEnum LanguageType = TextDataEnum.ENGLISH;
    /// <summary>
    /// Gates LateUpdate. While false, the only per-frame work is another InitCharacter attempt.
    /// InitCharacter sets it to true after a successful setup.
    /// </summary>
    private bool m_isInitCharacter = false;
    private Vector3 m_lastPressPos;
    public static int HARD_TO_SOFT_RATE = 600;
    public static int SOFT_TO_HARD_RATE = 15000;

    public static int MAX_EXCHANGE_NUM = 9999;

    public static Color MenuColorBlue = new Color(0.8235f, 0.8235f, 0.8235f, 1f);
    public static Color MenuColorYellow = new Color(1f, 0.77f, 0f, 1f);
    public static Color MenuColorRed = new Color(0.8117f, 0f, 0f, 1f);
    public static Color MenuColorWhite = new Color(0.8235f, 0.8235f, 0.8235f, 1f);
    public static Color MenuColorGray = new Color(1f, 0f, 0f, 1f);
    public static Color MenuColorLightBlue = new Color(0.3922f, 0.7843f, 0.8235f, 1f);

    private GameObject m_selectCharacter;
    private GameObject m_selectCharacterCopy;
    private Vector3 m_selectCharacterStarPos;
    private Vector3 m_selectCharacterEndPos;

    public GameObject m_dummy;
    private bool m_RotateCharacter;

    public Camera m_ViewScrennCamara;

    public GameObject m_MoneyAndADI;
    private SpriteText m_Money_num_1;
    private SpriteText m_Money_num_2;

    public GameObject m_PanelButtons;

    public GameObject m_buttonListGameObjct;

    public GameObject m_TapNameText;
    public GameObject m_EquipNameText;
    public GameObject m_WaveText;
    private UIPanel m_buttonListPanel;
    private UIScrollList m_buttonList;
    private GameObject m_BankButton;
    private GameObject m_OutfitButton;
    private GameObject m_SkillButton;
    private GameObject m_TurretButton;
    private GameObject m_WeaponButton;

    private GameObject m_TapNameBg;
    public UIPanel m_characterPanel;
    public UIPanel m_WeaponPanel;
    public UIPanel m_OutfitsPanel;
    public UIPanel m_ShopPanel;

    private string m_TapNameAniIn = "TabNameIn";
    private string m_TapNameAniOut = "TabNameOut";
    private string m_TapNameBgAniIn = "TabNameBGIn";
    private string m_TapNameBgAniOut = "TabNameBGOut";
    /// <summary>
    /// Has four entries, and Init sets each one to zero on the first initialization.
    /// </summary>
    private int[] m_playAnimationStats = new int[4];
    public GameObject m_BGBoard;
    private List<UIPanel> m_lastSelectPanels = new List<UIPanel>();
    private List<UIPanel> m_curSelectPanels = new List<UIPanel>();
    private TapState m_curTap;
    private TapState m_lastTap;

    private bool m_IsNeedPlayPanelAnim;
    private bool m_IsNeedPlayMoneyPanelAnim;
    private bool m_IsNeedCheckTapAnim;

    private UISlider m_shopSlider;
    private PackedSprite m_shopSliderArrowBleow;
    private PackedSprite m_shopSliderArrowUp;

    public PanelGroupState NextState = PanelGroupState.GROUP_SHOP;

    public MapSelectState m_MapSelectState;

    private StartButtonState m_StartButtonState;

    public GameObject m_CharacterLevelUp;
    public GameObject m_CharacterSwitch;

    private UIPanel m_CharacterLevelUpPanel;
    private UIPanel m_CharacterSwitchPanel;

    private UIButton m_CharacterLevelUpButton;
    private SpriteText m_CharacterLevelUpMoneyText;
    private SpriteText m_CharacterLevelUpUpgradText;
    private SpriteText m_CharacterLevelUpMaxText;
    private PackedSprite m_CharacterLevelUpMoneyIcon;

    private SpriteText m_CharacterLevelText;
    private SpriteText m_CharacterHpText;

    public GameObject m_SimpleLevelUpSubmenu;
    private UIButton m_SimpleLevelUpSubmenuBankButton;
    private SpriteText m_SimpleLevelUpSubmenuMoneyText;
    private SpriteText m_SimpleLevelUpSubmenuUpgradeText;
    private PackedSprite m_SimpleLevelUpSubmenuUpgradeIcon;
    private SpriteText m_SimpleLevelUpSubmenuLvText;
    private UIButton m_SimpleLevelUpSubmenuUpgradeButton;
    private GameObject m_SimpleLevelUpSubmenuRecode;

    private float m_equipCoolDownTime = 0.5F;
    private GameObject m_bankIconCollect;
    private BankButtonType m_curSelectBankButtonType = BankButtonType.NONE;

    private UIScrollList m_bankScroll;
    public GameObject m_bankExchangeSubMenu;
    private SpriteText m_bankExchangeSubMenuLeftNum;
    private SpriteText m_bankExchangeSubMenuRightNum;
    private Vector3 m_bankExchangeSubMenuLightStarV;
    private Vector3 m_bankExchangeSubMenuLightEndV;
    private int m_bankExchangeNum = 0;
    private PackedSprite m_CurSubMenuBgLight;
    public GameObject m_bankLoading;
    public GameObject m_IapReslut;

    private Vector3 m_CurSubMenuBgLightStartV;
    private Vector3 m_CurSubMenuBgLightEndV;


    private enum SelectWeaponType
    {
        None,
        MainWeapon,
        SidearmWeapon,
        MeleeWeapon,
        GrenadeWeapon,
        EquipmentWeapon,
        InvenatoryWeapon,
    }

    /// <summary>
    /// Holds a Y rotation in degrees. InitCharacter applies it to the selected character as the
    /// euler angles (0, 200, 0).
    /// </summary>
    private float m_characterDefaultAngles = 200;
    private float m_characterSelectAngles = 200;

    public GameObject m_weaponPrevieSubmenu;
    private GameObject m_weaponCollect;
    private GameObject m_weaponTypeIconCollect;

    private UIScrollList m_weaponScroll;

    private SpriteText m_weaponLevelText;
    private SpriteText m_weaponAtkText;
    private SpriteText m_weaponMoneyText;
    private SpriteText m_weaponMaxText;
    private SpriteText m_weaponUpgradText;

    private PackedSprite m_weaponArrow;
    private PackedSprite m_weaponIconMoney;
    private UpgradeType m_curSelectUpgradeType = UpgradeType.NONE;

    private bool m_isNeedAttack = false;
    private Vector3 m_weaponPrevieSubMenuLightStarV;
    private Vector3 m_weaponPrevieSubMenuLightEndV;
    private Global.WeaponType m_weaponPrevieType = Global.WeaponType.NONE;
    private string m_curPreviewWeaponName = null;

    public GameObject m_bestBuySubmenu;
    
    public GameObject m_paySubmenu;
    public GameObject m_payPromptSubmenu;

    public GameObject m_outfitesSubmenu;
    private GameObject m_outfitsIconGameobject;
    private UIScrollList m_outfitsScroll;
    private GameObject m_outfitsCollect;
    private string m_curEquipOutfitsName = null;
    private string m_curPreviewOutfitsName = null;
    private UIScrollList m_facilitiesScroll;
    private GameObject m_facilitiesIconCollect;

    public GameObject m_facilitiesManger;
    public GameObject m_facilitiesSubMenu;

    public GameObject m_skillSubMenu;
    private GameObject m_skillButtonPanel;

    private GameObject m_skillCollect;
    private UIScrollList m_skillScroll;

    public GameObject m_selectSkill;
    public GameObject m_selectFacilities;

    public GameObject m_SM_EquipFacilities;
    public GameObject m_EquipBG;

    private UIPanel m_selectSkillPanel;
    /// <summary>
    /// Holds skill names in on-screen order for the top skill list: each row adds its upper
    /// button's skill and then its lower button's skill. InitSelectMission also clears it.
    /// </summary>
    private List<string> m_selectSkillNameListUp = new List<string>();

    private UIScrollList m_selectSkillScrollListUp;
    private UIScrollList m_selectMissionScrollList;
    private UIScrollList m_selectSkillScrollListDown;
    private int m_CurSelectSkillIndex;
    private int m_CurSelectFacilitiesIndex;

    private UIPanel m_selectFacilitiesPanel;
    private UIScrollList m_selectFacilitiesScrollList;
    private List<GameObject> m_selectPosList;

    private bool isFacilitiesUnlock = false;
    public SimpleSprite m_menuBG;
    private Color m_menuBGColor;

    public GameObject nextGroupButton;
    public GameObject returnGroupButton;
    public GameObject moreGamesButton;
    public GameObject startGroupButton;
    public GameObject m_SubMenuMask;
    public GameObject m_LoadingObj;

    public GameObject m_IapConfirmSubMenu;
    public GameObject m_skillSlotUnlockSubMenu;
    
    public GameObject m_DailyBonus;

    public GameObject m_MultiPlayer_Host;
    public GameObject m_MultiPlayer_Search;
    public GameObject m_SinglePlayer_Difficulty;
    public GameObject m_SelectMap;
    public GameObject m_MissionSelectMap;
    
    private int SingleHighScroe = 889648;
    public static int SingleDiffLeve = 0;
    public static int MultiDiffLeve = 0;
    /// <summary>
    /// Holds the mission button whose ping-pong animation is playing. UpdateMissionDownPanle stops
    /// it before switching to a new button, and ClearMissionDownPanle drops the reference.
    /// </summary>
    private UIButton m_lastPressButton;
    /// <summary>
    /// UpdateMissionDownPanle sets this to the chosen mission index, which is 0 to 9 for the ten
    /// buttons InitSelectMission builds. ClearMissionDownPanle sets it to -1 when no mission is
    /// selectable.
    /// </summary>
    public static int SELECT_MISSION_INDEX = 0;
    private AnimateScreenPosition m_SelectMapDesAni;
    private bool m_IsMissionSingle = true;

    public GameObject m_SM_MultiPlayerMessage;
    public GameObject m_SM_Naming;
    public GameObject m_SM_LanNaming;
    public GameObject m_SM_Password;
    public GameObject m_SM_SearchPlayer;
    public GameObject m_SM_GoToMainMenu;
    private GameObject m_networkPlayerTempObject;

    private MultiState m_MultiState = MultiState.LAN;
    private MultiType m_MultiType = MultiType.ENDLESS;

    private float m_equipOutfitsTime = 0.0F;
    private float m_equipWeaponfitsTime = 0.0F;

    public string m_lastInputName = string.Empty;
    private string m_lastPasswordName = "1234";
    private string m_lastSearchName = "Player";
    private List<Ping> m_searchPlayerPingList = new List<Ping>();
    private float m_networkSearchTimer = 0;

    public Dictionary<string, string> m_blueDescription = new Dictionary<string, string>();

    SelectEquipType m_SelectEquipType = SelectEquipType.Weapon_A;
    private SelectEquipType m_LastSelectWeaponType;

    /// <summary>
    /// Has one slot for each BankButtonType value below MAX_NUM. Being static, it and
    /// m_hasInitBankList outlive this component. Init calls InitBankListStruct to fill it.
    /// </summary>
    public static UIShop.BankStruct[] m_bankList = new UIShop.BankStruct[(int)BankButtonType.MAX_NUM];

    public static bool m_hasInitBankList = false;
    private PanelGroupState m_panelGroupState = PanelGroupState.WAIT;

    private float m_characterSelectDragMove = 0;
    private bool m_firstStar = true;

    public GameObject m_shopGuideManager;
    private GameObject m_shopGuideObject;

    public GameObject m_quieGameSubmenu;
    private GameObject m_quieGameSubmenuObj;

    public GameObject m_unlockMapSubmenu;
    private GameObject m_unlockMapSubmenuObj;

    private int m_ShopPanleScrollistWidth;
    public GameObject m_freeGemPrefab;
    private GameObject m_freeGem;

    public GameObject m_globalFreeAdBg;
    public GameObject m_hkAdBg;
    private bool m_hasShowAdBanner = false;

    private float m_connectingTimer;
    private bool IsServerRemove = false;
    private int m_lastSelectServer;
    private bool m_needUpdateHostWaiting = false;
    private SpriteText m_UpdateHostWaitingText;
    private float m_lastUpdateHostWaitingTime;

    private bool m_isJoinPassWord = false;
    private bool m_isSearchName = false;

    private LANBroadcastService m_lanBS;
    private string m_lastEffectPassword;
    private string connectIP;
    private string connectGUID;
    private string connectPassword;
    private int connectPort;

    private bool m_isAlreadyLost = false;

    private string m_iapConfirmItemId;
    public static float m_accumDeltaTime = 0;
    private string m_iapConfirmItemStr;

    void Awake()
    {
    }

    void Start()
    {
        // Input stays locked from here on. Within this class, only InitDailyBonusUI unlocks it,
        // and only when the daily bonus is not shown and no begin background was instantiated.
        UIManager.instance.LockInput();
        // Init runs before the store is loaded. When Active is already set, Init does nothing and
        // the rest of Start still runs.
        Init();

        PurchaseManager.LoadStore();

        if (m_hkAdBg)
        {
            m_hkAdBg.SetActiveRecursively(false);
        }

        if (m_globalFreeAdBg)
        {
            // FindChild returns null when no child named Pro_Icon exists, so a missing child makes
            // this line throw a NullReferenceException.
            m_globalFreeAdBg.transform.FindChild("Pro_Icon").gameObject.SetActiveRecursively(false);
        }

        // The guide prefab is instantiated at most once per UIShop, because the reference is kept
        // in m_shopGuideObject.
        if (m_shopGuideManager && m_shopGuideObject == null)
        {
            m_shopGuideObject = (GameObject)GameObject.Instantiate(m_shopGuideManager);
        }
        m_hasShowAdBanner = false;
        GooglePlay.Instance.QuerySkuDetails();

        // Chooses which MAC address strings to pass, both lowercased. If one source is empty, the
        // other is passed. If both match, it is passed once. If they differ, both are passed, the
        // real one first. For example, "aa" and "bb" give two calls, while "aa" and "aa" give one.
        if (NativeCodeListener.Active)
        {
            string realMacAddress = Global.GetMacAddress().ToLower();
            string unityMacAddress = Global.GetMacAddressViaUnity().ToLower();

            if (string.IsNullOrEmpty(realMacAddress))
            {
                NativeCodeListener.Active.StartRojoServerPackage(unityMacAddress);
            }
            else if (string.IsNullOrEmpty(unityMacAddress))
            {
                NativeCodeListener.Active.StartRojoServerPackage(realMacAddress);
            }
            else if (unityMacAddress.Equals(realMacAddress))
            {
                NativeCodeListener.Active.StartRojoServerPackage(realMacAddress);
            }
            else
            {
                NativeCodeListener.Active.StartRojoServerPackage(realMacAddress);
                NativeCodeListener.Active.StartRojoServerPackage(unityMacAddress);
            }
        }

        // The string "0" means no server time has been fetched yet. OnApplicationPause puts this
        // value back when the app is paused. The string form of StartCoroutine needs an
        // IEnumerator method named GetServerTime on this class.
        if (Global.ServerDateTime == "0")
        {
            StartCoroutine("GetServerTime");
        }

        // The free-gem button is created only when AdSwitchTapjoy equals 1. Any other value ends
        // Start here.
        if (DataCache.CurrentPlayerInfo.AdSwitchTapjoy != 1)
        {
            return;
        }

        m_freeGem = (GameObject)GameObject.Instantiate(m_freeGemPrefab);
        SpriteText SL_Text = m_freeGem.transform.FindChild("Text_Free").GetComponent<SpriteText>();
        SL_Text.Text = DataTables.GetTextDataByID(12, LanguageType);
        UIButton BuyButton = m_freeGem.GetComponent<UIButton>();
        // A ButtonParam of 0 tags the free-gem button for whatever handler its UIButton calls.
        BuyButton.ButtonParam = 0;

    }

    void Pause(string s)
    {
    }

    public void OnApplicationPause(bool pause)
    {
        // On pause, it marks the server time as unknown with "0" and runs the network pause
        // handling. On resume, it fetches the time again, so the time is always fresh after the
        // app returns.
        if (pause)
        {
            Debug.Log("Clear global server time");
            Global.ServerDateTime = "0";
            NetworkAfterPauseProcess();
        }
        else
        {
            Debug.Log("Refresh global server time");
            StartCoroutine("GetServerTime");
        }
    }

    public void OnExit()
    {
        AdMobManager.HideAdMob();
    }

    /// <summary>
    /// LateUpdate calls InitCharacter every frame until it succeeds. Until then, Escape and every
    /// update below are ignored.
    /// </summary>
    void LateUpdate()
    {
        if (!m_isInitCharacter)
            InitCharacter();
        else
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ShowQuitGameSubmenu();
            }
            UpdateCharacter();
            UpdatePanelAniamtion();
            UpdateDebug();
            UpdateNetworkSearch();
            UpdateSubMenuBgLigt();
            UpdateAttack();
            UpdatePanelGroup();
            UpdateCoolDown();
            UpdateSearchListPing();
            UpdateHostWaitingText();
            UpdateHalfPriceTime();
            // UpdateNewPrice runs on every 50th frame, for example frames 50, 100 and 150, rather
            // than on every frame.
            if (Time.frameCount % 50 == 0)
            {
                UpdateNewPrice();
            }
            // The ad banner is shown at most once per Start: on the first frame when
            // UpdateShopGuide returns false. Start resets m_hasShowAdBanner to false.
            bool isHaveShopGuide = UpdateShopGuide();
            if (!isHaveShopGuide && !m_hasShowAdBanner)
            {
                AdMobManager.ShowAdMob();
                m_hasShowAdBanner = true;
            }
        }
    }

    private void Init()
    {
        // Every step below runs only for the first initialization. Active is assigned after
        // TapWeapon, so the class does not count as active until every setup call has returned.
        if (Active == null)
        {
            m_CurSubMenuBgLight = null;
            SelectCharacterType = UICharacterSelect.SelectCharacterType;
            LanguageType = UICharacterSelect.LanguageType;
            m_isInitCharacter = false;
            m_RotateCharacter = false;
            if (m_BeginBgPerfab)
            {
                m_BeginBg = (GameObject)GameObject.Instantiate(m_BeginBgPerfab);
            }

            for (int i = 0; i < m_playAnimationStats.Length; ++i)
            {
                m_playAnimationStats[i] = 0;
            }

            AutoAddSkillAndFacilities();
            InitLevelInfo();
            InitMoneyPanelPerfab();
            InitPanels();
            InitCharacterLevelUp();
            InitButtonList();
            InitOther();
            InitQuitGameSubMenu();
            InitUnlockMapSubMenu();

            // The bank list is built after the panels and the button list have been looked up, and
            // before the daily bonus check decides whether to unlock input.
            InitBankListStruct();

            InitDailyBonusUI();
            InitMultiPlayerUI();
            InitBlueDescription();
            UpdateMapSelect();
            CheckFacilitiesUnlock();

            TapWeapon();
            Active = this;
        }
    }

    private void AutoAddSkillAndFacilities()
    {
    }

    private void InitBlueDescription()
    {
        // For each blueprint, it fetches text 437 and replaces only its first '#' with that
        // blueprint's unlock level. For example, a template of the form "A # B" with level 12
        // becomes "A 12 B". A template without '#' is stored unchanged. Entries are keyed by
        // blueprint name, so a repeated name keeps the last description. The loop expects
        // BlueprintUnlockLevel to be at least as long as BlueprintString.
        for (int i = 0; i < Global.BlueprintString.Length; ++i)
        {
            string blueprintName = Global.BlueprintString[i];
            string description = DataTables.GetTextDataByID(437, LanguageType);
            int index = description.IndexOf("#");
            if (index > -1)
            {
                description = description.Substring(0, index) + Global.BlueprintUnlockLevel[i] + description.Substring(index + 1);
            }
            m_blueDescription[blueprintName] = description;
        }
    }

    private void InitOther()
    {
        // Keeps the background's original color. The sprite is then sized to the screen width and
        // one pixel taller than the screen height.
        m_menuBGColor = m_menuBG.Color;
        SimpleSprite sp = m_menuBG.GetComponent<SimpleSprite>();
        sp.PixelSize = new Vector2(Screen.width, Screen.height + 1);
    }

    private void InitCharacter()
    {
        // Returns without setting m_isInitCharacter, so LateUpdate tries again next frame until
        // LevelInfo has at least one character object.
        if (!LevelInfo.Active || LevelInfo.Active.m_currentCharObjects.Count == 0)
        {
            return;
        }
        // Entry 0 is treated as the displayed character. The end position is three units along
        // negative X from where the character starts.
        m_selectCharacter = LevelInfo.Active.m_currentCharObjects[0];
        m_selectCharacter.transform.eulerAngles = new Vector3(0.0f, m_characterDefaultAngles, 0.0f);
        m_selectCharacterStarPos = m_selectCharacter.transform.position;
        m_selectCharacterEndPos = m_selectCharacterStarPos + new Vector3(-3.0f, 0.0f, 0.0f);

        // preview copy: stands before m_dummy in the view of m_ViewScrennCamara, attacks only while previewing
        LevelInfo.Active.CreateMainActorByCharIndex(SelectCharacterType, m_dummy.transform.position + new Vector3(-5.0f, 0.0f, 0.0f));
        // The copy is taken as the last entry of m_currentCharObjects right after the create call.
        // It is turned to face 90 degrees on Y, and its AI component is disabled so it does not
        // act by itself.
        m_selectCharacterCopy = LevelInfo.Active.m_currentCharObjects[LevelInfo.Active.m_currentCharObjects.Count - 1];
        m_selectCharacterCopy.transform.eulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
        m_selectCharacterCopy.GetComponent<BaseCharacterAi>().enabled = false;

        // m_isInitCharacter is set only after UpdateText, so the per-frame updates never run
        // before the labels are filled.
        UpdateText();
        m_isInitCharacter = true;
    }

    private void InitMoneyPanelPerfab()
    {
        m_Money_num_1 = m_MoneyAndADI.transform.FindChild("Money_num_1").GetComponent<SpriteText>();
        m_Money_num_2 = m_MoneyAndADI.transform.FindChild("Money_num_2").GetComponent<SpriteText>();
    }

    private void InitPanels()
    {
        InitShopPanle();
        InitEquipBg();
    }

    private void InitButtonList()
    {
        m_buttonListPanel = m_buttonListGameObjct.GetComponent<UIPanel>();
        m_buttonList = m_buttonListGameObjct.transform.FindChild("ScrollList").GetComponent<UIScrollList>();
        m_BankButton = m_buttonList.transform.FindChild("ButtonBank").gameObject;
        m_WeaponButton = m_buttonList.transform.FindChild("ButtonWeapon").gameObject;
        m_OutfitButton = m_buttonList.transform.FindChild("ButtonOutfit").gameObject;
        m_SkillButton = m_buttonList.transform.FindChild("ButtonSkill").gameObject;
        m_TurretButton = m_buttonList.transform.FindChild("ButtonTurret").gameObject;
    }

    private void InitDailyBonusUI()
    {
        // When CheckAndShowDailyBonus returns false, the daily bonus object is hidden and the
        // begin background animation plays. Input is unlocked here only if no begin background
        // exists.
        if (!CheckAndShowDailyBonus())
        {
            if (m_DailyBonus)
            {
                m_DailyBonus.SetActiveRecursively(false);
            }
            PlayBeginBGAnimation();
            if (m_BeginBg == null)
            {
                UIManager.instance.UnlockInput();
            }
        }
    }

    private void InitMultiPlayerUI()
    {
        // Hides each of the eight multiplayer submenus that is assigned. Unassigned entries are
        // skipped by Unity's implicit bool check.
        GameObject[] menus = { m_SM_MultiPlayerMessage, m_SM_Naming, m_SM_LanNaming, m_SM_Password, m_SM_SearchPlayer, m_SM_GoToMainMenu, m_MultiPlayer_Host, m_MultiPlayer_Search };
        foreach (GameObject menu in menus)
        {
            if (menu)
            {
                menu.SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// Builds two lists. The top list holds the character's skills two per row: the upper button
    /// gets the even positions and the lower button the odd ones. The bottom list holds
    /// Global.MAX_EQUIPPED_SKILL equip slots filled from the equipped skills. Finally it marks
    /// which bottom slot is active.
    /// </summary>
    private void InitSelectSkill()
    {
        m_selectSkillPanel = m_selectSkill.GetComponent<UIPanel>();
        m_selectSkillScrollListUp = m_selectSkillPanel.transform.FindChild("BG/ScrollList").GetComponent<UIScrollList>();
        m_selectSkillScrollListDown = m_selectSkillPanel.transform.FindChild("ScrollListDown").GetComponent<UIScrollList>();

        SpriteText SL_NameText = m_EquipNameText.GetComponent<SpriteText>();
        SL_NameText.Text = DataTables.GetTextDataByID(67, LanguageType);

        SpriteText SL_WaveText = m_WaveText.GetComponent<SpriteText>();
        SL_WaveText.Text = DataTables.GetTextDataByID(42, LanguageType) + " " + DataCache.CurrentPlayerInfo.GetWaveLevel((int)UICharacterSelect.SelectCharacterType);

        List<string> skills = DataCache.m_stringSkill[(int)SelectCharacterType];
        GameObject go = null;;
        // The skill icon collection is instantiated only while the reference compares equal to
        // null. DelSelectSkill destroys it, and Unity's overloaded equality then treats it as
        // null, so the next call loads it again.
        if (m_skillCollect == null)
        {
            go = Resources.Load("UI/SHOP/Icon_Skills") as GameObject;
            m_skillCollect = (GameObject)GameObject.Instantiate(go);
        }
            
        int length = 0;
        // Rounds the row count up, since each row holds two skills. For example, 5 skills give
        // 5/2+1 = 3 rows, and the third row's lower button is hidden.
        if (skills.Count % 2 == 0)
        {
            length = skills.Count / 2;
        }
        else
        {
            length = skills.Count / 2 + 1;
        }

        int skillID = 0;
        m_selectSkillNameListUp.Clear();
        go = Resources.Load("UI/SHOP/EquipList_Skill") as GameObject;
        m_selectSkillScrollListUp.ClearList(true);
        for (int i = 0; i < length; ++i)
        {

            GameObject _go = (GameObject)GameObject.Instantiate(go);
            GameObject _goUp = _go.transform.FindChild("SelectSkillShowButtonUp").gameObject;
            GameObject _goDown = _go.transform.FindChild("SelectSkillShowButtonDown").gameObject;
            BoxCollider _goUpBoxCollider = _goUp.transform.FindChild("BG").GetComponent<BoxCollider>();
            if (_goUpBoxCollider != null)
            {
                // Scales the button collider by 480 / Screen.height. For example, at a height of
                // 960 the collider is halved in X and Y, and at 480 it is unchanged. Z is left as
                // it is.
                _goUpBoxCollider.size = new Vector3(_goUpBoxCollider.size.x * 480.0f / Screen.height, _goUpBoxCollider.size.y * 480.0f / Screen.height, _goUpBoxCollider.size.z);
            }
            BoxCollider _goDownBoxCollider = _goDown.transform.FindChild("BG").GetComponent<BoxCollider>();
            if (_goDownBoxCollider != null)
            {
                _goDownBoxCollider.size = new Vector3(_goDownBoxCollider.size.x * 480.0f / Screen.height, _goDownBoxCollider.size.y * 480.0f / Screen.height, _goDownBoxCollider.size.z);
            }
            // The upper button is filled only while skills remain. If the list is empty, length is
            // 0 and no rows are added.
            if (skillID < skills.Count)
            {
                UpdateSelectSkillButtonUp(skills[skillID], _goUp);
                m_selectSkillNameListUp.Add(skills[skillID]);
                ++skillID;
            }
            if (skillID < skills.Count)
            {
                UpdateSelectSkillButtonUp(skills[skillID], _goDown);
                m_selectSkillNameListUp.Add(skills[skillID]);
                ++skillID;
            }
            else
            {
                _goDown.SetActiveRecursively(false);
            }
            m_selectSkillScrollListUp.AddItem(_go);
        }

        m_selectSkillScrollListUp.ScrollToItem(0, 0f);

        m_selectSkillScrollListDown.ClearList(true);
        List<short> skillList = DataCache.CurrentPlayerInfo.GetEquippedSkill(SelectCharacterType);
        
		// Every slot but the last always uses the normal prefab. The last slot uses the locked
		// prefab, with the text from id 11, unless IsSkillSlotUnlock is true for the character.
		for(int i = 0; i < Global.MAX_EQUIPPED_SKILL; ++i)
        {
            GameObject _go;
            if (i == Global.MAX_EQUIPPED_SKILL - 1)
            {
                if (DataCache.CurrentPlayerInfo.IsSkillSlotUnlock(UICharacterSelect.SelectCharacterType))
                {
                    go = Resources.Load("UI/SHOP/EquipSlot_Skill") as GameObject;
                    _go = (GameObject)GameObject.Instantiate(go);
                }
                else
                {
                    go = Resources.Load("UI/SHOP/EquipSlot_Skill_Locked") as GameObject;
                    _go = (GameObject)GameObject.Instantiate(go);
                    SpriteText _go_cost = _go.transform.FindChild("Text").GetComponent<SpriteText>();
                    _go_cost.Text = DataTables.GetTextDataByID(11, LanguageType);
                }
            }
            else
            {
                go = Resources.Load("UI/SHOP/EquipSlot_Skill") as GameObject;
                _go = (GameObject)GameObject.Instantiate(go);
            }
            

            // A slot past the number of equipped skills gets an empty name. The slot index i is
            // passed on together with it.
            string skillName = string.Empty;
            if(i < skillList.Count)
            {
                skillName = DataCache.GetPerfabStrFromIndex(skillList[i]);
            }

            UpdateSelectSkillButtonDown(skillName, _go, i);

            m_selectSkillScrollListDown.AddItem(_go);
        }

         
        m_selectSkillScrollListDown.ScrollToItem(0, 0f);
        // Picks the active bottom slot. If the last slot is locked, one fewer slot is usable.
        // While the equipped count is below the usable count, the first empty slot is chosen;
        // otherwise the last usable one is. For example, if MAX_EQUIPPED_SKILL were 3 and the last
        // slot locked, 1 equipped gives slot 1, and 2 equipped also gives slot 1.
        int skillCount = DataCache.CurrentPlayerInfo.GetEquippedSkillCount(SelectCharacterType);
        int comPareValue = Global.MAX_EQUIPPED_SKILL;
        if (!DataCache.CurrentPlayerInfo.IsSkillSlotUnlock(UICharacterSelect.SelectCharacterType))
        {
            --comPareValue;
        }
        if (skillCount < comPareValue)
        {
            SetSelectSkillActiveButton(skillCount);
        }
        else if (skillCount >= comPareValue)
        {
            SetSelectSkillActiveButton(comPareValue - 1);
        }
        else
        {
            SetSelectSkillActiveButton(0);
        }
    }




    private void InitSelectMission()
    {
        m_selectMissionScrollList = m_MissionSelectMap.transform.FindChild("Up/ScrollList").GetComponent<UIScrollList>();
        GameObject go = null;
        m_selectSkillNameListUp.Clear();
        go = Resources.Load("UI/SHOP/Scene3_Difficulty") as GameObject;
        m_selectMissionScrollList.ClearList(true);
        UIButton lastNewMissionButton = null;
        for (int i = 0; i < 5; ++i)
        {
            GameObject goLine = (GameObject)GameObject.Instantiate(go);
            GameObject goUp = goLine.transform.FindChild("Difficulty_Up").gameObject;
            GameObject goDown = goLine.transform.FindChild("Difficulty_Down").gameObject;
            // Items are visited in the order 0, 5, 1, 6 and so on, so UpdateMissionItem compares
            // ButtonParam instead of keeping whichever button came last.
            UpdateMissionItem(goUp, i, ref lastNewMissionButton);
            UpdateMissionItem(goDown, i + 5, ref lastNewMissionButton);
            
            m_selectMissionScrollList.AddItem(goLine);
        }

        m_selectMissionScrollList.ScrollToItem(0, 0f);
        if (lastNewMissionButton)
        {
            UpdateMissionDownPanle(lastNewMissionButton.ButtonParam, lastNewMissionButton);
        }
        else
        {
            ClearMissionDownPanle();
        }
        

    }

    /// <summary>
    /// Scales both colliders by 640 / Screen.height. For example, a height of 1280 halves them.
    /// Both buttons carry the mission index as ButtonParam. For an index with no MissionData row,
    /// the numbers are set but the visible and locked states are left as the prefab had them.
    /// </summary>
    private void UpdateMissionItem(GameObject go, int index, ref UIButton lastNewMissionButton)
    {
        UIButton bg = go.transform.FindChild("BG").GetComponent<UIButton>();
        BoxCollider bgBoxCollider = bg.GetComponent<BoxCollider>();
        if (bgBoxCollider != null)
        {
            bgBoxCollider.size = new Vector3(bgBoxCollider.size.x * 640.0f / Screen.height, bgBoxCollider.size.y * 640.0f / Screen.height, bgBoxCollider.size.z);
        }
        UIButton bgLocked = go.transform.FindChild("BG_Locked").GetComponent<UIButton>();
        BoxCollider bgLockedBoxCollider = bgLocked.GetComponent<BoxCollider>();
        if (bgLockedBoxCollider != null)
        {
            bgLockedBoxCollider.size = new Vector3(bgLockedBoxCollider.size.x * 640.0f / Screen.height, bgLockedBoxCollider.size.y * 640.0f / Screen.height, bgLockedBoxCollider.size.z);
        }

        SpriteText numText = go.transform.FindChild("Text_num").GetComponent<SpriteText>();
        numText.Text = (index + 1).ToString();
        bg.ButtonParam = index;
        bgLocked.ButtonParam = index;
        if (index >= 0 && index < Global.MissionData.GetLength(0))
        {
            int cur = DataCache.CurrentPlayerInfo.GetWaveLevel((int)SelectCharacterType);
            int needed = Global.MissionData[index, 0];
            // A mission is locked when its required wave, MissionData[index, 0], is above the
            // character's wave level. For example, needing 10 with a level of 9 is locked, and
            // needing 9 with 9 is unlocked.
            if (needed > cur)
            {
                bg.gameObject.SetActiveRecursively(false);
                numText.gameObject.SetActiveRecursively(false);
                bgLocked.gameObject.SetActiveRecursively(true);
            }
            else
            {
                bg.gameObject.SetActiveRecursively(true);
                numText.gameObject.SetActiveRecursively(true);
                bgLocked.gameObject.SetActiveRecursively(false);
                bg.animation.Stop();
                // Keeps the unlocked button with the highest index. Its animation is stopped here
                // so that only the later selection animates.
                if (lastNewMissionButton == null)
                {
                    lastNewMissionButton = bg;
                }
                else if (lastNewMissionButton.ButtonParam < index)
                {
                    lastNewMissionButton = bg;
                }
            }
        }
    }

    /// <summary>
    /// Maps a mission index back to its button: the row is index % 5, and indices below 5 use the
    /// upper button. For example, index 7 gives row 2 and Difficulty_Down/BG.
    /// </summary>
    private void SelectMission(int index)
    {
        IUIListObject line = m_selectMissionScrollList.GetItem(index % 5);
        UIButton button = line.transform.FindChild(index < 5 ? "Difficulty_Up/BG" : "Difficulty_Down/BG").GetComponent<UIButton>();
        UpdateMissionDownPanle(index, button);
    }

    /// <summary>
    /// Shows the mission number counting from 1 and the required wave from MissionData. An index
    /// with no MissionData row would throw here. It then stops the previous button's animation and
    /// plays the new one in ping-pong mode.
    /// </summary>
    private void UpdateMissionDownPanle(int missionIndex, UIButton button)
    {
        SELECT_MISSION_INDEX = missionIndex;
        SpriteText missionText = m_MissionSelectMap.transform.FindChild("Down/Text_Mission").GetComponent<SpriteText>();
        SpriteText waveText = m_MissionSelectMap.transform.FindChild("Down/Text_Wave").GetComponent<SpriteText>();
        missionText.Text = DataTables.GetTextDataByID(422, LanguageType) + " " + (missionIndex + 1);
        waveText.Text = DataTables.GetTextDataByID(42, LanguageType) + " " + Global.MissionData[missionIndex, 0];
        if (m_lastPressButton)
        {
            m_lastPressButton.animation.Stop();
        }
        m_lastPressButton = button;
        button.animation.wrapMode = WrapMode.PingPong;
        button.animation.Play();
    }

    private void ClearMissionDownPanle()
    {
        // -1 marks that no mission is selected. The two labels are emptied to match.
        SELECT_MISSION_INDEX = -1;
        m_MissionSelectMap.transform.FindChild("Down/Text_Mission").GetComponent<SpriteText>().Text = string.Empty;
        m_MissionSelectMap.transform.FindChild("Down/Text_Wave").GetComponent<SpriteText>().Text = string.Empty;
        m_lastPressButton = null;
    }


    /// <summary>
    /// Tears down what InitSelectSkill built. Both scroll lists are checked first because they are
    /// only looked up in InitSelectSkill and may still be unassigned.
    /// </summary>
    private void DelSelectSkill()
    {
        GameObject.Destroy(m_skillCollect);
        if (m_selectSkillScrollListUp)
        {
            m_selectSkillScrollListUp.ClearList(true);
        }
        if (m_selectSkillScrollListDown)
        {
            m_selectSkillScrollListDown.ClearList(true);
        }
    }
}
