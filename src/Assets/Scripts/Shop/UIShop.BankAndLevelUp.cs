/*
 * Runs the shop's upgrade and bank submenus: it previews a weapon or character level-up and
 * charges soft currency for it, converts between the two currencies, and starts in-app purchases.
 * Show methods set shared fields that the matching confirm methods read later. These are
 * m_curSelectUpgradeType, read by PorcessUpgrade, and m_bankExchangeNum with the two label fields,
 * read by the exchange methods, so a show call has to come before its confirm. Store purchases
 * first check billing support, then lock input behind a connecting overlay. ShowBuyResult and
 * ShowUnlockMapResult call HideConnectingIAP, which unlocks input again. Balances, levels and
 * table data are read and written through DataCache.CurrentPlayerInfo and DataTables.
 */
using UnityEngine;
using System;
using Tapjoy;
using StriveEnums;

/**
 * UIShop - Interface of Shop scene
 */
public partial class UIShop : MonoBehaviour
{
	// init SimpleLevelUpSubmenu
	private void InitSimpleLevelUpSubmenu(int level, string title,int num1, int num2, int cost)
	{
		// The whole submenu tree is activated first so the child buttons, labels and sprites below
		// can be found and changed.
		m_SimpleLevelUpSubmenu.SetActiveRecursively(true);
		
		EZScreenPlacement recodeEZ = m_SimpleLevelUpSubmenuRecode.GetComponent<EZScreenPlacement>();
		// Fills the single stat row with num1 as the current value and num2 as the next one,
		// formatted as plain numbers rather than percentages.
		processRecodeShow(m_SimpleLevelUpSubmenuRecode,title,num1,num2,false);
		
		int curLevel = level - 1;
		
		m_SimpleLevelUpSubmenuMoneyText.Text = cost.ToString();
		
		PackedSprite LineUpSprite = m_SimpleLevelUpSubmenu.transform.FindChild("LineUp").GetComponent<PackedSprite>();
		PackedSprite TextBlackSprite = m_SimpleLevelUpSubmenu.transform.FindChild("TextBlack").GetComponent<PackedSprite>();
		PackedSprite BGSprite = m_SimpleLevelUpSubmenu.transform.FindChild("BG").GetComponent<PackedSprite>();
	
		// Affordability decides which button is live. With 300 gold and a cost of 500, the upgrade
		// button is hidden, the bank button is shown, and the price turns red and blinks.
		if(DataCache.CurrentPlayerInfo.GetRealGold() >= cost)
		{
			m_SimpleLevelUpSubmenuUpgradeButton.gameObject.SetActiveRecursively(true);
			m_SimpleLevelUpSubmenuBankButton.gameObject.SetActiveRecursively(false);
			m_SimpleLevelUpSubmenuMoneyText.SetColor(MenuColorWhite);
			m_SimpleLevelUpSubmenuMoneyText.gameObject.animation.Play(Global.Animation_Static,PlayMode.StopAll);
			
		}
		else
		{
			m_SimpleLevelUpSubmenuUpgradeButton.gameObject.SetActiveRecursively(false);
			m_SimpleLevelUpSubmenuBankButton.gameObject.SetActiveRecursively(true);
			m_SimpleLevelUpSubmenuMoneyText.SetColor(MenuColorRed);
			m_SimpleLevelUpSubmenuMoneyText.gameObject.animation.Play(Global.Animation_Blink,PlayMode.StopAll);
			
		}
		EZScreenPlacement upgradeEZ = m_SimpleLevelUpSubmenuUpgradeIcon.GetComponent<EZScreenPlacement>();
		// The text width is scaled by the label's local x scale. The icon is moved left by half of
		// it, so a price 80 wide at scale 1 puts the icon at -40.
		int textWidth = (int)(m_SimpleLevelUpSubmenuMoneyText.TotalScreenWidth * m_SimpleLevelUpSubmenuMoneyText.transform.localScale.x);
		upgradeEZ.PositionOnScreen(- textWidth/2, 0, 0);
		
	}

	// set current light
	private void SetCurSubLight(PackedSprite light, Vector3 startV, Vector3 endV)
	{
		// All three values are kept for PlaySubMenuBgLightAnim, which hides nothing itself and
		// only moves this sprite from startV to endV.
		m_CurSubMenuBgLight = light;
		m_CurSubMenuBgLightStartV = startV;
		m_CurSubMenuBgLightEndV = endV;
	}
	

	/// <summary>
	/// Lays out one comparison row: title, old value, an up or down arrow and the new value. Each
	/// child path under recode must exist, because every lookup result is used without a null
	/// check.
	/// </summary>
	private void processRecodeShow(GameObject recode, string title, float num1, float num2, bool isPercent)
	{
		Transform downTF =  recode.transform.FindChild("Arrow/DOWN_ICON");
		PackedSprite downIcon = downTF.GetComponent<PackedSprite>();
		EZScreenPlacement downEZ = downTF.GetComponent<EZScreenPlacement>();
		
		Transform upTF =  recode.transform.FindChild("Arrow/UP_ICON");
		PackedSprite upIcon = upTF.GetComponent<PackedSprite>();
		EZScreenPlacement upEZ = upTF.GetComponent<EZScreenPlacement>();
		
		Transform titleTF =  recode.transform.FindChild("TITLE_TEXT");
		SpriteText titleText = titleTF.GetComponent<SpriteText>();
		EZScreenPlacement titleEZ = titleTF.GetComponent<EZScreenPlacement>();
		
		
		Transform num1TF =  recode.transform.FindChild("Num1_TEXT");
		SpriteText num1Text = num1TF.GetComponent<SpriteText>();
		EZScreenPlacement num1EZ = num1TF.GetComponent<EZScreenPlacement>();
		
		Transform num2TF =  recode.transform.FindChild("Num2_TEXT");
		SpriteText num2Text = num2TF.GetComponent<SpriteText>();
		EZScreenPlacement num2EZ = num2TF.GetComponent<EZScreenPlacement>();
	
		
		// The arrow shows the direction of change. When both values are equal, both arrows and the
		// second number are hidden, so the row shows just the title and one value.
		if(num2 > num1)
		{
			upIcon.Hide(false);
			downIcon.Hide(true);
			num2Text.Hide(false);
		}
		else if(num2 == num1)
		{
			upIcon.Hide(true);
			downIcon.Hide(true);
			num2Text.Hide(true);
		}
		else
		{
			upIcon.Hide(true);
			downIcon.Hide(false);
			num2Text.Hide(false);
		}
		
		// Percent values are given as fractions, so 0.25 is shown as "25%". The scaled copies are
		// only used for display.
		if(isPercent)
		{
			num1 *= 100;
			num2 *= 100;
			num1Text.Text = num1 + "%";
			num2Text.Text = num2 + "%";
		}
		else
		{
			num1Text.Text = num1 + "";
			num2Text.Text = num2 + "";
		}
		
		titleText.Text = title;
		
		// For Arabic the row is mirrored and anchored from the right. With startPos 30, a num1
		// text 40 wide and an icon 20 wide, the title sits at 50, num1 at 30, the arrow at -20 and
		// num2 at -30.
		if(UICharacterSelect.LanguageType == TextDataEnum.ARABIC)
		{

			string tempStr = titleText.Text;
			titleText.Anchor = SpriteText.Anchor_Pos.Middle_Left;
			titleText.Text = tempStr;
			
			num1Text.Anchor = SpriteText.Anchor_Pos.Middle_Right;
			num2Text.Anchor = SpriteText.Anchor_Pos.Middle_Right;
			
			float upIconWidth = upIcon.ImageSize.x;
			float num1TextWidth =  num1Text.TotalScreenWidth *num1Text.transform.localScale.x;
			float num2TextWidth =  num2Text.TotalScreenWidth *num2Text.transform.localScale.x;
			
			float startPos = 30;
			
			titleEZ.PositionOnScreen(new Vector3(startPos + 20, titleEZ.screenPos.y, titleEZ.screenPos.z));
			num1EZ.PositionOnScreen(new Vector3(startPos,num1EZ.screenPos.y, num1EZ.screenPos.z));
			
			upEZ.PositionOnScreen(new Vector3(startPos - num1TextWidth - upIconWidth/2,num1EZ.screenPos.y, num1EZ.screenPos.z));
			downEZ.PositionOnScreen(new Vector3(startPos - num1TextWidth - upIconWidth/2,num1EZ.screenPos.y, num1EZ.screenPos.z));

			num2EZ.PositionOnScreen(new Vector3(startPos - num1TextWidth - upIconWidth,num2EZ.screenPos.y, num2EZ.screenPos.z));
			
		}
		else
		{
			// Left-to-right layout starts at 0. With num1 40 wide and the icon 20 wide, the arrow
			// is centred at 50 and num2 starts at 60, just after the icon.
			float upIconWidth = upIcon.ImageSize.x;
			float num1TextWidth =  num1Text.TotalScreenWidth *num1Text.transform.localScale.x;
			float num2TextWidth =  num2Text.TotalScreenWidth *num2Text.transform.localScale.x;
			float titleTextWidth =  titleText.TotalScreenWidth;
			
			float curTextWidth = upIconWidth + num1TextWidth + num2TextWidth + titleTextWidth ;
			
			float startPos = 0;
			
			titleEZ.PositionOnScreen(new Vector3(startPos ,titleEZ.screenPos.y, titleEZ.screenPos.z));
			num1EZ.PositionOnScreen(new Vector3(startPos, num1EZ.screenPos.y , num1EZ.screenPos.z));
			
			upEZ.PositionOnScreen(new Vector3(startPos + num1TextWidth + upIconWidth/2,num1EZ.screenPos.y, num1EZ.screenPos.z));
			downEZ.PositionOnScreen(new Vector3(startPos + num1TextWidth + upIconWidth/2,num1EZ.screenPos.y, num1EZ.screenPos.z));

			num2EZ.PositionOnScreen(new Vector3(startPos + num1TextWidth + upIconWidth,num2EZ.screenPos.y, num2EZ.screenPos.z));
		
		}
		
	}
	
	
	// hide the light once it has finished moving
	private void UpdateSubMenuBgLigt()
	{
		// The null check covers the case where no light has been chosen with SetCurSubLight. The
		// flag is cleared when each move starts, so the light stays visible until that move's
		// completion callback has run.
		if(m_CurSubMenuBgLight != null && m_CurSubMenuBgLight.AnimatePositionFinish)
		{
			m_CurSubMenuBgLight.Hide(true);
		}
	}

	// hide simple menu
	private void HideSimpleLevelUpMenu()
	{
		// Only an active menu plays the hide animation, so HideSubMenu can call this every time
		// without replaying it on a closed menu.
		if(m_SimpleLevelUpSubmenu.active)
		{
			
			PlayHideSubMenuAnimation(m_SimpleLevelUpSubmenu);
			
		}
	}
	
	// level up
	private void procesCharacterLevelUp()
	{
		// A Unity component converts to false when it is missing, so a selected object with no
		// Actor does nothing.
		Actor actor = m_selectCharacter.GetComponent<Actor>();
		if(actor)
		{
			CharacterData curLevelData = DataTables.GetCharacterData(actor.m_characterType, actor.m_level);
			CharacterData nextLevelData = DataTables.GetCharacterData(actor.m_characterType, actor.m_level+1);
			// Both table rows must exist. A missing next-level row means the character is at its
			// top level, and the tap is ignored.
			if(curLevelData != null && nextLevelData != null)
			{
				// The balance is checked before spending. SubGold's result also gates the level
				// change, so the level only rises when the deduction succeeds.
				if(DataCache.CurrentPlayerInfo.GetRealGold() < nextLevelData.m_cost)
				{
                    ScreenInfo.AddInfo("You Have Not Enough SoftCurrency!");
				}
				else if(DataCache.CurrentPlayerInfo.SubGold(nextLevelData.m_cost))
				{
					// The actor's level is raised and its max HP recomputed before the level and
					// experience are copied into the player info and saved.
					actor.m_level ++;
                    actor.RecoutMaxHp();
                    DataCache.CurrentPlayerInfo.CopyLevelExp(actor.m_characterType);
                    DataCache.CurrentPlayerInfo.SaveLevelExp();
					
					HideSimpleLevelUpMenu();
					FlurryManager.LogEventWithPara("SpendCoins", "" + nextLevelData.m_cost ,"CharacterLevelUp");
				}
			}
		}
	}
	
	// show bank menu
	public void ShowBankSubMenuBuy(int type)
	{
	}
	
	// play light move animation
	private void PlaySubMenuBgLightAnim()
	{
		if(m_CurSubMenuBgLight != null)
		{
			m_CurSubMenuBgLight.Hide(false);
			
			// Moves the light linearly from the stored start to end position over 0.5 seconds with
			// no delay. The sprite's PositionFinish is registered as the completion callback.
			AnimatePosition.Do
				(
					m_CurSubMenuBgLight.gameObject,EZAnimation.ANIM_MODE.FromTo,
					m_CurSubMenuBgLightStartV,m_CurSubMenuBgLightEndV,
					EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear),0.5f,
					0f,null,new EZAnimation.CompletionDelegate(m_CurSubMenuBgLight.PositionFinish)
				);
			// The flag is cleared after the move starts, so UpdateSubMenuBgLigt does not hide the
			// light straight away because of a finish left over from an earlier move.
			m_CurSubMenuBgLight.AnimatePositionFinish = false;
		}
	}
	
	// hide bank menu
	private void HideBankSubMenuBuy()
	{
		// Only the current bank selection is reset; no submenu animation is played here.
		m_curSelectBankButtonType = BankButtonType.NONE;
	}
	
	// show SubMenuExchange
	public void ShowBankSubMenuExchange(bool isAnti)
	{
		// The two label fields point at either the normal or the reversed (_Anti) icon pair. The
		// Add/Sub and Exchange methods then write to whichever pair was chosen here.
		if(isAnti)
		{
			m_bankExchangeSubMenuLeftNum = m_bankExchangeSubMenu.transform.FindChild("BGBlack/IconLeft_Anti/IconLeftNum").GetComponent<SpriteText>();
			m_bankExchangeSubMenuRightNum = m_bankExchangeSubMenu.transform.FindChild("BGBlack/IconRight_Anti/IconLRightNum").GetComponent<SpriteText>();
		}
		else
		{
			m_bankExchangeSubMenuLeftNum = m_bankExchangeSubMenu.transform.FindChild("BGBlack/IconLeft/IconLeftNum").GetComponent<SpriteText>();
			m_bankExchangeSubMenuRightNum = m_bankExchangeSubMenu.transform.FindChild("BGBlack/IconRight/IconLRightNum").GetComponent<SpriteText>();
		}
		
		// Each opening starts the count from zero, so an earlier selection never carries over.
		m_bankExchangeSubMenuLeftNum.Text = "0";
		m_bankExchangeSubMenuRightNum.Text = "0";
		m_bankExchangeNum = 0;
		
		PlayShowSubMenuAnimation(m_bankExchangeSubMenu);
		m_bankExchangeSubMenu.SetActiveRecursively(true);
		
		// SetActiveRecursively(true) above turns on both icon sets and both buy buttons. This step
		// must follow it to switch the unused variant back off.
		if(isAnti)
		{
			m_bankExchangeSubMenu.transform.FindChild("BGBlack/IconLeft").gameObject.SetActiveRecursively(false);
			m_bankExchangeSubMenu.transform.FindChild("BGBlack/IconRight").gameObject.SetActiveRecursively(false);
			m_bankExchangeSubMenu.transform.FindChild("ButtonBuy").gameObject.SetActiveRecursively(false);
		}
		else
		{
			m_bankExchangeSubMenu.transform.FindChild("BGBlack/IconLeft_Anti").gameObject.SetActiveRecursively(false);
			m_bankExchangeSubMenu.transform.FindChild("BGBlack/IconRight_Anti").gameObject.SetActiveRecursively(false);
			m_bankExchangeSubMenu.transform.FindChild("ButtonBuy_Anti").gameObject.SetActiveRecursively(false);
		}
	}
	
	// hide SubMenuExchange
	public void HideBankSubMenuExchange()
	{
		PlayHideSubMenuAnimation(m_bankExchangeSubMenu);
	}
	
	// add exchange num
	public void AddExchangeNum()
	{
		// Each tap adds one hard-currency unit. The count is capped first by MAX_EXCHANGE_NUM and
		// then by the player's silicon, so it stays 0 when the player has none.
		m_bankExchangeNum ++;
		if(m_bankExchangeNum > MAX_EXCHANGE_NUM)
		{
			m_bankExchangeNum = MAX_EXCHANGE_NUM;
		}
		if(m_bankExchangeNum > DataCache.CurrentPlayerInfo.GetRealSilicon())
		{
			m_bankExchangeNum = DataCache.CurrentPlayerInfo.GetRealSilicon();
		}
		m_bankExchangeSubMenuLeftNum.Text = "" + m_bankExchangeNum;
		// The right label previews the soft currency received: count times HARD_TO_SOFT_RATE.
		m_bankExchangeSubMenuRightNum.Text =  "" + m_bankExchangeNum * HARD_TO_SOFT_RATE;
	}
	
	// sub exchange num
	public void SubExchangeNum()
	{
		// The count never drops below zero, however many times the button is tapped.
		m_bankExchangeNum --;
		if(m_bankExchangeNum <0)
		{
			m_bankExchangeNum = 0;
		}
		m_bankExchangeSubMenuLeftNum.Text = "" + m_bankExchangeNum;
		m_bankExchangeSubMenuRightNum.Text = "" + m_bankExchangeNum * HARD_TO_SOFT_RATE;
	}
	
	// add exchange num
	public void AddExchangeAntiNum()
	{
		// In the reversed direction the count is in soft currency and moves in whole steps of
		// SOFT_TO_HARD_RATE. Because every clamp also lands on a multiple of the rate, the
		// division below is always exact.
		m_bankExchangeNum = m_bankExchangeNum + SOFT_TO_HARD_RATE;
		if(m_bankExchangeNum > MAX_EXCHANGE_NUM *SOFT_TO_HARD_RATE)
		{
			m_bankExchangeNum = MAX_EXCHANGE_NUM *SOFT_TO_HARD_RATE;
		}
        if (m_bankExchangeNum > DataCache.CurrentPlayerInfo.GetRealGold())
        {
            // If the step passes the balance, the count is rounded down to a multiple of the rate.
            // With a rate of, say, 10 and 57 gold, it becomes 57 - 7 = 50, and the right label
            // shows 5.
            m_bankExchangeNum = DataCache.CurrentPlayerInfo.GetRealGold() - DataCache.CurrentPlayerInfo.GetRealGold() % SOFT_TO_HARD_RATE;
        }
		m_bankExchangeSubMenuLeftNum.Text = "" + m_bankExchangeNum;
		m_bankExchangeSubMenuRightNum.Text =  "" + m_bankExchangeNum / SOFT_TO_HARD_RATE ;
	}
	
	// sub exchange num
	public void SubExchangeAntiNum()
	{
		// Subtracting a whole step keeps the count a multiple of the rate. It is floored at zero.
		m_bankExchangeNum -= SOFT_TO_HARD_RATE;
		if(m_bankExchangeNum <0)
		{
			m_bankExchangeNum = 0;
		}
		m_bankExchangeSubMenuLeftNum.Text = "" + m_bankExchangeNum;
		m_bankExchangeSubMenuRightNum.Text = "" + m_bankExchangeNum / SOFT_TO_HARD_RATE;
	}
	
	// ExchangeHardToSoft
	public void ExchangeHardToSoft()
	{

		// The balance is checked again on confirm, since it may have changed after the count was
		// chosen. If the count is too high, the menu just stays open.
		if(m_bankExchangeNum > DataCache.CurrentPlayerInfo.GetRealSilicon()) return;
		
		// Gold is only granted when SubSilicon reports success. On success the totals are redrawn
		// and the menu closes.
		if(DataCache.CurrentPlayerInfo.SubSilicon(m_bankExchangeNum))
		{
			DataCache.CurrentPlayerInfo.AddGold( m_bankExchangeNum * HARD_TO_SOFT_RATE);
			UpdateText();
			HideBankSubMenuExchange();
			FlurryManager.LogEventWithPara("SpendGems", "" + m_bankExchangeNum, "ExchangeSoft");
		}
	}
	
	// ExchangeSoftToHard
	public void ExchangeSoftToHard()
	{

		// The same confirm-time balance check is applied to gold for the reversed exchange.
		if(m_bankExchangeNum > DataCache.CurrentPlayerInfo.GetRealGold()) return;
		
		if(DataCache.CurrentPlayerInfo.SubGold(m_bankExchangeNum))
		{
			// The count is a multiple of SOFT_TO_HARD_RATE, so dividing it gives a whole number of
			// hard units and no gold is lost to rounding.
			DataCache.CurrentPlayerInfo.AddSilicon( m_bankExchangeNum/SOFT_TO_HARD_RATE);
			UpdateText();
			HideBankSubMenuExchange();
			FlurryManager.LogEventWithPara("SpendGold", "" + m_bankExchangeNum, "ExchangeHard");
		}
	}

	
	// OnBankButton
	public void TapBankButton(int type)
	{
		// Every tap is logged first, whatever the type, including types that then do nothing.
		FlurryManager.LogEventWithPara("TapBankButton", ((BankButtonType)type).ToString(), "BankButton");
		
		// type is compared with enum values here, but in the final branch it is used as an index
		// into m_bankList. The product actually bought comes from that entry's m_type, not from
		// type itself.
		if(type == (int) BankButtonType.NONE)
		{
			m_curSelectBankButtonType = (BankButtonType)type;
		}
		else if(type == (int) BankButtonType.FREE_TAPJOY)
		{
			TapjoyPlugin.ShowOffers();
		}
		else if(type == (int) BankButtonType.EXCHANGE)
		{
			ShowBankSubMenuExchange(false);
			m_curSelectBankButtonType = (BankButtonType)type;
		}
		else if(type == (int) BankButtonType.EXCHANGE_ANTI)
		{
			ShowBankSubMenuExchange(true);
			m_curSelectBankButtonType = (BankButtonType)type;
		}
		else
		{
			bool isSimulator = false;
			// An index outside m_bankList skips the purchase and the grant. The selection is still
			// stored at the end.
			if(type>=0 && type < m_bankList.Length)
			{
				switch(m_bankList[type].m_type)
				{
					case BankButtonType.HARD_1:
					case BankButtonType.HARD_2:
					case BankButtonType.HARD_3:
					case BankButtonType.HARD_4:
					case BankButtonType.HARD_5:
					case BankButtonType.HARD_6:
					case BankButtonType.HARD_7:
					// Real purchases only run outside the Windows and macOS editors. In the
					// editors isSimulator is set and the currency is granted below.
					if(Application.platform != RuntimePlatform.WindowsEditor && Application.platform !=RuntimePlatform.OSXEditor)
					{
						// GetIabSupported is called for each comparison. A result of 0 or 2 shows
						// a failure prompt, and any other result starts the purchase.
						if(GooglePlay.Instance.GetIabSupported() ==0)
						{
							ShowPbpPrompt("PURCHASE FAIL", "YOUR DEVICE DOES NOT SUPPORT IN-APP BILLING OR YOU HAVE NO NETWORK CONNECTION.");
						}else if(GooglePlay.Instance.GetIabSupported() ==2)
						{
							ShowPbpPrompt("PURCHASE FAIL", "YOUR DEVICE DOES NOT SUPPORT IN-APP BILLING.");
						}
						else
						{
							// The connecting overlay locks input before the store call, so the
							// player cannot tap again while the purchase is pending.
							ShowConnectingIAP();
							GooglePlay.Instance.BuyGoogleItem(m_bankList[type].m_type);
						}
					}
					else
					{
						isSimulator = true;
					}
					break;
					case BankButtonType.SOFT_1:
					case BankButtonType.SOFT_2:
					case BankButtonType.SOFT_3:
					case BankButtonType.SOFT_4:
					case BankButtonType.SOFT_5:
			 		case BankButtonType.SOFT_6:
						// Soft-currency packs take the same path as hard ones. The only difference
						// is that the failure prompt title comes from the text table.
						if(Application.platform != RuntimePlatform.WindowsEditor && Application.platform !=RuntimePlatform.OSXEditor)
						{
							if(GooglePlay.Instance.GetIabSupported() ==0)
							{
								ShowPbpPrompt(DataTables.GetTextDataByID(195, LanguageType), "YOUR DEVICE DOES NOT SUPPORT IN-APP BILLING OR YOU HAVE NO NETWORK CONNECTION.");
							}else if(GooglePlay.Instance.GetIabSupported() ==2)
							{
								ShowPbpPrompt(DataTables.GetTextDataByID(195, LanguageType), "YOUR DEVICE DOES NOT SUPPORT IN-APP BILLING.");
							}
							else
							{
								ShowConnectingIAP();
								GooglePlay.Instance.BuyGoogleItem(m_bankList[type].m_type);
							}
						}
						else
						{
							isSimulator = true;
						}
						break;
						
				}
			}
			
			// In the editors the pack's m_num is added to silicon or gold with no payment, and the
			// success result is shown.
			if(isSimulator)
			{
				if(isSimulator)
				{
					Debug.LogWarning("========= Warning! No payment! Player will get the currency directly!");
				}
				
				if(type>=0 && type < m_bankList.Length)
				{
					switch(m_bankList[type].m_type)
					{
						case BankButtonType.HARD_1:
						case BankButtonType.HARD_2:
						case BankButtonType.HARD_3:
						case BankButtonType.HARD_4:
						case BankButtonType.HARD_5:
						case BankButtonType.HARD_6:
						case BankButtonType.HARD_7:		
							DataCache.CurrentPlayerInfo.AddSilicon(m_bankList[type].m_num);
						break;
						case BankButtonType.SOFT_1:
						case BankButtonType.SOFT_2:
						case BankButtonType.SOFT_3:
						case BankButtonType.SOFT_4:
						case BankButtonType.SOFT_5:
						case BankButtonType.SOFT_6:
						DataCache.CurrentPlayerInfo.AddGold(m_bankList[type].m_num);
						break;
					}
					// The result view is shown for any in-range entry, including one whose m_type
					// matches neither case.
					ShowBuyResult(true, DataTables.GetTextDataByID(57, LanguageType));
				}
			}

			// The tapped type is stored for every purchase tap. HideBankSubMenuBuy resets it to
			// NONE.
			m_curSelectBankButtonType = (BankButtonType)type;
			
		}
	}
	
	// show prompt
	public void ShowPbpPrompt(string title, string content)
	{
		// Both labels are written before the show animation, so the prompt opens with the new
		// text.
		SpriteText titleST = m_payPromptSubmenu.transform.FindChild("Title").GetComponent<SpriteText>();
		SpriteText contentST = m_payPromptSubmenu.transform.FindChild("Content").GetComponent<SpriteText>();
		titleST.Text = title;
		contentST.Text = content;
		PlayShowSubMenuAnimation(m_payPromptSubmenu);
	}
	
	// HidePay
	private void HidePay()
	{
		PlayHideSubMenuAnimation(m_paySubmenu);
	}
		
	
	// Hide pay prompt submenu
	private void HidePromptMenu()
	{
		PlayHideSubMenuAnimation(m_payPromptSubmenu);
	}
	
	public void showWiGameBuyItem (BankButtonType type)
	{
		
	}
	
	/// <summary>
	/// On iPhone and macOS players, prices from the store are written to each non-null bank entry
	/// whose category (Gem for HARD_1 to HARD_6, Coin for SOFT_1 to SOFT_6) and amount match. On
	/// other platforms the call is ignored.
	/// </summary>
	public void RefreshPrice (string producttype, int number, string price)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			// Marks the bank list as initialised as soon as any price arrives, even when no entry
			// matches.
			m_hasInitBankList = true;
			
			foreach(BankStruct struc in m_bankList)
			{
				if(struc != null )
				{
					switch(struc.m_type)
					{
						case BankButtonType.HARD_1:
						case BankButtonType.HARD_2:
						case BankButtonType.HARD_3:
						case BankButtonType.HARD_4:
						case BankButtonType.HARD_5:
						case BankButtonType.HARD_6:
							// Entries are matched by currency amount, so two entries of the same
							// category with the same m_num both receive this price.
							if(producttype == PurchaseManager.Gem && number == struc.m_num )
							{
								struc.m_price = price;
							}
							break;

						case BankButtonType.SOFT_1:
						case BankButtonType.SOFT_2:
						case BankButtonType.SOFT_3:
						case BankButtonType.SOFT_4:
						case BankButtonType.SOFT_5:
						case BankButtonType.SOFT_6:
							if(producttype == PurchaseManager.Coin && number == struc.m_num )
							{
								struc.m_price = price;
							}
							break;
					}
				}
			}	
			
			// The visible prices are refreshed once after the whole list has been updated.
			UpdateNewPrice();
		}
	}
	
	// Show ConnectingIAP
	public void ShowConnectingIAP()
	{
		// Input is locked only when a UIManager instance exists. HideConnectingIAP unlocks it the
		// same way.
		if(UIManager.instance)
		{
			UIManager.instance.LockInput();
		}
		
		PlayShowSubMenuAnimation(m_bankLoading);

		m_bankLoading.SetActiveRecursively(true);
	}
	
	// Hide ConnectingIAP
	public void HideConnectingIAP()
	{
		if(UIManager.instance)
		{
			UIManager.instance.UnlockInput();
		}
		
		m_bankLoading.SetActiveRecursively(false);
	}
	
	// ShowBuyResult
	public void ShowBuyResult(string text)
	{
		// The overlay is removed and input unlocked before the result opens. The mask behind the
		// result is turned on last.
		HideConnectingIAP();
		m_IapReslut.SetActiveRecursively(true);
		PlayShowSubMenuAnimation(m_IapReslut);
		m_IapReslut.transform.FindChild("ResultStr").GetComponent<SpriteText>().Text = text;
		UpdateText();
		m_SubMenuMask.SetActiveRecursively(true);
	}
	
	// ShowBuyResult
	public void ShowBuyResult(bool value,string text)
	{
		// Shows a fixed localized success or failure message chosen by value, instead of caller
		// text as in the other overload.
		HideConnectingIAP();
		m_IapReslut.SetActiveRecursively(true);
		PlayShowSubMenuAnimation(m_IapReslut);
		
		string tempStr = String.Empty;
		if(value)
		{
			tempStr = DataTables.GetTextDataByID(194, LanguageType);
		}
		else
		{
			tempStr = DataTables.GetTextDataByID(195, LanguageType);
		}
		
		m_IapReslut.transform.FindChild("ResultStr").GetComponent<SpriteText>().Text = tempStr;
		UpdateText();
		m_SubMenuMask.SetActiveRecursively(true);
	}




    // ShowUnlockMapResult
    public void ShowUnlockMapResult(bool value)
    {
        // On success, if MULTI_MAP_1 is the current map state, the three mode buttons on the map
        // screen get their labels.
        HideConnectingIAP();
        m_IapReslut.SetActiveRecursively(true);
        PlayShowSubMenuAnimation(m_IapReslut);

        string tempStr = String.Empty;
        if (value)
        {
            tempStr = "UNLOCK MAP SUCCESSFULLY";
        }
        else
        {
            tempStr = "FAILED TO UNLOCK MAP";
        }

        m_IapReslut.transform.FindChild("ResultStr").GetComponent<SpriteText>().Text = tempStr;

        if (value)
        {
            if (m_MapSelectState == MapSelectState.MULTI_MAP_1)
            {
                SpriteText singleText = m_SelectMap.transform.FindChild("Buttons/Button_SinglePlayer/Text").GetComponent<SpriteText>();
                SpriteText lanText = m_SelectMap.transform.FindChild("Buttons/Button_MultiPlayer_Lan/Text").GetComponent<SpriteText>();
                SpriteText wanText = m_SelectMap.transform.FindChild("Buttons/Button_MultiPlayer_Wan/Text").GetComponent<SpriteText>();
                singleText.Text = "Single";
                lanText.Text = "Lan";
                wanText.Text = "Wan";
            }
        }

        m_SubMenuMask.SetActiveRecursively(true);
    }


    private void InitUnlockMapSubMenu()
    {
        // Must run before Show, Hide or BuyUnlockMap, which all use m_unlockMapSubmenuObj.
        m_unlockMapSubmenuObj = m_unlockMapSubmenu;
        m_unlockMapSubmenuObj.SetActiveRecursively(false);
    }

    public void ShowUnlockMapSubmenu()
    {
        // The object is activated before its text is found and set, so the lookup reaches the
        // child.
        m_unlockMapSubmenuObj.SetActiveRecursively(true);
        SpriteText text = m_unlockMapSubmenuObj.transform.FindChild("BG/Text").GetComponent<SpriteText>();
        text.Text = "PAY TO UNLOCK MAP";
        PlayShowSubMenuAnimation(m_unlockMapSubmenuObj);
    }

    public void HideUnlockMapSubmenu()
    {
        PlayHideSubMenuAnimation(m_unlockMapSubmenuObj);
        m_unlockMapSubmenuObj.SetActiveRecursively(false);
    }

    public void BuyUnlockMap()
    {

        // The offer closes before billing is checked, so a failure prompt does not appear on top
        // of it.
        HideUnlockMapSubmenu();

        // Inside the editors nothing is bought or granted; only the offer closes.
        if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
        {
            if (GooglePlay.Instance.GetIabSupported() == 0)
            {
                ShowPbpPrompt("PURCHASE FAIL", "YOUR DEVICE DOES NOT SUPPORT IN-APP BILLING OR YOU HAVE NO NETWORK CONNECTION.");
            }
            else if (GooglePlay.Instance.GetIabSupported() == 2)
            {
                ShowPbpPrompt("PURCHASE FAIL", "YOUR DEVICE DOES NOT SUPPORT IN-APP BILLING.");
            }
            else
            {
                ShowConnectingIAP();
                GooglePlay.Instance.BuyUnlockMap();
            }
        }
    }

    public void ShowEquipFacilities()
    {
        PlayShowSubMenuAnimation(m_SM_EquipFacilities);
        
    }

    public void HideEquipFacilities()
    {
        PlayHideSubMenuAnimation(m_SM_EquipFacilities);
       
    }
	
	
	// Hide buy result
	public void HideBuyResult()
	{
		// Undoes ShowBuyResult: the result view and the mask it turned on are both deactivated.
		PlayHideSubMenuAnimation(m_IapReslut);
		m_IapReslut.SetActiveRecursively(false);
		m_SubMenuMask.SetActiveRecursively(false);
	}
	
	// HideSubMenu
	public void HideSubMenu(SubMenuType type)
	{
		// Closes the bank selection, level-up, exchange, weapon preview, outfits, facilities and
		// skill submenus in one call.
		HideBankSubMenuBuy();
		HideSimpleLevelUpMenu();
		HideBankSubMenuExchange();
		HideWeaponPreview();
		HideOutfitesSubmenu();
		HideFacilitiesUpgrade();
        HideSkillUpdrade();
		
	}
	
	// show weapon level up menu
	public void ShowWeaponLevelUp(Global.WeaponType weaponType)
	{
		// Nothing happens until a character is selected.
		if(m_selectCharacter == null)
		{
			return;
		}

		SpriteText title = null;
		// The title label is the first item of the submenu's scroll list. If that item does not
		// exist, the title is left unchanged.
		UIScrollList infoList = m_SimpleLevelUpSubmenu.transform.FindChild("ScorllList").GetComponent<UIScrollList>();
		IUIListObject listObj = infoList.GetItem(0);
		if(listObj != null)
		{
			title = listObj.gameObject.transform.GetComponent<SpriteText>();
		}
		
		// check currenct is max level
		int curLevel = DataCache.CurrentPlayerInfo.GetWeaponLevel(SelectCharacterType,weaponType);
		int nextLevel =  curLevel + 1;
		
		int curAtk = 0;
		int nextAtk = 0;
		
		WeaponData curLevelData = DataTables.GetWeaponData(SelectCharacterType, weaponType, curLevel);
		WeaponData nextLevelData = DataTables.GetWeaponData(SelectCharacterType, weaponType, nextLevel);
		// The preview only opens when both the current and next level rows exist, so a weapon at
		// its top level opens nothing.
		if(curLevelData != null && nextLevelData != null)
		{
			// show it
			PlayShowSubMenuAnimation(m_SimpleLevelUpSubmenu);
			
			curAtk = (int)curLevelData.m_atkPow;
			nextAtk = (int)nextLevelData.m_atkPow;

			
			// The character's own weapon attack is added to both values, so the row shows totals
			// while the gap comes from the weapon table alone. For example, table values 50 and 60
			// with a bonus of 15 show 65 and 75.
			int charWeaponAtk = GetCharacterWeaponAtk(weaponType);
			curAtk += charWeaponAtk;
			nextAtk += charWeaponAtk;
			
			// The submenu is given the next level and that level's cost, and the cost decides
			// which button appears.
			InitSimpleLevelUpSubmenu(nextLevel,DataTables.GetTextDataByID(41,LanguageType),
			curAtk, nextAtk ,nextLevelData.m_cost);
			if(weaponType == Global.WeaponType.Weapon_1)
			{
				m_SimpleLevelUpSubmenuLvText.Text = DataTables.GetTextDataByID(251,LanguageType);
				// Stores which weapon is previewed so that PorcessUpgrade later upgrades the same
				// one.
				m_curSelectUpgradeType = UpgradeType.WEAPONA;
				if(title != null)
				{
					if(SelectCharacterType == Global.CharIndex.Gunner)
					{
						title.Text  = DataTables.GetTextDataByID(185,LanguageType);
					}
					else
					{
						title.Text  = DataTables.GetTextDataByID(187,LanguageType);
					}
				}
			}
			else
			{
				m_SimpleLevelUpSubmenuLvText.Text = DataTables.GetTextDataByID(252,LanguageType);
				m_curSelectUpgradeType = UpgradeType.WEAPONB;
				if(title != null)
				{
					if(SelectCharacterType == Global.CharIndex.Gunner)
					{
						title.Text = DataTables.GetTextDataByID(186,LanguageType);
					}
					else
					{
						title.Text = DataTables.GetTextDataByID(188,LanguageType);
					}
				}
			}
			// Items are repositioned after the title text changes, and the list scrolls back to
			// its first item.
			infoList.RepositionItems();
			infoList.ScrollToItem(0,0);
		}
	}
	
	public void ShowWeaponLlevelUp()
	{
		// Weapon_A maps to Weapon_1; any other selection opens Weapon_2.
		if(m_SelectEquipType == SelectEquipType.Weapon_A)
		{
			ShowWeaponALevelUp();
		}
		else
		{
			ShowWeaponBLevelUp();
		}
	}
	
	public void ShowWeaponALevelUp()
	{	
		ShowWeaponLevelUp(Global.WeaponType.Weapon_1);
	}
	
	public void ShowWeaponBLevelUp()
	{
		ShowWeaponLevelUp(Global.WeaponType.Weapon_2);
	}
	
	
	public void PorcessUpgrade()
	{
		// The upgrade follows whatever type the last preview stored. An unmatched value upgrades
		// nothing, but the totals are still redrawn.
		switch(m_curSelectUpgradeType)
		{
			case UpgradeType.CHARACTER_LEVEL:
				procesCharacterLevelUp();
			break;
			case UpgradeType.WEAPONA:
				processWeaponLevelUp(Global.WeaponType.Weapon_1);
			break;
			case UpgradeType.WEAPONB:
				processWeaponLevelUp(Global.WeaponType.Weapon_2);
			break;
		}
		
		UpdateText();
	}
	
	// process weapon level up 
	public void processWeaponLevelUp(Global.WeaponType weaponType)
	{
		// The level and cost are read again here instead of using the figures shown in the
		// preview.
		int curLevel = DataCache.CurrentPlayerInfo.GetWeaponLevel(SelectCharacterType,weaponType);
		int nextLevel =  curLevel + 1;
		
		WeaponData curLevelData = DataTables.GetWeaponData(SelectCharacterType, weaponType, curLevel);
		WeaponData nextLevelData = DataTables.GetWeaponData(SelectCharacterType, weaponType, nextLevel);
		if(curLevelData != null && nextLevelData != null)
		{
			
			// Without enough gold the tap does nothing: no message appears and the menu stays
			// open.
			if(DataCache.CurrentPlayerInfo.GetRealGold() < nextLevelData.m_cost)
			{
			}
			else if(DataCache.CurrentPlayerInfo.SubGold(nextLevelData.m_cost))
			{
				// The player's weapon level is raised only after SubGold succeeds. The menu is
				// then closed, the totals redrawn and the spend logged.
				DataCache.CurrentPlayerInfo.LevelUpWeaponLevel(SelectCharacterType,weaponType);
				
				HideSimpleLevelUpMenu();
				
				UpdateText();
				
				FlurryManager.LogEventWithPara("SpendCoins", "" + nextLevelData.m_cost ,"WeaponLevelUp");
			}
		}
	}
}
