/*
 * Collects a full name and a 10-character Paytm number, entered twice, for a 250 rupee payout.
 * Update keeps the submit button in step with the same rules that the field validators show as
 * warnings. Submitting first spends 10000 "CO" through a PlayFab purchase. Only if that purchase
 * succeeds is a form with the details, location, PlayFab id, country and time posted to the payout
 * server, and if the post fails the 10000 are added back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class TwoFiftyRupeesReceivePaymentDetailsScript : MonoBehaviour {
    //this script is attached in ReceivePaymentDetails game object inside TwoFiftyRupeesReceivePaymentDetails_Page game object [under Other_Game_UI_Elements_Management game object]

    public GameObject TwoFifty_Rupees_Receive_Payment_Details_Page; //this is game object that we have to open when "Two Fifty Rupees" paytm payout button is clicked

    public GameObject Warning_Image;
    public GameObject Warning_Text;
    public Text warningText;

    /// <summary>
    /// Read from PlayerPrefs in Start; it is empty when SavePlayfabId was never written, and it is
    /// sent as is.
    /// </summary>
    string getPlayfabId;

    //This is the input field for entering detail "Full Name" and "Paytm No./Email" and then conform them
    public InputField fullNameInputField;
    public InputField paytmNumberInputField;
    public InputField conformPaytmNumberInputField;

    //These are the tick mark image game objects for every input field
    public GameObject Tickmark_For_Full_Name_InputField;
    public GameObject Tickmark_Paytm_Number_InputField;
    public GameObject Tickmark_For_Conform_Paytm_Number_InputField;

    //This button will active only if all the input fields have correct input input
    public Button SubmitButton;

    public GameObject Info_Image; //this will open a info bubble that will tell about this Paytm payout

    DiceController diceController;

    public GameObject Payment_Successful_Page;
    public GameObject Payment_Failed_Page;
    public GameObject Please_Wait_Page;

    UserLocationScript userLocationScript;
    IpAddressLocater ipAddressLocater;

    /// <summary>
    /// Set in Start for logging, then overwritten with the sending time just before the post.
    /// </summary>
    string currentTime;

    string twoFiftyRupeesAmount = "250"; //this is paytm payout amount


    private void Awake()
    {
        diceController = FindObjectOfType<DiceController>();
        userLocationScript = FindObjectOfType<UserLocationScript>();
        ipAddressLocater = FindObjectOfType<IpAddressLocater>();
    }


    // Use this for initialization
    void Start () {

        getPlayfabId = PlayerPrefs.GetString("SavePlayfabId", string.Empty);

        // The confirm field stays locked until paytmNumberValidation sees exactly 10 characters.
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
	void Update () {
        // Runs every frame, so the submit button reflects the fields even if the validation
        // callbacks never fire.
        SubmitCondition();        
    }

    //this will take out of TwoFiftyRupeesReceivePaymentDetailsPage
    public void CloseTwoFiftyRupeesReceivePaymentDetailsPageButton()
    {
        TwoFifty_Rupees_Receive_Payment_Details_Page.SetActive(false);
    }


    /// <summary>
    /// All three validators share one warning text, so whichever ran last decides what is shown.
    /// For example, a valid name entered after an invalid number clears the number's warning too.
    /// </summary>
    public void NameLengthValidation()
    {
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

    public void paytmNumberValidation()
    {
        // Passes on exactly 10 characters, e.g. 9876543210; 9 or 11 characters lock the confirm
        // field again.
        if (paytmNumberInputField.text.Length != 10)
        {
            Warning_Image.SetActive(true);
            Warning_Text.SetActive(true);

            warningText.text = "Please enter valid 'Paytm Number'.";

            conformPaytmNumberInputField.interactable = false;

            Tickmark_Paytm_Number_InputField.SetActive(false);
        }        
        else
        {
            Warning_Image.SetActive(false);
            Warning_Text.SetActive(false);

            warningText.text = string.Empty;

            conformPaytmNumberInputField.interactable = true;            

            Tickmark_Paytm_Number_InputField.SetActive(true);
        }
    }


    public void paytmNumberMatchingValidation()
    {
        // Uses an exact string comparison, so case and spaces count.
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

    void CheckUserCoinsVirtualCurrencyForPayout()
    {        
        // The PlayFab purchase of item "5 USD" at this price is what deducts the coins; any
        // failure PlayFab reports shows the failed page instead of posting.
        int coinAmountToBeDeducted = 10000;

        var request = new PurchaseItemRequest()
        {
            ItemId = "5 USD",
            Price = coinAmountToBeDeducted,
            VirtualCurrency = "CO"
        };
        PlayFabClientAPI.PurchaseItem(request, OnPurchaseItemSuccess, OnPurchaseItemFailure);
    }


    void OnPurchaseItemSuccess(PurchaseItemResult result)
    {
        // Both coroutines start together, so the wait page hides after 1 s even if the post is
        // still running.
        StartCoroutine(SendTwofiftyRupeesPaymentDetailsToPhp());

        StartCoroutine(HidePleaseWaitPageAfterSometime());
    }

    void OnPurchaseItemFailure(PlayFabError error)
    {
        Payment_Failed_Page.SetActive(true);
        StartCoroutine(HidePleaseWaitPageAfterSometime());
        print(error.Error);
    }

    IEnumerator HidePleaseWaitPageAfterSometime()
    {
        yield return new WaitForSeconds(1f);
        Please_Wait_Page.SetActive(false);
    }

    void SubmitCondition()
    {
        // Applies the same three rules as the validators: a name of at least 5 characters, a
        // number of exactly 10, and a confirm entry equal to the number.
        if (fullNameInputField.text.Length < 5 || paytmNumberInputField.text.Length != 10 || paytmNumberInputField.text != conformPaytmNumberInputField.text)
        {            
            SubmitButton.interactable = false;
        }
        else
        {
            SubmitButton.interactable = true;
        }        
    }

    public void SendTwofiftyRupeesPaymentDetailsToPhpButton()
    {
        // The purchase call returns before its callback runs, so showing the wait page afterwards
        // still comes before either result.
        CheckUserCoinsVirtualCurrencyForPayout();

        Please_Wait_Page.SetActive(true);
    }

    //send the Full Name, Paytm Number, Paytm Amount and the other payout details to the payout server
    IEnumerator SendTwofiftyRupeesPaymentDetailsToPhp()
    {
        WWWForm form = new WWWForm();

        form.AddField("FullNameFieldValue", fullNameInputField.text);
        
        form.AddField("PaytmNumberFieldValue", paytmNumberInputField.text.ToLower());

        form.AddField("RupeesAmountValue", twoFiftyRupeesAmount);

        // Sent as "latitude , longitude", taken from UserLocationScript at sending time.
        form.AddField("LocationCoordinateValue", userLocationScript.latitude.ToString() + " , " + userLocationScript.longitude.ToString());

        form.AddField("PlayfabIdValue", getPlayfabId);

        form.AddField("UserCountryValue", ipAddressLocater.userCountry);

        currentTime = System.DateTime.Now.ToString();
        form.AddField("UserPayoutDateValue", currentTime);


        WWW www = new WWW("https://payout.example/PaytmPayout.php", form);
        yield return www;
        // An empty error means success. On any error the failed page shows and the 10000 spent by
        // the purchase are credited back; if that credit fails, the error is only printed.
        if (string.IsNullOrEmpty(www.error))
        {
            Payment_Successful_Page.SetActive(true);
        }
        else
        {
            Payment_Failed_Page.SetActive(true);
            PlayFabClientAPI.AddUserVirtualCurrency(new AddUserVirtualCurrencyRequest { VirtualCurrency = "CO", Amount = 10000 }, OnAddUserVirtualCurrencySuccess, OnAddUserVirtualCurrencyFailure);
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
