/*
 * Plays GameScene through host commands. A throw presses the high or low button, lands the die on
 * a named side object and advances the clock; the asserts then read server balances and the pages
 * of the game scripts. Each test starts from Play or SignUp, so a fresh account with known
 * balances is in place.
 */
using System.Linq;
using Tapdaq;
using UnityEngine;
using Xunit;

public class DiceGameTests : GameTest
{
    /// <summary>
    /// One full throw: three seconds after landing, the result, balances and pages have settled for
    /// the caller's asserts.
    /// </summary>
    static void Throw(string button, int side)
    {
        Do("press DiceController." + button, "land DiceSide" + side, "wait 3");
    }

    [Fact]
    public void HiWinsOnFourToSixLoWinsOnOneToThreeAndTheCountsAreKept()
    {
        // From 0 coins and 5 stamina: high on side 6 shows 4 and wins a coin; low on side 6 loses,
        // leaving stamina 4; low on side 2 shows 1 and wins a second coin; high on side 5 loses,
        // leaving stamina 3. The side's name is not the face shown.
        Play(0, 5);
        DiceController dice = Script<DiceController>();
        Throw("HiButton", 6);
        Assert.Equal("4", dice.text.text);
        Assert.Equal(1, Balance("CO"));
        Assert.True(dice.Win_Show_Text.activeSelf);
        Assert.Equal("Win", dice.winShowText.text);
        Assert.Equal("1", dice.totalWinCountText.text);
        Throw("LoButton", 6);
        Assert.Equal(4, Balance("ST"));
        Assert.True(dice.Round_Lose_Popup_Board.activeSelf);
        Throw("LoButton", 2);
        Assert.Equal("1", dice.text.text);
        Assert.Equal(2, Balance("CO"));
        Throw("HiButton", 5);
        Assert.Equal(3, Balance("ST"));
        // The saved counts are 2 wins, 2 losses and 4 played. They survive a reload, and the
        // delete button sets the played text and the saved win count back to 0.
        Assert.Equal(new[] { 2, 2, 4 }, new[] { PlayerPrefs.GetInt("TotalWinCountSave"), PlayerPrefs.GetInt("TotalLoseCountSave"), PlayerPrefs.GetInt("TotalPlayedCountSave") });
        Do("load GameScene", "wait 0.1");
        Assert.Equal("4", Script<DiceController>().totalPlayedCountText.text);
        Do("press DiceController.DeleteStatisticsButton", "wait 0.1");
        Assert.Equal("0", Script<DiceController>().totalPlayedCountText.text);
        Assert.Equal(0, PlayerPrefs.GetInt("TotalWinCountSave"));
    }

    [Fact]
    public void NoStaminaGuardsThePlayButtons()
    {
        // With one stamina, a single losing throw brings up the guard, disables both play buttons
        // and keeps the guard up after a reload.
        Play(0, 1);
        DiceController dice = Script<DiceController>();
        Assert.False(dice.Guard_Play_Button.activeSelf);
        Throw("HiButton", 2);
        Assert.True(dice.Guard_Play_Button.activeSelf);
        Assert.False(dice.Play_Button_Hi.interactable || dice.Play_Button_Lo.interactable);
        Do("load GameScene", "wait 0.1");
        Assert.True(Script<DiceController>().Guard_Play_Button.activeSelf);
    }

    [Fact]
    public void FourWinsInARowAddAClickyPointAndALossClearsTheDots()
    {
        Play(0, 5);
        DiceController dice = Script<DiceController>();
        GameObject[] dots = { dice.Indicator_Dot_Image_1, dice.Indicator_Dot_Image_2, dice.Indicator_Dot_Image_3, dice.Indicator_Dot_Image_4 };
        // Each win on side 3 lights the next of four dots. The fourth gives a CP, and a second
        // later the count reads 1 and the dots are off, so four more wins make CP 2.
        for (int win = 0; win < 4; win++)
        {
            Assert.False(dots[win].activeSelf);
            Throw("HiButton", 3);
            Assert.True(dots[win].activeSelf);
        }
        Assert.Equal(1, Balance("CP"));
        Do("wait 1");
        Assert.Equal("1", dice.clickyPointCountText.text);
        Assert.DoesNotContain(dots, d => d.activeSelf);
        for (int win = 0; win < 4; win++)
        {
            Throw("HiButton", 3);
        }
        Assert.Equal(2, Balance("CP"));
        Throw("HiButton", 1);
        Assert.DoesNotContain(dots, d => d.activeSelf);
    }

    [Fact]
    public void AWatchedRewardedVideoGivesTenStaminaAndAnUnwatchedOneFails()
    {
        // From no stamina, a fully watched rewarded ad adds 10, closes the reward page, lifts the
        // guard and enables both buttons.
        Play(0, 0);
        DiceController dice = Script<DiceController>();
        Do("press DiceController.OpenStaminaRewardPageButton", "press DiceController.PlayAdsButton");
        Assert.Equal(10, Balance("ST"));
        Assert.False(dice.Stamina_Reward_Page.activeSelf);
        Assert.False(dice.Guard_Play_Button.activeSelf);
        Assert.True(dice.Play_Button_Hi.interactable && dice.Play_Button_Lo.interactable);
        Assert.Equal("10", dice.staminaCountText.text);

        // With watchToEnd off, only one rewarded entry is recorded right after the press. A press
        // a second later ends on the failed page, with stamina still 10.
        Do("set AdManager.watchToEnd false", "press DiceController.OpenStaminaRewardPageButton", "press DiceController.PlayAdsButton");
        Assert.Equal(1, AdManager.shown.Count(a => a.StartsWith("rewarded")));
        Do("wait 1", "press DiceController.PlayAdsButton");
        Assert.True(dice.Stamina_Reward_Failed_Page.activeSelf);
        Assert.Equal(10, Balance("ST"));
    }

    [Fact]
    public void AnInterstitialShowsAtTheThirdLossInARow()
    {
        Play(0, 5);
        // No interstitial shows after two losses in a row, and exactly one shows after the third.
        Throw("LoButton", 4);
        Throw("LoButton", 5);
        Assert.DoesNotContain(AdManager.shown, a => a.StartsWith("interstitial"));
        Throw("LoButton", 6);
        Assert.Single(AdManager.shown, "interstitial interstitial-ad");
    }

    [Fact]
    public void BonusPageShowsAfterItsThrowsAndAClickedAdPaysFifty()
    {
        Play(0, 5);
        BonusPageScript bonus = Script<BonusPageScript>();
        // With the page set to two throws, the first throw shows nothing. On the second, the die
        // still exists at 2.6 s, and by 2.7 s the page is up and the die is gone.
        Do("set BonusPageScript.Show_RVA_Bonus_Page 2");
        Throw("LoButton", 6);
        Assert.False(bonus.Bonus_Rewarded_Video_Ad_page.activeSelf);
        Do("press DiceController.HiButton", "land DiceSide6", "wait 2.6");
        Assert.NotNull(GameObject.FindWithTag("Cube"));
        Do("wait 0.1");
        Assert.True(bonus.Bonus_Rewarded_Video_Ad_page.activeSelf);
        Assert.Null(GameObject.FindWithTag("Cube"));
        Do("press BonusPageScript.ShowBonusCancelPageButton");
        Assert.True(bonus.Bonus_Cancel_Page.activeSelf);
        Do("press BonusPageScript.NoHideBonusCancelPageButton");
        Assert.True(bonus.Bonus_Rewarded_Video_Ad_page.activeSelf);
        // Yes hides both pages and resets the saved bonus count to 0, whereas No returned to the
        // bonus page.
        Do("press BonusPageScript.ShowBonusCancelPageButton", "press BonusPageScript.YesCancelBonusRewardedVideoAdPageButton");
        Assert.False(bonus.Bonus_Rewarded_Video_Ad_page.activeSelf || bonus.Bonus_Cancel_Page.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("BonusPageCountKey"));

        Do("set BonusPageScript.Show_RVA_Bonus_Page 1");
        Throw("HiButton", 6);
        Assert.True(bonus.Bonus_Rewarded_Video_Ad_page.activeSelf);
        // The watch button stays disabled for one second after a press: off at 0.9 s, on at 1.0 s.
        Do("press BonusPageScript.WatchBonusRewardedVideoAdButton", "wait 0.9");
        Assert.False(bonus.Watch_Bonus_Rewarded_Video_Ad_Button.interactable);
        Do("wait 0.1");
        Assert.True(bonus.Watch_Bonus_Rewarded_Video_Ad_Button.interactable);
        // A clicked ad pays 50 four seconds after the press. At 3.9 s the coins are still the 2
        // from the two winning high throws; at 4.0 s they are 52 and the page is closed.
        Do("set AdManager.clickAd true", "press BonusPageScript.WatchBonusRewardedVideoAdButton");
        Assert.False(bonus.Failed_To_Complete_Bonus_Steps_Page.activeSelf);
        Assert.True(bonus.Please_Wait_Page.activeSelf);
        Do("wait 3.9");
        Assert.Equal(2, Balance("CO"));
        Do("wait 0.1");
        Assert.Equal(52, Balance("CO"));
        Assert.Equal("52", Script<DiceController>().coinCountText.text);
        Assert.False(bonus.Bonus_Rewarded_Video_Ad_page.activeSelf);
    }

    [Fact]
    public void ClickyGameTurnsClicksIntoCoinsOnceForAClickyPoint()
    {
        Play(0, 5, 1);
        ClickyGameScript clicky = Script<ClickyGameScript>();
        // Starting spends the one CP and shows 3 in the timer text. Five clicks 0.2 s apart count
        // 5, and coins go from 0 at 2.2 s to 5 by 2.4 s, one per click, after which the button is
        // off. Three more seconds add nothing and bring one interstitial.
        Do("press ClickyGameScript.OpenClickyPageButton", "press ClickyGameScript.StartPlayingClickyGameButton");
        Assert.Equal(0, Balance("CP"));
        Assert.Equal("3", clicky.timeCountText.text);
        Assert.True(clicky.Clicky_Button.interactable);
        for (int click = 0; click < 5; click++)
        {
            Do("press ClickyGameScript.ClickyButton", "wait 0.2");
        }
        Assert.Equal("5", clicky.Click_Count_Text.text);
        Do("wait 1.2");
        Assert.Equal(0, Balance("CO"));
        Do("wait 0.2");
        Assert.Equal(5, Balance("CO"));
        Assert.Equal("5", clicky.clickyGameCollectableCoinText.text);
        Assert.False(clicky.Clicky_Button.interactable);
        Do("wait 3");
        Assert.Equal(5, Balance("CO"));
        Assert.Single(AdManager.shown, "interstitial interstitial-ad");
        Do("press ClickyGameScript.ClickyGameCoinClaimButton");
        Assert.Equal("5", Script<DiceController>().coinCountText.text);

        Do("press ClickyGameScript.StartPlayingClickyGameButton");
        Assert.True(clicky.No_Clicky_Points_Page.activeSelf);
        Do("press ClickyGameScript.BackFromClickyGameOkButton");
        Assert.False(clicky.No_Clicky_Points_Page.activeSelf || clicky.Clicky_Game_Page.activeSelf);

        // Host.Start begins a new world as the constructor did, and there the start button is
        // interactable.
        Host.Start();
        Do("load GameScene", "wait 0.1", "press ClickyGameScript.OpenClickyPageButton", "press ClickyGameScript.StartPlayingClickyGameButton");
        Assert.True(Script<ClickyGameScript>().Start_Playing_Clicky_Game_Button.interactable);
    }

    [Fact]
    public void AppOffersPayForTheAppsInstalledThroughTheirLinks()
    {
        SignUp();
        // Offer four is installed before the load. Once the offers button appears, between 3.5 and
        // 3.7 s, it shows +150 and marks offer four unavailable with its button off.
        Do("press Phone.Install com.example.offer.four", "load GameScene", "wait 3.5");
        FentatecOffersScript offers = Script<FentatecOffersScript>();
        Assert.False(offers.Open_Fentatec_Offers_Page_Button.activeSelf);
        Do("wait 0.2");
        Assert.True(offers.Open_Fentatec_Offers_Page_Button.activeSelf);
        Assert.Equal("+150", offers.fentatecCoinsRewardValueText1.text);
        Assert.True(offers.App_Four_Not_Available_Image.activeSelf);
        Assert.False(offers.App_Four_Button.interactable);

        // Following an offer link pauses the app; resuming without installing ends on the failed
        // page five seconds later.
        Do("press FentatecOffersScript.OpenFentatecOffersPageButton", "press FentatecOffersScript.AppOneButton");
        Assert.True(Runtime.paused);
        Assert.True(Printed("Opened the web page https://offers.example/one"));
        Do("resume", "wait 5");
        Assert.True(offers.Failed_To_Complete_Fentatec_Bonus_Steps_Page.activeSelf);
        Do("press FentatecOffersScript.HideFailedToCompleteFentatecBonusStepsButton");
        foreach (string app in new[] { "One", "Two" })
        {
            Do("press FentatecOffersScript.App" + app + "Button", "press Phone.Install com.example.offer." + app.ToLower(), "resume", "wait 5");
        }
        Assert.True(offers.App_One_Done_Image.activeSelf && offers.App_Two_Done_Image.activeSelf);
        // Claiming with two of three apps done fails and pays nothing. After the third, 150 CO and
        // 1 SO are paid, and the page and button close and stay closed after a reload.
        Do("press FentatecOffersScript.ClaimFentatecCoinRewardButton");
        Assert.True(offers.Failed_To_Complete_Fentatec_Bonus_Steps_Page.activeSelf);
        Assert.Equal(0, Balance("CO"));
        Do("press FentatecOffersScript.HideFailedToCompleteFentatecBonusStepsButton", "press FentatecOffersScript.AppThreeButton",
            "press Phone.Install com.example.offer.three", "resume", "wait 5", "press FentatecOffersScript.ClaimFentatecCoinRewardButton");
        Assert.Equal(150, Balance("CO"));
        Assert.Equal(1, Balance("SO"));
        Assert.False(offers.Fentatec_Offer_Page.activeSelf || offers.Open_Fentatec_Offers_Page_Button.activeSelf);
        Do("load GameScene", "wait 3.7");
        Assert.False(Script<FentatecOffersScript>().Open_Fentatec_Offers_Page_Button.activeSelf);
    }

    [Fact]
    public void AffiliateOfferPaysWhenThePlayerStayedLongEnough()
    {
        SignUp();
        // The stay is cut to one second after the load. By 3.5 s the button shows +100 in both
        // reward texts, and closing the page asks for confirmation.
        Do("load GameScene", "set AffiliateOffersScript.affiliateOfferPageStaySeconds 1", "wait 3.5");
        AffiliateOffersScript offer = Script<AffiliateOffersScript>();
        Assert.True(offer.Open_Affiliate_Offers_Page_Button.activeSelf && !offer.Offer_Cancel_Page.activeSelf);
        Assert.Equal("+100", offer.AffiliateOfferCoinRewardValueText1.text);
        Assert.Equal("+100", offer.AffiliateOfferCoinRewardValueText2.text);
        Do("press AffiliateOffersScript.OpenAffiliateOffersPageButton", "press AffiliateOffersScript.CloseAffiliateOffersPageButton");
        Assert.True(offer.Offer_Cancel_Page.activeSelf);
        Do("press AffiliateOffersScript.NoHideOfferCancelPageButton");
        Assert.True(offer.Affiliate_Offer_Page.activeSelf && !offer.Offer_Cancel_Page.activeSelf);

        // Following the link pauses the app and disables its button. Resuming at once is under the
        // stay, so 4 s later the failed page shows, the button is back on and nothing is paid.
        Do("press AffiliateOffersScript.GoToAffiliateOfferLinkButton");
        Assert.True(Runtime.paused);
        Assert.False(offer.Go_To_Affiliate_Offer_Link_Button.interactable);
        Do("resume", "wait 4");
        Assert.True(offer.Failed_To_Complete_Affiliate_Bonus_Steps_Page.activeSelf);
        Assert.True(offer.Go_To_Affiliate_Offer_Link_Button.interactable);
        Assert.Equal(0, Balance("CO"));
        // Waiting 1.2 s before resuming exceeds the one-second stay, so 100 CO and 1 AO are paid
        // and the offer closes.
        Do("press AffiliateOffersScript.HideFailedToCompleteAffiliateBonusStepsButton", "press AffiliateOffersScript.GoToAffiliateOfferLinkButton", "wait 1.2", "resume", "wait 4");
        Assert.Equal(100, Balance("CO"));
        Assert.Equal(1, Balance("AO"));
        Assert.False(offer.Affiliate_Offer_Page.activeSelf || offer.Open_Affiliate_Offers_Page_Button.activeSelf);

        Do("load GameScene", "press AffiliateOffersScript.OpenAffiliateOffersPageButton", "press AffiliateOffersScript.CloseAffiliateOffersPageButton",
            "press AffiliateOffersScript.YesCancelAffiliateOfferPageButton", "wait 3.5");
        offer = Script<AffiliateOffersScript>();
        Assert.False(offer.Affiliate_Offer_Page.activeSelf || offer.Offer_Cancel_Page.activeSelf || offer.Open_Affiliate_Offers_Page_Button.activeSelf);
    }
}
