/*
 * Collects a name and an email address for a three-dollar payout, charges the player's PlayFab
 * currency, then posts the details and returns the charge if the post fails. Update only keeps
 * Submit's enabled state in step with the form, and no local balance is tested here, so the charge
 * is left to PurchaseItem. Submitting calls PurchaseItem and shows a please-wait page. On success
 * the post starts together with a one-second timer that hides the wait page; on failure the failed
 * page shows. A failed post shows the failed page and adds the 6000 coins back through
 * AddUserVirtualCurrency.
 */
using PlayFab;
using PlayFab.ClientModels;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ThreeDollarReceivePaymentDetailsScript : MonoBehaviour
{
    public GameObject Three_Dollar_Receive_Payment_Details_Page;

    public GameObject Warning_Image;
    public GameObject Warning_Text;
    public Text warningText;

    private string getPlayfabId;

    public InputField fullNameInputField;
    public InputField paypalEmailInputField;
    public InputField conformInputField;

    public GameObject Tickmark_For_Full_Name_InputField;
    public GameObject Tickmark_Paypal_Email_InputField;
    public GameObject Tickmark_For_Confirm_InputField;

    public Button SubmitButton;
    public GameObject Info_Image;

    DiceController diceController;
    public GameObject Payment_Successful_Page;
    public GameObject Payment_Failed_Page;
    public GameObject Please_Wait_Page;

    UserLocationScript userLocationScript;

    IpAddressLocater ipAddressLocater;
    string currentTime;

    // Sending Amount Details To Php
    string threeDollarAmount = "3";

    void Awake()
    {
        diceController = FindObjectOfType<DiceController>();
        userLocationScript = FindObjectOfType<UserLocationScript>();
        ipAddressLocater = FindObjectOfType<IpAddressLocater>();
    }

    void Start()
    {
        // An unsaved id gives an empty string, and that is what the PlayfabIdValue field will
        // carry.
        getPlayfabId = PlayerPrefs.GetString("SavePlayfabId", string.Empty);

        conformInputField.interactable = false;
        Payment_Successful_Page.SetActive(false);
        Payment_Failed_Page.SetActive(false);
        Please_Wait_Page.SetActive(false);

        Warning_Image.SetActive(false);

        Warning_Text.SetActive(false);
        warningText.text = string.Empty;

        //Getting System Date And Time Of Device
        currentTime = System.DateTime.Now.ToString();
        // The time captured here is only logged, because the form reads a fresh timestamp when it
        // is sent.
        print(currentTime);
    }

    void Update()
    {
        SubmitCondition();
    }

    public void CloseThreeDollarReceivePaymentDetailsPageButton()
    {
        Three_Dollar_Receive_Payment_Details_Page.SetActive(false);
    }

    public void NameLengthValidation()
    {
        if (fullNameInputField.text.Length < 5)
        {
            Warning_Image.SetActive(true);
            Warning_Text.SetActive(true);
            warningText.text = "'Full Name' atleast of five characters long.";
            Tickmark_For_Full_Name_InputField.SetActive(false);
        }
        else
        {
            Warning_Image.SetActive(false);
            Warning_Text.SetActive(false);
            warningText.text = string.Empty;
            Tickmark_For_Full_Name_InputField.SetActive(true);
        }
    }

    public void PaypalEmailValidation()
    {
        // The check only asks whether '@' and '.' appear anywhere, in any order, so "a.b@c" passes
        // while "ab@c" does not.
        bool EmailContainAtTheRateOfSymbol = paypalEmailInputField.text.Contains("@");
        bool EmailContainsDot = paypalEmailInputField.text.Contains(".");

        if (EmailContainAtTheRateOfSymbol == false || EmailContainsDot == false)
        {
            Warning_Image.SetActive(true);
            Warning_Text.SetActive(true);
            warningText.text = "Please enter valid 'PayPal Email Address'.";
            conformInputField.interactable = false;

            Tickmark_Paypal_Email_InputField.SetActive(false);
        }
        else
        {
            Warning_Image.SetActive(false);
            Warning_Text.SetActive(false);
            warningText.text = string.Empty;
            conformInputField.interactable = true;

            Tickmark_Paypal_Email_InputField.SetActive(true);
        }
    }

    public void PaypalEmailMatchingValidation()
    {
        if (paypalEmailInputField.text != conformInputField.text)
        {
            Warning_Image.SetActive(true);
            Warning_Text.SetActive(true);
            warningText.text = " 'PayPal Email' & 'Conform' both must be match.";
            Tickmark_For_Confirm_InputField.SetActive(false);
        }
        else
        {
            Warning_Image.SetActive(false);
            Warning_Text.SetActive(false);
            warningText.text = string.Empty;
            Tickmark_For_Confirm_InputField.SetActive(true);
        }
    }

    void CheckUserCoinsVirtualCurrencyForPayout()// Here We Are Actually Deducting Coins From User Account
    {
        // Item "3 USD" is bought for 6000 of currency "CO". This purchase is what removes the
        // coins, and its callbacks drive the rest of the payout.
        var request = new PurchaseItemRequest()
        {
            ItemId = "3 USD",
            Price = 6000,
            VirtualCurrency = "CO",            
        };
        PlayFabClientAPI.PurchaseItem(request, OnPurchaseItemSuccess, OnPurchaseItemFailure);
    }

    void OnPurchaseItemSuccess(PurchaseItemResult result)
    {
        // Both coroutines run side by side, so the wait page hides after one second whether or not
        // the post has answered.
        StartCoroutine(SendThreeDollarPaymentDetailsToPhp());// When Coins Are Deducted Successfully Then Here We Are Sending User Details To Php Server
        StartCoroutine(HidePleaseWaitPageAfterSometime());
    }

    void OnPurchaseItemFailure(PlayFabError error)
    {
        // A rejected purchase never reaches the post, so no coins are added back on this path.
        Payment_Failed_Page.SetActive(true);
        StartCoroutine(HidePleaseWaitPageAfterSometime());
        print(error.Error);
    }

    IEnumerator HidePleaseWaitPageAfterSometime()
    {
        // WaitForSeconds counts the one-second delay in scaled game time.
        yield return new WaitForSeconds(1);
        Please_Wait_Page.SetActive(false);
    }

    void SubmitCondition()
    {
        bool EmailContainAtTheRateOfSymbol = paypalEmailInputField.text.Contains("@");
        bool EmailContainsDot = paypalEmailInputField.text.Contains(".");

        // Submit is enabled only when the email contains an '@' and a '.', the name has five or
        // more characters and the confirmation is identical. Coins are not part of this test.
        if (EmailContainAtTheRateOfSymbol == false || EmailContainsDot == false || fullNameInputField.text.Length < 5 || paypalEmailInputField.text != conformInputField.text)
        {
            SubmitButton.interactable = false;
        }
        else
        {
            SubmitButton.interactable = true;
        }
    }

    public void SendThreeDollarPaymentDetailsToPhpButton()
    {
        // The wait page is shown after the call. PurchaseItem only queues the request, so its
        // callbacks cannot run before this line.
        CheckUserCoinsVirtualCurrencyForPayout();
        Please_Wait_Page.SetActive(true);
    }

    IEnumerator SendThreeDollarPaymentDetailsToPhp()
    {
        WWWForm form = new WWWForm();

        form.AddField("FullNameFieldValue", fullNameInputField.text);
        // Only the sent copy is lowercased, and the input field keeps its original case.
        form.AddField("PaypalEmailFieldValue", paypalEmailInputField.text.ToLower());
        form.AddField("DollarAmountValue", threeDollarAmount);
        form.AddField("LocationCoordinateValue", userLocationScript.latitude.ToString() + " , " + userLocationScript.longitude.ToString());
        form.AddField("PlayfabIdValue", getPlayfabId);
        form.AddField("UserCountryValue", ipAddressLocater.userCountry);
        // The timestamp is taken again at send time, formatted with the device's current culture
        // and local clock.
        currentTime = System.DateTime.Now.ToString();
        form.AddField("UserPayoutDateValue", currentTime);

        WWW www = new WWW("https://payouts.example/PaypalPayout.php", form);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Payment_Successful_Page.SetActive(true);
        }
        else
        {
            Payment_Failed_Page.SetActive(true);
            // The amount added back matches the 6000 Price charged in
            // CheckUserCoinsVirtualCurrencyForPayout. Its success callback does nothing, and a
            // failure is only logged.
            PlayFabClientAPI.AddUserVirtualCurrency(new AddUserVirtualCurrencyRequest { VirtualCurrency = "CO", Amount = 6000 }, OnAddUserVirtualCurrencySuccess, OnAddUserVirtualCurrencyFailure);
        }
    }

    void OnAddUserVirtualCurrencySuccess(ModifyUserVirtualCurrencyResult result)
    {
    }

    void OnAddUserVirtualCurrencyFailure(PlayFabError error)
    {
        print(error.Error);
    }
}
