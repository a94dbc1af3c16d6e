/*
 * Drives the account and home flows through the host's text commands, then checks the pages, saved
 * preferences and server balances each step leaves. Every test starts a new world at StartScene,
 * and most reach HomeScene through SignUp. The 'wait' commands advance the clock, so asserts
 * placed just before and after a delay pin the moment a page or scene changes.
 */
using UnityEngine;
using Xunit;

public class AccountTests : GameTest
{
    [Fact]
    public void RegisterChecksTheFormMakesTheAccountAndRefusesATakenEmail()
    {
        // The name is two characters and only its own validation is pressed. Email and passwords
        // are typed without pressing theirs, so the asserts below show what the form checks by
        // itself.
        Do("wait 3", "press AuthenticationScript.GoToRegisterPageButton",
            "set AuthenticationScript.RegisterNameInputField.text An", "press AuthenticationScript.RegisterNameLengthValidation",
            "set AuthenticationScript.RegisterEmailInputField.text ann.lee@mail.com",
            "set AuthenticationScript.RegisterPasswordInputField.text secret123",
            "set AuthenticationScript.RegisterConformPasswordInputField.text secret123", "wait 0.5");
        AuthenticationScript auth = Script<AuthenticationScript>();
        Assert.Equal("'Name' atleast of three characters long.", auth.registerWarningText.text);
        Assert.False(auth.Register_Button.interactable);
        Assert.False(auth.RegisterConformPasswordInputField.interactable);
        // Pressing the password length check is what unlocks the confirm field; typing the
        // password alone left it disabled.
        Do("press AuthenticationScript.RegisterPasswordLengthValidation");
        Assert.True(auth.RegisterConformPasswordInputField.interactable);
        // Only the name grows to three characters and half a second passes; no validation is
        // pressed again, yet the register button turns on.
        Do("set AuthenticationScript.RegisterNameInputField.text Ann", "wait 0.5");
        Assert.True(auth.Register_Button.interactable);
        Do("press AuthenticationScript.RegisterButton");
        // The please-wait page is up at once, before any clock passes. The move to HomeScene comes
        // within the next three seconds and saves the email and a PlayFab id, but no password.
        Assert.True(auth.Please_Wait_Page.activeSelf);
        Do("wait 3");
        AssertScene("HomeScene");
        Assert.Equal("ann.lee@mail.com", PlayerPrefs.GetString("SaveUserEmail"));
        Assert.Equal("", PlayerPrefs.GetString("SaveUserPassword"));
        Assert.NotEqual("", PlayerPrefs.GetString("SavePlayfabId"));
        Assert.Equal("Ann", Script<HomeSceneScript>().nameTextValue.text);

        // This logout uses the proceed button directly, so the second SignUp repeats the same
        // email. It must end on the already-exists page, with the error name found in the captured
        // console output.
        Do("press HomeSceneScript.ProceedUserLogoutButton");
        SignUp();
        auth = Script<AuthenticationScript>();
        Assert.True(auth.Register_User_Already_Exists_Page.activeSelf);
        Assert.True(Printed("EmailAddressNotAvailable"));
        Do("press AuthenticationScript.RegisterErrorOkButton");
        Assert.False(auth.Register_User_Already_Exists_Page.activeSelf);
    }

    [Fact]
    public void LoginChecksTheEmailAndPassword()
    {
        SignUp("ann@mail.com");
        Do("press HomeSceneScript.ProceedUserLogoutButton", "wait 0.1",
            "set AuthenticationScript.LoginEmailInputField.text ann@mail", "press AuthenticationScript.LoginEmailValidation", "wait 0.5");
        AuthenticationScript auth = Script<AuthenticationScript>();
        Assert.Equal("Please enter valid 'Email Address'.", auth.loginWarningText.text);
        Assert.False(auth.Login_Button.interactable);
        // The same email in mixed case passes, and a wrong password still enables the button, so
        // the wrong password is only caught by the login attempt.
        Do("set AuthenticationScript.LoginEmailInputField.text Ann@Mail.com", "press AuthenticationScript.LoginEmailValidation",
            "set AuthenticationScript.LoginPasswordInputField.text wrong-secret", "wait 0.5");
        Assert.True(auth.Login_Button.interactable);
        Do("press AuthenticationScript.LoginButton", "wait 3");
        Assert.True(auth.Login_Email_And_Password_Incorrect_Page.activeSelf);
        Do("press AuthenticationScript.LoginErrorOkButton");
        Assert.False(auth.Login_Email_And_Password_Incorrect_Page.activeSelf);
        // The correct login changes scene exactly three seconds after the press: it is still
        // AuthenticationScene at 2.9 s and HomeScene at 3.0 s. The saved email is in lower case
        // although it was typed in mixed case.
        Do("set AuthenticationScript.LoginPasswordInputField.text secret123", "press AuthenticationScript.LoginButton", "wait 2.9");
        AssertScene("AuthenticationScene");
        Do("wait 0.1");
        AssertScene("HomeScene");
        Assert.Equal("ann@mail.com", PlayerPrefs.GetString("SaveUserEmail"));
        Assert.Equal("", PlayerPrefs.GetString("SaveUserPassword"));
    }

    [Fact]
    public void ASavedLoginGoesStraightHomeAndNoneKeepsTheLoginPage()
    {
        // With nothing saved, the login page stays. With a login saved, restarting from StartScene
        // reaches HomeScene between three and four seconds without touching a form.
        Do("wait 5");
        Assert.True(Script<AuthenticationScript>().Login_Page.activeSelf);
        Assert.False(Script<AuthenticationScript>().Loading_Page.activeSelf);
        SignUp("bob.ray@mail.com");
        Do("load StartScene", "wait 3");
        AssertScene("AuthenticationScene");
        Do("wait 1");
        AssertScene("HomeScene");
    }

    [Fact]
    public void HomeShowsTheServersNameAndBalances()
    {
        SignUp();
        // Balances are given on the server before the reload, so 0.6 s later the texts show them:
        // CO as coins, ST as stamina and CP as clicky points.
        Do("press Server.Give CO 12", "press Server.Give ST 5", "press Server.Give CP 2", "load HomeScene", "wait 0.6");
        HomeSceneScript home = Script<HomeSceneScript>();
        Assert.Equal(new[] { "Ann", "12", "5", "2" }, new[] { home.nameTextValue.text, home.coinsTextValue.text, home.staminasTextValue.text, home.clickyPointsTextValue.text });
        Assert.False(home.Home_Scene_Loading_Page.activeSelf);
    }

    [Fact]
    public void RatingPagesShowAtTheirCountAndPayWhenTheStoreWasVisited()
    {
        SignUp();
        // After SignUp's arrival and one load, the rating page is still hidden; after a second
        // load, RP reads 3 and the page shows.
        Do("load HomeScene", "wait 0.1");
        Assert.False(Script<HomeSceneScript>().Rate_This_App_Page.activeSelf);
        Do("load HomeScene", "wait 0.1");
        Assert.Equal(3, Balance("RP"));
        Assert.True(Script<HomeSceneScript>().Rate_This_App_Page.activeSelf);
        // Rating pauses the app on the store page and moves RP from 3 to 103; choosing Later after
        // resuming leaves 99.
        Do("press HomeSceneScript.RateButton", "wait 2");
        Assert.Equal(103, Balance("RP"));
        Assert.True(Runtime.paused);
        Assert.True(Printed("Opened the store page of com.example.diceroll"));
        Do("resume", "press HomeSceneScript.LaterButton");
        Assert.Equal(99, Balance("RP"));

        // Forcing the incentivized flag and a showRatingsPage of 100 brings up the incentivized
        // page instead of the plain one.
        Do("load HomeScene", "set HomeSceneScript.IncentivizeRating true", "set HomeSceneScript.showRatingsPage 100", "wait 0.1");
        HomeSceneScript home = Script<HomeSceneScript>();
        Assert.True(home.Incentivize_Rate_This_App_Page.activeSelf);
        Assert.False(home.Rate_This_App_Page.activeSelf);
        // Resuming after 1.5 s in the store is too soon: the failed page shows and no coins are
        // paid.
        Do("press HomeSceneScript.IncentivizeRatingRateButton", "wait 1.5", "resume", "wait 1.5");
        Assert.True(home.Failed_To_Get_Incentivize_Rating_Coins_Page.activeSelf);
        Assert.Equal(0, Balance("CO"));
        Do("press HomeSceneScript.CloseFailedToGetIncentivizedRatingCoinsImageButtonOK", "press HomeSceneScript.IncentivizeRatingRateButton", "wait 1.5");
        Assert.True(Runtime.paused);
        // About 16.7 s paused in total pays 50 coins, sets RP to 200, updates the coin text and
        // closes both pages.
        Do("wait 15.2", "resume", "wait 1.5");
        Assert.False(home.Incentivize_Rate_This_App_Page.activeSelf);
        Assert.False(home.Failed_To_Get_Incentivize_Rating_Coins_Page.activeSelf);
        Assert.Equal(50, Balance("CO"));
        Assert.Equal(200, Balance("RP"));
        Assert.Equal("50", home.coinsTextValue.text);
    }

    [Fact]
    public void UpdatePageShowsForAnotherVersionAndOpensTheStore()
    {
        SignUp();
        HomeSceneScript home = Script<HomeSceneScript>();
        Assert.False(home.Update_Now_Page.activeSelf);
        // latestVersion is read at the CheckUpdate press: 1.1 shows the update page, and 1.0 hides
        // it again.
        Do("set HomeSceneScript.latestVersion 1.1", "press HomeSceneScript.CheckUpdate");
        Assert.True(home.Update_Now_Page.activeSelf);
        Do("press HomeSceneScript.UpdateButton");
        Assert.True(Runtime.paused);
        Do("resume", "set HomeSceneScript.latestVersion 1.0", "press HomeSceneScript.CheckUpdate");
        Assert.False(home.Update_Now_Page.activeSelf);
    }

    [Fact]
    public void LogoutAsksThenClearsTheSavedLogin()
    {
        SignUp();
        Do("press HomeSceneScript.LogoutButton");
        Assert.True(Script<HomeSceneScript>().Logout_Page.activeSelf);
        Do("press HomeSceneScript.CancelUserLogoutButton");
        Assert.False(Script<HomeSceneScript>().Logout_Page.activeSelf);
        Do("press HomeSceneScript.LogoutButton", "press HomeSceneScript.ProceedUserLogoutButton", "wait 2");
        AssertScene("AuthenticationScene");
        // Concatenating the three saved strings checks that each of them is empty.
        Assert.Equal("", PlayerPrefs.GetString("SaveUserEmail") + PlayerPrefs.GetString("SaveUserLoginKey") + PlayerPrefs.GetString("SavePlayfabId"));
        Assert.True(Script<AuthenticationScript>().Login_Page.activeSelf);
    }

    [Fact]
    public void HomeButtonsOpenScenesMailPrivacyAndStatistics()
    {
        SignUp();
        Do("press HomeSceneScript.GoToHelpSceneButton");
        AssertScene("HelpScene");
        Do("load HomeScene", "press HomeSceneScript.GoToPayoutSceneButton");
        AssertScene("PayoutScene");
        Do("load HomeScene", "press HomeSceneScript.GoToGameSceneButton");
        AssertScene("GameScene");
        // Mail and web pages are checked through the printed console text, and a resume follows
        // each before the next press.
        Do("load HomeScene", "wait 0.1", "press HomeSceneScript.ContactUsButton");
        Assert.True(Printed("Opened a mail to support@dice-game.example"));
        Do("resume", "press HomeSceneScript.OpenPrivacyPolicyPageButton");
        Assert.True(Printed("Opened the web page https://dice-game.example/privacy"));
        Do("resume", "press HomeSceneScript.GoToStatisticsSceneButton");
        Assert.True(Script<HomeSceneScript>().Statistice_Notice_Button.activeSelf);
        Do("press HomeSceneScript.closeStatisticeNoticeButton");
        Assert.False(Script<HomeSceneScript>().Statistice_Notice_Button.activeSelf);
    }
}
