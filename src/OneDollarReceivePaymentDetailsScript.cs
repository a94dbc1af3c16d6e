/*
 * Gathers a full name and a confirmed payout email, then pays for a 1-unit payout with 2000 of
 * virtual currency "CO". Every frame, Update re-checks whether the submit button may be used; the
 * public validators only set the warning and tickmarks. On submit, PlayFab buys catalog item "1
 * USD" first, and only the success callback posts the form. If the post fails, 2000 is added back
 * to the balance. Either purchase outcome hides the wait page one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class OneDollarReceivePaymentDetailsScript : MonoBehaviour
{
    [Header("-- Game Object --")]
    public GameObject One_Dollar_Receive_Payment_Details_Page;
    public GameObject Warning_Image;
    public GameObject Warning_Text;
    public Text warningText;
    /// <summary>
    /// Loaded from PlayerPrefs in Start. It is posted as an empty value when the "SavePlayfabId"
    /// key is missing.
    /// </summary>
    private string getPlayfabId;

    [Header("-- Input Field --")]
    public InputField fullNameInputField;
    public InputField paypalEmailInputField;
    public InputField conformInputField;

    [Header("-- Tickmark For Input Field --")]
    public GameObject Tickmark_For_Full_Name_InputField;
    public GameObject Tickmark_Paypal_Email_InputField;
    public GameObject Tickmark_For_Conform_InputField;

    [Header("== Button ==")]
    public Button SubmitButton;
    public GameObject Info_Image;

    [Header("-- Script --")]
    private DiceController diceController;

    [Header("-- Success Failed Page For Payment Status --")]
    public GameObject Payment_Successful_Page;
    public GameObject Payment_Failed_Page;
    public GameObject Please_Wait_Page;

    private UserLocationScript userLocationScript;
    private IpAddressLocater ipAddressLocater;

    /// <summary>
    /// Reassigned right before posting, so UserPayoutDateValue holds the send time.
    /// </summary>
    private string currentTime;
    /// <summary>
    /// Sent as DollarAmountValue. The 2000 coin price that pays for it lives in
    /// CheckUserCoinsVirtualCurrencyForPayout and the refund call.
    /// </summary>
    private string oneDollarAmount = "1";

    private void Awake()
    {
        diceController = FindObjectOfType<DiceController>();
        userLocationScript = FindObjectOfType<UserLocationScript>();
        ipAddressLocater = FindObjectOfType<IpAddressLocater>();
    }

    private void Start()
    {
        getPlayfabId = PlayerPrefs.GetString("SavePlayfabId", string.Empty);

        // Stays locked until PaypalEmailValidation passes, which forces the email to be entered
        // before its confirmation.
        conformInputField.interactable = false;
        Payment_Successful_Page.SetActive(false);
        Payment_Failed_Page.SetActive(false);
        Please_Wait_Page.SetActive(false);
        Warning_Image.SetActive(false);
        Warning_Text.SetActive(false);
        warningText.text = string.Empty;

        currentTime = System.DateTime.Now.ToString();
        print(currentTime);
    }

    private void Update()
    {
        SubmitCondition();
    }

    public void CloseOneDollarReceivePaymentDetailsPageButton()
    {
        One_Dollar_Receive_Payment_Details_Page.SetActive(false);
    }

    /// <summary>
    /// The three validators share Warning_Image, Warning_Text and warningText, so each call
    /// replaces the previous message or clears it.
    /// </summary>
    public void NameLengthValidation()
    {
        // Counts raw characters: a 4-letter name fails and "Annie" passes.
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
        var containsAtTheRateSymbol = paypalEmailInputField.text.Contains("@");
        var containsDotSymbol = paypalEmailInputField.text.Contains(".");
        if (containsAtTheRateSymbol == true && containsDotSymbol == true)
        {
            Warning_Image.SetActive(false);
            Warning_Text.SetActive(false);
            warningText.text = string.Empty;
            conformInputField.interactable = true;
            Tickmark_Paypal_Email_InputField.SetActive(true);
        }
        else
        {
            Warning_Image.SetActive(true);
            Warning_Text.SetActive(true);
            warningText.text = "Please enter valid 'PayPal Email Address'.";
            conformInputField.interactable = false;
            Tickmark_Paypal_Email_InputField.SetActive(false);
        }
    }

    public void PaypalEmailMatchingValidation()
    {
        // An ordinal match of the two strings, so letter case must be identical.
        if (paypalEmailInputField.text != conformInputField.text)
        {
            Warning_Image.SetActive(true);
            Warning_Text.SetActive(true);
            warningText.text = " 'PayPal Email' & 'Conform' both must be match.";
            Tickmark_For_Conform_InputField.SetActive(false);
        }
        else
        {
            Warning_Image.SetActive(false);
            Warning_Text.SetActive(false);
            warningText.text = string.Empty;
            Tickmark_For_Conform_InputField.SetActive(true);
        }
    }

    /// <summary>
    /// The purchase spends 2000 of "CO" on the PlayFab side. An insufficient balance or any other
    /// error goes to OnPurchaseItemFailure.
    /// </summary>
    private void CheckUserCoinsVirtualCurrencyForPayout()
    {
        var request = new PurchaseItemRequest
        {
            ItemId = "1 USD",
            Price = 2000,
            VirtualCurrency = "CO"
        };
        PlayFabClientAPI.PurchaseItem(request, OnPurchaseItemSuccess, OnPurchaseItemFailure);
    }

    private void OnPurchaseItemSuccess(PurchaseItemResult result)
    {
        // The wait page timer starts alongside the upload, so the page goes away after one second
        // even if the upload is still running.
        StartCoroutine(SendOneDollarPaymentDetailsToPhp());
        StartCoroutine(HidePleaseWaitPageAfterSometime());
    }

    private void OnPurchaseItemFailure(PlayFabError error)
    {
        // No upload and no refund happen on this path, since nothing was charged.
        Payment_Failed_Page.SetActive(true);
        StartCoroutine(HidePleaseWaitPageAfterSometime());
        print(error.Error);
    }

    IEnumerator HidePleaseWaitPageAfterSometime() 
    {
        yield return new WaitForSeconds(1f);
        Please_Wait_Page.SetActive(false);
    }

    private void SubmitCondition()
    {
        var containsAtTheRateSymbol = paypalEmailInputField.text.Contains("@");
        var containsDotSymbol = paypalEmailInputField.text.Contains(".");
        // Submit is enabled only when all three validator rules hold at once.
        if (containsAtTheRateSymbol == false || containsDotSymbol == false || fullNameInputField.text.Length < 5  ||
            paypalEmailInputField.text != conformInputField.text)
        {
            SubmitButton.interactable = false;
        }
        else
        {
            SubmitButton.interactable = true;
        }
    }

    public void SendOneDollarPaymentDetailsToPhpButton()
    {
        // The purchase returns before its callbacks fire, so the wait page appears while the
        // request is in flight.
        CheckUserCoinsVirtualCurrencyForPayout();
        Please_Wait_Page.SetActive(true);
    }

    IEnumerator SendOneDollarPaymentDetailsToPhp()
    {
        WWWForm form = new WWWForm();
        form.AddField("FullNameFieldValue", fullNameInputField.text);
        // Lower-casing applies only to the posted copy of the email.
        form.AddField("PaypalEmailFieldValue", paypalEmailInputField.text.ToLower());
        form.AddField("DollarAmountValue", oneDollarAmount);
        form.AddField("LocationCoordinateValue", userLocationScript.latitude.ToString() + " , " + userLocationScript.longitude.ToString());
        form.AddField("PlayfabIdValue", getPlayfabId);
        form.AddField("UserCountryValue", ipAddressLocater.userCountry);
        currentTime = System.DateTime.Now.ToString();
        form.AddField("UserPayoutDateValue", currentTime);
        var w = new WWW("https://dice-payout.example/PaypalPayout.php", form);
        // The coroutine resumes here once the request has completed or failed.
        yield return w;
        if (string.IsNullOrEmpty(w.error))
        {
            Payment_Successful_Page.SetActive(true);
        }
        else
        {
            Payment_Failed_Page.SetActive(true);
            // Refunds the same 2000 the purchase took. The success handler is empty and the
            // failure handler only logs.
            PlayFabClientAPI.AddUserVirtualCurrency(new AddUserVirtualCurrencyRequest { VirtualCurrency = "CO", Amount = 2000 }, OnAddUserVirtualCurrencySuccess, OnAddUserVirtualCurrencyFailure);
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
