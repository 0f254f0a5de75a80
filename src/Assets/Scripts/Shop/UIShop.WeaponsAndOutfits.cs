/*
 * Runs the shop's weapon and outfit preview submenus: it shows an item's price, whether the player
 * can afford it, and its lock and blueprint state, puts the item on the displayed character, and
 * buys or equips it. The show methods store the previewed name in m_curPreviewWeaponName or
 * m_curPreviewOutfitsName, and BuyWeapon and BuyOutfites read those fields, so a preview has to
 * run before its purchase. Prices come from the item prefab's Equipment component. A positive
 * hard-currency price is used before the soft one, and during a half-price window it is halved by
 * integer division. Hiding a submenu puts the character's stored equipment back, and a purchase or
 * equip refreshes the scroll lists and the texts.
 */
using UnityEngine;
using static Global;

public partial class UIShop : MonoBehaviour 
{
	/// <summary>
	/// Fills the weapon submenu in a fixed order: price, then owned state, then wave lock, then
	/// blueprint state. Each later block can hide buttons that an earlier block showed, so
	/// reordering these blocks changes what ends up visible.
	/// </summary>
	public void ShowWeaponPreview(string WeaponName)
	{
		PlayerInfo.EquipmentStatus			equipStatus 		 = DataCache.CurrentPlayerInfo.GetEquipStatus(WeaponName);
		
		PlayShowSubMenuAnimation(m_weaponPrevieSubmenu);
		FlurryManager.LogEventWithPara("PreviewWeapon", WeaponName, "WeaButtonMoreRocksponName");	
	
		// BuyWeapon reads this field, so it must hold the name that is currently on screen.
		m_curPreviewWeaponName 				= WeaponName;
		m_weaponPrevieSubmenu.SetActiveRecursively(true);
		
		SimpleSprite 						viewScreen 			 = m_weaponPrevieSubmenu.transform.FindChild("ViewScreen").GetComponent<SimpleSprite>();
		PackedSprite						previewBGSprite 	 = m_weaponPrevieSubmenu.transform.FindChild("BG").GetComponent<PackedSprite>();
		SpriteText							perviewTextSprite	 = m_weaponPrevieSubmenu.transform.FindChild("PerviewText").GetComponent<SpriteText>();
		perviewTextSprite.Text 												 = DataTables.GetTextDataByID(16, LanguageType);
		// The target view size is the background width minus 20 and 52% of its height, so a
		// 300x400 background gives 280x208. The view is only compared with these values and never
		// resized to them; a mismatch trims it with TruncateTopAndButton(0.9f).
		int									previewViewWidth	 = (int)(previewBGSprite.width - 20);
		int									previewViewHeight	 = (int)(previewBGSprite.height * 0.52f);
		if (viewScreen.width != previewViewWidth ||
			viewScreen.height != previewViewHeight)
		{
			viewScreen.TruncateTopAndButton(0.9f);
		}
		
		GameObject							buttonMoreCoins 	 = m_weaponPrevieSubmenu.transform.FindChild("ButtonMoreCoins").gameObject;
		GameObject							buttonMoreRocks 	 = m_weaponPrevieSubmenu.transform.FindChild("ButtonMoreRocks").gameObject;
		
		//set more free rock button
		Transform button_FreeRocks = buttonMoreRocks.transform.FindChild("Button_FreeRocks");
		if(button_FreeRocks)
		{
			// When the flag is not 1, the child button is destroyed. Later previews then find no
			// Button_FreeRocks and skip this block, even if the flag changes afterwards.
			if(DataCache.CurrentPlayerInfo.AdSwitchTapjoy == 1)
			{
				SpriteText	m_button_FreeRocksText 	= buttonMoreRocks.transform.FindChild("Button_FreeRocks/Text_Free").GetComponent<SpriteText>();
				m_button_FreeRocksText.Text = DataTables.GetTextDataByID(12, LanguageType);
				UIButton m_button_FreeRocksButton = button_FreeRocks.GetComponent<UIButton>();
				m_button_FreeRocksButton.ButtonParam = 0;
			}
			else
			{
				GameObject.Destroy(button_FreeRocks.gameObject);
			}
		}
			
		GameObject							moneyButton 		 = m_weaponPrevieSubmenu.transform.FindChild("Money").gameObject;
		
		UIButton							buyButton 			 = m_weaponPrevieSubmenu.transform.FindChild("ButtonBuy").GetComponent<UIButton>();
		
		
		PackedSprite 						moneyPackSprite	 = m_weaponPrevieSubmenu.transform.FindChild("Money/MoneyIcon").GetComponent<PackedSprite>();
		PackedSprite						hardMoneyPackSprite = m_weaponPrevieSubmenu.transform.FindChild("Money/HardMoneyIcon").GetComponent<PackedSprite>();
		SpriteText							moneyNumText		 = m_weaponPrevieSubmenu.transform.FindChild("Money/MoneyNumText").GetComponent<SpriteText>();
		SpriteText							buyEquipedText		 = m_weaponPrevieSubmenu.transform.FindChild("EquipedText").GetComponent<SpriteText>();
		buyEquipedText.Text 												 = DataTables.GetTextDataByID(14, LanguageType);
		
		GameObject							recoderGameObject	 = m_weaponPrevieSubmenu.transform.FindChild("Recoder").gameObject;
		
		SpriteText							weaponNameText		 = m_weaponPrevieSubmenu.transform.FindChild("WeaponName").GetComponent<SpriteText>();
		// The prefab's Equipment component supplies the name text ID, the unlock level, both
		// prices and the attack power used below.
		GameObject 							weaponGameObject 	 = Actor.GetEquipPerfabObject(WeaponName, Actor.EquipEnum.Weapon, SelectCharacterType);
		Equipment 							equipment 			 = weaponGameObject.GetComponent<Equipment>();
		
		weaponNameText.Text = DataTables.GetTextDataByID(equipment.m_nameTextId, LanguageType);
		int currentWave = DataCache.CurrentPlayerInfo.GetWaveLevel((int)UICharacterSelect.SelectCharacterType); 
		bool isUnlockEquip = false;
		// The item is unlocked once the selected character's wave level reaches the unlock level.
		// An unlock level of 5 with wave 5 counts as unlocked, and wave 4 does not.
		if(equipment.m_unlockLevel <= currentWave)
		{
			isUnlockEquip = true;
		}
		
		bool isCanBuyWeapon = false;
		bool isHaveHardMoney		= false;
		int moneyNumber = 0;
		
		bool isHalfPriceTime = DataCache.CurrentPlayerInfo.IsInHalfPriceTime(UICharacterSelect.SelectCharacterType, Actor.EquipEnum.Weapon, WeaponName);
		// The hard price wins whenever it is positive, even if a soft price is also set. If
		// neither price is positive, the price stays 0, the item counts as unaffordable, and the
		// more-coins branch is taken below.
		if(equipment.GetHardCurrency() > 0)
		{
			moneyNumber = equipment.GetHardCurrency();
			// Integer halving rounds down, so a price of 15 becomes 7. BuyWeapon repeats the same
			// calculation, so the shown price matches the amount charged.
			if(isHalfPriceTime)
				moneyNumber /= 2;
			moneyNumText.Text = moneyNumber.ToString();
			moneyPackSprite.Hide(true);
			hardMoneyPackSprite.Hide(false);
			isHaveHardMoney = true;
			if(DataCache.CurrentPlayerInfo.GetRealSilicon() >= moneyNumber)
			{
				isCanBuyWeapon = true;
			}
		}
		else if(equipment.GetSoftCurrency() > 0)
		{
			isHaveHardMoney = false;
			moneyNumber = equipment.GetSoftCurrency();
			if(isHalfPriceTime)
				moneyNumber /= 2;
			moneyNumText.Text = moneyNumber.ToString();
			moneyPackSprite.Hide(false);
			hardMoneyPackSprite.Hide(true);
			if(DataCache.CurrentPlayerInfo.GetRealGold() >= moneyNumber)
			{
				isCanBuyWeapon = true;
			}
		}
		// The price text width is scaled by its local x scale, and both currency icons move left
		// by half of it. A scaled width of 40 gives an offset of -20.
		int moneyWidth = (int)(moneyNumText.TotalScreenWidth * moneyNumText.transform.localScale.x);
		hardMoneyPackSprite.GetComponent<EZScreenPlacement>().PositionOnScreen(-moneyWidth/2, 0);
		moneyPackSprite.GetComponent<EZScreenPlacement>().PositionOnScreen(-moneyWidth/2, 0);
		
		// Affordable items show the buy button. Otherwise the top-up button that matches the
		// price's currency is shown, and the price turns red and blinks.
		if(isCanBuyWeapon)
		{
			buyButton.gameObject.SetActiveRecursively(true);
			buttonMoreCoins.SetActiveRecursively(false);
			buttonMoreRocks.SetActiveRecursively(false);
			
			moneyNumText.SetColor(MenuColorWhite);
			moneyNumText.gameObject.animation.Play(Global.Animation_Static, PlayMode.StopAll);
		}
		else
		{
			buyButton.gameObject.SetActiveRecursively(false);
			if(isHaveHardMoney)
			{
				buttonMoreCoins.SetActiveRecursively(false);
				buttonMoreRocks.SetActiveRecursively(true);
			}
			else
			{
				buttonMoreCoins.SetActiveRecursively(true);
				buttonMoreRocks.SetActiveRecursively(false);
			}
			
			moneyNumText.SetColor(MenuColorRed);
			moneyNumText.gameObject.animation.Play(Global.Animation_Blink, PlayMode.StopAll);
		}
		
		// Equipped and Prepared both count as owned: the equipped label replaces the price and
		// every purchase control.
		if(equipStatus == PlayerInfo.EquipmentStatus.Equipped ||
		   equipStatus == PlayerInfo.EquipmentStatus.Prepared)
		{
			buyEquipedText.gameObject.SetActiveRecursively(true);
			buyButton.gameObject.SetActiveRecursively(false);
			moneyButton.SetActiveRecursively(false);
			buttonMoreCoins.SetActiveRecursively(false);
			buttonMoreRocks.SetActiveRecursively(false);
		}
		else
		{
			buyEquipedText.gameObject.SetActiveRecursively(false);		
		}
		
		// The preview weapon goes on both the copy and the main character with the false flag that
		// every preview path here uses. EquipWeapon passes true.
		m_selectCharacterCopy.GetComponent<Actor>().ChangeEquip(WeaponName, Actor.EquipEnum.Weapon, false);
		m_selectCharacter.GetComponent<Actor>().ChangeEquip(WeaponName, Actor.EquipEnum.Weapon, false);
		
		int currentCharWeaponatk = 0;
		int previewWeaponatk = 0;
		// The level-based attack for the character's own weapon slot is added to both the current
		// and the preview figures. For example, base 30, current weapon 20 and preview weapon 35
		// compare 50 against 65.
		int weaponALevel = DataCache.CurrentPlayerInfo.GetWeaponLevel(SelectCharacterType, WeaponType.Weapon_1);
		int weaponBLevel = DataCache.CurrentPlayerInfo.GetWeaponLevel(SelectCharacterType, WeaponType.Weapon_2);
		int weaponA_atk = (int)DataTables.GetWeaponData(SelectCharacterType, WeaponType.Weapon_1, weaponALevel).m_atkPow;
		int weaponB_atk = (int)DataTables.GetWeaponData(SelectCharacterType, WeaponType.Weapon_2, weaponBLevel).m_atkPow;
		previewWeaponatk = (int)equipment.m_attackPower;
		// A name containing "_A_" is treated as slot 1 and any other name as slot 2.
		// m_weaponPrevieType records the slot so HideWeaponPreview puts back the weapon from the
		// same slot.
		if(WeaponName.Contains("_A_"))
		{
			currentCharWeaponatk = GetCharacterWeaponAtk(WeaponType.Weapon_1);
			currentCharWeaponatk += weaponA_atk;
			previewWeaponatk += weaponA_atk;
			m_weaponPrevieType = WeaponType.Weapon_1;
		}
		else
		{
			currentCharWeaponatk = GetCharacterWeaponAtk(WeaponType.Weapon_2);
			currentCharWeaponatk += weaponB_atk;
			previewWeaponatk += weaponB_atk;
			m_weaponPrevieType = WeaponType.Weapon_2;
		}
		
		// Passes the label text, the current attack and the preview attack to the shared stat
		// display in the Recoder object.
		processRecodeShow(recoderGameObject, DataTables.GetTextDataByID(41, LanguageType), currentCharWeaponatk, previewWeaponatk, false);
		
		//preview Equip
		m_selectCharacterCopy.GetComponent<Actor>().PreviewAttackCoolDown();
		// Enabling the copy's AI and m_isNeedAttack, together with the view camera, makes the copy
		// demonstrate the weapon on screen. HideWeaponPreview turns all three off again.
		m_selectCharacterCopy.GetComponent<BaseCharacterAi>().enabled = true;
		m_isNeedAttack = true;
		m_ViewScrennCamara.enabled = true;
		
		
		SpriteText lockText = m_weaponPrevieSubmenu.transform.FindChild("Text_Locked").GetComponent<SpriteText>();
		SpriteText waveText = m_weaponPrevieSubmenu.transform.FindChild("Text_Wave").GetComponent<SpriteText>();
		// A locked item shows the lock label and the wave label followed by the unlock level, for
		// example "<label> 12", and hides every purchase control.
		if(!isUnlockEquip)
		{
			lockText.Text = DataTables.GetTextDataByID(43, LanguageType);
			waveText.Text = DataTables.GetTextDataByID(42, LanguageType) + " " + equipment.m_unlockLevel;
			lockText.Hide(false);
			waveText.Hide(false);
				
			buyButton.gameObject.SetActiveRecursively(false);
			moneyButton.SetActiveRecursively(false);
			buttonMoreCoins.SetActiveRecursively(false);
			buttonMoreRocks.SetActiveRecursively(false);
		}
		else
		{
			lockText.Hide(true);
			waveText.Hide(true);
		}
		
		//set description
		
		SpriteText describeText = m_weaponPrevieSubmenu.transform.FindChild("Text_Description").GetComponent<SpriteText>();
		bool isBlueprint = DataCache.CurrentPlayerInfo.GetBlueprintLock(SelectCharacterType, Actor.EquipEnum.Weapon, WeaponName);
		// When GetBlueprintLock returns false, the description is shown and the purchase controls
		// are hidden. When it returns true, the description is hidden and the earlier button state
		// stays.
		if(!isBlueprint)
		{
			describeText.Text = GetDescriptionTextId(WeaponName, Actor.EquipEnum.Weapon);
			describeText.Hide(false);
			buyButton.gameObject.SetActiveRecursively(false);
			moneyButton.SetActiveRecursively(false);
			buttonMoreCoins.SetActiveRecursively(false);
			buttonMoreRocks.SetActiveRecursively(false);
		}
		else
		{
			describeText.Hide(true);
		}
	}
	
	/// <summary>
	/// Does nothing unless the weapon submenu is active, so repeated calls have no effect.
	/// </summary>
	private void HideWeaponPreview()
	{
		if(m_weaponPrevieSubmenu.active)
		{
			m_isNeedAttack = false;
			if(m_selectCharacterCopy)
			{
				m_selectCharacterCopy.GetComponent<BaseCharacterAi>().enabled = false;
			}
			
			// Looks up the stored equipment for the slot recorded when the preview opened. A null
			// or empty name leaves the character's equipment unchanged.
			string curEquipName = GetCharacterDatacasheCurEquipName(Actor.EquipEnum.Weapon, m_weaponPrevieType);
			if(curEquipName != null && curEquipName != string.Empty && m_selectCharacterCopy)
			{
				m_selectCharacter.GetComponent<Actor>().ChangeEquip(curEquipName, Actor.EquipEnum.Weapon, false);
			}
			PlayHideSubMenuAnimation(m_weaponPrevieSubmenu);
			m_ViewScrennCamara.enabled = false;
		}
	}
	
	/// <summary>
	/// Works from the name stored by ShowWeaponPreview and recalculates the price the same way the
	/// preview did. If the prefab is missing, nothing happens, not even hiding the submenu.
	/// </summary>
	private void BuyWeapon()
	{
		GameObject obj = Actor.GetEquipPerfabObject(m_curPreviewWeaponName, Actor.EquipEnum.Weapon, SelectCharacterType);
		if(obj)
		{
			bool isHalfPriceTime = DataCache.CurrentPlayerInfo.IsInHalfPriceTime(SelectCharacterType, Actor.EquipEnum.Weapon, m_curPreviewWeaponName);
			Equipment equip = obj.GetComponent<Equipment>();
			if(equip)
			{
				if(equip.GetHardCurrency() > 0)
				{
					int moneyNumber = equip.GetHardCurrency();
					if(isHalfPriceTime)
						moneyNumber /= 2;
					// SubSilicon and SubGold are tested for their result. The item is only marked
					// Equipped, and the half-price window only ended, when the deduction succeeds.
					if(DataCache.CurrentPlayerInfo.SubSilicon(moneyNumber))
					{
						DataCache.CurrentPlayerInfo.SetWeaponStatus(SelectCharacterType, m_curPreviewWeaponName, PlayerInfo.EquipmentStatus.Equipped);
						// EndHalfPrice receives the name produced by TransToRealName from the
						// prefab name, not the preview name directly.
						DataCache.CurrentPlayerInfo.EndHalfPrice(SelectCharacterType, DataCache.CurrentPlayerInfo.TransToRealName(SelectCharacterType, Actor.EquipEnum.Weapon, equip.name));
						
						// The spend event logs the full price even when half price was charged.
						// The following BuyEquip event records which rate applied.
						FlurryManager.LogEventWithPara("SpendGems", "" + equip.GetHardCurrency(), "BuyWeapon");
						if(isHalfPriceTime)
						{
							FlurryManager.LogEventWithPara("BuyEquip", equip.name, "50%:");
						}
						else
						{
							FlurryManager.LogEventWithPara("BuyEquip", equip.name, "100%:");
						}
					}
				}
				else if(equip.GetSoftCurrency() > 0)
				{
					int moneyNumber = equip.GetSoftCurrency();
					if(isHalfPriceTime)
						moneyNumber /= 2;
					if(DataCache.CurrentPlayerInfo.SubGold(moneyNumber))
					{
						DataCache.CurrentPlayerInfo.SetWeaponStatus(SelectCharacterType, m_curPreviewWeaponName, PlayerInfo.EquipmentStatus.Equipped);
						DataCache.CurrentPlayerInfo.EndHalfPrice(SelectCharacterType, DataCache.CurrentPlayerInfo.TransToRealName(SelectCharacterType, Actor.EquipEnum.Weapon, equip.name));
						
						FlurryManager.LogEventWithPara("SpendCoins", "" + equip.GetSoftCurrency(), "BuyWeapon");
						if(isHalfPriceTime)
						{
							FlurryManager.LogEventWithPara("BuyEquip", equip.name, "50%:");
						}
						else
						{
							FlurryManager.LogEventWithPara("BuyEquip", equip.name, "100%:");
						}
					}
				}
			}
			// Runs whether or not the deduction succeeded, so a failed purchase still closes the
			// preview and refreshes the list.
			HideWeaponPreview();
			UpdateWeaponList();
			UpdateText();
		}
	}
	
	/// <summary>
	/// Each scroll item holds several icon children, and each icon's Button carries the equipment
	/// name in ButtonStrParam. Icons whose prefab or Equipment component is missing are skipped.
	/// PositionItems then lays the list out again after the buttons have been updated.
	/// </summary>
	private void UpdateWeaponList()
	{
		for(int i = 0; i < m_weaponScroll.Count; ++i)
		{
			GameObject obj = m_weaponScroll.GetItem(i).gameObject;
			for(int j = 0; j < obj.transform.GetChildCount(); ++j)
			{
				GameObject icon = obj.transform.GetChild(j).gameObject;
					
				string equipName = icon.transform.FindChild("Button").GetComponent<UIButton>().ButtonStrParam;
				GameObject weaponObj = Actor.GetEquipPerfabObject(equipName, Actor.EquipEnum.Weapon, SelectCharacterType);
				if(weaponObj)
				{
					Equipment equip = weaponObj.GetComponent<Equipment>();
					if(equip)
					{
						PlayerInfo.EquipmentStatus equipStatus 		 = DataCache.CurrentPlayerInfo.GetEquipStatus(equipName);
						
						UpdateEquipButton(icon, equip, equipName, Actor.EquipEnum.Weapon, m_weaponCollect);
					}
				}
			}
		}
		
		m_weaponScroll.PositionItems();
	}
	
	/// <summary>
	/// Each clip starts only if that object's animation is not already playing, so repeated calls
	/// do not restart it. A missing Animation component skips that clip.
	/// </summary>
	private void PlayEquipAnimation(GameObject go)
	{
		if(go)
		{
			PackedSprite equipedBg = go.transform.FindChild("EquipIcon").GetComponent<PackedSprite>();
			PackedSprite starBg = go.transform.FindChild("OwnEffect").GetComponent<PackedSprite>();

			Animation anim = equipedBg.GetComponent<Animation>();
			if(anim)
			{
				if(!anim.isPlaying)
				{
					anim.Play("Equip anim Light");
				}
			}
			anim = starBg.GetComponent<Animation>();
			if(anim)
			{
				if(!anim.isPlaying)
				{
					anim.Play("Equip anim Star");
				}
			}
		}
	}
	
	/// <summary>
	/// The type derived from equipName is used for every prefab lookup in the list. Icons whose
	/// lookup yields no object or no Equipment component are skipped.
	/// </summary>
	private void UpdateOutfitesList(string equipName)
	{
		UIScrollList outfitesSrcollList = m_outfitsScroll;
		Actor.EquipEnum equipType = GetEquipTypeWithName(equipName);
		
		for(int i = 0; i < outfitesSrcollList.Count; ++i)
		{
			GameObject obj = outfitesSrcollList.GetItem(i).gameObject;
			for(int j = 0; j < obj.transform.GetChildCount(); ++j)
			{
				GameObject icon = obj.transform.GetChild(j).gameObject;
					
				string outfitsName = icon.transform.FindChild("Button").GetComponent<UIButton>().ButtonStrParam;
				GameObject outfitObj = Actor.GetEquipPerfabObject(outfitsName, equipType, SelectCharacterType);
				if(outfitObj)
				{
					Equipment equip = outfitObj.GetComponent<Equipment>();
					if(equip)
					{
						PlayerInfo.EquipmentStatus equipStatus 		 = DataCache.CurrentPlayerInfo.GetEquipStatus(outfitsName);
						UpdateEquipButton(icon, equip, outfitsName, Actor.EquipEnum.Pants, m_outfitsCollect);
					}
				}
			}
		}
		
		outfitesSrcollList.PositionItems();
	}
	
	/// <summary>
	/// Ignored for a null or empty name, or while m_equipWeaponfitsTime is still above zero. Every
	/// equip resets that timer to m_equipCoolDownTime, so calls during the cooldown do nothing.
	/// </summary>
	private void EquipWeapon(string weaponName)
	{
		if(weaponName != null && weaponName != string.Empty && m_equipWeaponfitsTime <= 0)
		{
			m_selectCharacter.GetComponent<Actor>().ChangeEquip(weaponName, Actor.EquipEnum.Weapon, true);
			UpdateWeaponList();
			UpdateText();
			m_equipWeaponfitsTime = m_equipCoolDownTime;
		}
	}
	
	/// <summary>
	/// The preview event is logged first. The submenu only opens when the prefab, the selected
	/// character and its Equipment component all exist.
	/// </summary>
	private void ShowOutfitesSubMenu(string outfitesName)
	{
		FlurryManager.LogEventWithPara("PreviewOutfit", outfitesName, "OutfitName");
		
		Actor.EquipEnum type = GetEquipTypeWithName(outfitesName);
		GameObject outfit = Actor.GetEquipPerfabObject(outfitesName, type, SelectCharacterType);
		if(outfit && m_selectCharacter)
		{
			// Show the sub menu
			Equipment equip = outfit.GetComponent<Equipment>();
			if(equip)
			{
				m_outfitesSubmenu.SetActiveRecursively(true);
				GameObject buttonMoreCoins = m_outfitesSubmenu.transform.FindChild("ButtonMoreCoins").gameObject;
				GameObject buttonMoreRocks = m_outfitesSubmenu.transform.FindChild("ButtonMoreRocks").gameObject;
				
				//set free more rock button
				Transform button_FreeRocks = buttonMoreRocks.transform.FindChild("Button_FreeRocks");
				// Unlike the weapon preview, this free button is not gated on the ad flag and is
				// never destroyed here.
				if(button_FreeRocks)
				{
					SpriteText	m_button_FreeRocksText 	= buttonMoreRocks.transform.FindChild("Button_FreeRocks/Text_Free").GetComponent<SpriteText>();
					m_button_FreeRocksText.Text = DataTables.GetTextDataByID(12, LanguageType);
					UIButton m_button_FreeRocksButton = button_FreeRocks.GetComponent<UIButton>();
					m_button_FreeRocksButton.ButtonParam = 0;
				}
				
				UIButton				buyButton 		 	= m_outfitesSubmenu.transform.FindChild("ButtonBuy").GetComponent<UIButton>();
				PackedSprite			hardMoneyPackSprite = m_outfitesSubmenu.transform.FindChild("Money/HardMoneyIcon").GetComponent<PackedSprite>();
				PackedSprite			moneyPackSprite 	= m_outfitesSubmenu.transform.FindChild("Money/MoneyIcon").GetComponent<PackedSprite>();
				SpriteText				moneyText 		 	= m_outfitesSubmenu.transform.FindChild("Money/MoneyNumText").GetComponent<SpriteText>();

				GameObject				moneyButton 		= m_outfitesSubmenu.transform.FindChild("Money").gameObject;
				
				Transform				outfitesIconParent 	= m_outfitesSubmenu.transform.FindChild("IconBG");
				
				// The single outfit icon object is reparented under this submenu's IconBG and
				// placed at z -2 relative to it.
				PackedSprite outfitPacSprite				= m_outfitsIconGameobject.GetComponent<PackedSprite>();
				EZScreenPlacement outfitsEZ					= m_outfitsIconGameobject.GetComponent<EZScreenPlacement>();
				outfitsEZ.relativeObject					= outfitesIconParent;
				m_outfitsIconGameobject.transform.parent	= outfitesIconParent;
				outfitsEZ.PositionOnScreen(0, 0, -2);
				
				GameObject				recoderGameObject	= m_outfitesSubmenu.transform.FindChild("Recoder").gameObject;
				
				bool isNotEnoughMoney 			= false;
				int  moneyNumber				= 0;
				bool isHalfPriceTime			= DataCache.CurrentPlayerInfo.IsInHalfPriceTime(UICharacterSelect.SelectCharacterType, type, outfitesName);
				// Follows the same hard-before-soft price rule and halving as the weapon preview,
				// but records the opposite flag, isNotEnoughMoney.
				if(equip.GetHardCurrency() > 0)
				{
					moneyNumber = equip.GetHardCurrency();
					if(isHalfPriceTime)
						moneyNumber /= 2;
					if(DataCache.CurrentPlayerInfo.GetRealSilicon() < moneyNumber)
					{
						isNotEnoughMoney = true;
					}
					moneyPackSprite.Hide(true);
					hardMoneyPackSprite.Hide(false);
				}
				else if(equip.GetSoftCurrency() > 0)
				{
					moneyNumber = equip.GetSoftCurrency();
					if(isHalfPriceTime)
						moneyNumber /= 2;
					if(DataCache.CurrentPlayerInfo.GetRealGold() < moneyNumber)
					{
						isNotEnoughMoney = true;
					}
					moneyPackSprite.Hide(false);
					hardMoneyPackSprite.Hide(true);
				}
				moneyText.Text = moneyNumber.ToString();
				// Measures the width of the text string itself, and both icons move left by half
				// the scaled width.
				int moneyWidth = (int)(moneyText.GetScreenWidth(moneyText.Text) * moneyText.transform.localScale.x);
				hardMoneyPackSprite.GetComponent<EZScreenPlacement>().PositionOnScreen(-moneyWidth/2, 0);
				moneyPackSprite.GetComponent<EZScreenPlacement>().PositionOnScreen(-moneyWidth/2, 0);
				
				if(isNotEnoughMoney)
				{
					moneyText.SetColor(MenuColorRed);
					moneyText.gameObject.animation.Play(Global.Animation_Blink, PlayMode.StopAll);
					if(equip.GetHardCurrency() > 0)
					{
						buttonMoreRocks.SetActiveRecursively(true);
						buttonMoreCoins.SetActiveRecursively(false);
					}
					else
					{
						buttonMoreRocks.SetActiveRecursively(false);
						buttonMoreCoins.SetActiveRecursively(true);
					}
					buyButton.gameObject.SetActiveRecursively(false);
				}
				else
				{
					moneyText.SetColor(MenuColorWhite);
					moneyText.gameObject.animation.Play(Global.Animation_Static, PlayMode.StopAll);
					buyButton.gameObject.SetActiveRecursively(true);
					buttonMoreRocks.SetActiveRecursively(false);
					buttonMoreCoins.SetActiveRecursively(false);
				}
				
				// Copies the icon's UVs from the child of m_outfitsCollect named by m_IconName,
				// then draws it at 1.5 times its image size, so a 64x64 image becomes 96x96.
				outfitPacSprite.SetUVs(m_outfitsCollect.transform.FindChild(equip.m_IconName).GetComponent<PackedSprite>().GetUVs());
				outfitPacSprite.PixelSize = new Vector2(outfitPacSprite.ImageSize.x * 1.5f,outfitPacSprite.ImageSize.y * 1.5f);
				// Predicted max HP is the current max HP plus the new piece's HP minus the HP of
				// the piece now worn in that slot. With a max of 500, old 40 and new 70, the
				// display shows 500 against 530.
				int oldHP = GetCharacterOutfitesHp(type);
				int newHP = (int)equip.m_hp;
				int currentMaxHP = (int)(m_selectCharacter.GetComponent<Actor>().GetActorAttr(Attribute.AttributeEnum.MaxHP));
				int haveEquipedHP = currentMaxHP + (newHP - oldHP);
				processRecodeShow(recoderGameObject, DataTables.GetTextDataByID(8, LanguageType), currentMaxHP, haveEquipedHP, false);
				
				
				// Stores the currently worn piece of this type so HideOutfitesSubmenu can put it
				// back. It also stores the previewed name for BuyOutfites.
				m_curEquipOutfitsName = GetCharacterDatacasheCurEquipName(type, WeaponType.Weapon_1);
				m_curPreviewOutfitsName = outfitesName;
				Actor actor = m_selectCharacter.GetComponent<Actor>();
				// The current weapon is re-applied right after the outfit changes. Every outfit
				// path in this file pairs the two calls this way.
				actor.ChangeEquip(outfitesName, type, false);
				actor.ChangeEquip(DataCache.CurrentPlayerInfo.GetCurrentWeapon(SelectCharacterType), Actor.EquipEnum.Weapon, false);
				
				PlayShowSubMenuAnimation(m_outfitesSubmenu);

				int currentWave = DataCache.CurrentPlayerInfo.GetWaveLevel((int)UICharacterSelect.SelectCharacterType); 
				bool isUnlockEquip = false;
				if(equip.m_unlockLevel <= currentWave)
				{
					isUnlockEquip = true;
				}
				
				SpriteText lockText = m_outfitesSubmenu.transform.FindChild("Text_Locked").GetComponent<SpriteText>();
				SpriteText describeText = m_outfitesSubmenu.transform.FindChild("Text_Describe").GetComponent<SpriteText>();
				SpriteText waveText = m_outfitesSubmenu.transform.FindChild("Text_Wave").GetComponent<SpriteText>();
				// Applies the same wave lock rule as the weapon preview and hides all purchase
				// controls while the item is locked.
				if(!isUnlockEquip)
				{
					lockText.Text = DataTables.GetTextDataByID(43, LanguageType);
					waveText.Text = DataTables.GetTextDataByID(42, LanguageType) + " " + equip.m_unlockLevel;
					lockText.Hide(false);
					waveText.Hide(false);
						
					buyButton.gameObject.SetActiveRecursively(false);
					moneyButton.SetActiveRecursively(false);
					buttonMoreRocks.SetActiveRecursively(false);
					buttonMoreCoins.SetActiveRecursively(false);
				}
				else
				{
					lockText.Hide(true);
					waveText.Hide(true);
				}
				bool isBlueprint = DataCache.CurrentPlayerInfo.IsBlueprint(SelectCharacterType, type, outfitesName);
				bool isBluprintLock = DataCache.CurrentPlayerInfo.GetBlueprintLock(SelectCharacterType, type, outfitesName);
				// A blueprint item hides the lock texts even if the wave check failed. The first
				// "#" in the description is replaced by the unlock level found at the index where
				// the outfit name appears in Global.BlueprintString, so "A#B" with level 10
				// becomes "A10B". If there is no "#" or no matching name, the text is left as is.
				if(isBlueprint)
				{
					lockText.Hide(true);
					waveText.Hide(true);
					string describuText = DataTables.GetTextDataByID(437, LanguageType);
					int firstLabelIndex = describuText.IndexOf("#");
					if(firstLabelIndex > -1)
					{
						int sameIndex = -1;
						for(int i = 0;i < Global.BlueprintString.Length;i++)
						{
							if(outfitesName.Equals(Global.BlueprintString[i]))
							{
								sameIndex = i;
								break;
							}
						}
						if(sameIndex > -1)
						describuText = describuText.Substring(0, firstLabelIndex) + Global.BlueprintUnlockLevel[sameIndex] + describuText.Substring(firstLabelIndex + 1);
					}
					describeText.Text = describuText;
					// When GetBlueprintLock returns false, purchase is blocked. The description's
					// scroll-hide state is then set to false, or to true when the lock returns
					// true.
					if(!isBluprintLock)
					{
						buyButton.gameObject.SetActiveRecursively(false);
						moneyButton.SetActiveRecursively(false);
						buttonMoreRocks.SetActiveRecursively(false);
						buttonMoreCoins.SetActiveRecursively(false);
						describeText.SetHideForScroll(false);
					}
					else
					{
						describeText.SetHideForScroll(true);
					}
				}
				else
				{
					describeText.Hide(true);
				}
				
			}
		}
	}
	
	/// <summary>
	/// Only acts while the submenu is active. It puts back the piece stored in
	/// m_curEquipOutfitsName, using the type derived from its name, and then re-applies the current
	/// weapon.
	/// </summary>
	public void HideOutfitesSubmenu()
	{
		if(m_outfitesSubmenu.active)
		{
			if(m_selectCharacter)
			{
				Actor actor = m_selectCharacter.GetComponent<Actor>();
				actor.ChangeEquip(m_curEquipOutfitsName, GetEquipTypeWithName(m_curEquipOutfitsName), false);
				actor.ChangeEquip(DataCache.CurrentPlayerInfo.GetCurrentWeapon(SelectCharacterType), Actor.EquipEnum.Weapon, false);
			}	
			
			PlayHideSubMenuAnimation(m_outfitesSubmenu);
		}
	}
	
	private void BuyOutfites()
	{
		// Maps the equip type to an armor category. Any type other than Hat, Upper or Pants keeps
		// the Hat default.
		Actor.EquipEnum type = GetEquipTypeWithName(m_curPreviewOutfitsName);
		Armor.Category armorType = Armor.Category.Hat;
		switch(type)
		{
		case Actor.EquipEnum.Hat:
			armorType = Armor.Category.Hat;
			break;
		case Actor.EquipEnum.Upper:
			armorType = Armor.Category.Upper;
			break;
		case Actor.EquipEnum.Pants:
			armorType = Armor.Category.Pants;
			break;
		}
		GameObject obj = Actor.GetEquipPerfabObject(m_curPreviewOutfitsName, GetEquipTypeWithName(m_curPreviewOutfitsName),SelectCharacterType);
		if(obj)
		{
			bool isHalfPriceTime = DataCache.CurrentPlayerInfo.IsInHalfPriceTime(SelectCharacterType, type, m_curPreviewOutfitsName);
			Equipment equip = obj.GetComponent<Equipment>();
			if(equip)
			{
				if(equip.GetHardCurrency() > 0)
				{
					int moneyNumber = equip.GetHardCurrency();
					if(isHalfPriceTime)
						moneyNumber /= 2;
					// Same pattern as BuyWeapon: the status and half-price updates happen only
					// when the deduction returns true.
					if(DataCache.CurrentPlayerInfo.SubSilicon(moneyNumber))
					{
						DataCache.CurrentPlayerInfo.SetArmorStatus(SelectCharacterType, armorType, m_curPreviewOutfitsName, PlayerInfo.EquipmentStatus.Equipped);
						DataCache.CurrentPlayerInfo.EndHalfPrice(SelectCharacterType, DataCache.CurrentPlayerInfo.TransToRealName(SelectCharacterType, type, equip.name));
						
						FlurryManager.LogEventWithPara("SpendGems", "" + equip.GetHardCurrency(), "BuyOutfits");
						if(isHalfPriceTime)
						{
							FlurryManager.LogEventWithPara("BuyEquip", equip.name, "50%:");
						}
						else
						{
							FlurryManager.LogEventWithPara("BuyEquip", equip.name, "100%:");
						}
						
						// m_curEquipOutfitsName is updated before HideOutfitesSubmenu runs below.
						// This makes the hide step restore the newly bought piece rather than the
						// previous one.
						m_curEquipOutfitsName = m_curPreviewOutfitsName;
						UpdateOutfitesList(m_curPreviewOutfitsName);
						if(m_selectCharacterCopy)
						{
							Actor actor = m_selectCharacterCopy.GetComponent<Actor>();
							actor.ChangeEquip(m_curPreviewOutfitsName, type, false);
							actor.ChangeEquip(DataCache.CurrentPlayerInfo.GetCurrentWeapon(SelectCharacterType), Actor.EquipEnum.Weapon, false);
						}
					}
				}
				else if(equip.GetSoftCurrency() > 0)
				{
					int moneyNumber = equip.GetSoftCurrency();
					if(isHalfPriceTime)
						moneyNumber /= 2;
					// The soft-currency path performs the same steps as the hard one in a
					// different order. Equipping the copy before updating m_curEquipOutfitsName
					// has no bearing on the later hide.
					if(DataCache.CurrentPlayerInfo.SubGold(moneyNumber))
					{
						DataCache.CurrentPlayerInfo.SetArmorStatus(SelectCharacterType, armorType, m_curPreviewOutfitsName, PlayerInfo.EquipmentStatus.Equipped);
						DataCache.CurrentPlayerInfo.EndHalfPrice(SelectCharacterType, DataCache.CurrentPlayerInfo.TransToRealName(SelectCharacterType, type, equip.name));
						
						if(m_selectCharacterCopy)
						{
							Actor actor = m_selectCharacterCopy.GetComponent<Actor>();
							actor.ChangeEquip(m_curPreviewOutfitsName, type, false);
							actor.ChangeEquip(DataCache.CurrentPlayerInfo.GetCurrentWeapon(SelectCharacterType), Actor.EquipEnum.Weapon, false);
						}
						m_curEquipOutfitsName = m_curPreviewOutfitsName;
						UpdateOutfitesList(m_curPreviewOutfitsName);
						FlurryManager.LogEventWithPara("SpendCoins", "" + equip.GetSoftCurrency(), "BuyOutfits");
						if(isHalfPriceTime)
						{
							FlurryManager.LogEventWithPara("BuyEquip", equip.name, "50%:");
						}
						else
						{
							FlurryManager.LogEventWithPara("BuyEquip", equip.name, "100%:");
						}
					}
				}
			}
			// Runs after success or failure alike, as long as the prefab exists.
			HideOutfitesSubmenu();
			UpdateText();
		}
	}
	
	/// <summary>
	/// Uses its own cooldown, m_equipOutfitsTime, separate from the weapon timer. The main
	/// character receives the true flag while the copy only mirrors the change with false.
	/// </summary>
	private void EquipOutfites(string outfitesName)
	{
		if(outfitesName != null && outfitesName != string.Empty && m_equipOutfitsTime <= 0)
		{
			Actor.EquipEnum type = GetEquipTypeWithName(outfitesName);
			Actor actor = m_selectCharacter.GetComponent<Actor>();
			actor.ChangeEquip(outfitesName, type, true);
			actor.ChangeEquip(DataCache.CurrentPlayerInfo.GetCurrentWeapon(SelectCharacterType), Actor.EquipEnum.Weapon, false);
			if(m_selectCharacterCopy)
			{
				actor = m_selectCharacterCopy.GetComponent<Actor>();
				actor.ChangeEquip(outfitesName, type, false);
				actor.ChangeEquip(DataCache.CurrentPlayerInfo.GetCurrentWeapon(SelectCharacterType), Actor.EquipEnum.Weapon, false);	
			}
			UpdateOutfitesList(outfitesName);
			UpdateText();
			m_equipOutfitsTime = m_equipCoolDownTime;
		}
	}
}
