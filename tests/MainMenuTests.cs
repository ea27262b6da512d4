/*
 * Drives the main menu scene through text commands and checks the weapons shop, the in-app store,
 * ads, the rate and feedback dialogs and the links it opens. Each test seeds PlayerPrefs or
 * Constants, opens the menu, clicks handlers through Do, then asserts on found objects, label
 * texts, saved prefs and the captured output. Tile reads a shop tile's visible parts, and
 * VisitAgain leaves the menu and comes back as another visit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
    /// <summary>
    /// Waits half a second after loading because the loading screen covers the menu until then, as
    /// the start tests check.
    /// </summary>
    void OpenMenu()
    {
        Engine.LoadLevel("MainMenu");
        Do("wait 0.5");
    }

    // The tile's parts that show, in order.
    static string Tile(string tile)
    {
        // Children are read by index, so the result follows hierarchy order; inactive ones are
        // dropped, giving an empty string when none is active.
        Transform t = Find(tile).transform;
        return string.Join(",", Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.gameObject.activeSelf).Select(c => c.name));
    }

    [Fact]
    public void WeaponShopShowsEachTileByOwnershipAndCloses()
    {
        // These prefs are set before the menu loads, giving one tile in each state: weapon 1
        // locked, 2 owned, 3 equipped.
        PlayerPrefs.SetInt("Weapon2", 1);
        PlayerPrefs.SetInt("Weapon3", 1);
        PlayerPrefs.SetInt("CurrentWeapon", 3);
        OpenMenu();
        Do("click Main_Menu_Script.showWeaponsShop");
        Assert.Null(Find("PlayButton"));
        Assert.Equal("Currency,Lock,Price", Tile("1"));
        Assert.Equal("1500", Text("Price"));
        Assert.Equal("Equip", Tile("2"));
        Assert.Equal("Equipped", Tile("3"));
        Do("click Main_Menu_Script.showWeaponsShop");
        Assert.Null(Find("WeaponsShop"));
        Assert.NotNull(Find("PlayButton"));
    }

    [Fact]
    public void BuyingTakesCashForTheFirstFiveAndCoinsForTheRest()
    {
        PlayerPrefs.SetInt("CashInHand", 2000);
        PlayerPrefs.SetInt("CoinInHand", 200);
        OpenMenu();
        // Weapon 1 costs 1500 cash, so 2000 leaves 500; weapon 6 costs 150 coins, so 200 leaves
        // 50.
        Do("click Main_Menu_Script.showWeaponsShop", "click Main_Menu_Script.weaponButton 1", "click Main_Menu_Script.weaponButton 6");
        Assert.Equal("500", Text("CashInHand"));
        Assert.Equal("50", Text("CoinInHand"));
        Assert.Equal("Equip", Tile("1"));
        Assert.Equal("Equip", Tile("6"));
        Assert.Equal(new[] { 500, 50, 1, 1 }, new[] { "CashInHand", "CoinInHand", "Weapon1", "Weapon6" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Null(Find("InAppStore"));
        // With 500 cash left weapon 2 can't be paid for, so the store opens instead and the tile
        // stays locked.
        Do("click Main_Menu_Script.weaponButton 2");
        Assert.NotNull(Find("InAppStore"));
        Assert.Equal("Currency,Lock,Price", Tile("2"));
    }

    [Fact]
    public void EquippingMovesTheEquippedMark()
    {
        PlayerPrefs.SetInt("Weapon1", 1);
        PlayerPrefs.SetInt("Weapon6", 1);
        OpenMenu();
        Do("click Main_Menu_Script.showWeaponsShop", "click Main_Menu_Script.weaponButton 1");
        Assert.Equal("Equipped", Tile("1"));
        Do("click Main_Menu_Script.weaponButton 6");
        Assert.Equal("Equip", Tile("1"));
        Assert.Equal("Equipped", Tile("6"));
        Assert.Equal(6, PlayerPrefs.GetInt("CurrentWeapon"));
        Assert.Equal(6, Constants.currentWeapon);
    }

    [Fact]
    public void StoreAnswersUnpaidAndCreditsNothing()
    {
        OpenMenu();
        // Without answersPaid the store answers unpaid, so the remove-ads request is logged as
        // canceled and nothing is credited.
        Do("click Main_Menu_Script.HideAndShowInAppStoreScreen", "click Main_Menu_Script.BuyCoinsAndCash 1", "click Main_Menu_Script.RemoveAdsButtonPressed 11");
        Assert.Contains("Remove Ads InApp Canceled", output.ToString());
        Assert.Equal("0", Text("CoinInHand"));
        Assert.Equal(0, PlayerPrefs.GetInt("MAds"));
        Do("click Main_Menu_Script.HideAndShowInAppStoreScreen");
        Assert.Null(Find("InAppStore"));
        Assert.NotNull(Find("RemoveAdsButton"));
    }

    [Fact]
    public void PaidPacksCreditAndRemoveAds()
    {
        OpenMenu();
        GSSInAppPurchases.answersPaid = true;
        Do("click Main_Menu_Script.BuyCoinsAndCash 1", "click Main_Menu_Script.BuyCoinsAndCash 6");
        // Packs 1 and 6 together add 300 coins to 0 and 2000 cash to the default 450.
        Assert.Equal("300", Text("CoinInHand"));
        Assert.Equal("2450", Text("CashInHand"));
        Assert.Equal(1, PlayerPrefs.GetInt("MAds"));
        Assert.Null(Find("RemoveAdsButton"));
        VisitAgain();
        Assert.DoesNotContain("ad: exit ad", output.ToString());
        // Splitting on the marker yields one more piece than there are matches, so this checks the
        // banner showed once, on the first visit, and not again after ads were removed.
        Assert.Equal(1, output.ToString().Split("ad: banner shown").Length - 1);
        Assert.Null(Find("RemoveAdsButton"));
    }

    void VisitAgain()
    {
        // The five-second wait lets level selection load; escape returns to the menu and half a
        // second clears its loading screen.
        Do("click Main_Menu_Script.playButton", "wait 5", "key escape", "wait 0.5");
    }

    [Fact]
    public void RateDialogShowsOnTheThirdVisitAndRateMarksRated()
    {
        OpenMenu();
        // OpenMenu is the first visit, so the dialog stays hidden on the second and appears on the
        // third.
        VisitAgain();
        Assert.Null(Find("RateDialog"));
        VisitAgain();
        Assert.NotNull(Find("RateDialog"));
        Do("click Main_Menu_Script.rateUSButton");
        Assert.Contains("open URL: " + ConsoliAds.Instance.RateUsURL(), output.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("AlreadyRated"));
        Assert.Null(Find("RateDialog"));
    }

    [Fact]
    public void FeedbackCallsTheMailBridgeAndStopsTheDialog()
    {
        // The counter is set right before each visit; at 3 and 6 the dialog is up, while at 9,
        // after feedback, it no longer appears.
        Constants.FeedBackDialogCounter = 3;
        OpenMenu();
        Do("click Main_Menu_Script.NotNowButtonClicked");
        Assert.Null(Find("RateDialog"));
        Constants.FeedBackDialogCounter = 6;
        VisitAgain();
        Do("click Main_Menu_Script.FeedBackButtonClicked");
        Assert.Contains("android: com.oas.emailcompose.EmailActivity.instance()", output.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("ShowFeedBackDialog"));
        Assert.Null(Find("RateDialog"));
        Constants.FeedBackDialogCounter = 9;
        VisitAgain();
        Assert.Null(Find("RateDialog"));
    }

    [Fact]
    public void MoreAppsAndLeaderboardSignIn()
    {
        OpenMenu();
        Do("click Main_Menu_Script.moreAppsButton", "click Main_Menu_Script.showLeaderboard");
        Assert.Contains("open URL: " + ConsoliAds.Instance.MoreFunURL(), output.ToString());
        Assert.True(GooglePlayCenterWrapper.isSignedIn());
    }

    [Fact]
    public void EscapeShowsTheExitAd()
    {
        OpenMenu();
        Do("key escape");
        Assert.Contains("ad: exit ad", output.ToString());
    }
}
