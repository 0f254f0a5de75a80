/*
 * Implements the shop screen's two-player networking along with a few unrelated panels. For the
 * WAN lobby, InitWanSearchList turns the master server's host list into scroll-list rows, and
 * UpdateSearchListPing keeps each row's signal icon current. The two methods share
 * m_searchPlayerPingList, and they rely on ping i belonging to row i. PressConnectToHost parses a
 * row's button parameter and either connects at once or asks for a password first. Unity network
 * and master server callbacks then start an RPC exchange in which each peer sends its character
 * equipment, and they step NextState back through ReturnGroup when something fails. The file also
 * contains the daily bonus panel, confirmation submenus, a teardown when focus returns, and a
 * lookup for blue description text.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// UI的商店程式
/// </summary>
public partial class UIShop : MonoBehaviour 
{
    #region 對戰用的搜尋與聯絡函數
    /// <summary>
    /// 讓搜尋列表獲得資料
    /// </summary>
    private void InitWanSearchList()
    {
        // Endless mode uses a row prefab that shows difficulty as a row of icons. Every other mode
        // uses the Scene3 prefab, which shows difficulty as a label and a number; the branch at
        // the difficulty step must match this choice.
        GameObject prefab = null;
        if (m_MultiType == MultiType.ENDLESS)
        {
            prefab = Resources.Load("UI/SHOP/Item_Search") as GameObject;
        }
        else
        {
            prefab = Resources.Load("UI/SHOP/Item_Search_Scene3") as GameObject;
        }

        UIPanel sP = m_MultiPlayer_Search.transform.FindChild("Items").GetComponent<UIPanel>();
        UIPanel lP = m_MultiPlayer_Search.transform.FindChild("Slider").GetComponent<UIPanel>();
        UIScrollList SearchListScrollList = m_MultiPlayer_Search.transform.FindChild("Items/ScrollList").GetComponent<UIScrollList>();

        // The list is emptied before refilling. Only rows that are actually added get a ping
        // entry, so the ping list and the rows stay in the same order, which UpdateSearchListPing
        // needs when it pairs them by index.
        SearchListScrollList.ClearList(true);
        SearchHostClear();

        // PollHostList only reads the host list most recently received from the master server; it
        // does not request a new one, so this shows whatever the last request returned.
        HostData[] data = MasterServer.PollHostList();
        int index = 0;
        // The limit is checked after index is incremented and breaks only once index exceeds 20,
        // so up to 21 rows can be added; skipped hosts do not count.
        int maxRoom = 20;
        for (int i = 0; i < data.Length; i++)
        {
            GameObject item = ((GameObject)Object.Instantiate(prefab));
            UIButton button = item.transform.FindChild("ButtonJoin").GetComponent<UIButton>();
            SpriteText buttonText = item.transform.FindChild("ButtonJoin/Text").GetComponent<SpriteText>();
            Transform lockTexture = item.transform.FindChild("Lock");
            Transform signalTexture = item.transform.FindChild("Signal");
            SpriteText serverNameText = item.transform.FindChild("Text_Name").GetComponent<SpriteText>();

            buttonText.Text = DataTables.GetTextDataByID(350, LanguageType);
            // A host comment must look like "password|level". For example "abc|2" gives password
            // "abc" and level 2, and "|0" gives an empty password and level 0. Any other number of
            // fields skips the host, and a non-numeric level makes int.Parse throw, which ends the
            // fill.
            string[] s = data[i].comment.Split('|');
            if (s.Length != 2)
            {
                continue;
            }
            string passWord = s[0];
            int level = int.Parse(s[1]);
            // The join button carries "ip|port|guid|level|password". These five fields are what
            // the WAN branch of PressConnectToHost requires. Only the first advertised IP is used.
            button.ButtonStrParam = (data[i].ip[0] + "|" + data[i].port
                                    + "|" + data[i].guid + "|" + level + "|" + passWord);
            if (m_MultiType == MultiType.ENDLESS)
            {
                Transform difficulty = item.transform.FindChild("Difficulty");
                // Child icons with an index up to and including level are shown. Level 2 shows
                // children 0, 1 and 2 and hides the rest.
                for (int j = 0; j < difficulty.childCount; j++)
                {
                    Transform obj = difficulty.GetChild(j);
                    PackedSprite texture = obj.GetComponent<PackedSprite>();
                    if (j <= level)
                    {
                        texture.SetHideForScroll(false);
                    }
                    else
                    {
                        texture.SetHideForScroll(true);
                    }
                }
            }
            else
            {
                Transform difficulty = item.transform.FindChild("Difficulty");
                SpriteText levelString = difficulty.FindChild("Text_level").GetComponent<SpriteText>();
                SpriteText levelValue = difficulty.FindChild("Text_num").GetComponent<SpriteText>();
                levelString.Text = DataTables.GetTextDataByID(422, LanguageType);
                // The stored level is zero-based, so level 0 is displayed as "1".
                levelValue.Text = (level + 1).ToString();
            }
            serverNameText.Text = data[i].gameName;

            // The lock icon appears exactly when the password part of the host comment is
            // non-empty.
            if (passWord != "")
            {
                lockTexture.GetComponent<PackedSprite>().SetHideForScroll(false);
            }
            else
            {
                lockTexture.GetComponent<PackedSprite>().SetHideForScroll(true);
            }

            // The ping starts immediately. Its result is read later, by index, in
            // UpdateSearchListPing.
            Ping ping = new Ping(data[i].ip[0]);
            m_searchPlayerPingList.Add(ping);

            // Each row begins with the Bad signal shown until its first ping completes.
            signalTexture.FindChild("Bad").GetComponent<PackedSprite>().SetHideForScroll(false);
            signalTexture.FindChild("Good").GetComponent<PackedSprite>().SetHideForScroll(true);
            signalTexture.FindChild("Perfect").GetComponent<PackedSprite>().SetHideForScroll(true);

            SearchListScrollList.AddItem(item);
            index++;
            if (index > maxRoom)
                break;
        }
    }
    /// <summary>
    /// 搜尋伺服器列表
    /// </summary>
    private void UpdateSearchListPing()
    {
        // Pings are refreshed only while the panel waits on the search list. In any other state
        // they are handed to SearchHostClear.
        if (NextState == PanelGroupState.GROUP_SERACH_WAITTING_TO_SEARCH_LIST)
        {
            for (int i = 0; i < m_searchPlayerPingList.Count; i++)
            {
                // Entries that are null or still running are skipped, so each row updates
                // independently as its ping finishes.
                if (m_searchPlayerPingList[i] != null && m_searchPlayerPingList[i].isDone)
                {
                    UIScrollList SearchListScrollList = m_MultiPlayer_Search.transform.FindChild("Items/ScrollList").GetComponent<UIScrollList>();
                    // Row i is assumed to match ping i, which holds because both lists were filled
                    // together in InitWanSearchList.
                    IUIListObject item = SearchListScrollList.GetItem(i);
                    if (item != null)
                    {
                        Transform signalTexture = item.transform.FindChild("Signal");
                        PackedSprite Bad = signalTexture.FindChild("Bad").GetComponent<PackedSprite>();
                        PackedSprite Good = signalTexture.FindChild("Good").GetComponent<PackedSprite>();
                        PackedSprite Perfect = signalTexture.FindChild("Perfect").GetComponent<PackedSprite>();
                        UIButton button = item.transform.FindChild("ButtonJoin").GetComponent<UIButton>();

                        // A negative time shows Bad. Under 200 shows Perfect, 200 to 399 shows
                        // Good, and 400 or more shows Bad; for example 150 gives Perfect, 250
                        // gives Good and 400 gives Bad.
                        int time = m_searchPlayerPingList[i].time;
                        if (time < 0)
                        {
                            Bad.SetHideForScroll(false);
                            Good.SetHideForScroll(true);
                            Perfect.SetHideForScroll(true);
                        }
                        else if (time < 200)
                        {
                            Bad.SetHideForScroll(true);
                            Good.SetHideForScroll(true);
                            Perfect.SetHideForScroll(false);
                        }
                        else if (time < 400)
                        {
                            Bad.SetHideForScroll(true);
                            Good.SetHideForScroll(false);
                            Perfect.SetHideForScroll(true);
                        }
                        else
                        {
                            Bad.SetHideForScroll(false);
                            Good.SetHideForScroll(true);
                            Perfect.SetHideForScroll(true);
                        }

                        // The finished ping is destroyed and replaced with a new one to the same
                        // IP, taken from the first field of the button parameter. Pinging
                        // therefore repeats for as long as this state lasts.
                        m_searchPlayerPingList[i].DestroyPing();

                        string[] s = button.ButtonStrParam.Split('|');
                        m_searchPlayerPingList[i] = new Ping(s[0]);
                    }
                }
            }
        }
        else
        {
            SearchHostClear();
        }
    }

    /// <summary>
    /// 連線進入
    /// </summary>
    public void PressConnectToHost(string param)
    {
        // The parameter layout depends on the mode. LAN expects four fields,
        // "ip|port|level|password", and WAN expects the five fields built in InitWanSearchList.
        // Any other field count, or any other mode, returns without changing state.
        if (m_MultiState == MultiState.LAN)
        {
            string[] p = param.Split('|');
            if (p.Length == 4)
            {
                connectIP = p[0];
                connectPort = int.Parse(p[1]);
                MultiDiffLeve = int.Parse(p[2]);
                connectPassword = p[3];

                // With no password the connection starts at once. Otherwise the values are kept in
                // the connect fields and the password input menu opens, so connecting is deferred.
                if (connectPassword == "")
                {
                    Network.Connect(connectIP, connectPort);
                    StartSearchListToConnecting();
                }
                else
                {
                    m_isJoinPassWord = true;
                    ChangeStartButtonState(StartButtonState.MULIT_DONE);
                    ShowPassWordInputMenu();
                }
            }
            else
            {
                return;
            }
        }
        else if (m_MultiState == MultiState.WAN)
        {
            string[] p = param.Split('|');
            if (p.Length == 5)
            {
                connectIP = p[0];
                connectPort = int.Parse(p[1]);
                connectGUID = p[2];
                MultiDiffLeve = int.Parse(p[3]);
                connectPassword = p[4];
                if (connectPassword == "")
                {
                    // WAN joins connect by the host's GUID instead of IP and port, using Unity's
                    // master-server-assisted connection.
                    Network.Connect(connectGUID);
                    StartSearchListToConnecting();
                }
                else
                {
                    m_isJoinPassWord = true;
                    ChangeStartButtonState(StartButtonState.MULIT_DONE);
                    ShowPassWordInputMenu();
                }
            }
            else
            {
                return;
            }
        }
    }
    /// <summary>
    /// 刪除角色
    /// </summary>
    private void DestroyNetworkPlayerTemp()
    {
        // Unity's overloaded bool test also treats an already destroyed object as absent.
        if (m_networkPlayerTempObject)
        {
            if (LevelInfo.Active)
            {
                // The character is removed from the level's character list before it is destroyed,
                // so the list does not keep a reference to a destroyed object.
                LevelInfo.Active.m_currentCharObjects.Remove(m_networkPlayerTempObject);
            }
            Actor actor = m_networkPlayerTempObject.GetComponent<Actor>();
            if (actor)
            {
                actor.DestroyActor();
            }
            Destroy(m_networkPlayerTempObject);
        }
    }
    #region 連線用函數 派行的功能
    //搜尋到後
    private void OnFindLoaclServerOK(LANBroadcastService.ReceivedMessage message)
    {
        // A reply from an IP that is already listed is ignored. At most one entry per IP is kept
        // even if the message objects differ.
        foreach (LANBroadcastService.ReceivedMessage msg in Global.LocalSerachServerInfoList)
        {
            if (msg.strIP == message.strIP)
            {
                return;
            }
        }
        if (!Global.LocalSerachServerInfoList.Contains(message))
        {
            Global.LocalSerachServerInfoList.Add(message);
        }
    }

    //無搜尋到
    private void OnFindLoaclServerNO()
    {
    }

    /// <summary>
    /// 連線失敗
    /// </summary>
    /// <param name="info"></param>
    private void OnFailedToConnectToMasterServer(NetworkConnectionError info)
    {
        // Failures are reported only while the panel is hosting, waiting to search, or connecting.
        // In other states the event is ignored.
        if (NextState == PanelGroupState.GROUP_MAP_TO_HOST_SET ||
            NextState == PanelGroupState.GROUP_MAP_TO_SERACH_WAITTING ||
            NextState == PanelGroupState.GROUP_SEARCH_LIST_TO_CONNECTING)
        {
            // Each known error maps to its own text; any other error falls back to the generic
            // text 346.
            if (info == NetworkConnectionError.TooManyConnectedPlayers)
            {
                ShowNetworkMessageMenu(DataTables.GetTextDataByID(368, LanguageType));
            }
            else if (info == NetworkConnectionError.ConnectionFailed)
            {
                ShowNetworkMessageMenu(DataTables.GetTextDataByID(335, LanguageType));
            }
            else if (info == NetworkConnectionError.CreateSocketOrThreadFailure)
            {
                ShowNetworkMessageMenu(DataTables.GetTextDataByID(369, LanguageType));
            }
            else
            {
                ShowNetworkMessageMenu(DataTables.GetTextDataByID(346, LanguageType));
            }
            // The search timer is reset before leaving the group so a later search starts its
            // count from zero.
            m_networkSearchTimer = 0;
            ReturnGroup();
        }
    }

    //註冊的時候
    private void OnMasterServerEvent(MasterServerEvent msEvent)
    {
        // After a successful registration the host stays listed only if the panel is still in the
        // host-setup state. Otherwise it is unregistered at once, so it does not appear in
        // searches.
        if (msEvent == MasterServerEvent.RegistrationSucceeded)
        {
            Debug.Log("Server registered");
            //如果是加入遊戲等待的時候，
            if (NextState != PanelGroupState.GROUP_MAP_TO_HOST_SET)
            {
                RemoveAndCloseMasterServerConnect();
            }
        }
        else if (msEvent == MasterServerEvent.RegistrationFailedGameName ||
                 msEvent == MasterServerEvent.RegistrationFailedGameType ||
                 msEvent == MasterServerEvent.RegistrationFailedNoServer)
        {
            ShowNetworkMessageMenu(DataTables.GetTextDataByID(346, LanguageType));
            if (NextState == PanelGroupState.GROUP_MAP_TO_HOST_SET ||
                NextState == PanelGroupState.GROUP_MAP_TO_SERACH_WAITTING ||
                NextState == PanelGroupState.GROUP_SEARCH_LIST_TO_CONNECTING)
            {
                ReturnGroup();
            }
        }
        else if (msEvent != MasterServerEvent.HostListReceived)
        {
            m_networkSearchTimer = 0;
            ShowNetworkMessageMenu(DataTables.GetTextDataByID(345, LanguageType));

            if (NextState == PanelGroupState.GROUP_MAP_TO_HOST_SET ||
                NextState == PanelGroupState.GROUP_MAP_TO_SERACH_WAITTING ||
                NextState == PanelGroupState.GROUP_SEARCH_LIST_TO_CONNECTING)
            {
                ReturnGroup();
            }
        }
    }

    #endregion
    #region 連線主體的功能 網通
    //有玩家等進來會觸發
    private void OnPlayerConnected(NetworkPlayer player)
    {
        // Only the server runs this. Setting maxConnections to -1 makes Unity cap connections at
        // the number currently open, which closes the room to further joiners.
        if (Network.isServer)
        {
            Network.maxConnections = -1;
        }
        // This asks the other peer to run RPC_SendNetWorkCharacterDataToAll, which sends that
        // peer's equipment back here. The server does this on a join and the client in
        // OnConnectedToServer, so each side receives the other's character.
        base.networkView.RPC("RPC_SendNetWorkCharacterDataToAll", RPCMode.Others);
    }

    //已經推動封包準備連線
    private void OnServerInitialized()
    {
    }
    //已經連線
    private void OnConnectedToServer()
    {
        base.networkView.RPC("RPC_SendNetWorkCharacterDataToAll", RPCMode.Others);
    }
    //玩家離開
    private void OnPlayerDisconnected(NetworkPlayer player)
    {
        if (Network.isServer)
        {
            // Unless the server is being removed, LAN broadcasting restarts so the room can be
            // found again. The guest's preview character is removed, and the start button returns
            // to MULIT_DONE.
            if (!IsServerRemove)
            {
                StartLanBroadCasting();
            }
            DestroyNetworkPlayerTemp();
            ChangeStartButtonState(StartButtonState.MULIT_DONE);
            UpdateHosetSetUi();
        }
    }

    //離開連線的時候
    private void OnDisconnectedFromServer(NetworkDisconnection info)
    {
        // Only a client reacts, and only once it has reached the host room. It shows text 334 and
        // steps back a group.
        if (!Network.isServer)
        {
            if (NextState == PanelGroupState.GROUP_SEARCH_LIST_TO_HOST_ROOM)
            {
                ShowNetworkMessageMenu(DataTables.GetTextDataByID(334, LanguageType));
                ReturnGroup();
            }
        }
    }
    //當連線失敗時
    private void OnFailedToConnect(NetworkConnectionError error)
    {
        // This mirrors OnFailedToConnectToMasterServer, with 332 as the fallback text. The message
        // is always shown, but the group only steps back in the three connecting states.
        if (error == NetworkConnectionError.TooManyConnectedPlayers)
        {
            ShowNetworkMessageMenu(DataTables.GetTextDataByID(368, LanguageType));
        }
        else if (error == NetworkConnectionError.CreateSocketOrThreadFailure)
        {
            ShowNetworkMessageMenu(DataTables.GetTextDataByID(369, LanguageType));
        }
        else
        {
            ShowNetworkMessageMenu(DataTables.GetTextDataByID(332, LanguageType));
        }
        if (NextState == PanelGroupState.GROUP_MAP_TO_HOST_SET ||
            NextState == PanelGroupState.GROUP_MAP_TO_SERACH_WAITTING ||
            NextState == PanelGroupState.GROUP_SEARCH_LIST_TO_CONNECTING)
        {
            ReturnGroup();
        }
    }
    //在多人建造時
    private void OnNetworkInstantiate(NetworkMessageInfo info)
    {
    }

    private void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {

    }
    #region 狀態用的項目
    

    /// <summary>
    /// This runs on a peer when the other side asks for it, and replies with the local character's
    /// type, equipment and name. Nothing is sent if CurrentPlayerInfo is null.
    /// </summary>
    [RPC]
    private void RPC_SendNetWorkCharacterDataToAll()
    {
        if (DataCache.CurrentPlayerInfo != null)
        {
            int characterType = (int)UICharacterSelect.SelectCharacterType;

            string weapon;
            string hat;
            string upper;
            string pants;
            

            //取得裝備的部分
            weapon = DataCache.CurrentPlayerInfo.GetCurrentWeapon(UICharacterSelect.SelectCharacterType);

            hat = DataCache.CurrentPlayerInfo.GetCurrentArmor(UICharacterSelect.SelectCharacterType, Armor.Category.Hat);
            if (hat == null)
            {
                // Any slot with nothing equipped falls back to the first entry of the default
                // armor or weapon table for the selected character type.
                hat = DataCache.m_stringArmor[(int)UICharacterSelect.SelectCharacterType, (int)Armor.Category.Hat][0];
            }
            upper = DataCache.CurrentPlayerInfo.GetCurrentArmor(UICharacterSelect.SelectCharacterType, Armor.Category.Upper);
            if (upper == null)
            {
                upper = DataCache.m_stringArmor[(int)UICharacterSelect.SelectCharacterType, (int)Armor.Category.Upper][0];
            }
            pants = DataCache.CurrentPlayerInfo.GetCurrentArmor(UICharacterSelect.SelectCharacterType, Armor.Category.Pants);
            if (pants == null)
            {
                pants = DataCache.m_stringArmor[(int)UICharacterSelect.SelectCharacterType, (int)Armor.Category.Pants][0];
            }
            if (weapon == null)
            {
                weapon = DataCache.m_stringWeapon[(int)UICharacterSelect.SelectCharacterType][0];
            }

            string playerName = string.Empty;
            // The server sends player 1's name and a client sends player 2's name, so the receiver
            // can store it in the opposite slot.
            if (Network.isServer)
            {
                playerName = Global.NetworkPlay1Name;
            }
            else
            {
                playerName = Global.NetworkPlay2Name;
            }
            bool needPasseWord = false;
            // Only the server reports a password, and only when m_lastEffectPassword is non-empty.
            if (Network.isServer && (m_lastEffectPassword != null && m_lastEffectPassword != string.Empty))
            {
                needPasseWord = true;
            }
           
            base.networkView.RPC("RPC_ReceiveNetWorkCharacterInitData", RPCMode.Others,
                characterType, weapon, hat, upper, pants,
                playerName, needPasseWord);
        }
    }
    [RPC]
    private void RPC_ReceiveNetWorkCharacterInitData(int characterType, string weapon,
        string hat, string upper, string pants,
        string playerName, bool needPassword)
    {
        // A server that is no longer in the host-setup state rejects the join by closing every
        // player connection, and creates no character.
        if (Network.isServer && NextState != PanelGroupState.GROUP_MAP_TO_HOST_SET)
        {
            ClosePlayerNetWorkConnect();
            return;
        }
        //新增角色物件
        LevelInfo.Active.CreateMainActorByCharIndex((Global.CharIndex)characterType, m_selectCharacterStarPos);
        // The newly created character is taken to be the last entry of m_currentCharObjects, so
        // CreateMainActorByCharIndex must append it.
        GameObject newCharacter = LevelInfo.Active.m_currentCharObjects[LevelInfo.Active.m_currentCharObjects.Count - 1];

        Vector3 pos = m_selectCharacterStarPos;
        m_networkPlayerTempObject = newCharacter;
        // The remote character is offset from the local start position. A start of (0, 0, 0)
        // places it at (-1, -0.3, 2).
        pos.x -= 1f;
        pos.z += 2f;
        pos.y -= 0.3f;

        newCharacter.transform.position = pos;
        //原點的重設
        Actor m_actorTemp = newCharacter.GetComponent<Actor>();
        if (m_actorTemp)
        {
            // LastPos is reset to the new position so the actor's stored position matches the
            // moved transform.
            m_actorTemp.LastPos = pos;
        }
        newCharacter.transform.eulerAngles = new Vector3(0, m_characterDefaultAngles, 0);

        BaseCharacterAi ai = newCharacter.GetComponent<BaseCharacterAi>();
        // Start is called by hand before the equipment events, so the AI is set up before it
        // creates weapon, hat, upper and pants.
        ai.Start();
        ai.Event_CharacterCreateWeapon(weapon);
        ai.Event_CharacterCreateHat(hat);
        ai.Event_CharacterCreateUpper(upper);
        ai.Event_CharacterCreatePants(pants);

        if (Network.isServer)
        {
            // On the server the joiner's name is stored, the start button is put back on the UI
            // layer, and the special input layer is cleared so the host can start.
            Global.NetworkPlay2Name = playerName;
            startGroupButton.layer = LayerMask.NameToLayer(Global.Ui_Layer);
            UIManager.instance.UnSetSpecialCheckLayer();
            IsServerRemove = false;
        }
        else
        {
            // On the client the panel moves into the host room with the host's name. A non-empty
            // marker in m_lastEffectPassword records that the room has a password.
            NextState = PanelGroupState.GROUP_SEARCH_LIST_TO_HOST_ROOM;
            Global.NetworkPlay1Name = playerName;
            StartGroupMapToHostSet();
            if (needPassword)
            {
                m_lastEffectPassword = "needPassword";
            }
        }
        if (m_lanBS != null)
        {
            // Once both peers know each other, LAN search and broadcast are no longer needed and
            // are stopped.
            m_lanBS.StopAllLANFunction();
        }
        ChangeStartButtonState(StartButtonState.MULIT_START);
        HideWaittingMenu();
        UpdateHosetSetUi();
        UpdateMultiDiffUi(m_MultiPlayer_Host);

        m_isAlreadyLost = false;
    }
    #endregion
    #endregion

    #endregion
    #region 每日獎勵
    /// <summary>
    /// 登入的時候若有每日獎勵的話，必且顯示出來
    /// </summary>
    /// <returns></returns>
    public bool CheckAndShowDailyBonus()
    {
        // The Unity bool test checks that the daily bonus panel exists. A non-negative index means
        // today's reward can be claimed, and that index is saved for HideAndDelDailyBonus to pay
        // out.
        if (m_DailyBonus)
        {
            int index = Global.GetDailyBonusIndex(); //取得現在的天數是否有每日獎勵
            if (index >= 0)
            {
                UpdateDailyBonus(index);
                UpdateDailyBonus(index);
                Global.DailyBonusIndex = index;
                return true;
            }
            else
                return false;
        }
        else
            return false;
    }

    /// <summary>
    /// 載入每日玩家獎勵
    /// </summary>
    /// <param name="idx">目前獎勵的數量</param>
    public void UpdateDailyBonus(int idx)
    {
        //設置所有的圖片樣式
        if (m_bankIconCollect == null)
        {
            // The bank icon object is created once and reused afterwards as the source of reward
            // icon UVs.
            GameObject prefab = Resources.Load("UI/SHOP/Icon_Bank") as GameObject;
            m_bankIconCollect = (GameObject)Object.Instantiate(prefab);
        }

        GameObject item = Resources.Load("UI/SHOP/Item_DailyBonus") as GameObject;
        if (item)
        {
            UIScrollList ScrollList = m_DailyBonus.transform.FindChild("ScrollList").GetComponent<UIScrollList>();
            ScrollList.ClearList(true);
            SimpleSprite BGSprite = m_DailyBonus.transform.FindChild("BG").GetComponent<SimpleSprite>();
            SpriteText TitleString = m_DailyBonus.transform.FindChild("Text_Title").GetComponent<SpriteText>();

            TitleString.Text = DataTables.GetTextDataByID(348, LanguageType);

            BGSprite.Start();
            // The background is sized a few pixels beyond the screen in both directions so that no
            // edge shows.
            BGSprite.PixelSize = new Vector2(Screen.width + 5, Screen.height + 5);
            m_DailyBonus.SetActiveRecursively(true);

            //得到所有的項目
            int i;
            // One row is built per day up to MAX_DAILY_BONUS_ELAPSED_DAY. Only the row at idx
            // shows its background, its star and a ping-pong animation; the other rows hide them.
            for (i = 0; i < Global.MAX_DAILY_BONUS_ELAPSED_DAY; i++)
            {
                GameObject obj = ((GameObject)Object.Instantiate(item));
                if (obj)
                {
                    PackedSprite texture = obj.transform.FindChild("BG").GetComponent<PackedSprite>();
                    PackedSprite icon = obj.transform.FindChild("Icon").GetComponent<PackedSprite>();
                    SpriteText dayText = obj.transform.FindChild("Text_Day").GetComponent<SpriteText>();
                    SpriteText numberText = obj.transform.FindChild("Text_Number").GetComponent<SpriteText>();
                    GameObject star = obj.transform.FindChild("Star").gameObject;
                    if (i == idx)
                    {
                        //以目前的idx來設置目前的項目
                        Animation BGAnim = texture.GetComponent<Animation>();
                        if (BGAnim)
                        {
                            BGAnim.wrapMode = WrapMode.PingPong;
                            BGAnim.Play();
                        }
                        star.SetActiveRecursively(true);
                        texture.SetHideForScroll(false);
                    }
                    else
                    {
                        //將其他全部關閉
                        star.SetActiveRecursively(false);
                        texture.SetHideForScroll(true);
                    }
                    PackedSprite resIcon;
                    Global.CurrencyType tempType = Global.GetDailyBonusCurrencyType(i);
                    int tempNumber = Global.GetDailyBonusCurrencyNumber(i);
                    // The icon tier follows the amount. Coins up to 5000 use Soft_1, up to 30000
                    // use Soft_4, and anything more uses Soft_6, so 10000 coins shows Soft_4. The
                    // other currency uses Hard_1 for up to 1, Hard_4 for up to 5 and Hard_6 above
                    // that.
                    if (tempType == Global.CurrencyType.Coin)
                    {
                        if (tempNumber <= 5000)
                        {
                            resIcon = m_bankIconCollect.transform.FindChild("Soft_1").GetComponent<PackedSprite>();
                        }
                        else if (tempNumber <= 30000)
                        {
                            resIcon = m_bankIconCollect.transform.FindChild("Soft_4").GetComponent<PackedSprite>();
                        }
                        else
                        {
                            resIcon = m_bankIconCollect.transform.FindChild("Soft_6").GetComponent<PackedSprite>();
                        }
                        icon.SetUVs(resIcon.GetUVs());
                    }
                    else
                    {
                        if (tempNumber <= 1)
                        {
                            resIcon = m_bankIconCollect.transform.FindChild("Hard_1").GetComponent<PackedSprite>();
                        }
                        else if (tempNumber <= 5)
                        {
                            resIcon = m_bankIconCollect.transform.FindChild("Hard_4").GetComponent<PackedSprite>();
                        }
                        else
                        {
                            resIcon = m_bankIconCollect.transform.FindChild("Hard_6").GetComponent<PackedSprite>();
                        }
                        icon.SetUVs(resIcon.GetUVs());
                    }

                    string dayString = DataTables.GetTextDataByID(370, LanguageType);
                    //取代dayString的第一個"?"
                    int indexf = dayString.IndexOf("?");
                    if (indexf > -1)
                    {
                        dayString = dayString.Substring(0, indexf) + (i + 1) + dayString.Substring(indexf + 1);
                    }


                    dayText.Text = dayString;
                    numberText.Text = tempNumber.ToString();
                    ScrollList.AddItem(obj);
                }

            }
            // The list scrolls to the current day before positioning its items.
            ScrollList.ScrollToItem(idx, 0);
            ScrollList.PositionItems();
            UIManager.instance.UnlockInput();
            // The special check layer set here stays in force until HideAndDelDailyBonus calls
            // UnSetSpecialCheckLayer.
            UIManager.instance.SetSpecialCheckLayer(Global.UIFG_Layer);
            
        }
    }
    /// <summary>
    /// 設置玩家可以找到每日獎勵
    /// </summary>
    public void HideAndDelDailyBonus()
    {
        int index = Global.DailyBonusIndex;
        // The reward is paid only when an index was recorded and the server date is not "0". In
        // every case the index is reset to -1, so a second call pays nothing.
        if (index >= 0 && Global.ServerDateTime != "0")
        {
            Global.CurrencyType type = Global.GetDailyBonusCurrencyType(index);
            int number = Global.GetDailyBonusCurrencyNumber(index);

            // Coin rewards go to gold, and every other currency type goes to silicon.
            if (type == Global.CurrencyType.Coin)
            {
                DataCache.CurrentPlayerInfo.AddGold(number);
            }
            else
            {
                DataCache.CurrentPlayerInfo.AddSilicon(number);
            }
            Global.SaveDailyBonus(index);
            Global.DailyBonusIndex = -1;
        }
        else
        {
            Global.DailyBonusIndex = -1;
        }
        m_DailyBonus.SetActiveRecursively(false);

        UIManager.instance.UnSetSpecialCheckLayer();
        DelBank();
        UpdateText();
        PlayBeginBGAnimation();
        
    }
    #endregion
    #region IOS的進入恢復狀態
    /// <summary>
    /// 當這個視窗失去焦點的時候
    /// </summary>
    /// <param name="pause"></param>
    void OnApplicationFocus(bool pause)
    {
        // Unity passes true when the application gains focus, so the network teardown below runs
        // when the app comes back to the foreground.
        Debug.Log("OnApplicationFocus:" + pause);

        if (pause)
        {
            NetworkAfterPauseProcess();
        }
    }

    private void NetworkAfterPauseProcess()
    {
        // The teardown is skipped in the macOS and Windows editors, so switching windows while
        // testing does not drop the session.
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
        {
            // Inside a room the player is told the connection ended and is sent back a group.
            // Connections are closed in every state.
            if (NextState == PanelGroupState.GROUP_MAP_TO_HOST_SET ||
                NextState == PanelGroupState.GROUP_SEARCH_LIST_TO_HOST_ROOM) //進入房間候自動移除狀態
            {
                ShowNetworkMessageMenu(DataTables.GetTextDataByID(334, LanguageType));
                ReturnGroup();
            }
            CloseAllNetWorkConnect();
        }
    }
    /// <summary>
    /// 關閉所有連線
    /// </summary>
    private void CloseAllNetWorkConnect()
    {
        if (m_lanBS != null)
        {
            m_lanBS.StopAllLANFunction();
        }
        SearchHostClear();
        // The disconnect waits up to 200 ms to notify connected peers.
        Network.Disconnect(200);
    }
    /// <summary>
    /// 關閉玩家連線
    /// </summary>
    private void ClosePlayerNetWorkConnect()
    {
        foreach (NetworkPlayer player in Network.connections)
        {
            // Each connected player is closed with a disconnection notification, so the remote
            // side receives its disconnect callback.
            Network.CloseConnection(player, true);
        }
    }
    /// <summary>
    /// 在mas連線要移除廣播
    /// </summary>
    private void RemoveAndCloseMasterServerConnect()
    {
        // Removes this host from the master server list so it stops showing up in WAN searches.
        MasterServer.UnregisterHost();
    }
    #endregion
    #region 子選單相關項目
    /// <summary>
    /// 玩家在特效光石觸發的選單
    /// </summary>
    /// <param name="itemId"></param>
    public void ShowIapConfirmSubMenu(string itemId, string itemStr,
        string priceStr, string sureStr)
    {
        // The item id and text are kept on the component for use after confirmation, and the menu
        // is only filled and shown if it exists.
        if (m_IapConfirmSubMenu)
        {
            SpriteText specialComfirmString = m_IapConfirmSubMenu.transform.Find("BG/Text_Confirm").GetComponent<SpriteText>();
            SpriteText specialItemString = m_IapConfirmSubMenu.transform.Find("BG/Text_Item").GetComponent<SpriteText>();
            SpriteText specialPriceString = m_IapConfirmSubMenu.transform.Find("BG/Text_Price").GetComponent<SpriteText>();

            specialItemString.Text = itemStr;
            specialPriceString.Text = priceStr;
            specialComfirmString.Text = sureStr;

            m_iapConfirmItemId = itemId;
            m_iapConfirmItemStr = itemStr;
            PlayShowSubMenuAnimation(m_IapConfirmSubMenu);
        }
    }

    /// <summary>
    /// 玩家在特效光石取消觸發的選單
    /// </summary>
    public void HideIapConfirmSubMenu()
    {
        if (m_IapConfirmSubMenu)
        {
            PlayHideSubMenuAnimation(m_IapConfirmSubMenu);
        }
    }

    /// <summary>
    /// 按了Yes
    /// </summary>
    public void IapConfirmYes()
    {
        HideIapConfirmSubMenu();
    }
    /// <summary>
    /// 按了No
    /// </summary>
    public void IapConfirmNo()
    {
        HideIapConfirmSubMenu();
    }
    /// <summary>
    /// 顯示解除花的介面
    /// </summary>
    /// <param name="enough"></param>
    public void ShowSkillSlotConfirmSubMenu(bool enough)
    {
        if (m_skillSlotUnlockSubMenu)
        {
            SpriteText specialComfirmString = m_skillSlotUnlockSubMenu.transform.Find("BG/Text_Confirm").GetComponent<SpriteText>();
            SpriteText specialPriceString = m_skillSlotUnlockSubMenu.transform.Find("BG/Text_Price").GetComponent<SpriteText>();
            specialPriceString.Text = Global.UNLOCK_SKILL_SLOT_PRICE + "";
            EZScreenPlacement btnYes = m_skillSlotUnlockSubMenu.transform.Find("Yes").GetComponent<EZScreenPlacement>();
            EZScreenPlacement btnNo = m_skillSlotUnlockSubMenu.transform.Find("No").GetComponent<EZScreenPlacement>();
            // When the player can afford the slot, both buttons are shown at -130 and 130.
            // Otherwise the price turns red, Yes is hidden and No is centred.
            if (enough)
            {
                specialPriceString.Color = Color.white;
                specialComfirmString.Text = DataTables.GetTextDataByID(379, LanguageType);
                btnYes.PositionOnScreen(-130, (int)btnYes.screenPos.y, (int)btnYes.screenPos.z);
                btnNo.PositionOnScreen(130, (int)btnNo.screenPos.y, (int)btnNo.screenPos.z);
                btnYes.gameObject.active = true;
            }
            else
            {
                specialPriceString.Color = Color.red;
                specialComfirmString.Text = DataTables.GetTextDataByID(380, LanguageType);
                btnNo.PositionOnScreen(0, (int)btnNo.screenPos.y, (int)btnNo.screenPos.z);
                btnYes.gameObject.active = false;
            }
            PlayShowSubMenuAnimation(m_skillSlotUnlockSubMenu);
        }
    }
    /// <summary>
    /// 按了鎖住的技能欄
    /// </summary>
    public void UnlockSkillSlot()
    {
        // The check uses the real silicon total against UNLOCK_SKILL_SLOT_PRICE, so it decides
        // which form of the confirm menu appears.
        ShowSkillSlotConfirmSubMenu(DataCache.CurrentPlayerInfo.GetRealSilicon() >= Global.UNLOCK_SKILL_SLOT_PRICE);
    }
    /// <summary>
    /// 隱藏解除花的介面
    /// </summary>
    public void HideSkillSlotConfirmSubMenu()
    {
        if (m_skillSlotUnlockSubMenu)
        {
            PlayHideSubMenuAnimation(m_skillSlotUnlockSubMenu);
        }
    }

    /// <summary>
    /// 按了解除的按鈕
    /// </summary>
    public void SkillSlotConfirmYes()
    {
        HideSkillSlotConfirmSubMenu();
        // Nothing changes unless SubSilicon reports that the price was deducted.
        if (DataCache.CurrentPlayerInfo.SubSilicon(Global.UNLOCK_SKILL_SLOT_PRICE))
        {
            DataCache.CurrentPlayerInfo.SetSkillSlotUnlock(UICharacterSelect.SelectCharacterType);
            FlurryManager.LogEventWithPara("SpendGems", string.Empty, "BuySkillSlot");
            //若花費成功則開始解除
            GameObject itemHardPrefab = Resources.Load("UI/SHOP/EquipSlot_Skill") as GameObject;
            GameObject item = ((GameObject)Object.Instantiate(itemHardPrefab));
            // The last skill slot, at index MAX_EQUIPPED_SKILL - 1, is removed and a new empty
            // slot is built for that index and appended, so it takes the same last position.
            m_selectSkillScrollListDown.RemoveItem(Global.MAX_EQUIPPED_SKILL - 1, true);
            UpdateSelectSkillButtonDown(string.Empty, item, Global.MAX_EQUIPPED_SKILL - 1);
            
            m_selectSkillScrollListDown.AddItem(item);
            m_selectSkillScrollListDown.ScrollToItem(0, 0);

            // If the character still has a free slot, the first free one is made the active
            // selection button.
            int slot = DataCache.CurrentPlayerInfo.GetEquippedSkillCount(SelectCharacterType);
            if (slot < Global.MAX_EQUIPPED_SKILL)
            {
                SetSelectSkillActiveButton(slot);
            }
            UpdateText();
        }
    }
    /// <summary>
    /// 按了取消的按鈕
    /// </summary>
    public void SkillSlotConfirmNo()
    {
        HideSkillSlotConfirmSubMenu();
    }
    #endregion
    #region 未使用功能
    /// <summary>
    /// 檢查Tapjoy廣告開關
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetServerSwitchFlagTapjoy()
    {
        //打開Tapjoy的廣告開關 -> 減少或後台數值設為0時Tapjoy廣告開關為false
        if (DataCache.CurrentPlayerInfo != null &&
            DataCache.CurrentPlayerInfo.AdSwitchTapjoy == 0)
        {
            WWW httpRequest;
            httpRequest = new WWW(Global.AdSwitchTapjoyInfoUrl);

            yield return httpRequest;

            if (httpRequest.isDone)
            {
                //判斷 是否為 1
                Debug.Log("ServerSwitchTapjoyFlag:" + httpRequest.text);
                if (httpRequest.text == "1")
                {
                    DataCache.CurrentPlayerInfo.AdSwitchTapjoy = 1;
                }
            }
        }
    }
    /// <summary>
    /// 檢查伺服器時間
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetServerTime()
    {
        WWW httpRequest;
        httpRequest = new WWW(Global.ServerDateUrl);

        yield return httpRequest;

        if (httpRequest.isDone)
        {
            // The server date is stored together with the local Time.time at that moment, so later
            // code can measure elapsed time from this point.
            Global.ServerDateTime = httpRequest.text;
            Global.LocalTime = Time.time;
            Debug.Log("Date:TimeStamp: " + Global.ServerDateTime + ", Parsed date: " + Global.GetRealDate() + ", bonus index: " +  Global.GetDailyBonusIndex());
        }
    }

    #endregion

    #region 回到主選單的訊息表
    /// <summary>
    /// 顯示是否回到主選單的訊息
    /// </summary>
    public void ShowGoToMainMenuConfirm()
    {
        // The menu is activated before its text is set and the show animation plays.
        m_SM_GoToMainMenu.SetActiveRecursively(true);
        SpriteText text = m_SM_GoToMainMenu.transform.FindChild("BG/Text").GetComponent<SpriteText>();
        text.Text = DataTables.GetTextDataByID(386, LanguageType);
        PlayShowSubMenuAnimation(m_SM_GoToMainMenu);
    }
    /// <summary>
    /// 隱藏回到主選單的訊息
    /// </summary>
    public void HideGoToMainMenuConfirm()
    {
        PlayHideSubMenuAnimation(m_SM_GoToMainMenu);
    }
    /// <summary>
    /// 按了yes 回到選單
    /// </summary>
    public void GoToMainMenu()
    {
        ReturnToMainMenu();
    }
    #endregion
    #region 藍色字體
    /// <summary>
    /// 取得能力列表
    /// </summary>
    /// <param name="equipName"></param>
    /// <param name="equipType"></param>
    /// <returns></returns>
    public string GetDescriptionTextId(string equipName, Actor.EquipEnum equipType)
    {
        string nameString = string.Empty;
        // Skill names made of four parts joined by '_' drop their third part before the lookup, so
        // "a_b_c_d" becomes "a_b_d". Other equipment uses its name as it is.
        if (equipType == Actor.EquipEnum.EquipSkill)
        {
            //技能列表
            string[] s = equipName.Split('_');
            if (s.Length == 4)
            {
                nameString = s[0] + "_" + s[1] + "_" + s[3];
            }
        }
        else
        {
            nameString = equipName;
        }
        
        // Names that are not in m_blueDescription return an empty string, never null.
        if (m_blueDescription.ContainsKey(nameString))
        {
            return m_blueDescription[nameString];
        }
        else
        {
            return string.Empty;
        }
    }
    #endregion
}
