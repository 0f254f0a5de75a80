/*
 * Handles the shop screen's editing of skill and facility slots, switching between weapon and
 * outfit tabs, the quit dialog, and the multiplayer host and search flow. Sub-menus open and close
 * through PlayShowSubMenuAnimation and PlayHideSubMenuAnimation, which also switch a shared input
 * mask and the UIManager special check layer. Multiplayer methods branch on m_MultiState, which is
 * LAN or WAN. Hosting starts a Unity Network server and then either LAN broadcasting or a
 * MasterServer registration. Searching fills Global.LocalSerachServerInfoList or queries
 * MasterServer, and CheckSearchReslut turns the results into the search list. One password panel
 * serves both host-name search and password entry, chosen by m_isSearchName and m_isJoinPassWord.
 */
using System;
using UnityEngine;
using StriveEnums;

public partial class UIShop:MonoBehaviour
{
	/// <summary>
	/// Replaces the skill in the selected slot when that slot already exists, and appends
	/// otherwise. It then moves the selection to the next slot while slots remain.
	/// </summary>
	void EquipSkill(string name)
	{
		// The count is read before the set or add, so the later room check uses the count from
		// before this equip.
		int skillCount = DataCache.CurrentPlayerInfo.GetEquippedSkillCount(UIShop.SelectCharacterType);
		if(m_CurSelectSkillIndex < skillCount)
		{
			DataCache.CurrentPlayerInfo.SetEquippedSkill(UIShop.SelectCharacterType,m_CurSelectSkillIndex,name);
		}
		else
		{
			DataCache.CurrentPlayerInfo.AddEquippedSkill(UIShop.SelectCharacterType,name);
		}
		
		int maxSolt = Global.MAX_EQUIPPED_SKILL;
		// While the special slot is locked, one fewer slot is usable, so the limit drops by one.
		if(!DataCache.CurrentPlayerInfo.IsSkillSlotUnlock(UICharacterSelect.SelectCharacterType))
		{
			maxSolt--; //not special skill active,Need reserved one SKillItem
		}
		// For example, with maxSolt at 3: a count of 1 before equipping passes 1 < 2 and the
		// selection advances to the next slot. A count of 2 fails the check, and the selection
		// stays on the last slot.
		if(skillCount < maxSolt -1)
		{
			SetSelectSkillActiveButton(m_CurSelectSkillIndex + 1);
		}
		UpdateSelectSkillAllButton();
	}

	/// <summary>
	/// Removes the skill at the index. The count is then read again, so the selection lands on the
	/// first empty slot. For example, deleting one of three skills leaves a count of 2 and selects
	/// slot 2, provided 2 &lt; MAX_EQUIPPED_SKILL - 1.
	/// </summary>
	void CancelEquipSkill(int index)
	{
		DataCache.CurrentPlayerInfo.DelEquippedSkill(UIShop.SelectCharacterType,index);
		int skillCount = DataCache.CurrentPlayerInfo.GetEquippedSkillCount(UIShop.SelectCharacterType);
		if(skillCount < Global.MAX_EQUIPPED_SKILL -1)
			SetSelectSkillActiveButton(skillCount);
		UpdateSelectSkillAllButton();
	}
	
	void SelectEquipSkillPos(int index)
	{
		SetSelectSkillActiveButton(index);
		UpdateSelectSkillAllButton();
	}

	/// <summary>
	/// Choosing a facility slot both marks it as selected and opens the list of facilities that can
	/// go in it.
	/// </summary>
	void SelectFacilitiesPos(int index)
	{
		SetSelectFacilitiesActiveButton(index);
		ShowEquipFacilities();
	}

	/// <summary>
	/// Writes the chosen type into the selected slot for the current character, redraws the slots,
	/// re-marks the same slot and closes the list.
	/// </summary>
	void EquipFacilities(int type)
	{
		DataCache.CurrentPlayerInfo.SetFacilitiesPosType(m_CurSelectFacilitiesIndex,type,(int)(UICharacterSelect.SelectCharacterType));
		UpdateSelectFacilities();
		SetSelectFacilitiesActiveButton(m_CurSelectFacilitiesIndex);
		HideEquipFacilities();
	}

	void CancelFacilities(int index)
	{
		// Writing -1 as the type clears that slot for the current character.
		DataCache.CurrentPlayerInfo.SetFacilitiesPosType(index,-1,(int)(UICharacterSelect.SelectCharacterType));
		UpdateSelectFacilities();
		// If the cleared slot was the selected one, FindFacilitiesActiveButton chooses a new
		// selection. Otherwise the current selection is re-marked after the redraw.
		if(m_CurSelectFacilitiesIndex == index)
		{
			FindFacilitiesActiveButton();
		}
		else
		{
			SetSelectFacilitiesActiveButton(m_CurSelectFacilitiesIndex);
		}
	}
	
	/// <summary>
	/// Clears the static Active reference, so code that reads UIShop.Active after this object is
	/// destroyed sees null.
	/// </summary>
	public void OnDestroy()
	{
		UIShop.Active = null;
	}

	/// <summary>
	/// Does nothing unless the object exists and has a UIPanel. On success it also shows the mask
	/// and limits input checks to UIFG_Layer until the hide counterpart releases them.
	/// </summary>
	public void PlayShowSubMenuAnimation(GameObject subMenu)
	{
		if(subMenu)
		{
			UIPanel subPanel = subMenu.GetComponent<UIPanel>();
			if(subPanel)
			{
				subPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
				SetBgBlur(true);
				UIManager.instance.SetSpecialCheckLayer(Global.UIFG_Layer);
				m_SubMenuMask.SetActiveRecursively(true);
			}
		}
	}
	
	public void PlayHideSubMenuAnimation(GameObject subMenu)
	{
		if(subMenu)
		{
			UIPanel subPanel = subMenu.GetComponent<UIPanel>();
			if(subPanel)
			{
				subPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
				SetBgBlur(false);
				// While the start button is in the MULIT_CHANCEL state, the special input layer
				// stays set after the panel closes.
				if(!IsNeedStillLockInput())
				{
					UIManager.instance.UnSetSpecialCheckLayer();
				}
				m_SubMenuMask.SetActiveRecursively(false);
			}
		}
	}
	
	public void SetBgBlur(bool value)
	{
	}
	
	//quit game submenu
	void InitQuitGameSubMenu()
	{
		// Must run before ShowQuitGameSubmenu and QuitGameCancell, since both use
		// m_quieGameSubmenuObj.
		m_quieGameSubmenuObj = m_quieGameSubmenu;
		m_quieGameSubmenuObj.SetActiveRecursively(false);
	}
	
	public void QuitGameCancell()
	{
		// The object is switched off straight after the dismiss transition begins.
		PlayHideSubMenuAnimation(m_quieGameSubmenuObj);
		m_quieGameSubmenuObj.SetActiveRecursively(false);
	}
	
	public void QuitGame()
	{
		Application.Quit();
	}
	
	public void ShowQuitGameSubmenu()
	{
		// The sub-menu is activated before its child text is looked up and before the show
		// transition starts.
		m_quieGameSubmenuObj.SetActiveRecursively(true);
		SpriteText msg = m_quieGameSubmenuObj.transform.FindChild("BG/Text").GetComponent<SpriteText>();
		msg.Text = DataTables.GetTextDataByID(286,LanguageType);
		PlayShowSubMenuAnimation(m_quieGameSubmenuObj);
	}

	/// <summary>
	/// Ignored while the shop panel is transitioning. Weapon_A becomes Weapon_B, and any other
	/// type, Weapon_B included, becomes Weapon_A. The choice is remembered in
	/// m_LastSelectWeaponType and passed to LevelInfo when one is active, and then the weapon panel
	/// is rebuilt.
	/// </summary>
	public void ChangeSelectEquipWeapon()
	{
		if(m_ShopPanel.IsTransitioning) return;

		if(m_SelectEquipType == SelectEquipType.Weapon_A)
		{
			m_SelectEquipType = SelectEquipType.Weapon_B;
		}
		else
		{
			m_SelectEquipType = SelectEquipType.Weapon_A;
		}
		
		m_LastSelectWeaponType = m_SelectEquipType;
		if(LevelInfo.Active)
		{
			LevelInfo.Active.ChangeEquip();
		}
		InitWeaponPanel();
	}

	/// <summary>
	/// The outfit list is rebuilt only when the tab actually changes, so tapping the current tab
	/// again does nothing.
	/// </summary>
	public void ChangeSelectEquipForHat()
	{
		if(m_ShopPanel.IsTransitioning) return;
		
		if(m_SelectEquipType != SelectEquipType.Outfits_Hat)
		{
			m_SelectEquipType = SelectEquipType.Outfits_Hat;
			InitOutfits();
		}	
	}

	public void ChangeSelectEquipForPants()
	{
		if(m_ShopPanel.IsTransitioning) return;
		
		if(m_SelectEquipType != SelectEquipType.Outfits_Pants)
		{
			m_SelectEquipType = SelectEquipType.Outfits_Pants;
			InitOutfits();
		}				
	}

	public void ChangeSelectEquipForTorso()
	{
		if(m_ShopPanel.IsTransitioning) return;
		
		if(m_SelectEquipType != SelectEquipType.Outfits_Torso)
		{
			m_SelectEquipType = SelectEquipType.Outfits_Torso;
			InitOutfits();
		}
	}

	/// <summary>
	/// First turns off all three highlight objects, then turns on the one that matches the selected
	/// outfit tab. For any non-outfit type all three stay off.
	/// </summary>
	public void UpdateOutfitSubMenuChange()
	{
		GameObject hatLight = m_OutfitsPanel.transform.FindChild("Hat/Light").gameObject;
		GameObject pantsLight = m_OutfitsPanel.transform.FindChild("Pants/Light").gameObject;
		GameObject torsoLight = m_OutfitsPanel.transform.FindChild("Torso/Light").gameObject;

		hatLight.SetActiveRecursively(false);
		pantsLight.SetActiveRecursively(false);
		torsoLight.SetActiveRecursively(false);

		switch(m_SelectEquipType)
		{
		case SelectEquipType.Outfits_Hat:
		{
			hatLight.SetActiveRecursively(true);
			break;
		}
		case SelectEquipType.Outfits_Pants:
		{
			pantsLight.SetActiveRecursively(true);
			break;
		}
		case SelectEquipType.Outfits_Torso:
		{
			torsoLight.SetActiveRecursively(true);
			break;
		}

		}
	}
	
	/// <summary>
	/// An owned weapon is equipped. Every other status, Equipped included, opens the preview.
	/// </summary>
	public void TapWeaponItem(string weaponName)
	{
		PlayerInfo.EquipmentStatus es = DataCache.CurrentPlayerInfo.GetEquipStatus(weaponName);
		switch(es)
		{
		case PlayerInfo.EquipmentStatus.Owned:
		{
			EquipWeapon(weaponName);
			break;
		}
		default:
			ShowWeaponPreview(weaponName);
			break;
		}
	}

	/// <summary>
	/// An owned outfit is equipped, and an equipped one is ignored. Any other status opens the
	/// outfit sub-menu.
	/// </summary>
	public void TapOutfitsItem(string outfitsName)
	{
		PlayerInfo.EquipmentStatus es = DataCache.CurrentPlayerInfo.GetEquipStatus(outfitsName);
		switch(es)
		{
		case PlayerInfo.EquipmentStatus.Owned:
		{
			EquipOutfites(outfitsName);
			break;
		}
		case PlayerInfo.EquipmentStatus.Equipped:
			break;
		default:
			ShowOutfitesSubMenu(outfitsName);
			break;
		}
	}

	/// <summary>
	/// Gunner switches to Explode, and any other character switches to Gunner. Both static
	/// selections are updated before the shop scene is reloaded, and then all network connections
	/// are closed.
	/// </summary>
	public void SwitchCharacter()
	{
		Global.CharIndex changeTo =  Global.CharIndex.Gunner;
		if(SelectCharacterType == Global.CharIndex.Gunner)
		{
			changeTo = Global.CharIndex.Explode;
		}
		else
		{
			changeTo = Global.CharIndex.Gunner;
		}
		
		UICharacterSelect.SelectCharacterType = changeTo;
		SelectCharacterType = changeTo;
		
		Global.LoadScene(Global.ShopSceneName);
		CloseAllNetWorkConnect();
	}

	//Lan Set
	public void ShowLanHostSetting()
	{
		// The mode must be set before ShowHostSetUI, because StartMulitHost chooses between LAN
		// and WAN hosting from it.
		m_MultiState = MultiState.LAN;
		PlayHideSubMenuAnimation(m_SM_LanNaming);
		ShowHostSetUI();
	}

	
	//Wan Set
	public void ShowWanHostSetting()
	{
		m_MultiState = MultiState.WAN;
		PlayHideSubMenuAnimation(m_SM_Naming);
		ShowHostSetUI();
	}	
	/// <summary>
	/// Closes the naming menu and the mission select, shows the search-waiting view, starts a WAN
	/// search, and records the last typed name as the second player's name.
	/// </summary>
	public void ShowWanSearch()
	{
		m_MultiState = MultiState.WAN;
		PlayHideSubMenuAnimation(m_SM_Naming);
		PlayMissionSelectAnimDismiss();
		StartGroupMapToSearchWaitting();
		StartNetworkSearch();
		Global.NetworkPlay2Name = m_lastInputName;
	}

	public void ShowLanSearch()
	{
		m_MultiState = MultiState.LAN;
		PlayHideSubMenuAnimation(m_SM_LanNaming);
		PlayMissionSelectAnimDismiss();
		StartGroupMapToSearchWaitting();
		StartNetworkSearch();
		Global.NetworkPlay2Name = m_lastInputName;
	}

	
	//Both
	public void ShowSearch()
	{
		// Runs the search again in the current mode. If the mode is neither WAN nor LAN, it only
		// dismisses the search list.
		PlaySearchListAnimDismiss();
		if(m_MultiState == MultiState.WAN)
		{
			ShowWanSearch();
		}
		else if(m_MultiState == MultiState.LAN)
		{
			ShowLanSearch();
		}
	}
	
	public void ShowSearchInput()
	{
		PlaySearchListAnimDismiss();
		// Setting this flag makes the shared password panel act as a host-name search box.
		m_isSearchName = true;
		ShowPassWordInputMenu();
	}

	//Set Host UI
	public void ShowHostSetUI()
	{
		// Everything below runs only if the server started. On failure StartMulitHost has already
		// shown an error message and the host UI stays hidden.
		if(StartMulitHost())
		{
			HideWaveLevelText();
			m_MultiPlayer_Host.SetActiveRecursively(true);
			StartGroupMapToHostSet();
			NextState = PanelGroupState.GROUP_MAP_TO_HOST_SET;
			ChangeStartButtonState(StartButtonState.MULIT_DONE);
			Global.NetworkPlay1Name = DataCache.CurrentPlayerInfo.GetPlayerName();
			
			Global.NetworkPlay2Name = string.Empty;
			// StartMulitHost redrew the panel before the button state changed and the second name
			// was cleared, so the panel is redrawn again here.
			UpdateHosetSetUi();
		}
	}

	/// <summary>
	/// Once more than 2 seconds have passed since the last flip, each call toggles whether the
	/// second player's name text is hidden. Repeated calls therefore make it blink while
	/// m_needUpdateHostWaiting is set.
	/// </summary>
	void UpdateHostWaitingText()
	{
		if(m_needUpdateHostWaiting && m_UpdateHostWaitingText!=null && Time.time - m_lastUpdateHostWaitingTime > 2.0f)
		{
			m_UpdateHostWaitingText.Hide(!m_UpdateHostWaitingText.IsHidden());
			m_lastUpdateHostWaitingTime = Time.time;
		}
	}
	public void UpdateHosetSetUi()
	{
		UIRadioBtn ub1 = m_MultiPlayer_Host.transform.FindChild("Buttons/Button1").GetComponent<UIRadioBtn>();
		UIRadioBtn ub2 = m_MultiPlayer_Host.transform.FindChild("Buttons/Button2").GetComponent<UIRadioBtn>();
		UIRadioBtn ub3 = m_MultiPlayer_Host.transform.FindChild("Buttons/Button3").GetComponent<UIRadioBtn>();
		UIRadioBtn ub4 = m_MultiPlayer_Host.transform.FindChild("Buttons/Button4").GetComponent<UIRadioBtn>();
		UIRadioBtn ub5 = m_MultiPlayer_Host.transform.FindChild("Buttons/Button5").GetComponent<UIRadioBtn>();
		// All five difficulty buttons are disabled, so on this panel they only display a value.
		ub1.controlIsEnabled = false;
		ub2.controlIsEnabled = false;
		ub3.controlIsEnabled = false;
		ub4.controlIsEnabled = false;
		ub5.controlIsEnabled = false;
		
		GameObject m_P1BarObj = m_MultiPlayer_Host.transform.FindChild("HighScore/NameBar_Player1").gameObject;
		GameObject m_P2BarObj = m_MultiPlayer_Host.transform.FindChild("HighScore/NameBar_Player2").gameObject;
		GameObject m_P2WaitObj = m_MultiPlayer_Host.transform.FindChild("Hosting").gameObject;
		GameObject m_DifObj = m_MultiPlayer_Host.transform.FindChild("Buttons").gameObject;
		GameObject m_DiffTextObj = m_MultiPlayer_Host.transform.FindChild("Difficulty").gameObject;
		
		UIRadioBtn rd = m_MultiPlayer_Host.transform.FindChild("HighScore/NameBar_Player1/Lock").GetComponent<UIRadioBtn>();					
		SpriteText n1 = m_MultiPlayer_Host.transform.FindChild("HighScore/NameBar_Player1/Text_Name").GetComponent<SpriteText>();
		
		UIButton btn = m_MultiPlayer_Host.transform.FindChild("HighScore/NameBar_Player2/Button_Remove").GetComponent<UIButton>();
		SpriteText n2 = m_MultiPlayer_Host.transform.FindChild("HighScore/NameBar_Player2/Text_Name").GetComponent<SpriteText>();
		// The second player's name text becomes the blinking target for UpdateHostWaitingText.
		m_UpdateHostWaitingText =  n2;
		PackedSprite state = m_MultiPlayer_Host.transform.FindChild("HighScore/NameBar_Player2/Icon").GetComponent<PackedSprite>();				
		SpriteText pState = m_MultiPlayer_Host.transform.FindChild("Hosting/Text").GetComponent<SpriteText>();					
		
		pState.Text = DataTables.GetTextDataByID(326,LanguageType);
		
		n1.Text = Global.NetworkPlay1Name;
		n2.Text = Global.NetworkPlay2Name;
		
		SpriteText levelTextSprite = m_DiffTextObj.transform.FindChild("Text_level").GetComponent<SpriteText>();
		SpriteText mapTextSprite = m_DiffTextObj.transform.FindChild("Text_Map").GetComponent<SpriteText>();
		SpriteText numberTextSprite = m_DiffTextObj.transform.FindChild("Text_num").GetComponent<SpriteText>();
		levelTextSprite.Text = DataTables.GetTextDataByID(422,LanguageType);
		mapTextSprite.Text = DataTables.GetTextDataByID(399,LanguageType);
		// The mission number is shown one-based, so mission index 0 appears as 1.
		numberTextSprite.Text = (SELECT_MISSION_INDEX + 1).ToString();
		
		// The lock icon appears only when StartMulitHost recorded a non-empty password for the
		// room.
		if(m_lastEffectPassword != null && m_lastEffectPassword != string.Empty)
		{
			rd.gameObject.SetActiveRecursively(true);
			rd.SetState(0);
			rd.Hide(false);			
		}
		else
		{
			rd.Hide(true);
		}
		
		switch(m_StartButtonState)
		{
		// MULIT_DONE shows both name bars, with the waiting text in the second bar, and starts the
		// blink timer from now.
		case StartButtonState.MULIT_DONE:
		{
			m_DifObj.SetActiveRecursively(true);
			m_P1BarObj.SetActiveRecursively(true);
			m_P2BarObj.SetActiveRecursively(true);
			m_P2WaitObj.SetActiveRecursively(false);
			
			n2.Text = DataTables.GetTextDataByID(326,LanguageType);
			state.Hide(false);
			rd.controlIsEnabled = false;
			btn.Hide(true);
			
			
			m_needUpdateHostWaiting = true;
			m_lastUpdateHostWaitingTime = Time.time;
			break;
		}
		// MULIT_CHANCEL hides the second player's bar and stops the blinking.
		case StartButtonState.MULIT_CHANCEL:
		{
			m_DifObj.SetActiveRecursively(true);
			m_P1BarObj.SetActiveRecursively(true);
			m_P2BarObj.SetActiveRecursively(false);
			m_needUpdateHostWaiting = false;
			break;
		}
		// MULIT_START shows both bars and stops the blinking. Only the server sees the button that
		// removes the second player.
		case StartButtonState.MULIT_START:
		{
			m_P1BarObj.SetActiveRecursively(true);
			m_P2BarObj.SetActiveRecursively(true);
			m_DifObj.SetActiveRecursively(true);
			state.Hide(true);
			if(Network.isServer)
			{
				btn.Hide(false);
			}
			else
			{
				btn.Hide(true);
			}
			m_needUpdateHostWaiting = false;
			n2.Hide(false);
			break;
		}
		}
		
	}
	
	void HideInputPasswordLastMenu()
	{
		if(m_MultiState == MultiState.WAN)
		{	
			PlayHideSubMenuAnimation(m_SM_Naming);
		}
		else if(m_MultiState == MultiState.LAN)
		{
			PlayHideSubMenuAnimation(m_SM_LanNaming);
		}
	}
	
	void ShowInputPasswordLastMenu()
	{
		if(m_MultiState == MultiState.WAN)
		{
			UpdateWanLock();
			PlayShowSubMenuAnimation(m_SM_Naming);
		}
		else if(m_MultiState == MultiState.LAN)
		{
			UpdateLanLock();
			PlayShowSubMenuAnimation(m_SM_LanNaming);
		}
	}
	
	/// <summary>
	/// Closes the naming menu for the current mode and opens the password panel. The panel's title
	/// and starting text depend on whether it is being used for search or for a password.
	/// </summary>
	void ShowPassWordInputMenu()
	{
		HideInputPasswordLastMenu();
		
		PlayShowSubMenuAnimation(m_SM_Password);
		
		
		UITextField passWord = m_SM_Password.transform.FindChild("NameBar").GetComponent<UITextField>();
		SpriteText message = m_SM_Password.transform.FindChild("NameBar/Text_Incorrect").GetComponent<SpriteText>();

		SpriteText title = m_SM_Password.transform.FindChild("NameBar/Text_Title").GetComponent<SpriteText>();
		
		message.Hide(true);
		// The last password is taken from Global.RoomPassword, so a password that was already set
		// appears again.
		if(Global.RoomPassword == string.Empty)
		{
			m_lastPasswordName = string.Empty;
		}
		else
		{
			m_lastPasswordName = Global.RoomPassword;
		}
		
		if(m_isSearchName)
		{
			title.Text = DataTables.GetTextDataByID(366,LanguageType);
			passWord.Text = m_lastSearchName;
		}
		else
		{
			title.Text = DataTables.GetTextDataByID(344,LanguageType);
			passWord.Text = m_lastPasswordName;
		}
		
		// Focusing the field clears it. Committing it goes to InputPasswordLostFouces, and typed
		// input passes through InputValidator.
		passWord.AddFocusDelegate(InputPasswordGetFouces);
		passWord.AddCommitDelegate(InputPasswordLostFouces);
		passWord.SetValidationDelegate(InputValidator);
	}
	
	/// <summary>
	/// In search mode, closing the panel only clears the flag. In password mode it also drops the
	/// password and returns to the naming menu.
	/// </summary>
	void HidePassWordInputMenu()
	{
		PlayHideSubMenuAnimation(m_SM_Password);

		if(m_isSearchName)
		{
			m_isSearchName = false;
			return;
		}
		
		m_lastPasswordName = string.Empty;
		Global.RoomPassword = string.Empty;
		m_isJoinPassWord = false;
		
		ShowInputPasswordLastMenu();
	}
	
	void InputPasswordGetFouces(UITextField field)
	{
		field.Text = string.Empty;
	}
	
	/// <summary>
	/// Committing an empty field puts back the previous search name or password. A non-empty entry
	/// replaces that stored value.
	/// </summary>
	void InputPasswordLostFouces(IKeyFocusable control)
	{
		string name  = control.Content;
		if(name== null || name == string.Empty) 
		{
			int step = 0;
			if(m_isSearchName)
			{
				control.SetInputText(m_lastSearchName,ref step);
			}
			else
			{
				control.SetInputText(m_lastPasswordName,ref step);
			}
		}
		else
		{
			if(m_isSearchName)
			{
				m_lastSearchName = name;
			}
			else
			{
				m_lastPasswordName = name;
			}
		}
	}
	
	/// <summary>
	/// Three outcomes are possible: run a host-name search, save the typed text as the room
	/// password while setting up a host, or compare it with the password of the room being joined.
	/// </summary>
	void ConfimPassword()
	{
		PlayHideSubMenuAnimation(m_SM_Password);
		if(m_isSearchName)
		{
			StartGroupMapToSearchWaitting();
			StartNetworkSearch();
			Global.NetworkPlay2Name = m_lastInputName;
			m_isSearchName = false;
		}
		else
		{
			if(!m_isJoinPassWord)
			{
				Global.RoomPassword = m_lastPasswordName;
				ShowInputPasswordLastMenu();
				UpdateHosetSetUi();
			}
			else
			{
				// The comparison ignores case, to match the host, which stores its
				// incomingPassword in upper case.
				if(m_lastPasswordName.ToUpper() == connectPassword.ToUpper())
				{
					StartSearchListToConnecting();
					if(m_MultiState == MultiState.LAN)
					{
						// For LAN, the client connects straight to the IP and port taken from the
						// chosen list entry.
						Network.Connect(connectIP, connectPort, connectPassword);
					}
					else
					{
						// For WAN, the chosen host is found by GUID in the last polled
						// MasterServer list and then connected to.
						HostData[] hostDataArray = MasterServer.PollHostList();
						if(hostDataArray != null)
						{
							for(int i=0; i < hostDataArray.Length; i++)
							{
								if(hostDataArray[i].guid == connectGUID)
								{
									Network.Connect(hostDataArray[i], connectPassword);
								}
							}
						}
					}
				}
				else
				{
					ShowNetworkMessageMenu(DataTables.GetTextDataByID(336,LanguageType));
				}
			}
			// Both flags are reset after either the host path or the join path.
			m_isJoinPassWord = false;
			m_isSearchName = false;
		}
	}
	
	void ShowNetworkMessageMenu(string msg)
	{
		SpriteText status = m_SM_MultiPlayerMessage.transform.FindChild("ResultStr").GetComponent<SpriteText>();
		status.Text = msg;
		PlayShowSubMenuAnimation(m_SM_MultiPlayerMessage);
	}
	
	void HideNetworkMessageMenu()
	{
		PlayHideSubMenuAnimation(m_SM_MultiPlayerMessage);
	}
	
	/// <summary>
	/// Stores the room password in upper case as the server's incoming password, and records it for
	/// the lock icon. It then starts a server for MAX_NETWORK_PLAYER_NUM - 1 connections, with NAT
	/// off for LAN and on for WAN. It returns false after showing an error if the server fails to
	/// start.
	/// </summary>
	bool StartMulitHost()
	{
		if(m_MultiState == MultiState.LAN)
		{
			Network.incomingPassword = Global.RoomPassword.ToUpper();
			m_lastEffectPassword = Global.RoomPassword;
			NetworkConnectionError netError = Network.InitializeServer(Global.MAX_NETWORK_PLAYER_NUM-1,Global.GameListenPort,false);
			if(netError == NetworkConnectionError.NoError)
			{
				StartLanBroadCasting();
			}
			else
			{
				ShowNetworkMessageMenu(DataTables.GetTextDataByID(369,LanguageType));
				return false;
			}
		}
		else if(m_MultiState == MultiState.WAN)
		{
			Network.incomingPassword = Global.RoomPassword.ToUpper();
			m_lastEffectPassword = Global.RoomPassword;
			NetworkConnectionError netError = Network.InitializeServer(Global.MAX_NETWORK_PLAYER_NUM-1,Global.GameListenPort,true);
			if(netError == NetworkConnectionError.NoError)
			{
				MasterServer.updateRate = 0;
				if(m_MultiType == MultiType.ENDLESS)
				{
					// In endless mode the host registers under the game name plus version. The
					// comment field holds the password and the difficulty, joined by "|".
					MasterServer.RegisterHost(Global.GAMENAME+Global.VERSION,
					                          DataCache.CurrentPlayerInfo.GetPlayerName().ToUpper(), 
					                          Global.RoomPassword +"|"+ MultiDiffLeve);
				}
				else
				{
					// In mission mode the type name also carries "MISSION" and the mission index,
					// so only clients that search for the same mission find this host.
					MasterServer.RegisterHost(Global.GAMENAME+Global.VERSION+"MISSION"+SELECT_MISSION_INDEX,
					                          DataCache.CurrentPlayerInfo.GetPlayerName().ToUpper(), 
					                          Global.RoomPassword +"|"+ SELECT_MISSION_INDEX);
				}
				Debug.Log("Global.GAMENAME:" + Global.GAMENAME + "Global.VERSION:" + Global.VERSION + "PlayerNmae:" + DataCache.CurrentPlayerInfo.GetPlayerName().ToUpper());
			}
			else
			{
				ShowNetworkMessageMenu(DataTables.GetTextDataByID(369,LanguageType));
				return false;
			}
		}
		
		// This point is also reached when the mode is neither LAN nor WAN, and the method then
		// returns true without starting a server.
		UpdateHosetSetUi();
		return true;
	}
	
	/// <summary>
	/// Tears down the temporary network player, any LAN broadcasting or MasterServer registration,
	/// and the connection, then returns the host panel to MULIT_DONE.
	/// </summary>
	void ChancelMulitHost()
	{	
		DestroyNetworkPlayerTemp();
		if(m_MultiState == MultiState.LAN)
		{
			if(m_lanBS != null) m_lanBS.StopAllLANFunction();
			
			if(Network.isServer)
			{
				Global.LocalSerachServerInfoList.Clear();
			}
			else
			{
				Global.LocalSerachServerInfoList.Clear();
			}
			
			ClosePlayerNetWorkConnect();
		}
		else
		{
			if(Network.isServer)
			{
				MasterServer.UnregisterHost();
			}
			else
			{
				MasterServer.ClearHostList();
			}
			ClosePlayerNetWorkConnect();
		}
		HideWaittingMenu();
		ChangeStartButtonState(StartButtonState.MULIT_DONE);
	}
	
	void ShowWaittingMenu(string waitStr)
	{
		GameObject waiting = m_MultiPlayer_Host.transform.FindChild("Hosting").gameObject;
		SpriteText n = m_MultiPlayer_Host.transform.FindChild("Hosting/Text").GetComponent<SpriteText>();
		n.Text = waitStr;
		waiting.SetActiveRecursively(true);
	}
	
	void HideWaittingMenu()
	{
		GameObject waiting = m_MultiPlayer_Host.transform.FindChild("Hosting").gameObject;
		waiting.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Input stays limited to the special layer only while the start button is in the MULIT_CHANCEL
	/// state.
	/// </summary>
	bool IsNeedStillLockInput()
	{
		if(m_StartButtonState == StartButtonState.MULIT_CHANCEL)
		{
			return true;
		}
		
		return false;
	}
	
	void StartNetworkSearch()
	{
		// Resets the search countdown from the configured duration.
		m_networkSearchTimer = m_networkSearchTime;
		if(m_MultiState == MultiState.LAN)
		{
			if(m_lanBS==null)
			{
				// The LAN broadcast component is added the first time it is needed and reused
				// after that.
				m_lanBS= gameObject.AddComponent<LANBroadcastService>();
			}
			Global.LocalSerachServerInfoList.Clear();
			
			// In mission mode the broadcast ports are offset by the mission index, so only
			// searches for the same mission are matched.
			if(m_MultiType == MultiType.MISSSION)
			{
				m_lanBS.EnableMissionPortOffset(SELECT_MISSION_INDEX);
			}
			else
			{
				m_lanBS.DisableMissionPortOffset();
			}
			
			// Any broadcasting already running is stopped before the new search starts, and then
			// the found and not-found callbacks are attached.
			m_lanBS.StopAllLANFunction();
			m_lanBS.StartSearchBroadCasting();
			m_lanBS.delWhenServerFound = OnFindLoaclServerOK;
			m_lanBS.delWhenServerMustStarted = OnFindLoaclServerNO;
		}
		else if(m_MultiState == MultiState.WAN)
		{
			MasterServer.ClearHostList();
			// A name search adds "|" and the upper-cased name to the type name that is requested.
			if(m_isSearchName)
			{
				if(m_MultiType == MultiType.ENDLESS)
				{
					MasterServer.RequestHostList(Global.GAMENAME+Global.VERSION+"|"+m_lastSearchName.ToUpper());
				}
				else
				{
					MasterServer.RequestHostList(Global.GAMENAME+Global.VERSION+"MISSION"+SELECT_MISSION_INDEX+"|"+m_lastSearchName.ToUpper());
				}
				Debug.Log("Global.GAMENAME:" + Global.GAMENAME + "Global.VERSION:" + Global.VERSION + "SearchName:" + m_lastSearchName.ToUpper());
			}
			else
			{
				if(m_MultiType == MultiType.ENDLESS)
				{
					MasterServer.RequestHostList(Global.GAMENAME+Global.VERSION);
				}
				else
				{
					MasterServer.RequestHostList(Global.GAMENAME+Global.VERSION+"MISSION"+SELECT_MISSION_INDEX);
				}
				Debug.Log("Global.GAMENAME:" + Global.GAMENAME + "Global.VERSION:" + Global.VERSION);
			}
		}
	}
	
	/// <summary>
	/// When there are results, it builds the list and shows it. With no results it shows a message
	/// and goes back to the group view. On LAN the broadcast search is stopped either way.
	/// </summary>
	void CheckSearchReslut()
	{
		if(m_MultiState == MultiState.LAN)
		{
			if(Global.LocalSerachServerInfoList.Count >0)
			{
				InitLanSearchList();
				StartWaittingToSearchList();
			}
			else
			{
				string msg = DataTables.GetTextDataByID(327,LanguageType);
				ShowNetworkMessageMenu(msg);
				ReturnGroup();
			}
			
			if(m_lanBS) m_lanBS.StopAllLANFunction();
		}
		else if(m_MultiState == MultiState.WAN)
		{
			if(MasterServer.PollHostList().Length > 0)
			{
				InitWanSearchList();
				StartWaittingToSearchList();
			}
			else
			{
				string msg = DataTables.GetTextDataByID(327,LanguageType);
				ShowNetworkMessageMenu(msg);
				ReturnGroup();
			}
		}
	}
	
	void InitLanSearchList()
	{
		GameObject item;
		if(m_MultiType == MultiType.ENDLESS)
		{
			// Endless mode and mission mode use different list-item prefabs, and the difficulty
			// child of each holds different content.
			item= (GameObject)Resources.Load("UI/SHOP/Item_Search");
		}
		else
		{
			item= (GameObject)Resources.Load("UI/SHOP/Item_Search_Scene3");
		}
		UIPanel items  = m_MultiPlayer_Search.transform.FindChild("Items").GetComponent<UIPanel>();
		UIPanel slider = m_MultiPlayer_Search.transform.FindChild("Slider").GetComponent<UIPanel>();
		
		UIScrollList container = m_MultiPlayer_Search.transform.FindChild("Items/ScrollList").GetComponent<UIScrollList>();
		// The old list entries and the stored search hosts are cleared before the list is rebuilt.
		container.ClearList(true);
		SearchHostClear();
		
		for(int i = 0;i < Global.LocalSerachServerInfoList.Count;i++)
		{
			GameObject li = (GameObject)GameObject.Instantiate(item);
			UIButton btn = li.transform.FindChild("ButtonJoin").GetComponent<UIButton>();
			SpriteText btnStr = li.transform.FindChild("ButtonJoin/Text").GetComponent<SpriteText>();
			Transform diff = li.transform.FindChild("Difficulty");
			PackedSprite passWordLock = li.transform.FindChild("Lock").GetComponent<PackedSprite>();
			
			PackedSprite signalBad = li.transform.FindChild("Signal/Bad").GetComponent<PackedSprite>();
			PackedSprite signalGood = li.transform.FindChild("Signal/Good").GetComponent<PackedSprite>();
			PackedSprite signalPer = li.transform.FindChild("Signal/Perfect").GetComponent<PackedSprite>();
			
			SpriteText hostName  = li.transform.FindChild("Text_Name").GetComponent<SpriteText>();
			
			
			// The join button carries "ip|port|difficulty|password", which the join handler takes
			// apart later. A room with no password ends in an empty last field.
			btn.ButtonStrParam = Global.LocalSerachServerInfoList[i].strIP+"|"
								+Global.GameListenPort+"|"
								+Global.LocalSerachServerInfoList[i].diffcult+"|"
								+Global.LocalSerachServerInfoList[i].password;
			btnStr.Text = DataTables.GetTextDataByID(350,LanguageType);
			if(m_MultiType == MultiType.ENDLESS)
			{
				for(int j = 0; j < diff.childCount ; j++)
				{
					Transform temp = diff.GetChild(j);
					PackedSprite packT = temp.GetComponent<PackedSprite>();
					// In endless mode, difficulty icons are shown up to and including the host's
					// difficulty index. For example, difficulty 1 shows the first two icons.
					if(j <= Global.LocalSerachServerInfoList[i].diffcult)
					{
						packT.SetHideForScroll(false);
					}
					else
					{
						packT.SetHideForScroll(true);
					}
				}
			}
			else
			{
				SpriteText levelTextSprite = diff.FindChild("Text_level").GetComponent<SpriteText>();
				SpriteText numberTextSprite = diff.FindChild("Text_num").GetComponent<SpriteText>();
				levelTextSprite.Text = DataTables.GetTextDataByID(422,LanguageType);
				// In mission mode the stored value is shown one-based, so 0 appears as 1.
				numberTextSprite.Text = (Global.LocalSerachServerInfoList[i].diffcult + 1).ToString();
			}
			hostName.Text = Global.LocalSerachServerInfoList[i].hostName;
			if(Global.LocalSerachServerInfoList[i].password != string.Empty)
			{
				passWordLock.SetHideForScroll(false);
			}
			else
			{
				passWordLock.SetHideForScroll(true);
			}
			
			// A ping to each host is started and kept in m_searchPlayerPingList. Every entry
			// starts with only the Bad signal icon visible.
			Ping ping = new Ping(Global.LocalSerachServerInfoList[i].strIP);
			m_searchPlayerPingList.Add(ping);
			
			signalBad.SetHideForScroll(false);
			signalGood.SetHideForScroll(true);
			signalPer.SetHideForScroll(true);
			
			container.AddItem(li);
		}
	}
}
