/*
 * Drives the shop's bank, daily bonus, map unlock and quit or main-menu screens as a player would,
 * then checks the save's coins and gems and the texts the game printed. Each test starts a fresh
 * shop through Game, types the names of button methods, runs frames, and reads the results.
 * SetServerDate stands in for the date server's answer. OpenShopOn sets that date before the
 * shop's first frames, so the daily bonus is decided on entry. Game.Start resets
 * GooglePlay.AnswerPaid to false, so a test that wants a paid store answer sets it after opening
 * the shop. The tests share static game state, and the assembly turns off parallel test runs.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Xunit;

// Bank (buy, exchange, free gems), daily bonus, map unlock, quit / main menu / pause.
public class BankMenusTests
{
    /// <summary>
    /// The bank's button types as constant ints, so they can serve as InlineData arguments and be
    /// appended to "TapBankButton " lines.
    /// </summary>
    const int SOFT_1 = (int)UIShop.BankButtonType.SOFT_1;
    const int HARD_7 = (int)UIShop.BankButtonType.HARD_7;
    const int EXCHANGE = (int)UIShop.BankButtonType.EXCHANGE;
    const int EXCHANGE_ANTI = (int)UIShop.BankButtonType.EXCHANGE_ANTI;

    // What the date server answers for noon of that day, as GetServerTime stores it.
    static void SetServerDate(DateTime day)
    {
        // Stores local noon of the day as Unix seconds in text. For example, 2024-02-28 at a zero
        // UTC offset gives "1709121600". The date is taken first, so any time of day on the input
        // is dropped.
        Global.ServerDateTime = new DateTimeOffset(day.Date.AddHours(12)).ToUnixTimeSeconds().ToString();
        Global.LocalTime = Time.time;
    }

    // The shop entered on that day: the date is known before the shop's first frame.
    static UIShop OpenShopOn(DateTime day)
    {
        // The date is set after the scene starts but before any frame runs, so the shop sees a
        // known date from its first frame; Run(3) then plays three seconds.
        Game.Start("Shop");
        SetServerDate(day);
        Game.Run(3);
        return UIShop.Active;
    }

    // The coins-to-gems exchange: the bank lists no cell for it (its slot is left empty), so the shop's handler is called.
    static void OpenExchangeAnti(UIShop shop)
    {
        // Calls the shop directly rather than typing the line: the typed "TapBankButton" for this
        // type is refused because its button is hidden (see PressesReachOnlyShownButtons...).
        shop.TapBankButton(EXCHANGE_ANTI);
        Game.Run(GamePlayer.FrameTime);
    }

    static UIShop OpenBank()
    {
        // OpenShop already waits until input is unlocked; the typed TapBank then gets one second
        // to bring up the bank.
        UIShop shop = Game.OpenShop();
        Game.Type("TapBank");
        Game.Run(1);
        return shop;
    }

    [Theory]
    [InlineData(SOFT_1, false)]
    [InlineData(HARD_7, false)]
    [InlineData(SOFT_1, true)]
    [InlineData(HARD_7, true)]
    public void BankPurchaseCreditsExactlyThePackOnlyWhenPaidAndUnlocksInput(int type, bool paid)
    {
        UIShop shop = OpenBank();
        // Set after OpenBank, because Game.Start inside it resets the store's answer to unpaid.
        GooglePlay.AnswerPaid = paid;
        int gold = Game.Save.GetRealGold();
        int gems = Game.Save.GetRealSilicon();
        // The expected gain is the listed pack size only when the store pays, and 0 otherwise.
        // SOFT_1 adds to coins and HARD_7 to gems: an unpaid SOFT_1 row expects both totals
        // unchanged.
        int pack = paid ? UIShop.m_bankList[type].m_num : 0;
        bool coins = type == SOFT_1;

        Game.Type("TapBankButton " + type);

        Assert.Equal(gold + (coins ? pack : 0), Game.Save.GetRealGold());
        Assert.Equal(gems + (coins ? 0 : pack), Game.Save.GetRealSilicon());
        Assert.Equal(paid ? "PURCHASE SUCCESSFUL" : "PURCHASE FAILED", Game.Text("m_IapReslut/ResultStr"));
        Assert.Equal(Game.Save.GetRealGold().ToString(), Game.Text("Money_num_1"));
        Assert.Equal(Game.Save.GetRealSilicon().ToString(), Game.Text("Money_num_2"));
        // Whatever the store answers, the purchase must end with input unlocked and the loading
        // panel hidden.
        Assert.False(UIManager.instance.IsInputLocked);
        Assert.False(shop.m_bankLoading.active);

        // Closing the result must also hide the mask behind it.
        Game.Type("HideBuyResult");
        Assert.False(shop.m_IapReslut.active);
        Assert.False(shop.m_SubMenuMask.active);
    }

    [Fact]
    public void FreeGemsCellOpensTheTapjoyOfferWall()
    {
        Game.Start("Shop");
        // Set after Start, which clears the save, and before any frame runs, so the shop reads it
        // when it starts.
        Game.Save.AdSwitchTapjoy = 1;
        Game.Run(3);
        Assert.Equal("FREE", Game.Text("Text_Free"));
        Game.Type("TapBank");
        Game.Run(1);
        Assert.Contains("FREE(TAPJOY)", Game.Output);

        // Tapping the free cell must reach the offer wall, which shows up in the printed log.
        Game.Type("TapBankButton " + (int)UIShop.BankButtonType.FREE_TAPJOY);
        Assert.Contains("Tapjoy: ShowOffers", Game.Output);
    }

    [Fact]
    public void ExchangeGemsToCoinsAtTheRate()
    {
        UIShop shop = OpenBank();
        int gold = Game.Save.GetRealGold();
        int gems = Game.Save.GetRealSilicon();

        // The steps 0, 1, 2, 3 and back to 2 select two gems; at 600 coins per gem the right side
        // shows 1200.
        Game.Type("TapBankButton " + EXCHANGE, "AddExchangeNum", "AddExchangeNum", "AddExchangeNum", "SubExchangeNum");
        Assert.Equal("2", Game.Text("IconLeft/IconLeftNum"));
        Assert.Equal("1200", Game.Text("IconRight/IconLRightNum"));

        Game.Type("ExchangeHardToSoft");
        Assert.Equal(gems - 2, Game.Save.GetRealSilicon());
        Assert.Equal(gold + 2 * 600, Game.Save.GetRealGold());
        Assert.Equal((gold + 1200).ToString(), Game.Text("Money_num_1"));
        Assert.False(shop.m_bankExchangeSubMenu.active);
    }

    [Fact]
    public void ExchangeCoinsToGemsInWholeGemsOfWhatIsHeld()
    {
        UIShop shop = OpenBank();
        // Adds the difference, which may be negative, so gold ends at exactly 44999, one coin
        // short of three gems at 15000 each.
        Game.Save.AddGold(44999 - Game.Save.GetRealGold());
        int gems = Game.Save.GetRealSilicon();

        // the third step would pass 44999 coins: it stays at the whole gems held (2 x 15000)
        OpenExchangeAnti(shop);
        Game.Type("AddExchangeAntiNum", "AddExchangeAntiNum", "AddExchangeAntiNum");
        Assert.Equal("30000", Game.Text("IconLeft_Anti/IconLeftNum"));
        Assert.Equal("2", Game.Text("IconRight_Anti/IconLRightNum"));
        Game.Type("SubExchangeAntiNum");
        Assert.Equal("15000", Game.Text("IconLeft_Anti/IconLeftNum"));
        Assert.Equal("1", Game.Text("IconRight_Anti/IconLRightNum"));

        // Exchanging the one selected gem takes 15000 coins, leaving 29999, and closes the
        // submenu.
        Game.Type("ExchangeSoftToHard");
        Assert.Equal(44999 - 15000, Game.Save.GetRealGold());
        Assert.Equal(gems + 1, Game.Save.GetRealSilicon());
        Assert.False(shop.m_bankExchangeSubMenu.active);
    }

    [Fact]
    public void ExchangeAmountStopsAtTheGemsHeldAndAtMaxExchangeNum()
    {
        UIShop shop = OpenBank();
        int gems = Game.Save.GetRealSilicon();
        Game.Type("TapBankButton " + EXCHANGE);
        // Runs gems + 1 times, one step more than the gems held, so the selection must stop at the
        // gems held; with no gems the loop still runs once.
        for (int i = 0; i <= gems; ++i)
        {
            shop.AddExchangeNum();
        }
        Assert.Equal(gems.ToString(), Game.Text("IconLeft/IconLeftNum"));

        // Raises the gems held to MAX_EXCHANGE_NUM + 5, above the cap, so the cap and not the
        // balance limits the next loop. The assertions expect that cap to show as 9999, worth 9999
        // x 600 coins.
        Game.Save.AddSilicon(UIShop.MAX_EXCHANGE_NUM + 5 - gems);
        for (int i = 0; i < UIShop.MAX_EXCHANGE_NUM; ++i)
        {
            shop.AddExchangeNum();
        }
        Assert.Equal("9999", Game.Text("IconLeft/IconLeftNum"));
        Assert.Equal((9999 * 600).ToString(), Game.Text("IconRight/IconLRightNum"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ExchangeWhenShortChangesNothing(bool coinsToGems)
    {
        UIShop shop = OpenBank();
        if (coinsToGems)
        {
            // Selects two gems for exactly 30000 coins, then takes one coin away so the selection
            // costs more than is held.
            Game.Save.AddGold(30000 - Game.Save.GetRealGold());
            OpenExchangeAnti(shop);
            Game.Type("AddExchangeAntiNum", "AddExchangeAntiNum");
            Game.Save.SubGold(1);
        }
        else
        {
            // Selects two gems, then cuts the balance down to one gem.
            Game.Type("TapBankButton " + EXCHANGE, "AddExchangeNum", "AddExchangeNum");
            Game.Save.SubSilicon(Game.Save.GetRealSilicon() - 1);
        }
        int gold = Game.Save.GetRealGold();
        int gems = Game.Save.GetRealSilicon();

        Game.Type(coinsToGems ? "ExchangeSoftToHard" : "ExchangeHardToSoft");

        Assert.Equal(gold, Game.Save.GetRealGold());
        Assert.Equal(gems, Game.Save.GetRealSilicon());
        // A refused exchange leaves the submenu open; only HideBankSubMenuExchange closes it.
        Assert.True(shop.m_bankExchangeSubMenu.active);
        Game.Type("HideBankSubMenuExchange");
        Assert.False(shop.m_bankExchangeSubMenu.active);
    }

    [Fact]
    public void DailyBonusShowsOnEnteringTheShopCollectsOnceAndAdvancesNextDay()
    {
        DateTime today = DateTime.Today;
        UIShop shop = OpenShopOn(today);
        int gold = Game.Save.GetRealGold();
        Assert.True(shop.m_DailyBonus.active);
        Assert.Equal("DAILY BONUS", Game.Text("m_DailyBonus/Text_Title"));
        // Game.Text returns the last printed line whose path ends this way, so this expects the
        // last day cell printed to read DAY 7.
        Assert.Equal("DAY 7", Game.Text("Item_DailyBonus(Clone)/Text_Day"));

        Game.Type("HideAndDelDailyBonus");
        Assert.False(shop.m_DailyBonus.active);
        // Collecting on a fresh save pays the amount for day index 0 in coins and refreshes the
        // coins display.
        Assert.Equal(gold + Global.GetDailyBonusCurrencyNumber(0), Game.Save.GetRealGold());
        Assert.Equal(Game.Save.GetRealGold().ToString(), Game.Text("Money_num_1"));

        // back in the shop the same day: nothing; the next day: day 2
        Global.LoadScene(Global.ShopSceneName);
        Game.Run(3);
        Assert.False(UIShop.Active.m_DailyBonus.active);
        SetServerDate(today.AddDays(1));
        Global.LoadScene(Global.ShopSceneName);
        Game.Run(3);
        Assert.True(UIShop.Active.m_DailyBonus.active);
        Assert.Equal(1, Global.DailyBonusIndex);
    }

    // claimed day (0-based) at some date, then asked daysLater
    [Theory]
    [InlineData(3, 0, -1)]
    [InlineData(3, 1, 4)]
    [InlineData(6, 1, 0)]
    [InlineData(3, 2, 0)]
    public void DailyBonusDueOnceADayAdvancesOnConsecutiveDaysAndRestartsAfterAGap(int claimedDay, int daysLater, int expected)
    {
        Game.Start("Shop");
        // Starting on Feb 28 makes the later rows cross the leap day into March 1.
        DateTime day = new DateTime(2024, 2, 28);
        SetServerDate(day);
        // With a known date and no claim saved, day 0 is due.
        Assert.Equal(0, Global.GetDailyBonusIndex());
        Global.SaveDailyBonus(claimedDay);
        SetServerDate(day.AddDays(daysLater));
        Assert.Equal(expected, Global.GetDailyBonusIndex());
    }

    [Fact]
    public void NoDailyBonusWhileTheDateIsUnknown()
    {
        // OpenShop never sets a date, so ServerDateTime keeps the "0" that Game.Start leaves, and
        // no bonus is due.
        UIShop shop = Game.OpenShop();
        Assert.False(shop.m_DailyBonus.active);
        Assert.Equal(-1, Global.DailyBonusIndex);
        Global.ServerDateTime = "0";
        Assert.Equal(-1, Global.GetDailyBonusIndex());

        // shown, then the app paused (date forgotten) before collecting: nothing is credited
        shop = OpenShopOn(DateTime.Today);
        Assert.True(shop.m_DailyBonus.active);
        int gold = Game.Save.GetRealGold();
        int gems = Game.Save.GetRealSilicon();
        // Pausing clears the date before the collect line runs, so closing the bonus pays nothing.
        Game.Type("pause", "HideAndDelDailyBonus");
        Assert.Equal(gold, Game.Save.GetRealGold());
        Assert.Equal(gems, Game.Save.GetRealSilicon());
        Assert.False(shop.m_DailyBonus.active);
    }

    [Fact]
    public void PauseForgetsTheDateAndResumeFetchesTodayFromTheDateServer()
    {
        Game.OpenShop();
        SetServerDate(new DateTime(2020, 1, 1));
        // The printed "Clear global server time" and the "0" stamp show that pausing dropped the
        // date.
        Game.Type("pause");
        Assert.Equal("0", Global.ServerDateTime);
        Assert.Contains("Clear global server time", Game.Output);

        Game.Type("resume");
        Assert.Contains("OnApplicationFocus:True", Game.Output);
        Stopwatch watch = Stopwatch.StartNew();
        // The date comes back from a real request while frames run. The loop polls in 0.1-second
        // frames and stops after 10 seconds of wall-clock time; if no date arrives, the asserts
        // below fail.
        while (Global.ServerDateTime == "0" && watch.ElapsedMilliseconds < 10000)
        {
            Game.Run(0.1f);
        }
        Assert.Equal(DateTime.Today, Global.GetRealDate().Date);
        // Nothing has been claimed on this fresh save, so day 0 is due today.
        Assert.Equal(0, Global.GetDailyBonusIndex());
        Assert.DoesNotContain("Error:", Game.Output);
    }

    [Fact]
    public void LockedMapOffersUnlockAndOnlyAPaidUnlockOpensIt()
    {
        UIShop shop = Game.OpenShop();
        Assert.True(Game.Save.MapLocked);
        // Two group steps, each given two seconds, then the map step bring up the locked map,
        // whose LAN button reads Unlock.
        Game.Type("NextGroup");
        Game.Run(2);
        Game.Type("NextGroup");
        Game.Run(2);
        Game.Type("NextMapSelect");
        Assert.Equal("Unlock", Game.Text("Button_MultiPlayer_Lan/Text"));
        Game.Type("NextGroup");
        Assert.Equal("PAY TO UNLOCK MAP", Game.Text("m_unlockMapSubmenu/BG/Text"));
        Game.Type("HideUnlockMapSubmenu");
        Assert.False(shop.m_unlockMapSubmenu.active);

        Game.Type("PressLanButton");
        Assert.True(shop.m_unlockMapSubmenu.active);
        // The store answers unpaid by default, so the first purchase fails, the map stays locked
        // and input unlocks.
        Game.Type("BuyUnlockMap");
        Assert.Equal("FAILED TO UNLOCK MAP", Game.Text("m_IapReslut/ResultStr"));
        Assert.True(Game.Save.MapLocked);
        Assert.False(UIManager.instance.IsInputLocked);
        Game.Type("HideBuyResult");

        GooglePlay.AnswerPaid = true;
        Game.Type("PressLanButton", "BuyUnlockMap");
        Assert.Equal("UNLOCK MAP SUCCESSFULLY", Game.Text("m_IapReslut/ResultStr"));
        Assert.False(Game.Save.MapLocked);
        Assert.False(UIManager.instance.IsInputLocked);
        // Once unlocked, the same LAN button opens LAN naming instead of the unlock offer.
        Game.Type("HideBuyResult", "PressLanButton");
        Assert.False(shop.m_unlockMapSubmenu.active);
        Assert.True(shop.m_SM_LanNaming.active);
    }

    // Only the method of a shown button can be pressed, with the parameter it carries: nothing typed passes the map purchase.
    [Fact]
    public void PressesReachOnlyShownButtonsAndTheMapStaysLocked()
    {
        Game.OpenShop();
        // the rocket launcher is locked: its preview hides the Buy button
        Game.Type("OnStartLoadNetWorkGame", "ChangeSelectEquipWeapon", "TapWeaponItem Gunner_B_Rocket");
        Assert.True(UIShop.Active.m_weaponPrevieSubmenu.active);
        // The "wait 1" gives the bank a second to open, yet the exchange tap is still refused
        // because that cell's button is hidden.
        Game.Type("BuyWeapon", "HideWeaponPreview", "TapBank", "wait 1", "TapBankButton " + EXCHANGE_ANTI);
        Assert.Contains("no button calls OnStartLoadNetWorkGame: refused", Game.Output);
        Assert.Contains("button hidden: BuyWeapon refused", Game.Output);
        Assert.Equal(PlayerInfo.EquipmentStatus.NotOwned, Game.Save.GetEquipStatus("Gunner_B_Rocket"));
        Assert.Contains("button hidden: TapBankButton " + EXCHANGE_ANTI + " refused", Game.Output);

        // Follows BuyMap's path without paying. Each forbidden step must be refused and printed,
        // and the game must end still locked, not hosting, and in the shop scene.
        Game.Type("NextGroup", "wait 1", "NextGroup", "wait 1", "NextMapSelect", "GroupToSingleSelectDifficuty", "PressStartButton", "NextGroup",
            "ShowLanHostSetting");
        Assert.Contains("no button calls GroupToSingleSelectDifficuty: refused", Game.Output);
        Assert.Contains("button hidden: PressStartButton refused", Game.Output);
        Assert.Equal("PAY TO UNLOCK MAP", Game.Text("m_unlockMapSubmenu/BG/Text"));
        Assert.Contains("button hidden: ShowLanHostSetting refused", Game.Output);
        Assert.True(Game.Save.MapLocked);
        Assert.False(Network.isServer);
        Assert.Equal(Global.ShopSceneName, Application.loadedLevelName);
    }

    [Fact]
    public void EscapeAsksToQuitCancelKeepsTheShopAndConfirmQuits()
    {
        UIShop shop = Game.OpenShop();
        // Escape opens the quit prompt; cancelling closes it without a quit request, and
        // confirming sets PlayerLoop.QuitRequested.
        Game.Type("key Escape");
        Assert.Equal("Quit the game?", Game.Text("m_quieGameSubmenu/BG/Text"));
        Assert.True(shop.m_quieGameSubmenu.active);
        Game.Type("QuitGameCancell");
        Assert.False(shop.m_quieGameSubmenu.active);
        Assert.False(PlayerLoop.QuitRequested);

        Game.Type("key Escape", "QuitGame");
        Assert.True(PlayerLoop.QuitRequested);
    }

    [Theory]
    [InlineData("ReturnGroup")]
    [InlineData("ShowGoToMainMenuConfirm", "HideGoToMainMenuConfirm", "ShowGoToMainMenuConfirm", "GoToMainMenu")]
    public void BackFromTheShopGoesToCharacterSelect(params string[] lines)
    {
        UIShop shop = Game.OpenShop();
        foreach (string line in lines)
        {
            Assert.Equal(Global.ShopSceneName, Application.loadedLevelName);
            Game.Type(line);
            if (line.StartsWith("Show"))
            {
                Assert.Equal("Return to the main menu?", Game.Text("m_SM_GoToMainMenu/BG/Text"));
                Assert.True(shop.m_SM_GoToMainMenu.active);
            }
            else if (line.StartsWith("Hide"))
            {
                Assert.False(shop.m_SM_GoToMainMenu.active);
            }
        }
        Assert.Equal(Global.CharacterSceneName, Application.loadedLevelName);
        Assert.Null(UIShop.Active);
    }
}
