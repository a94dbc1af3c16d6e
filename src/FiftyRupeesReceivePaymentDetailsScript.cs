/*
 * Collects a full name and a ten-character payout number (entered twice), checks them as they are
 * edited, and on submit spends 2000 "CO" coins through a PlayFab purchase before posting the
 * payout details as a form to a server. Update re-applies the validators' three rules every frame
 * to enable or disable the submit button. The purchase success callback starts the upload; if the
 * upload reports an error, the failed page is shown and 2000 coins are credited back. The
 * please-wait page appears on submit and is hidden one second after either purchase callback runs,
 * not when the upload ends.
 */
using System.Collections;
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;

public class FiftyRupeesReceivePaymentDetailsScript : MonoBehaviour
{
    public GameObject Fifty_Rupees_Receive_Payment_Details_Page;

    public GameObject Warning_Image;
    public GameObject Warning_Text;
    public Text warningText;

    /// <summary>
    /// Read from PlayerPrefs in Start; it is an empty string if no id was saved, and it is sent as
    /// is.
    /// </summary>
    private string getPlayfabId;

    public InputField fullNameInputField;
    public InputField paytmNumberInputField;
    public InputField conformPaytmNumberInputField;

    public GameObject Tickmark_For_Full_Name_InputField;
    public GameObject Tickmark_Paytm_Number_InputField;
    public GameObject Tickmark_For_Conform_Paytm_Number_InputField;

    public Button SubmitButton;

    public GameObject Info_Image;


    private DiceController diceController;

    /// <summary>
    /// Rupee value sent to the server; it is separate from the 2000-coin price charged in the
    /// purchase.
    /// </summary>
    private string fiftyRupeesAmount = "50";

    public GameObject Payment_Successful_Page;
    public GameObject Payment_Failed_Page;
    public GameObject Please_Wait_Page;

    private UserLocationScript userLocationScript;
    private IpAddressLocater ipAddressLocater;

    private string currentTime;

    void Awake()
    {
        // The upload coroutine reads location and country from these, so these objects must exist
        // in the scene.
        diceController = FindObjectOfType<DiceController>();
        userLocationScript = FindObjectOfType<UserLocationScript>();
        ipAddressLocater = FindObjectOfType<IpAddressLocater>();
    }

    // Use this for initialization
    void Start ()
    {
        getPlayfabId = PlayerPrefs.GetString("SavePlayfabId", string.Empty);

        // The confirm field stays locked until the number field holds exactly ten characters.
        conformPaytmNumberInputField.interactable = false;

        Payment_Successful_Page.SetActive(false);
        Payment_Failed_Page.SetActive(false);
        Please_Wait_Page.SetActive(false);

        Warning_Image.SetActive(false);
        Warning_Text.SetActive(false);
        warningText.text = string.Empty;

        currentTime = System.DateTime.Now.ToString();

        print(currentTime);
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Keeps the submit button in step with the fields every frame, whichever field changed.
        SubmitCondition();
    }

    // Close FiftyRupeesReceivePaymentDetails Page
    public void ClosefiftyRupeesReceivePaymentDetailsPageButton()
    {
        Fifty_Rupees_Receive_Payment_Details_Page.SetActive(false);
    }

    // Name Length Validation Method
    public void NameLengthValidation()
    {
        // For example, "abcd" (4 characters) shows the warning, while "abcde" passes.
        if(fullNameInputField.text.Length < 5)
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

    
    // Paytm Number Validation Method
    public void paytmNumberValidation()
    {
        // If paytmNumberInputField.text.Length is not equal to '10' then
        // Show warning message
        if (paytmNumberInputField.text.Length != 10)
        {
            Warning_Image.SetActive(true);
            Warning_Text.SetActive(true);

            warningText.text = "Please enter valid 'Paytm Number'.";
            // Locking the confirm field does not clear it, so an older confirm value stays and is
            // compared again.
            conformPaytmNumberInputField.interactable = false;
            Tickmark_Paytm_Number_InputField.SetActive(false);
        }

        // This is the exact opposite of the first test, so exactly one branch runs.
        if (paytmNumberInputField.text.Length == 10)
        {
            Warning_Image.SetActive(false);
            Warning_Text.SetActive(false);
            warningText.text = string.Empty;

            conformPaytmNumberInputField.interactable = true;
            Tickmark_Paytm_Number_InputField.SetActive(true);
        }
    }

    // Paytm number & Conform Paytm Number Matching Validation Method
    public void paytmNumberMatchingValidation()
    {
        // An exact, case- and whitespace-sensitive string comparison.
        if(paytmNumberInputField.text != conformPaytmNumberInputField.text)
        {
            Warning_Image.SetActive(true);
            Warning_Text.SetActive(true);
            warningText.text = " 'Paytm Number' & 'Conform' both must be match.";
            Tickmark_For_Conform_Paytm_Number_InputField.SetActive(false);
        }

        else
        {
            Warning_Image.SetActive(false);
            Warning_Text.SetActive(false);
            warningText.text = string.Empty;
            Tickmark_For_Conform_Paytm_Number_InputField.SetActive(true);
        }
    }

    /// <summary>
    /// The purchase itself is the balance check: PlayFab rejects it when fewer than 2000 coins are
    /// held, which routes to OnPurchaseItemFailure.
    /// </summary>
    private void CheckUserCoinsVirtualCurrencyForPayout()
    {
        // If player has 2000 coins then allow player.
        // If player has less 2000 coins then deny player.

        // 2000 coins is equals to 50 rupees

        var RequestPurchaseItem = new PurchaseItemRequest
        {
            ItemId = "1 USD",
            Price = 2000,
            VirtualCurrency = "CO"
        };

        PlayFabClientAPI.PurchaseItem(RequestPurchaseItem, OnPurchaseItemSuccess, OnPurchaseItemFailure);
    }

    private void OnPurchaseItemSuccess(PurchaseItemResult result)
    {
        // The details are uploaded only after the coins have been deducted.
        StartCoroutine(SendfiftyRupeesPaymentDetailsToPhp());

        StartCoroutine(HidePleaseWaitPageAfterSometime());
    }

    private void OnPurchaseItemFailure(PlayFabError error)
    {
        Payment_Failed_Page.SetActive(true);

        StartCoroutine(HidePleaseWaitPageAfterSometime());

        print(error.Error);
    }

    /// <summary>
    /// The please-wait page is hidden after one second, even if the upload is still running.
    /// </summary>
    IEnumerator HidePleaseWaitPageAfterSometime()
    {
        yield return new WaitForSeconds(1.0f);
        Please_Wait_Page.SetActive(false);
    }

    private void SubmitCondition()
    {
        // For example, a five-character name, a ten-character number and an identical confirm
        // value enable the button; any one failing disables it.
        if (fullNameInputField.text.Length < 5 || paytmNumberInputField.text.Length != 10 || (paytmNumberInputField.text != conformPaytmNumberInputField.text))
        {
            SubmitButton.interactable = false;
        }

        else
        {
            SubmitButton.interactable = true;
        }
    }

    // When 'Submit' button is pressed then data will be post to sever
    public void SendfiftyRupeesPaymentDetailsToPhpButton()
    {
        // The purchase request returns at once and its callbacks come later, so the please-wait
        // page is shown before either callback can run.
        CheckUserCoinsVirtualCurrencyForPayout();
        Please_Wait_Page.SetActive(true);
    }
    private IEnumerator SendfiftyRupeesPaymentDetailsToPhp()
    {
        WWWForm form = new WWWForm();

        form.AddField("FullNameFieldValue", fullNameInputField.text);
        form.AddField("PaytmNumberFieldValue", paytmNumberInputField.text.ToLower());
        form.AddField("RupeesAmountValue", fiftyRupeesAmount);
        // Sent as "latitude , longitude" in one field.
        form.AddField("LocationCoordinateValue", userLocationScript.latitude.ToString() + " , " + userLocationScript.longitude.ToString());
        form.AddField("PlayfabIdValue", getPlayfabId);
        form.AddField("UserCountryValue", ipAddressLocater.userCountry);
        // Refreshed at send time, so the server gets the submit time in local time and the
        // device's culture format, not the value set in Start.
        currentTime = System.DateTime.Now.ToString();
        form.AddField("UserPayoutDateValue", currentTime);

        WWW www = new WWW("https://payout.example/PaytmPayout.php", form);
        yield return www;
        // Success means only that no transport error was reported; the response body is not
        // checked.
        if (string.IsNullOrEmpty(www.error))
        {
            Payment_Successful_Page.SetActive(true);
        }
        else
        {
            Payment_Failed_Page.SetActive(true);
            // Credits back the same 2000 coins that the purchase deducted.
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
