/*
 * Counts down half-price offers about once per second and keeps the shop's price labels in step
 * with them. UpdateHalfPriceTime gathers frame time and, once a full second has built up, reduces
 * the selected character's remaining half-price time in the player data. It then calls
 * RefreshHalfPriceTime for the scroll list of the tab currently shown. RefreshHalfPriceTime uses
 * each button's ButtonParam as a flag for "prices shown halved". The rest of the class body
 * declares the shop's enums and the BankStruct record.
 */
using UnityEngine;
using DataTable;

public partial class UIShop : MonoBehaviour
{
	public void UpdateHalfPriceTime()
	{
		// Frame time is summed, and the whole sum is passed on once it reaches one second. For
		// example, 0.98 + 0.04 passes 1.02, so no fraction is lost.
		m_accumDeltaTime += Time.deltaTime;

		if (m_accumDeltaTime >= 1.0f)
		{
			DataCache.CurrentPlayerInfo.ReduceHalfPriceTime(UICharacterSelect.SelectCharacterType, m_accumDeltaTime);

			m_accumDeltaTime = 0.0f;

			// Only the list on the visible tab is refreshed; the other list is brought up to date
			// when its tab is current on a later tick.
			if (m_weaponScroll != null && m_curTap == TapState.WEAPON)
			{
				RefreshHalfPriceTime(m_weaponScroll);
			}

			if (m_outfitsScroll != null && m_curTap == TapState.OUTFITS)
			{
				RefreshHalfPriceTime(m_outfitsScroll);
			}
		}

	}

	public void RefreshHalfPriceTime(UIScrollList equipScroll)
	{
		// Each list item holds several entries as direct children. Every entry must have Button,
		// ButtonCoins, ButtonRocks, CountDown and Text_Off children, or the lookups below fail.
		for (int index = 0; index < equipScroll.Count; ++index)
		{
			GameObject itemobject = equipScroll.GetItem(index).gameObject;
			for (int j = 0; j < itemobject.transform.GetChildCount(); ++j)
			{
				GameObject tmpobj = itemobject.transform.GetChild(j).gameObject;

				// check if in half time or not.
				string m_buttonEquipName = tmpobj.transform.FindChild("Button").GetComponent<UIButton>().ButtonStrParam;
				UIButton m_button = tmpobj.transform.FindChild("Button").GetComponent<UIButton>();

				GameObject m_moneyBtn = tmpobj.transform.FindChild("ButtonCoins").gameObject;
                GameObject m_rockMoneyBtn = tmpobj.transform.FindChild("ButtonRocks").gameObject;
				SpriteText m_rockMoneyButtonText = m_rockMoneyBtn.transform.FindChild("Text").GetComponent<SpriteText>();
				SpriteText m_moneyButtonText = m_moneyBtn.transform.FindChild("Text").GetComponent<SpriteText>();

				SpriteText m_coundDownText = tmpobj.transform.FindChild("CountDown").GetComponent<SpriteText>();
				SpriteText m_half_offText = tmpobj.transform.FindChild("Text_Off").GetComponent<SpriteText>();


				// Entries whose button carries no equipment name are skipped before any price
				// handling.
				if (m_buttonEquipName == null)
					continue;

				Actor.EquipEnum equipType = GetEquipTypeWithName(m_buttonEquipName);

				if (DataCache.CurrentPlayerInfo.IsInHalfPriceTime(UICharacterSelect.SelectCharacterType, equipType, m_buttonEquipName))
				{
					// half off, refresh last time
				    m_button.ButtonParam = 1;

					float lastTime = DataCache.CurrentPlayerInfo.GetHalfPriceLastTime(UICharacterSelect.SelectCharacterType, equipType, m_buttonEquipName);
					if (lastTime > 0)
					{
					    SpriteText text = tmpobj.transform.FindChild("CountDown").GetComponent<SpriteText>();
						// Splits the remaining seconds into hours, minutes and seconds. For
						// example, 3725 gives 1 hour, (3725-3600)/60 = 2 minutes and 3725-3600-120
						// = 5 seconds, shown as "1:02:05"; hours are not zero-padded.
						int szHours = ((int)lastTime/(60*60));
						int szMinute = (((int)lastTime) - szHours * 60 * 60) / (60);
						int szSec = ((int)lastTime) - szHours * 60 * 60 - szMinute * 60;

						string szMStr = szMinute.ToString();
						string szSStr = szSec.ToString();

						if (szMinute < 10)
						szMStr = "0" + szMStr;
						if (szSec < 10)
						szSStr = "0" + szSStr ;
						text.Text = szHours.ToString() + ":" + szMStr + ":" + szSStr;
						text.SetHideForScroll(false);

						SpriteText half_off = tmpobj.transform.FindChild("Text_Off").GetComponent<SpriteText>();
						half_off.SetHideForScroll(false);
						half_off.Text = DataTables.GetTextDataByID(TextTable.ID.UISHOP_HALF_OFF, LanguageType);
					}
					else{
						// The labels must hold plain integers for int.Parse. Doubling restores the
						// full price from the halved one shown, and the countdown and "off" label
						// are hidden.
						m_rockMoneyButtonText.Text = string.Empty + (int.Parse(m_rockMoneyButtonText.Text)*2);
						m_moneyButtonText.Text = string.Empty + (int.Parse(m_moneyButtonText.Text)*2);

						m_coundDownText.SetHideForScroll(true);
						m_half_offText.SetHideForScroll(true);
					}
				}
				// full off
				else if (m_button.ButtonParam == 1)
				{
					m_rockMoneyButtonText.Text = string.Empty + (int.Parse(m_rockMoneyButtonText.Text)*2);
					m_moneyButtonText.Text = string.Empty + (int.Parse(m_moneyButtonText.Text)*2);

					m_coundDownText.SetHideForScroll(true);
					m_half_offText.SetHideForScroll(true);

					m_button.ButtonParam = 0;
				}
			}
		}
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}


    /// <summary>
    /// Values after ALL take consecutive numbers from 1.
    /// </summary>
    public enum SubMenuType
    {
        ALL = 0,
        SimpleLevelUp, // 简单的点击就升级
        BankBuy,
        BankExchange,
		WeaponPreview,
        FacilitiesUpgrade,
        SkillUpgrade,
    }

    public enum TapState
    {
        BANK = 0,
        WEAPON,
        OUTFITS,
        SKILLS,
        FACILITIES
    }

	public enum StartButtonState
    {
        SINGLE_START,
		MULIT_DONE,
		MULIT_CHANCEL,
		MULIT_START,
		MISSION_SELECT_START,
    }

    public enum MultiState
    {
        LAN,
        WAN,
    }

    public enum MultiType
    {
        ENDLESS,
        MISSSION,
    }
	
	public enum MapSelectState
	{
		SINGLE_MAP_1,
		MULTI_MAP_1,
		MISSION_MAP_1,
		MAX_NUM,
	}
	
	// MAP状态切换辅助类（主要提供剧情提示用）
	public enum PanelGroupState
	{
		WAIT,

		GROUP_SHOP,
		
		GROUP_SHOP_TO_SKILL,
		GROUP_SKILL_TO_MAP,
		
		GROUP_MAP_TO_SKILL,
		GROUP_SKILL_TO_SHOP,
		
		GROUP_MAP_TO_EQUIP_TURRET,
		GROUP_EQUIP_TURRET_TO_MAP,
		
		GROUP_MAP_TO_SINGLE_SELECT_DIFFICUTY,
		GROUP_SINGLE_SELECT_DIFFICUTY_TO_MAP,
		
		GROUP_MAP_TO_HOST_SET,
		GROUP_HOST_SET_TO_MAP,
		
		GROUP_MAP_TO_SERACH_WAITTING,
		GROUP_SERACH_WAITTING_TO_MAP,
		
		GROUP_SERACH_WAITTING_TO_SEARCH_LIST,
		GROUP_SEARCH_LIST_TO_MAP,
		
		GROUP_SEARCH_LIST_TO_CONNECTING,
		GROUP_SEARCH_LIST_TO_HOST_ROOM,
		
		GROUP_HOST_WAITTING_TO_HOST_ROOM,
		
		
		SHOW_RETURN_BUTTON,
		
		GROUP_MAP_TO_MISSON_SELECT,
		GROUP_MISSON_SELECT_TO_MAP
	}
	
    public enum UpgradeType
    {
        NONE = 0,        
        CHARACTER_LEVEL,
        WEAPONA,
        WEAPONB,
    }

    /// <summary>
    /// NONE is -1 so that FREE starts at 0. MAX_NUM is then 17, the count of entries from FREE
    /// through EXCHANGE_ANTI.
    /// </summary>
    public enum BankButtonType
    {
        NONE = -1,
        FREE = 0,
		FREE_TAPJOY,
        SOFT_1,
        SOFT_2,
        SOFT_3,
        SOFT_4,
        SOFT_5,
        SOFT_6,
        HARD_1,
        HARD_2,
        HARD_3,
        HARD_4,
        HARD_5,
        HARD_6,
        HARD_7,
        EXCHANGE,
        EXCHANGE_ANTI,
        MAX_NUM
    }
    
    /// <summary>
    /// Holds one bank entry: its icon name, button type, price text, amount and the button object
    /// built for it. The type defaults to NONE and the price to empty.
    /// </summary>
    public class BankStruct
    {
        public string m_iconName = null;
        public BankButtonType m_type = BankButtonType.NONE;
        public string m_price = string.Empty;
        public int m_num = 0;
		public GameObject m_bankButton;
    }


	/// <summary>
	/// Values are set explicitly: 0 and 1 for the two weapons, and 2 to 4 for outfit parts.
	/// </summary>
	public enum SelectEquipType
	{
		Weapon_A = 0,
		Weapon_B = 1,
		Outfits_Hat = 2,
		Outfits_Pants = 3,
		Outfits_Torso = 4,
	}
	
}
