/*
 * Drives the shop screen's per-call updates and its tab switching. Map selection fills in
 * localized labels and starts a description line that scrolls across the screen in a loop. The
 * character preview can be dragged to rotate, springs back toward its default angle, and cycles
 * breath animations. Tab changes go through SetCurActiveTap, which tears down the old tab, plays
 * the tab-name intro and raises m_IsNeedPlayPanelAnim; UpdatePanelAniamtion then builds the new
 * panel once that intro has finished. The remaining methods check guide progress, refresh price
 * and stat labels, and find equipped items by scanning DataCache name lists against the player's
 * equipment status.
 */
using UnityEngine;
using System.Collections.Generic;
using StriveEnums;

public partial class UIShop : MonoBehaviour{
	/// <summary>
	/// Sets the title and the three button labels, then fills in the map name and description for
	/// the current m_MapSelectState. A state not matched by the switch keeps whatever name and
	/// description were shown before, but the description scroll is still restarted.
	/// </summary>
	private void UpdateMapSelect(){
		SpriteText TitleText = m_EquipNameText.GetComponent<SpriteText>();
		TitleText.Text = DataTables.GetTextDataByID(304, LanguageType);
		SpriteText MapName = m_SelectMap.transform.FindChild("BattleName/Text_BattleName").GetComponent<SpriteText>();
		SpriteText MapDescription = m_SelectMap.transform.FindChild("BattleName/Text_Description").GetComponent<SpriteText>();
		SpriteText TwoPLABText = m_SelectMap.transform.FindChild("Buttons/Button_MultiPlayer_Lan/Text").GetComponent<SpriteText>();
		SpriteText TwoPWANText = m_SelectMap.transform.FindChild("Buttons/Button_MultiPlayer_Wan/Text").GetComponent<SpriteText>();
		SpriteText SinglePlayerText = m_SelectMap.transform.FindChild("Buttons/Button_SinglePlayer/Text").GetComponent<SpriteText>();
		SinglePlayerText.Text = DataTables.GetTextDataByID(309, LanguageType);
		TwoPLABText.Text = DataTables.GetTextDataByID(310, LanguageType);
		TwoPWANText.Text = DataTables.GetTextDataByID(311, LanguageType);
		switch(m_MapSelectState){
			case MapSelectState.SINGLE_MAP_1:
				MapName.Text = DataTables.GetTextDataByID(305, LanguageType);
				MapDescription.dontReverseNumber = true;
				MapDescription.Text = DataTables.GetTextDataByID(307, LanguageType);
				// On the single-player map both multiplayer buttons are drawn gray. The two
				// multiplayer map states draw them yellow.
				TwoPLABText.SetColor(MenuColorGray);
				TwoPWANText.SetColor(MenuColorGray);
				break;
			case MapSelectState.MULTI_MAP_1:
				// These run after the labels are assigned above, so while the map is locked all
				// three buttons read "Unlock" in place of their localized text.
				if(DataCache.CurrentPlayerInfo.MapLocked){
					SinglePlayerText.Text = "Unlock";
					TwoPLABText.Text = "Unlock";
					TwoPWANText.Text = "Unlock";
				}
				MapName.Text = DataTables.GetTextDataByID(306, LanguageType);
				MapDescription.dontReverseNumber = true;
				MapDescription.Text = DataTables.GetTextDataByID(308, LanguageType);
				TwoPLABText.SetColor(MenuColorYellow);
				TwoPWANText.SetColor(MenuColorYellow);
				break;
				
			case MapSelectState.MISSION_MAP_1:
				MapName.Text = DataTables.GetTextDataByID(399, LanguageType);
				MapDescription.dontReverseNumber = true;
				MapDescription.Text = DataTables.GetTextDataByID(400, LanguageType);
				TwoPLABText.SetColor(MenuColorYellow);
				TwoPWANText.SetColor(MenuColorYellow);
				break;
		}
		PlayMapSelectDescAnim();
	}
	
	/// <summary>
	/// Scrolls the description horizontally from one screen edge past the other, keeping its
	/// current y and z. For non-Arabic text, with a 1024-pixel screen and 2000-pixel text, it moves
	/// from 724 to -1700 (right to left). For Arabic it runs the other way, from -1100 to 724. Each
	/// pass is linear, lasts 60 seconds and has no delay.
	/// </summary>
	private void PlayMapSelectDescAnim(){
		// Without the map selection object there is nothing to animate, and this also ends the
		// loop restarted by MapSelectDescAnimFinish.
		if(m_SelectMap == null)	return;
		SpriteText MapDescription = m_SelectMap.transform.FindChild("BattleName/Text_Description").GetComponent<SpriteText>();
		EZScreenPlacement desScreenPlace = m_SelectMap.transform.FindChild("BattleName/Text_Description").GetComponent<EZScreenPlacement>();
		
		int desObjDefaultPos = 300;
		Vector3 fromPos = desScreenPlace.screenPos;
		Vector3 toPos = desScreenPlace.screenPos;
		
		if(UICharacterSelect.LanguageType == TextDataEnum.ARABIC){
			fromPos.x = (-MapDescription.GetScreenWidth(MapDescription.Text)) + desObjDefaultPos * 3;
			toPos.x = Screen.width - desObjDefaultPos;
		}else{
			fromPos.x = Screen.width - desObjDefaultPos;
			toPos.x = (-MapDescription.GetScreenWidth(MapDescription.Text)) + desObjDefaultPos;
		}
		// Clears and stops any running pass first, so only one animation moves the description at
		// a time.
		if(m_SelectMapDesAni != null){
			m_SelectMapDesAni.Clear();
			m_SelectMapDesAni.Stop();
		}
		m_SelectMapDesAni = AnimateScreenPosition.Do(MapDescription.gameObject, EZAnimation.ANIM_MODE.FromTo, 
			fromPos, toPos, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 
			60.0f, 0.0f, null, MapSelectDescAnimFinish);
	}
	
	/// <summary>
	/// Completion callback for each pass. Starting a new pass here keeps the description scrolling
	/// for as long as m_SelectMap is set.
	/// </summary>
	void MapSelectDescAnimFinish(EZAnimation ani){
		PlayMapSelectDescAnim();
	}
	
	/// <summary>
	/// Resets all four create flags, then sets only the flag matching the selected character.
	/// Gunner and Explode get their flag, and any other character leaves all four false. The object
	/// is activated only when both it and its LevelInfo component exist.
	/// </summary>
	private void InitLevelInfo(){
		if(m_levelInfoObj){
			LevelInfo levelInfo = m_levelInfoObj.GetComponent<LevelInfo>();
			if(levelInfo){
				levelInfo.m_isCreateWarrior = false;
				levelInfo.m_isCreateMedic = false;
				levelInfo.m_isCreateGunner = false;
				levelInfo.m_isCreateExplode = false;
				switch(UICharacterSelect.SelectCharacterType){
				case Global.CharIndex.Gunner:
					levelInfo.m_isCreateGunner = true;
					break;
				case Global.CharIndex.Explode:
					levelInfo.m_isCreateExplode = true;
					break;
				}
				m_levelInfoObj.SetActiveRecursively(true);
			}
		}
	}

	private void DisActiveAll(){
		m_selectSkillPanel.gameObject.SetActiveRecursively(false);
		m_selectFacilitiesPanel.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Keeps the sprite's RGB and fades alpha from 1 to 0 over one second, linearly. DistroyBeginBg
	/// runs when the fade ends.
	/// </summary>
	private void PlayBeginBGAnimation(){
		if(m_BeginBg){
			SimpleSprite BGSimpleSprite = m_BeginBg.GetComponent<SimpleSprite>();
			if(BGSimpleSprite){
				Color form = BGSimpleSprite.Color;
				Color to = BGSimpleSprite.Color;
				form.a = 1.0f;
				to.a = 0.0f;
				FadeSprite.Do(BGSimpleSprite, EZAnimation.ANIM_MODE.FromTo, form, to, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 1f, 0.0f, null, DistroyBeginBg);
			}
		}
	}
	
	/// <summary>
	/// Runs when the fade ends. It removes the background and releases the UIManager input lock.
	/// </summary>
	private void DistroyBeginBg(EZAnimation anim){
		Destroy(m_BeginBg);		
		UIManager.instance.UnlockInput();
	}

	private void UpdateSilder(){
	}

	/// <summary>
	/// The yaw is re-read as an integer on every call, and each held call adds only the pointer's x
	/// movement since the previous call. So rotation builds up frame by frame: dragging 15 pixels
	/// left turns the model 15 degrees.
	/// </summary>
	private void UpdateCharacter(){
		m_characterSelectAngles = (int)m_selectCharacter.transform.eulerAngles.y;
		if(GameInput.OnPressed(0)){
			Ray CheckRay = Camera.main.ScreenPointToRay(GameInput.GetMousePoint(0));
			RaycastHit hit;
			// The mask 1 << layer index limits the ray to colliders on the character layer, so a
			// drag starts only when the press lands on the model.
			if(Physics.Raycast(CheckRay, out hit ,Mathf.Infinity, 1<<(LayerMask.NameToLayer(Global.Char_Layer)))){
				m_RotateCharacter = true;
				m_lastPressPos = GameInput.GetMousePoint(0);
				m_characterSelectDragMove = 0.0f;
			}
		}
		if(m_RotateCharacter && GameInput.OnHeld(0)){
			Vector3 mousePos = GameInput.GetMousePoint(0);
			int RotateAngle = (int)(m_lastPressPos.x - mousePos.x);
			m_characterSelectDragMove = RotateAngle;
			m_lastPressPos = mousePos;
			if(m_selectCharacter){
				m_selectCharacter.transform.eulerAngles = 
					new Vector3(0.0f, m_characterSelectAngles + m_characterSelectDragMove, 0.0f);
			}
		}
		if(GameInput.OnReleased(0)){
			m_RotateCharacter = false;
		}
		// When not dragging, the yaw moves 10 degrees per call toward the default and is clamped
		// so it never overshoots. For example, with a default of 0, a yaw of 35 goes 25, 15, 5, 0.
		if(!m_RotateCharacter && m_selectCharacter){
			int nowAngle = (int)m_selectCharacter.transform.eulerAngles.y;
			int defaultAngle = (int)m_characterDefaultAngles;
			if(nowAngle != defaultAngle){
				float tmp = m_selectCharacter.transform.eulerAngles.y;
				if(nowAngle > defaultAngle){
					tmp -= 10.0f;
					if(tmp < defaultAngle){
						tmp = defaultAngle;
					}
				}
				if(nowAngle < defaultAngle){
					tmp += 10.0f;
					if(tmp > defaultAngle){
						tmp = defaultAngle;
					}
				}
				m_selectCharacter.transform.eulerAngles = new Vector3(0.0f, tmp, 0.0f);				
			}
		}

		// m_playAnimationStats is indexed by a counter that advances only for non-null objects.
		// State 0 starts Breath and then passes Breath and Release with the true flag, and moves
		// to state 1. State 1 returns to 0 once neither clip is playing, so the sequence starts
		// again on a later call. The list is copied with ToArray before the loop.
		int count = 0;
		foreach(GameObject obj in LevelInfo.Active.m_currentCharObjects.ToArray()){
			if(obj){
				Actor ObjActor = obj.GetComponent<Actor>();
				if(ObjActor){
					if(m_playAnimationStats[count] == 0 && !AnimationManager.IsPlaying(obj.transform, Global.Animation_Breath)){
						AnimationManager.PlayAnimation(obj.transform, Global.Animation_Breath);
						AnimationManager.PlayAnimation(obj.transform, Global.Animation_Breath, true);
						AnimationManager.PlayAnimation(obj.transform, Global.Animation_Release, true);
						m_playAnimationStats[count] = 1;
					}
					if(m_playAnimationStats[count] == 1 && !AnimationManager.IsPlaying(obj.transform, Global.Animation_Breath) && !AnimationManager.IsPlaying(obj.transform, Global.Animation_Release)){
						m_playAnimationStats[count] = 0;
					}
				}
				count++;
			}
		}
	}

	/// <summary>
	/// Each transition state waits for earlier panel transitions to settle before it starts the
	/// next step. Shop-to-skill goes through SHOW_RETURN_BUTTON, which waits for the skill panel,
	/// then settles in WAIT. Skill-to-shop brings the current panels back once the first group has
	/// finished. The map states and WAIT do nothing.
	/// </summary>
	private void UpdatePanelGroup(){
		switch(m_panelGroupState){
		case PanelGroupState.GROUP_SHOP_TO_SKILL:
			if(IsCurSelectPanelAnimOk()){
				PlayFirstPanelGroundHide();
				PlaySelectSkillShow();
				m_panelGroupState = PanelGroupState.SHOW_RETURN_BUTTON;
			}
			break;
		case PanelGroupState.SHOW_RETURN_BUTTON:
			if(!m_selectSkillPanel.IsTransitioning){
				returnGroupButton.SetActiveRecursively(true);
				m_panelGroupState = PanelGroupState.WAIT;
			}
			break;
		case PanelGroupState.GROUP_SKILL_TO_MAP:
			break;
		case PanelGroupState.GROUP_MAP_TO_SKILL:
			break;
		case PanelGroupState.GROUP_SKILL_TO_SHOP:
			if(IsPlayFirstPanelAnimIsOK()){
				PlayCurSelectPanelShow();
				m_panelGroupState = PanelGroupState.WAIT;
			}
			break;
		case PanelGroupState.WAIT:
			break;
		}
	}
	
	/// <summary>
	/// Returns true while a guide is running, when one has just been started, or while guide entry
	/// 0 is not yet complete. It returns false when there is no guide manager or while panel
	/// animations are pending. The checks run in order, so a running guide or an unfinished entry 0
	/// returns before any new guide can start.
	/// </summary>
	private bool UpdateShopGuide(){
		if(ShopGuideManager.Active == null){
			return false;
		}
		if(ShopGuideManager.Active && ShopGuideManager.Active.IsActive()){
			return true;
		}
		if(DataCache.CurrentPlayerInfo.m_shopGuideStatus[0] == false){
			return true;
		}
		if(m_IsNeedPlayPanelAnim){
			return false;
		}
		if(IsCurSelectPanelAnimOk() == false){
			return false;
		}
		// This starts the half-price guide without returning, so the tab guide below can also be
		// started in the same call.
		if(DataCache.CurrentPlayerInfo.m_shopGuideStatus[10]){
			ShopGuideManager.Active.StartShopGuide(ShopGuideManager.ShopGuideIndex.ShopGuide_BlueprintHalfPrice);
		}
		// Each tab has its own status index: bank 5, weapon 3, outfits 6, skills 7, facilities 8.
		// The tab's guide starts only while its entry is still false.
		switch(m_curTap){
		case TapState.BANK:
			if(DataCache.CurrentPlayerInfo.m_shopGuideStatus[5] == false){
				ShopGuideManager.Active.StartShopGuide(ShopGuideManager.ShopGuideIndex.ShopGuide_Bank);
				return true;
			}
			break;
		case TapState.WEAPON:
			if(DataCache.CurrentPlayerInfo.m_shopGuideStatus[3] == false){
				ShopGuideManager.Active.StartShopGuide(ShopGuideManager.ShopGuideIndex.ShopGuide_WeaponSystem);
				return true;
			}
			break;
		case TapState.OUTFITS:
			if(DataCache.CurrentPlayerInfo.m_shopGuideStatus[6] == false){
				ShopGuideManager.Active.StartShopGuide(ShopGuideManager.ShopGuideIndex.ShopGuide_Outfit);
				return true;
			}
			break;
		case TapState.SKILLS:
			if(DataCache.CurrentPlayerInfo.m_shopGuideStatus[7] == false){
				ShopGuideManager.Active.StartShopGuide(ShopGuideManager.ShopGuideIndex.ShopGuide_Skill);
				return true;
			}
			break;
		case TapState.FACILITIES:
			if(DataCache.CurrentPlayerInfo.m_shopGuideStatus[8] == false){
				ShopGuideManager.Active.StartShopGuide(ShopGuideManager.ShopGuideIndex.ShopGuide_Facilities);
				return true;
			}
			break;
		}
		return false;
	}

	/// <summary>
	/// Runs in two phases. Once the tab-name intro animation has stopped, unused assets are
	/// unloaded and the current tab's panel is built. Outfits and weapon panels also transition in.
	/// The loading object is then hidden and the outro animations start. A later call sees the
	/// outro has finished and deactivates the tab-name parent.
	/// </summary>
	private void UpdatePanelAniamtion(){
		if(m_IsNeedPlayPanelAnim && (m_TapNameText.animation.IsPlaying(m_TapNameAniIn)==false)){
			Resources.UnloadUnusedAssets();
			switch(m_curTap){
			case TapState.BANK:
				InitBankPanel();
				break;
			case TapState.FACILITIES:
				InitFacilities();
				break;
			case TapState.OUTFITS:
				InitOutfits();
				m_OutfitsPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
				break;
			case TapState.SKILLS:
				InitSkill();
				break;
			case TapState.WEAPON:
				InitWeaponPanel();
				m_WeaponPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
				break;
			}
			m_LoadingObj.SetActiveRecursively(false);
			m_IsNeedPlayPanelAnim = false;
			m_TapNameText.animation.Play(m_TapNameAniOut);
			m_TapNameBg.animation.Play(m_TapNameBgAniOut);
			m_IsNeedCheckTapAnim = true;
		}
		if(m_IsNeedCheckTapAnim && ! m_TapNameText.animation.IsPlaying(m_TapNameAniOut)){
			if(m_TapNameText.transform.parent.gameObject.active){
				m_TapNameText.transform.parent.gameObject.SetActiveRecursively(false);
			}
			m_IsNeedCheckTapAnim = false;
		}
	}

	/// <summary>
	/// Returns true only when no current panel is mid-transition. An empty list counts as ready.
	/// </summary>
	private bool IsCurSelectPanelAnimOk(){
		bool isOK = true;
		foreach(UIPanel panel in m_curSelectPanels){
			if(panel.IsTransitioning){
				isOK = false;
				break;
			}
		}
		return isOK;
	}
	
	private void PlayCurSelectPanelHide(){
		foreach(UIPanel panel in m_curSelectPanels){
			panel.Dismiss();
		}
	}
	
	private void PlayCurSelectPanelShow(){
		foreach(UIPanel panel in m_curSelectPanels){
			panel.BringIn();
		}
	}

	/// <summary>
	/// Both cooldowns drop by frame time on every call and are not clamped, so they keep going
	/// below zero.
	/// </summary>
	void UpdateCoolDown(){
		m_equipOutfitsTime -= Time.deltaTime;
		m_equipWeaponfitsTime -= Time.deltaTime;
	}

	/// <summary>
	/// While m_isNeedAttack is set, the preview copy's AI attacks m_dummy on every call. Nothing
	/// happens if the copy has no BaseCharacterAi.
	/// </summary>
	void UpdateAttack(){
		if(m_isNeedAttack){
			BaseCharacterAi characterAi = m_selectCharacterCopy.GetComponent<BaseCharacterAi>();
			if(characterAi){
				characterAi.Attack(m_dummy);
			}
		}
	}
	
	void UpdateDebug(){
	}
	
	/// <summary>
	/// Each timer is decremented only while it is positive, so its expiry action runs once each
	/// time the timer is set. If the connecting timer runs out after NextState has moved away from
	/// the connecting transition, it expires with no message.
	/// </summary>
	void UpdateNetworkSearch(){
		if(m_networkSearchTimer > 0.0f){
			m_networkSearchTimer -= Time.deltaTime;
			if(m_networkSearchTimer <= 0.0f){
				CheckSearchReslut();
			}
		}
		if(m_connectingTimer > 0.0f){
			m_connectingTimer -= Time.deltaTime;
			if(m_connectingTimer <= 0.0f && NextState == PanelGroupState.GROUP_SEARCH_LIST_TO_CONNECTING){
				ShowNetworkMessageMenu(DataTables.GetTextDataByID(332, LanguageType));
				ReturnGroup();
			}
		}
	}

	/// <summary>
	/// Collects gold, silicon, character level, max HP and both weapons' stats. Each label is
	/// written only when its text has changed.
	/// </summary>
	public void UpdateText(){
		int money = DataCache.CurrentPlayerInfo.GetRealGold();
		int silicon = DataCache.CurrentPlayerInfo.GetRealSilicon();
		int CurCharacterLevel = DataCache.CurrentPlayerInfo.GetCharacterLevel((int)(SelectCharacterType));
		//角色血量
		int CurCharacterHP = (int)(m_selectCharacter.GetComponent<Actor>().GetActorAttr(Attribute.AttributeEnum.MaxHP));
		int CharacterLevelUpMoney = 0;
		Global.WeaponType weaponTypeA = Global.WeaponType.Weapon_1;
		Global.WeaponType weaponTypeB = Global.WeaponType.Weapon_2;
		int weaponLevelA = DataCache.CurrentPlayerInfo.GetWeaponLevel(SelectCharacterType, weaponTypeA);
		int weaponLevelB = DataCache.CurrentPlayerInfo.GetWeaponLevel(SelectCharacterType, weaponTypeB);
		int weaponLevelAAtk = (int)DataTables.GetWeaponData(SelectCharacterType, weaponTypeA, weaponLevelA).m_atkPow;
		int weaponLevelBAtk = (int)DataTables.GetWeaponData(SelectCharacterType, weaponTypeB, weaponLevelB).m_atkPow;
		
		
		int curWeaponPrice = 0;
		int curWeaponLevel = 0;
		int curWeaponPower = 0;
		
		// Shown attack is the table value for the current level plus the equipped weapon's own
		// power. For example, 40 from the table and 12 from the item shows 52.
		weaponLevelAAtk += GetCharacterWeaponAtk(weaponTypeA);
		weaponLevelBAtk += GetCharacterWeaponAtk(weaponTypeB);
		
		
		// Load Next 
		WeaponData nextWeaponData = null;
		// Only the two weapon selections load next-level data. For any other selection
		// nextWeaponData stays null, so the max-level view below shows level 0 and power 0.
		if(m_SelectEquipType == SelectEquipType.Weapon_A){
			nextWeaponData = DataTables.GetWeaponData(SelectCharacterType, weaponTypeA, weaponLevelA +1);
			curWeaponLevel = weaponLevelA;
			curWeaponPower = weaponLevelAAtk;
		}else if(m_SelectEquipType == SelectEquipType.Weapon_B){
			nextWeaponData = DataTables.GetWeaponData(SelectCharacterType, weaponTypeB, weaponLevelB +1);
			curWeaponLevel = weaponLevelB;
			curWeaponPower = weaponLevelBAtk;
		}
		// A null next-level entry means the weapon is at its top level. The upgrade arrow, price
		// and upgrade label are hidden and the max label is shown.
		if(nextWeaponData != null){
			curWeaponPrice = nextWeaponData.m_cost;
			
			m_weaponArrow.Hide(false);
			m_weaponIconMoney.Hide(false);
			m_weaponMaxText.Hide(true);
			m_weaponMoneyText.Hide(false);
			m_weaponUpgradText.Hide(false);
		}else{
			m_weaponArrow.Hide(true);
			m_weaponIconMoney.Hide(true);
			m_weaponMaxText.Hide(false);
			m_weaponMoneyText.Hide(true);
			m_weaponUpgradText.Hide(true);
		}
		
		CharacterData nextData = DataTables.GetCharacterData(SelectCharacterType, CurCharacterLevel + 1);
		
		// Data found for the next character level gives the level-up price. No data means max
		// level, so the button is disabled and only the max label stays visible. The price label
		// then shows 0 from the initial value.
		if(nextData != null){
			CharacterLevelUpMoney = nextData.m_cost;
		}else{
			m_CharacterLevelUpButton.controlIsEnabled = false;
			
			m_CharacterLevelUpMaxText.Hide(false);
			m_CharacterLevelUpMoneyIcon.Hide(true);
			m_CharacterLevelUpMoneyText.Hide(true);
			m_CharacterLevelUpUpgradText.Hide(true);
		}
		

		if(m_Money_num_1.Text != money.ToString()){
			m_Money_num_1.Text = money.ToString();
		}
		
		if(m_Money_num_2.Text != silicon.ToString()){
			m_Money_num_2.Text = silicon.ToString();
		}
		if(m_CharacterLevelText.Text != (DataTables.GetTextDataByID(46, LanguageType) + CurCharacterLevel.ToString())){
			m_CharacterLevelText.Text = DataTables.GetTextDataByID(46, LanguageType) + CurCharacterLevel.ToString();
		}
		if(m_CharacterHpText.Text != (DataTables.GetTextDataByID(8, LanguageType) + CurCharacterHP.ToString())){
			m_CharacterHpText.Text = DataTables.GetTextDataByID(8, LanguageType) + CurCharacterHP.ToString();
		}
		if(m_CharacterLevelUpMoneyText.Text != CharacterLevelUpMoney.ToString()){
			m_CharacterLevelUpMoneyText.Text = CharacterLevelUpMoney.ToString();
		}
		if(m_weaponLevelText.Text != (DataTables.GetTextDataByID(46, LanguageType) + curWeaponLevel.ToString())){
			m_weaponLevelText.Text = DataTables.GetTextDataByID(46, LanguageType) + curWeaponLevel.ToString();
		}
		if(m_weaponAtkText.Text != curWeaponPower.ToString()){
			m_weaponAtkText.Text = curWeaponPower.ToString();
		}
		if(m_weaponMoneyText.Text != curWeaponPrice.ToString()){
			m_weaponMoneyText.Text = curWeaponPrice.ToString();
		}
	}
	
	/// <summary>
	/// Scans the selected character's weapon names and takes the first equipped or prepared one for
	/// the requested slot. Names containing "_A_" belong to Weapon_1 and "_B_" to Weapon_2. It
	/// returns that prefab's attack power, truncated to an int. If nothing matches, or the prefab
	/// or its component is missing, it returns 0.
	/// </summary>
	private int GetCharacterWeaponAtk(Global.WeaponType type){
		List<string> curCharacterWeapon = DataCache.m_stringWeapon[(int)SelectCharacterType];
		for(int n = 0;n<curCharacterWeapon.Count;n++){
			string weaponName = curCharacterWeapon[n];
			PlayerInfo.EquipmentStatus status = DataCache.CurrentPlayerInfo.GetEquipStatus(weaponName);
			if( status == PlayerInfo.EquipmentStatus.Equipped 
			   || status == PlayerInfo.EquipmentStatus.Prepared){
				GameObject tmpWeapon = Actor.GetEquipPerfabObject(weaponName, Actor.EquipEnum.Weapon, SelectCharacterType);
				if(tmpWeapon){
					Equipment tmpWeaponEquip = tmpWeapon.GetComponent<Equipment>();
					if(tmpWeaponEquip){
						if(weaponName.Contains("_A_") && type == Global.WeaponType.Weapon_1){
							return (int)tmpWeaponEquip.m_attackPower;
						}else if(weaponName.Contains("_B_") && type == Global.WeaponType.Weapon_2){
							return (int)tmpWeaponEquip.m_attackPower;
						}
					}
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Only hat, pants and upper are handled; any other type returns 0. Unlike the weapon lookup,
	/// only Equipped counts here, not Prepared. The first such item with a loadable prefab gives
	/// its HP, truncated.
	/// </summary>
	private int GetCharacterOutfitesHp(Actor.EquipEnum type){
		List<string> curCharacterCurOutfits = null;
		switch(type){
		case Actor.EquipEnum.Hat:
			curCharacterCurOutfits = DataCache.m_stringArmor[(int)SelectCharacterType,(int)Armor.Category.Hat];
			break;
		case Actor.EquipEnum.Pants:
			curCharacterCurOutfits = DataCache.m_stringArmor[(int)SelectCharacterType,(int)Armor.Category.Pants];
			break;
		case Actor.EquipEnum.Upper:
			curCharacterCurOutfits = DataCache.m_stringArmor[(int)SelectCharacterType,(int)Armor.Category.Upper];
			break;
		}
		if(curCharacterCurOutfits != null){
			for(int n = 0;n<curCharacterCurOutfits.Count;n++){
				string outfitName = curCharacterCurOutfits[n];
				PlayerInfo.EquipmentStatus statys = DataCache.CurrentPlayerInfo.GetEquipStatus(outfitName);
				if(statys == PlayerInfo.EquipmentStatus.Equipped){
					GameObject outfitObj = Actor.GetEquipPerfabObject(outfitName, type, SelectCharacterType);
					if(outfitObj){
						Equipment playerEquipment = outfitObj.GetComponent<Equipment>();
						if(playerEquipment){
							return (int)playerEquipment.m_hp;
						}
					}
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns the first equipped or prepared item name in the list for the given slot. Weapons are
	/// also filtered by the "_A_" or "_B_" slot marker. An unsupported slot type returns an empty
	/// string, while no match returns null. The trinket list is shared by all characters, but armor
	/// and weapon lists are per character.
	/// </summary>
	private string GetCharacterDatacasheCurEquipName(Actor.EquipEnum equipEnum, Global.WeaponType type){
		List<string> curCharacterTypeOutfits = null;
		switch(equipEnum){
		case Actor.EquipEnum.Hat:
			curCharacterTypeOutfits = DataCache.m_stringArmor[(int)SelectCharacterType,(int)Armor.Category.Hat];
			break;
		case Actor.EquipEnum.Trinket:
			curCharacterTypeOutfits = DataCache.m_stringTrinket;
			break;
		case Actor.EquipEnum.Pants:
			curCharacterTypeOutfits = DataCache.m_stringArmor[(int)SelectCharacterType,(int)Armor.Category.Pants];
			break;
		case Actor.EquipEnum.Upper:
			curCharacterTypeOutfits = DataCache.m_stringArmor[(int)SelectCharacterType,(int)Armor.Category.Upper];
			break;
		case Actor.EquipEnum.Weapon:
			curCharacterTypeOutfits = DataCache.m_stringWeapon[(int)SelectCharacterType];
			break;
		default:
			return string.Empty;
		}
		
		for(int n = 0;n<curCharacterTypeOutfits.Count;n++){
			string outfitName = curCharacterTypeOutfits[n];
			PlayerInfo.EquipmentStatus statys = DataCache.CurrentPlayerInfo.GetEquipStatus(outfitName);
			if(statys == PlayerInfo.EquipmentStatus.Equipped
			   || statys == PlayerInfo.EquipmentStatus.Prepared){
				if(equipEnum == Actor.EquipEnum.Weapon){
					if(outfitName.Contains("_A_") && type == Global.WeaponType.Weapon_1){
						return outfitName;
					}else if(outfitName.Contains("_B_") && type == Global.WeaponType.Weapon_2){
						return outfitName;
					}
				}else{
					return outfitName;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// All five highlights are hidden first, then only the new tab's is shown. The previous tab is
	/// torn down before the new tab's title is set. Outfits and weapon also get a dismiss
	/// transition.
	/// </summary>
	public void SetCurActiveTap(TapState lastActiveState, TapState activeState){
		SpriteText tapText = m_TapNameText.GetComponent<SpriteText>();
		PackedSprite BankSelectSprite = m_BankButton.transform.FindChild("Light").GetComponent<PackedSprite>();
		PackedSprite WeaponSelectSprite = m_WeaponButton.transform.FindChild("Light").GetComponent<PackedSprite>();
		PackedSprite OutfitSelectSprite = m_OutfitButton.transform.FindChild("Light").GetComponent<PackedSprite>();
		PackedSprite SkillSelectSprite = m_SkillButton.transform.FindChild("Light").GetComponent<PackedSprite>();
		PackedSprite TurretSelectSprite = m_TurretButton.transform.FindChild("Light").GetComponent<PackedSprite>();
		BankSelectSprite.SetHideForScroll(true);
		WeaponSelectSprite.SetHideForScroll(true);
		OutfitSelectSprite.SetHideForScroll(true);
		SkillSelectSprite.SetHideForScroll(true);
		TurretSelectSprite.SetHideForScroll(true);

		switch(lastActiveState){
		case TapState.BANK:
			DelBank();
			break;
		case TapState.FACILITIES:
			DelFacilities();
			break;
		case TapState.OUTFITS:
			DelOutfits();
			m_OutfitsPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
			break;
		case TapState.SKILLS:
			DelSkill();
			break;
		case TapState.WEAPON:
			DelWeapon();
			m_WeaponPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
			break;
		}
		
		switch(activeState){
		case TapState.BANK:
			tapText.Text = DataTables.GetTextDataByID(1, LanguageType);
			BankSelectSprite.SetHideForScroll(false);
			break;
		case TapState.FACILITIES:
			tapText.Text = DataTables.GetTextDataByID(5, LanguageType);
			TurretSelectSprite.SetHideForScroll(false);
			break;
		case TapState.OUTFITS:
			tapText.Text = DataTables.GetTextDataByID(3, LanguageType);
			OutfitSelectSprite.SetHideForScroll(false);
			// Entering outfits always resets the selection to the hat slot.
			m_SelectEquipType = SelectEquipType.Outfits_Hat;
			break;
		case TapState.SKILLS:
			tapText.Text = DataTables.GetTextDataByID(4, LanguageType);
			SkillSelectSprite.SetHideForScroll(false);
			break;
		case TapState.WEAPON:
			tapText.Text = DataTables.GetTextDataByID(2, LanguageType);
			WeaponSelectSprite.SetHideForScroll(false);
			// On first start the weapon panel is built and brought in right away. Because
			// m_IsNeedPlayPanelAnim is set below, UpdatePanelAniamtion builds it again after the
			// intro animation.
			if(m_firstStar){
				InitWeaponPanel();
				m_WeaponPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
			}
			m_LastSelectWeaponType = m_SelectEquipType;
			break;
		}
		// The tab-name parent is deactivated after each outro, so it is turned back on here before
		// the intro plays.
		if(!m_TapNameText.transform.parent.gameObject.active){
			m_TapNameText.transform.parent.gameObject.SetActiveRecursively(true);	
		}
		m_TapNameText.animation.Play(m_TapNameAniIn);
		m_TapNameBg.animation.Play(m_TapNameBgAniIn);
		// Both branches raise the panel-build flag; the first-start branch also clears
		// m_firstStar. The loading object stays visible until UpdatePanelAniamtion builds the
		// panel.
		if(m_firstStar){
			m_IsNeedPlayPanelAnim = true;
			m_firstStar = false;
		}else{
			m_IsNeedPlayPanelAnim = true;
		}
		m_lastTap = lastActiveState;
		m_curTap = activeState;
		m_LoadingObj.SetActiveRecursively(true);
	}
	
	
	/// <summary>
	/// Bank is the only tab that also requires NextState to be GROUP_SHOP. It also hides submenus
	/// after switching, while most other tabs hide them first. Reselecting the current tab does
	/// nothing.
	/// </summary>
	private void TapBank(){
		if(NextState == PanelGroupState.GROUP_SHOP){
			if(m_curTap != TapState.BANK){
				FlurryManager.LogEventWithPara("EnterShopTab", "Bank", "TabName");
				SetCurActiveTap(m_curTap, TapState.BANK);
				HideSubMenu(SubMenuType.ALL);
			}
		}
	}
	
	private void TapWeapon(){
		if(m_curTap != TapState.WEAPON){
			FlurryManager.LogEventWithPara("EnterShopTab", "Weapon", "TabName");
			HideSubMenu(SubMenuType.ALL);
			SetCurActiveTap(m_curTap, TapState.WEAPON);
		}
	}
	
	private void TapOutFits(){
		if(m_curTap != TapState.OUTFITS){
			FlurryManager.LogEventWithPara("EnterShopTab", "Outfit", "TabName");
			HideSubMenu(SubMenuType.ALL);
			SetCurActiveTap(m_curTap, TapState.OUTFITS);
		}
	}
	
	/// <summary>
	/// Unlike the other tabs, switching to skills leaves open submenus as they are.
	/// </summary>
	private void TapSkill(){
		if(m_curTap != TapState.SKILLS){
			FlurryManager.LogEventWithPara("EnterShopTab", "Skill", "TabName");
			SetCurActiveTap(m_curTap, TapState.SKILLS);
		}
	}
	
	private void TapFacilites(){
		if(m_curTap != TapState.FACILITIES){
			FlurryManager.LogEventWithPara("EnterShopTab", "Facilities", "TabName");
			HideSubMenu(SubMenuType.ALL);
			SetCurActiveTap(m_curTap, TapState.FACILITIES);
		}
	}

	private void changeTapButtonColor(GameObject selectText){
	}
	
	private void TapCharacterLevelUpButton(){
		ShowCharacterLevelUpMenu();
	}
	
	/// <summary>
	/// Submenus are hidden even when TapBank ignores the tap, for example when bank is already
	/// active.
	/// </summary>
	private void HideCharacterSubMenuAndGoToBank(){
		TapBank();
		HideSubMenu(SubMenuType.ALL);
	}
	
	private void HideWeaponPreviewSubMenuAndGoToBank(){
		TapBank();
		HideSubMenu(SubMenuType.ALL);
	}

	#region UI Control

	
	
	/// <summary>
	/// Does nothing when there is no selected character. The menu is shown only when both the
	/// current and next level rows exist, so at max level nothing opens.
	/// </summary>
	private void ShowCharacterLevelUpMenu(){
		if(m_selectCharacter == null){
			return;
		}

		UIScrollList levelUpSubmenuList = m_SimpleLevelUpSubmenu.transform.FindChild("ScorllList").GetComponent<UIScrollList>();
		// If the list has no first item, its label is skipped.
		IUIListObject levelInfoItem = levelUpSubmenuList.GetItem(0);
		if(levelInfoItem != null){
			SpriteText itemNameText = levelInfoItem.gameObject.transform.GetComponent<SpriteText>();
			itemNameText.Text = DataTables.GetTextDataByID(184, LanguageType);
		}

		int curLevel = DataCache.CurrentPlayerInfo.GetCharacterLevel((int)SelectCharacterType);
		int nextLevel = curLevel +1;
		
		// This is the current health of the player, including all bonus
		int maxHP = (int)(m_selectCharacter.GetComponent<Actor>().GetActorAttr(Attribute.AttributeEnum.MaxHP));

		CharacterData curLevelData = DataTables.GetCharacterData(SelectCharacterType, curLevel);
		CharacterData nextLevelData = DataTables.GetCharacterData(SelectCharacterType, nextLevel);
		if(curLevelData != null && nextLevelData != null){
			PlayShowSubMenuAnimation(m_SimpleLevelUpSubmenu);
			// The preview adds the table difference between levels to the actor's full max HP, so
			// bonuses are kept. For example, 520 current, 400 to 450 in the table, gives 570.
			int addMaxHP = (int)(nextLevelData.m_hp - curLevelData.m_hp);
			int nextMaxHP = maxHP + addMaxHP;
			string msg = DataTables.GetTextDataByID(8, LanguageType);
			
			// Gunner uses text 92 for the level label; every other character uses 91.
			if(SelectCharacterType == Global.CharIndex.Gunner){
				m_SimpleLevelUpSubmenuLvText.Text = DataTables.GetTextDataByID(92, LanguageType);
			}else{
				m_SimpleLevelUpSubmenuLvText.Text = DataTables.GetTextDataByID(91, LanguageType);
			}
			InitSimpleLevelUpSubmenu(nextLevel, msg, maxHP, nextMaxHP, nextLevelData.m_cost);
			m_curSelectUpgradeType = UpgradeType.CHARACTER_LEVEL;
			levelUpSubmenuList.RepositionItems();
			levelUpSubmenuList.ScrollToItem(0, 0.0f);
		}
	}
	#endregion
}
