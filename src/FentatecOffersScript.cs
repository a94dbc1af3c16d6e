/*
 * Runs an install-to-earn offer. After a short delay it decides whether to show the offer entry
 * button, works out which of four promoted apps the player may still install, and totals a reward
 * of 50 per eligible app. Each app button opens its promotion link, waits five seconds, then asks
 * AndroidNativeFunctions whether the package is now present and records the result. Click counts,
 * per-app success flags and the success total persist in PlayerPrefs across sessions, while the
 * required count and the reward are rebuilt on each load. Claiming succeeds only when the stored
 * success total equals the rebuilt required count, and then grants currency through PlayFab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class FentatecOffersScript : MonoBehaviour {
    //this script is attached with Fentatec_Offers_Management_And_Execution game object under Fentatec_Offers_Page game object

    IpAddressLocater ipAddressLocater;

    /// <summary>
    /// Read for its completed-offers count, and used in the reward callback to refresh the coin
    /// text and play a sound.
    /// </summary>
    DiceController diceController;

    public GameObject Open_Fentatec_Offers_Page_Button; //this button game object is shown if player is from united states and it is inside GameCompletedCelebrationPage 

    public GameObject Fentatec_Offer_Page; //complete scene under this game object will show all fentatec offers

    public GameObject Offer_Cancel_Page; //if any offer is net completed then player can cancel the offer from this Offer_Cancel_Page game object

    public GameObject Go_To_Fentatec_App_List_Page_Button;

    public GameObject Please_Wait_Page; //this page will be active while an app button is being checked

    public GameObject Failed_To_Complete_Fentatec_Bonus_Steps_Page; //this page will tell the player that he/she has not installed all the app and mearly click the install button so he/she has not to take the reward, instead he/she should install all four apps and redeem his/her reward once again


    /// <summary>
    /// Package ids are what AndroidNativeFunctions.isInstalledApp is asked about. Promotion links
    /// are opened by the app buttons, and a link equal to the literal text "null" marks that slot
    /// as not offered.
    /// </summary>
    public string appOnePackageId;
    public string appOnePromotionLink;

    public string appTwoPackageId;
    public string appTwoPromotionLink;

    public string appThreePackageId;
    public string appThreePromotionLink;

    public string appFourPackageId;
    public string appFourPromotionLink;

    public Button App_One_Button;
    public Button App_Two_Button;
    public Button App_Three_Button;
    public Button App_Four_Button;

    public GameObject App_One_Not_Available_Image;
    public GameObject App_Two_Not_Available_Image;
    public GameObject App_Three_Not_Available_Image;
    public GameObject App_Four_Not_Available_Image;

    public GameObject App_One_Done_Image;
    public GameObject App_Two_Done_Image;
    public GameObject App_Three_Done_Image;
    public GameObject App_Four_Done_Image;

    public Text fentatecCoinsRewardValueText1;
    public Text fentatecCoinsRewardValueText2;
    public Text fentatecCoinsRewardValueText3;
    /// <summary>
    /// Built up by adding 50 per eligible app in CheckFentatecAppValidation; nothing resets it
    /// there, so each call adds on top of what it already holds.
    /// </summary>
    int fentatecCoinsRewardValue;

    /// <summary>
    /// Rebuilt on every load rather than stored, and compared against the stored success total when
    /// claiming.
    /// </summary>
    int numberOfAppRequiredToInstall;
    /// <summary>
    /// Persisted under NumberOfAppSuccessfullyInstalledKey and raised by one for each passed
    /// install check.
    /// </summary>
    int numberOfAppSuccessfullyInstalled;

    //button click count prevent user from claiming the reward until all processes is being given properly
    int appOneButtonClickCount;
    int appTwoButtonClickCount;
    int appThreeButtonClickCount;
    int appFourButtonClickCount;

    /// <summary>
    /// Per-app flags: 1 once an install check passed, 0 after a failed one. They are read again at
    /// start to restore the done images.
    /// </summary>
    int appOneIsSuccessfullyInstalled;
    int appTwoIsSuccessfullyInstalled;
    int appThreeIsSuccessfullyInstalled;
    int appFourIsSuccessfullyInstalled;

    /// <summary>
    /// Finds the shared scene objects before any Start runs, so the delayed coroutines can use
    /// them.
    /// </summary>
    private void Awake()
    {
        ipAddressLocater = FindObjectOfType<IpAddressLocater>();
        diceController = FindObjectOfType<DiceController>();
    }

    // Use this for initialization
    void Start () {

        // GetInt returns 0 for a key that was never written, so on a fresh install every click
        // count, flag and the total start at 0.
        appOneButtonClickCount = PlayerPrefs.GetInt("AppOneButtonClickCountKey");
        appTwoButtonClickCount = PlayerPrefs.GetInt("AppTwoButtonClickCountKey");
        appThreeButtonClickCount = PlayerPrefs.GetInt("AppThreeButtonClickCountKey");
        appFourButtonClickCount = PlayerPrefs.GetInt("AppFourButtonClickCountKey");

        appOneIsSuccessfullyInstalled = PlayerPrefs.GetInt("AppOneIsSuccessfullyInstalledKey");
        appTwoIsSuccessfullyInstalled = PlayerPrefs.GetInt("AppTwoIsSuccessfullyInstalledKey");
        appThreeIsSuccessfullyInstalled = PlayerPrefs.GetInt("AppThreeIsSuccessfullyInstalledKey");
        appFourIsSuccessfullyInstalled = PlayerPrefs.GetInt("AppFourIsSuccessfullyInstalledKey");

        numberOfAppSuccessfullyInstalled = PlayerPrefs.GetInt("NumberOfAppSuccessfullyInstalledKey");

        // Everything starts hidden; the offers button appears only if CheckFentatecOffersButton
        // later allows it.
        Fentatec_Offer_Page.SetActive(false);
        Open_Fentatec_Offers_Page_Button.SetActive(false);
        Offer_Cancel_Page.SetActive(false);
        Please_Wait_Page.SetActive(false);
        Failed_To_Complete_Fentatec_Bonus_Steps_Page.SetActive(false);

        // Both coroutines wait before acting (3.6 s and 4.2 s), so the resets below run first and
        // are then overridden: validation enables the eligible buttons, and the later check
        // disables the ones already done, so a finished app ends up disabled with its done image.
        StartCoroutine(CheckFentatecOffersButton());
        StartCoroutine(CheckAppsAreSuccessfullyInstalledOnStart());

        App_One_Button.interactable = false;
        App_Two_Button.interactable = false;
        App_Three_Button.interactable = false;
        App_Four_Button.interactable = false;

        App_One_Not_Available_Image.SetActive(false);
        App_Two_Not_Available_Image.SetActive(false);
        App_Three_Not_Available_Image.SetActive(false);
        App_Four_Not_Available_Image.SetActive(false);

        App_One_Done_Image.SetActive(false);
        App_Two_Done_Image.SetActive(false);
        App_Three_Done_Image.SetActive(false);
        App_Four_Done_Image.SetActive(false);
    }
	
    
	// Update is called once per frame
	void Update () {		
	}

    //this will open fentatec_offer_page and will actually open the whole fentatec offer completion management page
    public void OpenFentatecOffersPageButton()
    {
        Fentatec_Offer_Page.SetActive(true);
    }

    public void OpenCancelPageButton()
    {
        Offer_Cancel_Page.SetActive(true);
    }

    public void HideCancelPageButton()
    {
        Offer_Cancel_Page.SetActive(false);
    }

    public void CloseFentatecOfferPageButton()
    {
        // Also hides the cancel page, which OpenCancelPageButton may have left active over the
        // offer page.
        Fentatec_Offer_Page.SetActive(false);
        Offer_Cancel_Page.SetActive(false);
    }

    public void OpenFentatecAppListPageButton()
    {
        // Shows the Go_To_Fentatec_App_List_Page_Button object; CloseFentatecAppListPageButton
        // hides it again.
        Go_To_Fentatec_App_List_Page_Button.SetActive(true);
    }

    public void CloseFentatecAppListPageButton()
    {
        Go_To_Fentatec_App_List_Page_Button.SetActive(false);
    }


    /// <summary>
    /// After 3.6 s, shows the offers button only when the country code reads "US", the dice
    /// controller reports no completed offers, and at least one promotion link is not the literal
    /// "null". Only in that case are the app slots evaluated, so otherwise the reward texts are
    /// never set.
    /// </summary>
    IEnumerator CheckFentatecOffersButton()
    {
        yield return new WaitForSeconds(3.6f);

        // The country code is read only after the delay, so whatever value the locater holds at
        // that moment decides.
        if(ipAddressLocater.userCountryCode == "US" && diceController.fentatecOffersCompletedCount == 0)
        {
            if(appOnePromotionLink != "null" || appTwoPromotionLink != "null" || appThreePromotionLink != "null" || appFourPromotionLink != "null")
            {
                Open_Fentatec_Offers_Page_Button.SetActive(true);
                CheckFentatecAppValidation();
            }
            else
            {
                Open_Fentatec_Offers_Page_Button.SetActive(false);
            }
        }
        else
        {
            Open_Fentatec_Offers_Page_Button.SetActive(false);
        }
    }

    //so here we are checking, whether we apps we are going to "get free" are already installed on customer device or not? if yes then these apps should not be visible to the player and even if they see, then the authenticity of that apps will be handled here
    void CheckFentatecAppValidation()
    {
        // Each slot falls into one of two outcomes. A "null" link, or an app already installed
        // before its button was ever tapped, makes it unavailable; otherwise it is enabled and
        // adds 50 to the reward and 1 to the required count. Example: slots one and three
        // eligible, two with "null", four installed with zero clicks gives a reward of 100 and a
        // required count of 2.
        if(appOnePromotionLink == "null")
        {
            App_One_Button.interactable = false;
            App_One_Not_Available_Image.SetActive(true);
        }
        else if(AndroidNativeFunctions.isInstalledApp(appOnePackageId) == true && appOneButtonClickCount == 0)
        {
            // An app found installed while its click count is still 0 can't earn the reward. Once
            // its button has been tapped, later loads treat it as eligible even though it is
            // installed.
            App_One_Button.interactable = false;
            App_One_Not_Available_Image.SetActive(true);
        }
        else
        {
            App_One_Button.interactable = true;
            App_One_Not_Available_Image.SetActive(false);
            fentatecCoinsRewardValue = fentatecCoinsRewardValue + 50;
            numberOfAppRequiredToInstall = numberOfAppRequiredToInstall + 1;
        }


        if(appTwoPromotionLink == "null")
        {
            App_Two_Button.interactable = false;
            App_Two_Not_Available_Image.SetActive(true);
        }
        else if(AndroidNativeFunctions.isInstalledApp(appTwoPackageId) == true && appTwoButtonClickCount == 0)
        {
            App_Two_Button.interactable = false;
            App_Two_Not_Available_Image.SetActive(true);
        }
        else
        {
            App_Two_Button.interactable = true;
            App_Two_Not_Available_Image.SetActive(false);
            fentatecCoinsRewardValue = fentatecCoinsRewardValue + 50;
            numberOfAppRequiredToInstall = numberOfAppRequiredToInstall + 1;
        }


        if(appThreePromotionLink == "null")
        {
            App_Three_Button.interactable = false;
            App_Three_Not_Available_Image.SetActive(true);
        }
        else if(AndroidNativeFunctions.isInstalledApp(appThreePackageId) == true && appThreeButtonClickCount == 0)
        {
            App_Three_Button.interactable = false;
            App_Three_Not_Available_Image.SetActive(true);
        }
        else
        {
            App_Three_Button.interactable = true;
            App_Three_Not_Available_Image.SetActive(false);
            fentatecCoinsRewardValue = fentatecCoinsRewardValue + 50;
            numberOfAppRequiredToInstall = numberOfAppRequiredToInstall + 1;
        }


        if(appFourPromotionLink == "null")
        {
            App_Four_Button.interactable = false;
            App_Four_Not_Available_Image.SetActive(true);
        }
        else if(AndroidNativeFunctions.isInstalledApp(appFourPackageId) == true && appFourButtonClickCount == 0)
        {
            App_Four_Button.interactable = false;
            App_Four_Not_Available_Image.SetActive(true);
        }
        else
        {
            App_Four_Button.interactable = true;
            App_Four_Not_Available_Image.SetActive(false);
            fentatecCoinsRewardValue = fentatecCoinsRewardValue + 50;
            numberOfAppRequiredToInstall = numberOfAppRequiredToInstall + 1;
        }

        // All three labels show the same total with a plus sign, e.g. "+100".
        fentatecCoinsRewardValueText1.text = "+" + fentatecCoinsRewardValue;
        fentatecCoinsRewardValueText2.text = "+" + fentatecCoinsRewardValue;
        fentatecCoinsRewardValueText3.text = "+" + fentatecCoinsRewardValue;        
    }


    /// <summary>
    /// Saves straight away so the total survives a restart; it is called once per passed install
    /// check.
    /// </summary>
    void NumberOfAppSuccessfullyInstalledFunction()
    {
        numberOfAppSuccessfullyInstalled = numberOfAppSuccessfullyInstalled + 1;
        PlayerPrefs.SetInt("NumberOfAppSuccessfullyInstalledKey", numberOfAppSuccessfullyInstalled);                 
    }

    /// <summary>
    /// Each entry point starts the matching coroutine, so the five-second wait doesn't block the
    /// frame.
    /// </summary>
    public void AppOneButton()
    {
        StartCoroutine(AppOneButtonFunction());        
    }

    public void AppTwoButton()
    {
        StartCoroutine(AppTwoButtonFunction());        
    }

    public void AppThreeButton()
    {
        StartCoroutine(AppThreeButtonFunction());        
    }

    public void AppFourButton()
    {
        StartCoroutine(AppFourButtonFunction());        
    }

    /// <summary>
    /// Shows the wait page and disables the button, stores the raised click count, then opens the
    /// link. After 5 s it checks the package. On success it sets the flag to 1, raises the stored
    /// total and shows the done image. On failure it shows the failed page, re-enables the button
    /// and stores 0. The other three coroutines follow the same steps for their own slots.
    /// </summary>
    IEnumerator AppOneButtonFunction()
    {
        Please_Wait_Page.SetActive(true);

        App_One_Button.interactable = false;

        appOneButtonClickCount++;
        // Saved before the link is opened, so the tap counts toward eligibility on later loads
        // even if the install check fails.
        PlayerPrefs.SetInt("AppOneButtonClickCountKey", appOneButtonClickCount);

        Application.OpenURL(appOnePromotionLink);

        // The check runs once, 5 s after the link was opened; if the package is not present by
        // then, the attempt counts as failed.
        yield return new WaitForSeconds(5);

        if (AndroidNativeFunctions.isInstalledApp(appOnePackageId) == true && appOneButtonClickCount > 0)
        {
            appOneIsSuccessfullyInstalled = 1;
            PlayerPrefs.SetInt("AppOneIsSuccessfullyInstalledKey", appOneIsSuccessfullyInstalled);
            NumberOfAppSuccessfullyInstalledFunction();
            // The button stays disabled after a success: it was turned off at the start, and only
            // the failure path turns it back on.
            App_One_Done_Image.SetActive(true);
        }
        else
        {
            Failed_To_Complete_Fentatec_Bonus_Steps_Page.SetActive(true);
            App_One_Button.interactable = true;
            appOneIsSuccessfullyInstalled = 0;
            PlayerPrefs.SetInt("AppOneIsSuccessfullyInstalledKey", appOneIsSuccessfullyInstalled);
        }

        // The wait page is hidden on both paths.
        Please_Wait_Page.SetActive(false);
    }

    IEnumerator AppTwoButtonFunction()
    {
        Please_Wait_Page.SetActive(true);

        App_Two_Button.interactable = false;

        appTwoButtonClickCount++;
        PlayerPrefs.SetInt("AppTwoButtonClickCountKey", appTwoButtonClickCount);

        Application.OpenURL(appTwoPromotionLink);

        yield return new WaitForSeconds(5);

        if (AndroidNativeFunctions.isInstalledApp(appTwoPackageId) == true && appTwoButtonClickCount > 0)
        {
            appTwoIsSuccessfullyInstalled = 1;
            PlayerPrefs.SetInt("AppTwoIsSuccessfullyInstalledKey", appTwoIsSuccessfullyInstalled);
            NumberOfAppSuccessfullyInstalledFunction();
            App_Two_Done_Image.SetActive(true);
        }
        else
        {
            Failed_To_Complete_Fentatec_Bonus_Steps_Page.SetActive(true);
            App_Two_Button.interactable = true;
            appTwoIsSuccessfullyInstalled = 0;
            PlayerPrefs.SetInt("AppTwoIsSuccessfullyInstalledKey", appTwoIsSuccessfullyInstalled);
        }

        Please_Wait_Page.SetActive(false);
    }

    IEnumerator AppThreeButtonFunction()
    {
        Please_Wait_Page.SetActive(true);

        App_Three_Button.interactable = false;

        appThreeButtonClickCount++;
        PlayerPrefs.SetInt("AppThreeButtonClickCountKey", appThreeButtonClickCount);

        Application.OpenURL(appThreePromotionLink);

        yield return new WaitForSeconds(5);

        if (AndroidNativeFunctions.isInstalledApp(appThreePackageId) == true && appThreeButtonClickCount > 0)
        {
            appThreeIsSuccessfullyInstalled = 1;
            PlayerPrefs.SetInt("AppThreeIsSuccessfullyInstalledKey", appThreeIsSuccessfullyInstalled);
            NumberOfAppSuccessfullyInstalledFunction();
            App_Three_Done_Image.SetActive(true);
        }
        else
        {
            Failed_To_Complete_Fentatec_Bonus_Steps_Page.SetActive(true);
            App_Three_Button.interactable = true;
            appThreeIsSuccessfullyInstalled = 0;
            PlayerPrefs.SetInt("AppThreeIsSuccessfullyInstalledKey", appThreeIsSuccessfullyInstalled);
        }

        Please_Wait_Page.SetActive(false);
    }

    IEnumerator AppFourButtonFunction()
    {
        Please_Wait_Page.SetActive(true);

        App_Four_Button.interactable = false;

        appFourButtonClickCount++;
        PlayerPrefs.SetInt("AppFourButtonClickCountKey", appFourButtonClickCount);

        Application.OpenURL(appFourPromotionLink);

        yield return new WaitForSeconds(5);

        if (AndroidNativeFunctions.isInstalledApp(appFourPackageId) == true && appFourButtonClickCount > 0)
        {
            appFourIsSuccessfullyInstalled = 1;
            PlayerPrefs.SetInt("AppFourIsSuccessfullyInstalledKey", appFourIsSuccessfullyInstalled);
            NumberOfAppSuccessfullyInstalledFunction();
            App_Four_Done_Image.SetActive(true);
        }
        else
        {
            Failed_To_Complete_Fentatec_Bonus_Steps_Page.SetActive(true);
            App_Four_Button.interactable = true;
            appFourIsSuccessfullyInstalled = 0;
            PlayerPrefs.SetInt("AppFourIsSuccessfullyInstalledKey", appFourIsSuccessfullyInstalled);
        }

        Please_Wait_Page.SetActive(false);
    }

    /// <summary>
    /// Runs after 4.2 s, later than the 3.6 s validation, so it takes precedence: any slot whose
    /// stored flag is 1 is disabled and marked done, even if validation enabled it.
    /// </summary>
    IEnumerator CheckAppsAreSuccessfullyInstalledOnStart()
    {
        yield return new WaitForSeconds(4.2f);

        if(appOneIsSuccessfullyInstalled == 1)
        {
            App_One_Button.interactable = false;
            App_One_Done_Image.SetActive(true);
        }

        if (appTwoIsSuccessfullyInstalled == 1)
        {
            App_Two_Button.interactable = false;
            App_Two_Done_Image.SetActive(true);
        }

        if (appThreeIsSuccessfullyInstalled == 1)
        {
            App_Three_Button.interactable = false;
            App_Three_Done_Image.SetActive(true);
        }

        if (appFourIsSuccessfullyInstalled == 1)
        {
            App_Four_Button.interactable = false;
            App_Four_Done_Image.SetActive(true);
        }
    }

    public void HideFailedToCompleteFentatecBonusStepsButton()
    {
        Failed_To_Complete_Fentatec_Bonus_Steps_Page.SetActive(false);
    }

    /// <summary>
    /// Shows the failed page when the required and installed totals differ or nothing is required.
    /// Examples: 2 required with 1 success; a stored total of 3 with only 2 slots eligible this
    /// load; or 0 required because every slot is unavailable. On a match it hides every page and
    /// sends two independent PlayFab requests, and neither waits for the other.
    /// </summary>
    public void ClaimFentatecCoinRewardButton()
    {        
        if(numberOfAppRequiredToInstall != numberOfAppSuccessfullyInstalled || numberOfAppRequiredToInstall == 0)
        {
            Failed_To_Complete_Fentatec_Bonus_Steps_Page.SetActive(true);
        }
        else if(numberOfAppRequiredToInstall == numberOfAppSuccessfullyInstalled)
        {
            // The pages are hidden before the requests go out, so the offers button disappears
            // whatever PlayFab replies.
            Fentatec_Offer_Page.SetActive(false);
            Open_Fentatec_Offers_Page_Button.SetActive(false);
            Offer_Cancel_Page.SetActive(false);
            Please_Wait_Page.SetActive(false);
            Failed_To_Complete_Fentatec_Bonus_Steps_Page.SetActive(false);

            // Amount is the reward summed by CheckFentatecAppValidation during this load.
            var requestVirtualCurrencyCO = new AddUserVirtualCurrencyRequest()
            {
                VirtualCurrency = "CO",
                Amount = fentatecCoinsRewardValue
            };
            PlayFabClientAPI.AddUserVirtualCurrency(requestVirtualCurrencyCO, OnAddUserVirtualCurrencySuccess5, OnAddUserVirtualCurrencyFailure5);


            //add 1 Scratch card reward after claming fentatec coin reward
            var requestVirtualCurrencySO= new AddUserVirtualCurrencyRequest()
            {
                VirtualCurrency = "SO",
                Amount = 1
            };
            PlayFabClientAPI.AddUserVirtualCurrency(requestVirtualCurrencySO, OnAddUserVirtualCurrencySuccess6, OnAddUserVirtualCurrencyFailure6);
        }
    }


    //Update our coins count after claiming the fentatec reward
    //Once we get "OnAddUserVirtualCurrencySuccess" it means coins has been added succesfully to customer account
    void OnAddUserVirtualCurrencySuccess5(ModifyUserVirtualCurrencyResult result)
    {
        // Shows the balance PlayFab returns after the add, not a locally computed sum.
        diceController.coinCountText.text = "" + result.Balance;
        diceController.PlayCoinWinSound();
    }

    /// <summary>
    /// Failures are only printed; the pages stay hidden and no retry is made.
    /// </summary>
    void OnAddUserVirtualCurrencyFailure5(PlayFabError error)
    {
        print(error.Error);
    }


    void OnAddUserVirtualCurrencySuccess6(ModifyUserVirtualCurrencyResult result)
    {
        //intentionally not written anything in this method
    }

    void OnAddUserVirtualCurrencyFailure6(PlayFabError error)
    {
        print(error.Error);
    }
}
