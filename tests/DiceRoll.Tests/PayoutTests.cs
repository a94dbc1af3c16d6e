/*
 * Tests the payout forms. Helpers fill fields by host commands, find a form's script by reflection
 * from a name in any case, submit it and read its pages. Success is checked through the server
 * balance and the details recorded in Host.Web.payouts. Failure is forced by pointing WWW_SERVER
 * at a closed port, after which the coins must stay put. Each form's price is traced as the drop
 * in coins after a successful submission.
 */
using System;
using System.Collections.Specialized;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PayoutTests : GameTest
{
    static void Fill(string form, params string[] fields)
    {
        // Fields come in name and value pairs, so the array length must be even; the short wait
        // lets the form react before the caller asserts.
        for (int i = 0; i < fields.Length; i += 2)
        {
            Do("set " + form + "." + fields[i] + ".text " + fields[i + 1]);
        }
        Do("wait 0.02");
    }

    // Fills a form (its script's name in any case), sees its submit button enabled, submits it and answers the script.
    static MonoBehaviour Submit(string form, string button, string numberField, string confirmField, string number)
    {
        // The type is looked up ignoring case and throwing if absent, and its exact name is used
        // in the commands, so a lower-case form name still finds its script. The button name is
        // sent as built.
        Type type = typeof(DiceController).Assembly.GetType(form, true, true);
        Fill(type.Name, "fullNameInputField", "Ann Lee", numberField, number, confirmField, number);
        // FindObjectOfType is generic, so it is closed over the runtime type by reflection to get
        // the form's script.
        MonoBehaviour script = (MonoBehaviour)typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null);
        Assert.True(((Button)type.GetField("SubmitButton").GetValue(script)).interactable);
        Do("press " + type.Name + "." + button, "wait 0.1");
        return script;
    }

    static bool Shown(MonoBehaviour script, string page)
    {
        // Reads a public GameObject field by name, so page names must match the script's fields
        // exactly.
        return ((GameObject)script.GetType().GetField(page).GetValue(script)).activeSelf;
    }

    // With the payout server out of reach, each form shows its failed page and gives the coins back.
    static void AssertUnreachedPayoutsKeepTheCoins(string numberField, string confirmField, string number, params string[] forms)
    {
        // The closed address is set after the scene loads, so the forms must read it when they
        // submit. The balance taken before the loop must be unchanged after every form fails.
        Do("press Server.Give CO 20000", "load PayoutScene", "wait 0.1");
        int coins = Balance("CO");
        Environment.SetEnvironmentVariable("WWW_SERVER", ClosedAddress());
        foreach (string form in forms)
        {
            MonoBehaviour script = Submit(form + "ReceivePaymentDetailsScript", "Send" + form + "PaymentDetailsToPhpButton", numberField, confirmField, number);
            Assert.True(Shown(script, "Payment_Failed_Page") && !Shown(script, "Payment_Successful_Page"));
        }
        Assert.Equal(coins, Balance("CO"));
    }

    [Fact]
    public void PayoutSceneShowsTheCoinsAndItsPages()
    {
        SignUp();
        // The 2500 coins appear in both remaining texts; the region buttons switch pages, and the
        // close button returns to HomeScene.
        Do("press Server.Give CO 2500", "load PayoutScene", "wait 0.1");
        PayoutSceneScript payout = Script<PayoutSceneScript>();
        Assert.True(payout.Payout_Page.activeSelf);
        Assert.Equal("2500", Script<PaypalPayoutSceneScript>().RemainingCoinsValueText.text);
        Assert.Equal("2500", Script<PaytmPayoutSceneScript>().RemainingCoinsValueText.text);
        Do("press PayoutSceneScript.WorldwideButton");
        Assert.True(payout.Worldwide_Payout_Page.activeSelf && !payout.Payout_Page.activeSelf);
        Do("press PayoutSceneScript.IndiaButton");
        Assert.True(payout.India_Payout_Page.activeSelf);
        GameObject page = Script<PaytmPayoutSceneScript>().TwoFifty_Rupees_Receive_Payment_Details_Page;
        Assert.False(page.activeSelf);
        Do("press PaytmPayoutSceneScript.TwoFiftyRupeesPayoutButton");
        Assert.True(page.activeSelf);
        Do("press TwoFiftyRupeesReceivePaymentDetailsScript.CloseTwoFiftyRupeesReceivePaymentDetailsPageButton");
        Assert.False(page.activeSelf);
        Do("press PayoutSceneScript.ClosePayoutPageButton");
        AssertScene("HomeScene");
    }

    [Fact]
    public void PaypalPayoutBuysWithCoinsAndPostsTheDetails()
    {
        SignUp();
        Do("press Server.Give CO 2500", "set Phone.latitude 40.7", "set Phone.longitude -74", "load PayoutScene", "wait 2.1",
            "press PaypalPayoutSceneScript.OneDollarPayoutButton",
            "set OneDollarReceivePaymentDetailsScript.paypalEmailInputField.text ann@mail", "press OneDollarReceivePaymentDetailsScript.PaypalEmailValidation");
        OneDollarReceivePaymentDetailsScript one = Script<OneDollarReceivePaymentDetailsScript>();
        // An email without a top-level part is refused and keeps the confirm field off. A valid
        // one unlocks it, and submit waits for a matching confirmation.
        Assert.Equal("Please enter valid 'PayPal Email Address'.", one.warningText.text);
        Assert.False(one.conformInputField.interactable);
        Fill("OneDollarReceivePaymentDetailsScript", "fullNameInputField", "Ann Lee", "paypalEmailInputField", "ann.lee@mail.com");
        Do("press OneDollarReceivePaymentDetailsScript.PaypalEmailValidation");
        Assert.True(one.conformInputField.interactable);
        Assert.False(one.SubmitButton.interactable);
        Fill("OneDollarReceivePaymentDetailsScript", "conformInputField", "ann.lee@mail.com");
        Assert.True(one.SubmitButton.interactable);
        int posted = Host.Web.payouts.Count;
        Do("press OneDollarReceivePaymentDetailsScript.SendOneDollarPaymentDetailsToPhpButton");
        // The success and please-wait pages show together at once, and please-wait is gone a
        // second later. Coins drop from 2500 to 500, so this form costs 2000.
        Assert.True(one.Payment_Successful_Page.activeSelf && one.Please_Wait_Page.activeSelf);
        Do("wait 1");
        Assert.False(one.Please_Wait_Page.activeSelf);
        Assert.Equal(500, Balance("CO"));
        // The record at the index counted before the press holds the posted fields: latitude and
        // longitude joined by ' , ', the saved PlayFab id, a country and a non-empty date.
        NameValueCollection details = Host.Web.payouts[posted];
        Assert.Equal("Ann Lee", details["FullNameFieldValue"]);
        Assert.Equal("ann.lee@mail.com", details["PaypalEmailFieldValue"]);
        Assert.Equal("1", details["DollarAmountValue"]);
        Assert.Equal("40.7 , -74", details["LocationCoordinateValue"]);
        Assert.Equal(PlayerPrefs.GetString("SavePlayfabId"), details["PlayfabIdValue"]);
        Assert.Equal("United States", details["UserCountryValue"]);
        Assert.NotEmpty(details["UserPayoutDateValue"]);

        // With 500 coins left, the next form fails, the balance stays, and nothing more is posted.
        Fill("ThreeDollarReceivePaymentDetailsScript", "fullNameInputField", "Ann Lee", "paypalEmailInputField", "ann.lee@mail.com", "conformInputField", "ann.lee@mail.com");
        Do("press ThreeDollarReceivePaymentDetailsScript.SendThreeDollarPaymentDetailsToPhpButton");
        Assert.True(Script<ThreeDollarReceivePaymentDetailsScript>().Payment_Failed_Page.activeSelf);
        Assert.Equal(500, Balance("CO"));
        Assert.Equal(posted + 1, Host.Web.payouts.Count);

        AssertUnreachedPayoutsKeepTheCoins("paypalEmailInputField", "conformInputField", "ann@lee.de", "OneDollar", "ThreeDollar", "FiveDollar");
    }

    [Fact]
    public void PaytmPayoutTakesATenDigitNumber()
    {
        SignUp();
        // A nine-digit number is refused and keeps the confirm field off, and a matching
        // nine-digit confirmation still leaves submit off; ten digits enable it.
        Do("press Server.Give CO 2100", "load PayoutScene", "wait 0.1",
            "set FiftyRupeesReceivePaymentDetailsScript.paytmNumberInputField.text 987654321", "press FiftyRupeesReceivePaymentDetailsScript.paytmNumberValidation");
        FiftyRupeesReceivePaymentDetailsScript fifty = Script<FiftyRupeesReceivePaymentDetailsScript>();
        Assert.Equal("Please enter valid 'Paytm Number'.", fifty.warningText.text);
        Assert.False(fifty.conformPaytmNumberInputField.interactable);
        Fill("FiftyRupeesReceivePaymentDetailsScript", "fullNameInputField", "Ann Lee", "conformPaytmNumberInputField", "987654321");
        Assert.False(fifty.SubmitButton.interactable);
        Fill("FiftyRupeesReceivePaymentDetailsScript", "paytmNumberInputField", "9876543210", "conformPaytmNumberInputField", "9876543210");
        Assert.True(fifty.SubmitButton.interactable);
        int posted = Host.Web.payouts.Count;
        Do("press FiftyRupeesReceivePaymentDetailsScript.SendfiftyRupeesPaymentDetailsToPhpButton");
        Assert.True(fifty.Payment_Successful_Page.activeSelf);
        // Coins drop from 2100 to 100, so this form also costs 2000, and the posted amount is 50.
        Assert.Equal(100, Balance("CO"));
        Assert.Equal("9876543210", Host.Web.payouts[posted]["PaytmNumberFieldValue"]);
        Assert.Equal("50", Host.Web.payouts[posted]["RupeesAmountValue"]);

        AssertUnreachedPayoutsKeepTheCoins("paytmNumberInputField", "conformPaytmNumberInputField", "9876543210", "fiftyRupees", "OneFiftyRupees", "TwofiftyRupees");
    }

    [Fact]
    public void LocalCoinFormTakesTheGamesCoinsAndGoesHome()
    {
        // This form lives in GameScene and works on DiceController's local count. At 400 coins the
        // info image shows and submit stays off; at 600 after a reload it turns on.
        Play(400, 0);
        TenRupeesReceivePaymentDetailsScript ten = Script<TenRupeesReceivePaymentDetailsScript>();
        Fill("TenRupeesReceivePaymentDetailsScript", "fullNameInputField", "Ann Lee", "paytmMobileNumberInputField", "9876543210", "conformInputField", "9876543210");
        Assert.True(ten.Info_Image.activeSelf);
        Assert.False(ten.SubmitButton.interactable);

        Do("press Server.Give CO 200", "load GameScene", "wait 0.1");
        ten = Script<TenRupeesReceivePaymentDetailsScript>();
        Assert.False(ten.Ten_Rupees_Receive_Payment_Details_Page.activeSelf);
        // The details page is opened through a press command naming SetActive on it.
        Do("press TenRupeesReceivePaymentDetailsScript.Ten_Rupees_Receive_Payment_Details_Page.SetActive true");
        Assert.True(ten.Ten_Rupees_Receive_Payment_Details_Page.activeSelf);
        Fill("TenRupeesReceivePaymentDetailsScript", "fullNameInputField", "Ann Lee", "paytmMobileNumberInputField", "9876543210", "conformInputField", "9876543210");
        Assert.False(ten.Info_Image.activeSelf);
        Assert.True(ten.SubmitButton.interactable);
        int posted = Host.Web.payouts.Count;
        // The local count falls from 600 to 100, and the OK button leads to HomeScene.
        Do("press TenRupeesReceivePaymentDetailsScript.SendTenRupeesPaymentDetailsToPhpButton");
        Assert.Equal(100, Script<DiceController>().coinCount);
        Assert.True(ten.Payment_Successful_Page.activeSelf);
        Assert.Equal("10", Host.Web.payouts[posted]["RupeesAmountValue"]);
        Assert.Equal("9876543210", Host.Web.payouts[posted]["PaytmMobileNumberFieldValue"]);
        Do("press PaymentSuccessfulPageScript.OkButton");
        AssertScene("HomeScene");

        Do("press Server.Give CO 10000", "load GameScene", "wait 0.1");
        Environment.SetEnvironmentVariable("WWW_SERVER", ClosedAddress());
        // Each form fails against the closed port, and the count stays 10600. That is the 600 held
        // before the earlier submission plus the 10000 given, so that submission's 500 did not
        // carry into the reloaded count.
        foreach (string form in new[] { "HalfDollar", "TwentyCents", "TenRupees", "TwentyFiveRupees", "OneHundredRupees" })
        {
            // Dollar and cents forms take an email; rupee forms take a phone number.
            bool paypal = form.EndsWith("Dollar") || form == "TwentyCents";
            MonoBehaviour script = Submit(form + "ReceivePaymentDetailsScript", "Send" + form + "PaymentDetailsToPhpButton",
                paypal ? "paypalEmailInputField" : "paytmMobileNumberInputField", "conformInputField", paypal ? "ann@lee.de" : "9876543210");
            Assert.False(Shown(script, "Payment_Successful_Page"));
            Assert.Equal(10600, Script<DiceController>().coinCount);
        }
        Assert.Equal("Payout request failed, please try again.", Script<OneHundredRupeesReceivePaymentDetailsScript>().warningText.text);
    }

    [Fact]
    public void OlderLoginAndRegisterScenesCheckAndRegisterTheGmail()
    {
        // The older login refuses the first address and accepts the second, and the login button
        // turns on once a password is in.
        Do("load LoginScene", "set LoginScript.gmailInputField.text ann@mail.com", "press LoginScript.EmailValidation");
        LoginScript login = Script<LoginScript>();
        Assert.Equal("Please enter valid 'Gmail Address'", login.warningText.text);
        Do("set LoginScript.gmailInputField.text ann.lee@gmail.com", "press LoginScript.EmailValidation", "set LoginScript.passwordInputField.text 12345678");
        Assert.True(login.LoginButton.interactable);
        Do("press LoginScript.GoToRegisterPageButton");
        AssertScene("RegisterScene");

        RegisterScript register = Script<RegisterScript>();
        Fill("RegisterScript", "nameInputField", "Ann", "gmailInputField", "ann.lee@gmail.com", "passwordInputField", "secret123");
        Do("press RegisterScript.NameLengthValidation");
        // The older register form wants at least five name characters. Three are refused, seven
        // with a space pass, and the password minimum check unlocks the confirm field.
        Assert.Equal("Name atleast have 5 characters long", register.warningText.text);
        Assert.False(register.conformPasswordInputField.interactable);
        Do("press RegisterScript.PasswordMinimumCharacterValidation");
        Assert.True(register.conformPasswordInputField.interactable);
        Fill("RegisterScript", "nameInputField", "Ann Lee", "conformPasswordInputField", "secret123");
        Do("press RegisterScript.NameLengthValidation", "press RegisterScript.GmailValidation", "press RegisterScript.PasswordMatchingValidation");
        Assert.True(register.tickmarkForNameField.activeSelf && register.tickmarkForGmailField.activeSelf && register.tickmarkForConformPasswordField.activeSelf);
        Assert.True(register.registerButton.interactable);
        // Register is pressed twice, and the output must show Success before 'nothing found'.
        Do("press RegisterScript.RegisterButton", "press RegisterScript.RegisterButton", "wait 4");
        Assert.True(Printed("Success") && output.ToString().IndexOf("Success") < output.ToString().IndexOf("nothing found"));
        Do("press RegisterScript.GoToLoginPageButton");
        AssertScene("LoginScene");
    }
}
