/*
 * Drives the home screen. On start it reads the saved PlayFab id, loads the player's profile and
 * currency balances from PlayFab into the text fields, shows a top Tapdaq banner and checks the
 * app version. Each start also adds 1 to the "RP" currency, and when the returned balance equals
 * showRatingsPage, a plain or incentivized rating prompt opens; declining costs 4 "RP" and rating
 * adds 100. In the incentivized path, OnApplicationPause and OnApplicationFocus time how long the
 * app was away, and 50 "CO" is granted only if that was at least 15 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using System;
using Tapdaq;
using System.Collections;
using UnityEngine.SceneManagement;
using SimpleJSON;

public class HomeSceneScript : MonoBehaviour
{
    AuthenticationScript authenticationScript;

    public Text nameTextValue;
    public Text coinsTextValue;
    public Text staminasTextValue;
    public Text clickyPointsTextValue;
    public string DiceRollAppPackageId;
    public DiceController diceController;
    public GameObject Statistice_Notice_Button;
    public GameObject Rate_This_App_Page;
    public GameObject Incentivize_Rate_This_App_Page;
    public GameObject Failed_To_Get_Incentivize_Rating_Coins_Page;
    public GameObject Update_Now_Page;
    public GameObject Privacy_Policy_Page;
    public GameObject Logout_Page;

    public GameObject Home_Scene_Loading_Page;
    /// <summary>
    /// Chooses which prompt OnAddUserVirtualCurrencySuccess opens: false opens Rate_This_App_Page,
    /// and true opens Incentivize_Rate_This_App_Page.
    /// </summary>
    public bool IncentivizeRating;
    /// <summary>
    /// The "RP" balance that must be matched exactly after the start-up increment for a rating
    /// prompt to open.
    /// </summary>
    public int showRatingsPage;
    /// <summary>
    /// Compared as a plain string against Application.version in CheckUpdate.
    /// </summary>
    public string latestVersion;
    /// <summary>
    /// The PlayFab id saved under "SavePlayfabId"; ProceedUserLogoutButton clears it.
    /// </summary>
    string getPlayfabId;

    private string JsonDataString;
    public string OriginalJsonSite;
    public Text CountryName;

    /// <summary>
    /// True only while an incentivized rating is in progress, so pause and focus events are timed
    /// only then.
    /// </summary>
    bool CheckIncentivizeRatingGoToPlayStoreButtonIsClicked;
    /// <summary>
    /// The moment the app was paused during that flow; OnApplicationFocus subtracts it from the
    /// current time.
    /// </summary>
    DateTime lastMinimize;
    /// <summary>
    /// Whole seconds the app spent away; IncentivizeRatingSendToPlayStoreWait reads it and resets
    /// it to 0.
    /// </summary>
    private int minimizedSeconds;

    public HomeSceneScript()
    {
    }

    void Awake()
    {
        // This overwrites any inspector value of diceController. Start calls LoadGameData on it,
        // so a DiceController must exist in the loaded scenes or Start throws a
        // NullReferenceException.
        diceController = FindObjectOfType<DiceController>();
        authenticationScript = FindObjectOfType<AuthenticationScript>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Read before RetrieveUserInfoFromPlayfabDatabase, which sends this id. After logout the
        // stored value is empty.
        getPlayfabId = PlayerPrefs.GetString("SavePlayfabId", string.Empty);

        StartCoroutine(ShowHomeSceneLoadingPageOnStart());
        // The coroutine first yields a zero-second wait, so its request goes out on a later frame,
        // and any prompt it opens arrives after the hide calls below have run.
        StartCoroutine(ShowRateThisAppPage());
        RetrieveUserInfoFromPlayfabDatabase();

        // Tapdaq
        AdManager.Init();
        AdManager.ShowBanner(TDBannerPosition.Top);
        diceController.LoadGameData();

        Statistice_Notice_Button.SetActive(false);
        Rate_This_App_Page.SetActive(false);
        Incentivize_Rate_This_App_Page.SetActive(false);
        Failed_To_Get_Incentivize_Rating_Coins_Page.SetActive(false);
        Update_Now_Page.SetActive(false);
        Privacy_Policy_Page.SetActive(false);
        Logout_Page.SetActive(false);
        // CheckUpdate runs last, so the Update_Now_Page that was just hidden is shown again
        // whenever the versions differ.
        CheckUpdate();
    }

    // Update is called once per frame
    void Update()
    {
    }

    // BUTTONS & THEIR FUNCTIONS

    public void GoToHelpSceneButton()
    {
        SceneManager.LoadScene("HelpScene");
    }

    public void GoToPayoutSceneButton()
    {
        SceneManager.LoadScene("PayoutScene");
    }
    public void GoToGameSceneButton()
    {
        SceneManager.LoadScene("GameScene");
    }

    public void GoToStatisticsSceneButton()
    {
        // The statistics button only shows a notice page; it does not load a scene.
        Statistice_Notice_Button.SetActive(true);
    }

    public void closeStatisticeNoticeButton()
    {
        Statistice_Notice_Button.SetActive(false);
    }

    public void ContactUsButton()
    {
        string Subject = string.Empty;
        string Message = string.Empty;
        string To = "support@dice-game.example";
        // Opens the device email composer with an empty subject and body, addressed to the support
        // mailbox.
        AndroidNativeFunctions.SendEmail(Subject, Message, To);
    }

    public void OpenPrivacyPolicyPageButton()
    {
        Application.OpenURL("https://dice-game.example/privacy");
    }

    public void ClosePrivacyPolicyPageButton()
    {
        Privacy_Policy_Page.SetActive(false);
    }

    public void LaterButton()
    {
        Rate_This_App_Page.SetActive(false);
        // Declining costs 4 "RP". Because each start adds 1, the balance returns to
        // showRatingsPage after four more starts and the prompt reappears. With a threshold of 10:
        // Later drops it to 6, then starts bring it to 7, 8, 9 and 10.
        DecrementFourRatingsPointsVirtualCurrency();
    }

    public void RateButton()
    {
        // The 100 "RP" is credited before the store opens. It lifts the balance well above
        // showRatingsPage, so the exact-match check stops firing unless the balance is lowered
        // again.
        IncrementHundredRatingPointsVirtualCurrency();
        StartCoroutine(SendToPlayStoreWait());
    }

    /// <summary>
    /// Keeps the loading page up for 2 seconds before the store opens and 1 second after. The
    /// rating prompt is hidden first.
    /// </summary>
    IEnumerator SendToPlayStoreWait()
    {
        Home_Scene_Loading_Page.SetActive(true);
        Rate_This_App_Page.SetActive(false);
        yield return new WaitForSeconds(2f);
        AndroidNativeFunctions.OpenGooglePlay(DiceRollAppPackageId);
        yield return new WaitForSeconds(1f);
        Home_Scene_Loading_Page.SetActive(false);
    }

    public void IncentivizeRatingLaterButton()
    {
        Incentivize_Rate_This_App_Page.SetActive(false);
        DecrementFourRatingsPointsVirtualCurrency();
    }

    public void IncentivizeRatingRateButton()
    {
        // Arms OnApplicationPause and OnApplicationFocus, so leaving for the store and coming back
        // sets minimizedSeconds.
        CheckIncentivizeRatingGoToPlayStoreButtonIsClicked = true;
        StartCoroutine(IncentivizeRatingSendToPlayStoreWait());
    }

    IEnumerator IncentivizeRatingSendToPlayStoreWait()
    {
        Home_Scene_Loading_Page.SetActive(true);

        yield return new WaitForSeconds(1.5f);
        AndroidNativeFunctions.OpenGooglePlay(DiceRollAppPackageId);
        yield return new WaitForSeconds(1.5f);

        // minimizedSeconds holds whatever OnApplicationFocus stored on return. Under 15, the
        // failure page appears, the prompt stays open, and the counter and flag are cleared so
        // another attempt starts fresh.
        if (minimizedSeconds < 15)
        {
            Failed_To_Get_Incentivize_Rating_Coins_Page.SetActive(true);
            minimizedSeconds = 0;
            CheckIncentivizeRatingGoToPlayStoreButtonIsClicked = false;
        }

        // The branch above resets minimizedSeconds to 0, so at most one branch runs. This branch
        // closes the prompt, grants 100 "RP" and 50 "CO", and refreshes the displayed balances.
        if (minimizedSeconds >= 15)
        {
            Incentivize_Rate_This_App_Page.SetActive(false);
            IncrementHundredRatingPointsVirtualCurrency();
            IncrementFiftyCoinVirtualCurrency();
            minimizedSeconds = 0;
            CheckIncentivizeRatingGoToPlayStoreButtonIsClicked = false;
            RetrieveUserInfoFromPlayfabDatabase();
        }
        yield return new WaitForSeconds(.2f);
        Home_Scene_Loading_Page.SetActive(false);
    }

    public void CloseFailedToGetIncentivizedRatingCoinsImageButtonOK()
    {
        Failed_To_Get_Incentivize_Rating_Coins_Page.SetActive(false);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // The time is recorded only when the app pauses during the incentivized flow.
        if (pauseStatus && CheckIncentivizeRatingGoToPlayStoreButtonIsClicked)
        {
            //App minimized
            lastMinimize = System.DateTime.Now;
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus && CheckIncentivizeRatingGoToPlayStoreButtonIsClicked)
        {
            //App has come to foreground
            TimeSpan secondsSinceLastMinimize = System.DateTime.Now - lastMinimize;
            // Math.Min clamps the double to int.MaxValue before the cast, so a very long absence
            // cannot overflow. For example, 20.7 seconds away truncates to 20, which passes the
            // 15-second check.
            minimizedSeconds = (int)Math.Min(secondsSinceLastMinimize.TotalSeconds, int.MaxValue);
        }
    }

    // PLAYFAB API'S
    void IncrementFiftyCoinVirtualCurrency()
    {
        // "CO" is the currency whose balance OnGetPlayerCombinedInfoRequestSuccess writes into
        // coinsTextValue.
        AddUserVirtualCurrencyRequest request = new AddUserVirtualCurrencyRequest()
        {
            VirtualCurrency = "CO",
            Amount = 50
        };

        PlayFabClientAPI.AddUserVirtualCurrency(request, OnAddUserVirtualCurrencySuccess2, OnAddUserVirtualCurrencyFailure2);
    }

    void OnAddUserVirtualCurrencySuccess2(ModifyUserVirtualCurrencyResult result)
    {
        // Refreshes the text fields so the new "CO" balance is shown.
        RetrieveUserInfoFromPlayfabDatabase();
    }

    void OnAddUserVirtualCurrencyFailure2(PlayFabError error)
    {
        print(error.Error);
    }

    void IncrementHundredRatingPointsVirtualCurrency()
    {
        AddUserVirtualCurrencyRequest request = new AddUserVirtualCurrencyRequest()
        {
            VirtualCurrency = "RP",
            Amount = 100
        };

        PlayFabClientAPI.AddUserVirtualCurrency(request, OnAddUserVirtualCurrencySuccess3, OnAddUserVirtualCurrencyFailure3);
    }

    void OnAddUserVirtualCurrencySuccess3(ModifyUserVirtualCurrencyResult result)
    {

    }

    void OnAddUserVirtualCurrencyFailure3(PlayFabError error)
    {
        print(error.Error);
    }

    void DecrementFourRatingsPointsVirtualCurrency()
    {
        SubtractUserVirtualCurrencyRequest request = new SubtractUserVirtualCurrencyRequest()
        {
            VirtualCurrency = "RP",
            Amount = 4
        };

        PlayFabClientAPI.SubtractUserVirtualCurrency(request, OnSubtractUserVirtualCurrencySuccess, OnSubtractUserVirtualCurrencyFailure);
    }


    void OnSubtractUserVirtualCurrencySuccess(ModifyUserVirtualCurrencyResult result)
    {

    }

    void OnSubtractUserVirtualCurrencyFailure(PlayFabError error)
    {
        print(error.Error);
    }


    IEnumerator ShowRateThisAppPage()
    {
        // The zero-second wait defers the request to a later frame, after Start has finished
        // hiding the pages.
        yield return new WaitForSeconds(0f);

        AddUserVirtualCurrencyRequest request = new AddUserVirtualCurrencyRequest()
        {
            VirtualCurrency = "RP",
            Amount = 1
        };

        PlayFabClientAPI.AddUserVirtualCurrency(request, OnAddUserVirtualCurrencySuccess, OnAddUserVirtualCurrencyFailure);
    }

    void OnAddUserVirtualCurrencySuccess(ModifyUserVirtualCurrencyResult result)
    {
        // Balance is the "RP" total after this +1. The prompt opens only on the start where the
        // total equals showRatingsPage exactly, not on every start beyond it.
        if (result.Balance == showRatingsPage)
        {
            if (IncentivizeRating == false)
            {
                Rate_This_App_Page.SetActive(true);
            }
            else
            {
                Incentivize_Rate_This_App_Page.SetActive(true);
            }
        }
    }


    void OnAddUserVirtualCurrencyFailure(PlayFabError error)
    {
        print(error.Error);
    }

    // GAME MAINTANANCE AND UPDATES

    public void CheckUpdate()
    {
        print(latestVersion);
        print(latestVersion + " Latest Verion");

        // Any string difference shows the update page, for example "1.2" against "1.2.0", or an
        // empty latestVersion.
        if (Application.version != latestVersion)
        {
            print("show update page");
            Update_Now_Page.SetActive(true);
            return;
        }

        else
        {
            print("Dont Show update page");
            Update_Now_Page.SetActive(false);
            return;
        }
    }


    public void UpdateButton()
    {
        AndroidNativeFunctions.OpenGooglePlay(DiceRollAppPackageId);
    }

    // LOGOUT

    public void LogoutButton()
    {
        Logout_Page.SetActive(true);
    }

    public void ProceedUserLogoutButton()
    {
        // Clears all three saved login keys, so the next Start of this scene reads an empty
        // PlayFab id.
        PlayerPrefs.SetString("SaveUserEmail", string.Empty);
        PlayerPrefs.SetString("SaveUserLoginKey", string.Empty);
        PlayerPrefs.SetString("SavePlayfabId", string.Empty);
        SceneManager.LoadScene("AuthenticationScene");
    }

    public void CancelUserLogoutButton()
    {
        Logout_Page.SetActive(false);
    }

    IEnumerator ShowHomeSceneLoadingPageOnStart()
    {
        Home_Scene_Loading_Page.SetActive(true);
        // The loading page covers the screen for half a second when the scene is entered.
        yield return new WaitForSeconds(.5f);
        Home_Scene_Loading_Page.SetActive(false);
    }

    void RetrieveUserInfoFromPlayfabDatabase()
    {
        // Only the profile, account info and virtual currency balances are requested, which are
        // the parts the success callback reads.
        var infoParameters = new GetPlayerCombinedInfoRequestParams
        {
            GetCharacterInventories = false,
            GetCharacterList = false,
            GetPlayerProfile = true,
            GetPlayerStatistics = false,
            GetTitleData = false,
            GetUserAccountInfo = true,
            GetUserData = false,
            GetUserInventory = false,
            GetUserReadOnlyData = false,
            GetUserVirtualCurrency = true
        };

        var viewConstraints = new PlayerProfileViewConstraints
        {
            ShowLocations = true
        };

        PlayFabSettings.TitleId = "YOUR_TITLE_ID"; // Please change this value to your own titleId from PlayFab Game Manager
        var request = new GetPlayerCombinedInfoRequest
        {
            PlayFabId = getPlayfabId,
            InfoRequestParameters = infoParameters
        };

        // The call is asynchronous; the results arrive in the two callbacks below.
        PlayFabClientAPI.GetPlayerCombinedInfo(request, OnGetPlayerCombinedInfoRequestSuccess, OnGetPlayerCombinedInfoRequestFailure);
    }

    void OnGetPlayerCombinedInfoRequestSuccess(GetPlayerCombinedInfoResult result)
    {
        Debug.Log("Get Player Combined Info Request Success");

        string getName = result.InfoResultPayload.PlayerProfile.DisplayName;
        // The indexer needs "CO", "ST" and "CP" all present in the balances. A missing code throws
        // KeyNotFoundException before any text is set, so every field keeps its old value.
        int getCoins = result.InfoResultPayload.UserVirtualCurrency["CO"];
        int getStaminas = result.InfoResultPayload.UserVirtualCurrency["ST"];
        int getClickyPoints = result.InfoResultPayload.UserVirtualCurrency["CP"];

        // Concatenating with string.Empty turns the ints into text, and a null display name
        // becomes an empty string.
        nameTextValue.text = string.Empty + getName;
        coinsTextValue.text = string.Empty + getCoins;
        staminasTextValue.text = string.Empty + getStaminas;
        clickyPointsTextValue.text = string.Empty + getClickyPoints;
    }

    void OnGetPlayerCombinedInfoRequestFailure(PlayFabError error)
    {
        Debug.LogWarning("Get Player Combined Info Request Failed");
        // The error is only logged, so the text fields keep their previous values.
        print(error.Error);
    }
}
