/*
 * Runs a high/low dice game. Each Lo or Hi handler spawns a fresh die, trigger contacts record its
 * face in DiceDotCount, and 2.7 seconds later a coroutine scores the throw: Lo wins on 1–3 and Hi
 * wins on 4–6. A win adds one "CO" through PlayFab and advances a four-step streak that grants one
 * "CP". A loss subtracts one "ST", may show a Tapdaq interstitial, and locks play once the server
 * balance reaches zero. Local win, loss and played totals live in PlayerPrefs; they are loaded in
 * Start and written every frame, and a validated rewarded video adds ten "ST" and unlocks play.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PlayFab;
using PlayFab.Json;
using System.Collections.Generic;
using PlayFab.ClientModels;
using Tapdaq;


/// <summary>
/// Needs an AudioSource on the same GameObject and a BonusPageScript somewhere in the scene, both
/// looked up in Awake; a missing one leaves the reference null and the calls that use it throw.
/// </summary>
public class DiceController : MonoBehaviour
{
    private BonusPageScript bonusPageScript;

    [Space(10)]
    public AudioClip dice_Drop_Sound_1;
    public AudioClip dice_Drop_Sound_2;
    public AudioClip dice_Drop_Sound_3;
    public AudioClip dice_Drop_Sound_4;
    public AudioClip dice_Drop_Sound_5;
    public AudioClip dice_Drop_Sound_6;

    public AudioClip Coin_Win_Sound;
    public AudioClip Stamina_Lose_Sound;
    public AudioClip Received_Stamina_Sound;

    /// <summary>
    /// Face value from 1 to 6 written by OnTriggerEnter. It starts at 0, and while it is 0 neither
    /// scoring coroutine changes anything. It is never cleared between throws, so a throw that
    /// enters no tagged trigger is scored with the previous value.
    /// </summary>
    private int DiceDotCount;


    [Space(10)]
    public Text winShowText;
    public Text text;
    public Text totalWinCountText;
    public Text totalLoseCountText;
    public Text totalPlayedCountText;

    public Text coinCountText;
    public Text staminaCountText;
    public Text clickyPointCountText;
    public Text clickyPointsRemainingCountText;
    private int firstTimeStaminaRewardGivenCount;

    /// <summary>
    /// Set to the fetched "CO" balance in OnGetUserInventorySuccess; later coin grants update only
    /// coinCountText, not this field.
    /// </summary>
    public int coinCount;
    public int staminaCount;
    private int totalWinCount;
    private int totalLoseCount;
    private int totalPlayedCount;
    /// <summary>
    /// roundWinningCount counts wins and is never reset here. roundLosingCount counts losses since
    /// the last win, and a win sets it back to 0.
    /// </summary>
    private int roundWinningCount;
    private int roundLosingCount;
    /// <summary>
    /// Win streak that drives the four indicator dots and stays within 0–4. Each win adds one, any
    /// loss sets it to 0, and reaching 4 grants one "CP" and sets it back to 0.
    /// </summary>
    private int clickyRoundWinningCount;

    [Space(10)]
    public GameObject Cube;
    public Transform throwSpawn;

    /// <summary>
    /// Container for the play controls. It is hidden while a throw settles and shown again by
    /// NextThrowWait, by the start delay or by a valid video reward.
    /// </summary>
    public GameObject PlayButton_Enable_Disable;
    /// <summary>
    /// Shown, and Lo and Hi made non-interactable, whenever PlayFab reports an "ST" balance of 0 or
    /// below; hidden again when the ten-"ST" grant succeeds.
    /// </summary>
    public GameObject Guard_Play_Button;
    public GameObject Round_Lose_Popup_Board;
    public GameObject Loading_Notification;
    public GameObject Ready_Notification;
    public GameObject Win_Show_Text;

    public GameObject Indicator_Dot_Image_1;
    public GameObject Indicator_Dot_Image_2;
    public GameObject Indicator_Dot_Image_3;
    public GameObject Indicator_Dot_Image_4;
    public GameObject Winning_Clicky_Image;

    public GameObject Showing_Ads_Page;
    public GameObject Stamina_Reward_Page;
    public GameObject Got_Stamina_Reward_Page;
    public GameObject Stamina_Reward_Failed_Page;
    public Button Stamina_Button;
    public GameObject Exit_Game_Page;
    public Button Play_Ads_Button;
    public Button Play_Button_Lo;
    public Button Play_Button_Hi;
    public Button Open_Clicky_Page_Button;

    private AudioSource ado;

    /// <summary>
    /// Threshold compared with interstitialAdShowingCount on each loss; see InterstitialAdShowing.
    /// </summary>
    public int adsShowingRate;


    [Space(10)]
    private string getPlayfabId;
    private int clickyPointsHolder;
    public int coins;
    public int fentatecOffersCompletedCount;
    public int affiliateOffersCompletedCount;
    /// <summary>
    /// Not persisted, so it starts at 0 each time the scene loads. A win sets it to 5 and each loss
    /// adds 1.
    /// </summary>
    private int interstitialAdShowingCount;



    /// <summary>
    /// Puts every popup, notification and indicator dot into its hidden state and makes the buttons
    /// interactable before Start runs.
    /// </summary>
    void Awake()
    {
        bonusPageScript = FindObjectOfType<BonusPageScript>();

        Guard_Play_Button.SetActive(false);
        Round_Lose_Popup_Board.SetActive(false);
        Win_Show_Text.SetActive(false);

        ado = GetComponent<AudioSource>();

        Loading_Notification.SetActive(false);
        Ready_Notification.SetActive(false);
        Showing_Ads_Page.SetActive(false);
        Stamina_Reward_Page.SetActive(false);
        Got_Stamina_Reward_Page.SetActive(false);
        Stamina_Reward_Failed_Page.SetActive(false);
        Play_Ads_Button.interactable = true;
        Exit_Game_Page.SetActive(false);

        Indicator_Dot_Image_1.SetActive(false);
        Indicator_Dot_Image_2.SetActive(false);
        Indicator_Dot_Image_3.SetActive(false);
        Indicator_Dot_Image_4.SetActive(false);
        Winning_Clicky_Image.SetActive(false);

        Play_Button_Lo.interactable = true;
        Play_Button_Hi.interactable = true;
        Open_Clicky_Page_Button.interactable = true;

    }

    void Start()
    {
        // Must stay ahead of the first Update. Update saves the totals every frame and would
        // otherwise overwrite the stored values with zeros.
        LoadGameData();

        Tapdaq.AdManager.Init();

        Tapdaq.AdManager.RequestBanner(Tapdaq.TDMBannerSize.TDMBannerSmart);

        Tapdaq.AdManager.ShowBanner(Tapdaq.TDBannerPosition.Top);

        // The interstitial and rewarded tags loaded here are the same strings used when showing
        // ads and when filtering Tapdaq callbacks, so all of them must change together.
        Tapdaq.AdManager.LoadInterstitialWithTag("interstitial-ad");

        Tapdaq.AdManager.LoadRewardedVideoWithTag("rewarded-video-ad");


        // Read from PlayerPrefs, falling back to an empty string when no id has been stored.
        getPlayfabId = PlayerPrefs.GetString("SavePlayfabId", string.Empty);


        // Asynchronous: the coin, "ST" and "CP" texts and the play lock stay unset until PlayFab
        // answers in OnGetUserInventorySuccess.
        RetrieveUserGamePointsDataFromPlayDatabaseOnStart();


        // Keeps the play controls hidden for the first two seconds of the scene.
        StartCoroutine(PlayButtonsShowingWaitOnStart());

    }


    void FixedUpdate()
    {

    }



    void Update()
    {
        // Runs every frame. It refreshes the three total texts, pushes the totals to PlayerPrefs
        // and polls Escape, so any change to the totals reaches PlayerPrefs within a frame without
        // an explicit save call.
        DisplayTotalPlayedCountText();
        DisplayTotalWinCountText();
        DisplayTotalLoseCountText();
        SaveGameData();
        BackButtonPress();
    }

    public void GoBackToHomeSceneButton()
    {
        SceneManager.LoadScene("HomeScene");

    }

    void OnCollisionEnter(Collision other)
    {
        // Picks one of the six drop clips uniformly for each collision. Random.Range with int
        // bounds excludes the upper bound, so num runs from 1 to 6.
        int num = UnityEngine.Random.Range(1, 7);

        if (num == 1)
        {
            PlayDiceDropSound1();
        }

        if (num == 2)
        {
            PlayDiceDropSound2();
        }

        if (num == 3)
        {
            PlayDiceDropSound3();
        }

        if (num == 4)
        {
            PlayDiceDropSound4();
        }

        if (num == 5)
        {
            PlayDiceDropSound5();
        }

        if (num == 6)
        {
            PlayDiceDropSound6();
        }
    }

    /// <summary>
    /// Maps the tag of the entered trigger to a face value and echoes it to text. The mapping is
    /// not tag number to value: DiceSide2→1, DiceSide1→2, DiceSide5→3, DiceSide6→4, DiceSide3→5,
    /// DiceSide4→6. Every matching trigger overwrites DiceDotCount, so the last one entered before
    /// the 2.7-second check decides the round, and any other tag leaves the value unchanged.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "DiceSide2")
        {
            DiceDotCount = 1;
            DisplayText();
        }

        if (other.tag == "DiceSide1")
        {
            DiceDotCount = 2;
            DisplayText();
        }

        if (other.tag == "DiceSide5")
        {
            DiceDotCount = 3;
            DisplayText();
        }

        if (other.tag == "DiceSide6")
        {
            DiceDotCount = 4;
            DisplayText();
        }

        if (other.tag == "DiceSide3")
        {
            DiceDotCount = 5;
            DisplayText();
        }

        if (other.tag == "DiceSide4")
        {
            DiceDotCount = 6;
            DisplayText();
        }
    }

    //ui button var
    public void LoButton()
    {
        // Removes the die left over from the previous throw, found by its Cube tag, before
        // spawning a new one at throwSpawn.
        Destroy(GameObject.FindWithTag("Cube"));
        Win_Show_Text.SetActive(false);
        Instantiate(Cube, throwSpawn.position, throwSpawn.rotation);
        // Hidden for the same 2.7 seconds that the scoring coroutine waits, so the controls come
        // back as the result is applied.
        PlayButton_Enable_Disable.SetActive(false);
        StartCoroutine(NextThrowWait());
        StartCoroutine(LoButtonPointUpdateWait());

        // Every throw counts towards BonusPageScript's page counter, whatever the outcome.
        bonusPageScript.IncrementBonusPageCount();


    }

    //ui button var
    public void HiButton()
    {

        Destroy(GameObject.FindWithTag("Cube"));
        Win_Show_Text.SetActive(false);
        Instantiate(Cube, throwSpawn.position, throwSpawn.rotation);
        PlayButton_Enable_Disable.SetActive(false);
        StartCoroutine(NextThrowWait());
        // Identical to LoButton except for the scoring coroutine, which treats 4–6 as the win.
        StartCoroutine(HiButtonPointUpdateWait());

        bonusPageScript.IncrementBonusPageCount();


    }


    IEnumerator NextThrowWait()
    {
        yield return new WaitForSeconds(2.7f);
        PlayButton_Enable_Disable.SetActive(true);
    }

    /// <summary>
    /// Scores a Lo throw after a 2.7-second settle: 1–3 win, 4–6 lose, and 0 does nothing. The
    /// three win branches are identical, as are the three lose branches.
    /// </summary>
    IEnumerator LoButtonPointUpdateWait()
    {


        yield return new WaitForSeconds(2.7f);


        if (DiceDotCount == 1)
        {
            // A win sets the ad counter to 5, so the next loss makes it 6. With adsShowingRate at
            // 6 that loss shows an interstitial, and with a rate of 5 or less any loss after a win
            // does.
            interstitialAdShowingCount = 5;
            clickyRoundWinningCount = clickyRoundWinningCount + 1;
            // Runs after the increment so the dot matching the new streak length lights; on the
            // fourth win it also grants "CP" and resets the streak.
            CheckClickyRoundWinningCount();
            totalPlayedCount = totalPlayedCount + 1;
            totalWinCount = totalWinCount + 1;
            // The PlayFab call is not awaited. The totals here change at once even if it fails,
            // while the coin text changes only when the server replies.
            IncrementOneCoinVirtualCurrency();
            roundWinningCount = roundWinningCount + 1;
            roundLosingCount = 0;
            Win_Show_Text.SetActive(true);
            DisplayWinShowText();
            PlayCoinWinSound();
        }

        if (DiceDotCount == 2)
        {
            interstitialAdShowingCount = 5;
            clickyRoundWinningCount = clickyRoundWinningCount + 1;
            CheckClickyRoundWinningCount();
            totalPlayedCount = totalPlayedCount + 1;
            totalWinCount = totalWinCount + 1;
            IncrementOneCoinVirtualCurrency();
            roundWinningCount = roundWinningCount + 1;
            roundLosingCount = 0;
            Win_Show_Text.SetActive(true);
            DisplayWinShowText();
            PlayCoinWinSound();
        }

        if (DiceDotCount == 3)
        {
            interstitialAdShowingCount = 5;
            clickyRoundWinningCount = clickyRoundWinningCount + 1;
            CheckClickyRoundWinningCount();
            totalPlayedCount = totalPlayedCount + 1;
            totalWinCount = totalWinCount + 1;
            IncrementOneCoinVirtualCurrency();
            roundWinningCount = roundWinningCount + 1;
            roundLosingCount = 0;
            Win_Show_Text.SetActive(true);
            DisplayWinShowText();
            PlayCoinWinSound();
        }

        if (DiceDotCount == 4)
        {
            // Incremented before InterstitialAdShowing reads it, so this loss counts towards the
            // threshold.
            interstitialAdShowingCount = interstitialAdShowingCount + 1;
            InterstitialAdShowing();
            // A loss breaks the streak and clears all four dots.
            clickyRoundWinningCount = 0;
            HideIndicatorDotOnLosingTheRound();
            totalPlayedCount = totalPlayedCount + 1;
            totalLoseCount = totalLoseCount + 1;
            // The server balance returned to the success callback decides when play locks; no
            // local stamina counter is kept.
            DecrementOneStaminaVirtualCurrency();
            roundLosingCount = roundLosingCount + 1;
            // Stays open until CloseRoundLosePopupBoard is called; the next throw hides only the
            // win text, not this board.
            Round_Lose_Popup_Board.SetActive(true);
            PlayStaminaLoseSound();
        }

        if (DiceDotCount == 5)
        {
            interstitialAdShowingCount = interstitialAdShowingCount + 1;
            InterstitialAdShowing();
            clickyRoundWinningCount = 0;
            HideIndicatorDotOnLosingTheRound();
            totalPlayedCount = totalPlayedCount + 1;
            totalLoseCount = totalLoseCount + 1;
            DecrementOneStaminaVirtualCurrency();
            roundLosingCount = roundLosingCount + 1;
            Round_Lose_Popup_Board.SetActive(true);
            PlayStaminaLoseSound();
        }

        if (DiceDotCount == 6)
        {
            interstitialAdShowingCount = interstitialAdShowingCount + 1;
            InterstitialAdShowing();
            clickyRoundWinningCount = 0;
            HideIndicatorDotOnLosingTheRound();
            totalPlayedCount = totalPlayedCount + 1;
            totalLoseCount = totalLoseCount + 1;
            DecrementOneStaminaVirtualCurrency();
            roundLosingCount = roundLosingCount + 1;
            Round_Lose_Popup_Board.SetActive(true);
            PlayStaminaLoseSound();
        }

    }

    /// <summary>
    /// Mirror of LoButtonPointUpdateWait with the outcomes swapped: 1–3 lose and 4–6 win. A 0 face
    /// value changes nothing here either.
    /// </summary>
    IEnumerator HiButtonPointUpdateWait()
    {


        yield return new WaitForSeconds(2.7f);


        if (DiceDotCount == 1)
        {
            interstitialAdShowingCount = interstitialAdShowingCount + 1;
            InterstitialAdShowing();
            clickyRoundWinningCount = 0;
            HideIndicatorDotOnLosingTheRound();
            totalPlayedCount = totalPlayedCount + 1;
            totalLoseCount = totalLoseCount + 1;
            DecrementOneStaminaVirtualCurrency();
            roundLosingCount = roundLosingCount + 1;
            Round_Lose_Popup_Board.SetActive(true);
            PlayStaminaLoseSound();
        }

        if (DiceDotCount == 2)
        {
            interstitialAdShowingCount = interstitialAdShowingCount + 1;
            InterstitialAdShowing();
            clickyRoundWinningCount = 0;
            HideIndicatorDotOnLosingTheRound();
            totalPlayedCount = totalPlayedCount + 1;
            totalLoseCount = totalLoseCount + 1;
            DecrementOneStaminaVirtualCurrency();
            roundLosingCount = roundLosingCount + 1;
            Round_Lose_Popup_Board.SetActive(true);
            PlayStaminaLoseSound();
        }

        if (DiceDotCount == 3)
        {
            interstitialAdShowingCount = interstitialAdShowingCount + 1;
            InterstitialAdShowing();
            clickyRoundWinningCount = 0;
            HideIndicatorDotOnLosingTheRound();
            totalPlayedCount = totalPlayedCount + 1;
            totalLoseCount = totalLoseCount + 1;
            DecrementOneStaminaVirtualCurrency();
            roundLosingCount = roundLosingCount + 1;
            Round_Lose_Popup_Board.SetActive(true);
            PlayStaminaLoseSound();
        }

        if (DiceDotCount == 4)
        {
            interstitialAdShowingCount = 5;
            clickyRoundWinningCount = clickyRoundWinningCount + 1;
            CheckClickyRoundWinningCount();
            totalPlayedCount = totalPlayedCount + 1;
            totalWinCount = totalWinCount + 1;
            IncrementOneCoinVirtualCurrency();
            roundWinningCount = roundWinningCount + 1;
            roundLosingCount = 0;
            Win_Show_Text.SetActive(true);
            DisplayWinShowText();
            PlayCoinWinSound();
        }

        if (DiceDotCount == 5)
        {
            interstitialAdShowingCount = 5;
            clickyRoundWinningCount = clickyRoundWinningCount + 1;
            CheckClickyRoundWinningCount();
            totalPlayedCount = totalPlayedCount + 1;
            totalWinCount = totalWinCount + 1;
            IncrementOneCoinVirtualCurrency();
            roundWinningCount = roundWinningCount + 1;
            roundLosingCount = 0;
            Win_Show_Text.SetActive(true);
            DisplayWinShowText();
            PlayCoinWinSound();
        }

        if (DiceDotCount == 6)
        {
            interstitialAdShowingCount = 5;
            clickyRoundWinningCount = clickyRoundWinningCount + 1;
            CheckClickyRoundWinningCount();
            totalPlayedCount = totalPlayedCount + 1;
            totalWinCount = totalWinCount + 1;
            IncrementOneCoinVirtualCurrency();
            roundWinningCount = roundWinningCount + 1;
            roundLosingCount = 0;
            Win_Show_Text.SetActive(true);
            DisplayWinShowText();
            PlayCoinWinSound();
        }
    }

    //increment coin by 1 function
    void IncrementOneCoinVirtualCurrency()
    {
        // Adds one unit of "CO" to the logged-in PlayFab player; the result carries the new
        // balance.
        var addPlayfabUserCoinVirtualCurrencyRequest = new AddUserVirtualCurrencyRequest
        {
            VirtualCurrency = "CO",
            Amount = 1
        };

        PlayFabClientAPI.AddUserVirtualCurrency(
                    addPlayfabUserCoinVirtualCurrencyRequest,
                    OnAddUserVirtualCurrencySuccess3,
                    OnAddUserVirtualCurrencyFailure3
             );
    }

    /// <summary>
    /// Displays the balance returned by PlayFab rather than counting locally. It then calls
    /// BonusPageScript.ShowBonusRewardedVideoAdPage after every successful coin grant.
    /// </summary>
    void OnAddUserVirtualCurrencySuccess3(ModifyUserVirtualCurrencyResult result)
    {
        coinCountText.text = string.Empty + result.Balance;
        bonusPageScript.ShowBonusRewardedVideoAdPage();
    }

    /// <summary>
    /// Failures are only printed; the round has already been counted as a win locally.
    /// </summary>
    void OnAddUserVirtualCurrencyFailure3(PlayFabError error)
    {
        print(error.Error);
    }

    //stamina decrement functions
    void DecrementOneStaminaVirtualCurrency()
    {
        // Subtracts one "ST" from the PlayFab player; the zero-balance check happens in the
        // success callback.
        PlayFab.ClientModels.SubtractUserVirtualCurrencyRequest playfabSubtractUserVirtualCurrencyRequest = new PlayFab.ClientModels.SubtractUserVirtualCurrencyRequest
        {
            VirtualCurrency = "ST",
            Amount = 1
        };

        PlayFabClientAPI.SubtractUserVirtualCurrency(playfabSubtractUserVirtualCurrencyRequest,
                    OnSubtractUserVirtualCurrencySuccess,
                    OnSubtractUserVirtualCurrencyFailure);
    }

    void OnSubtractUserVirtualCurrencySuccess(PlayFab.ClientModels.ModifyUserVirtualCurrencyResult result)
    {
        int playfabSubtractUserVirtualCurrencyAmount = result.Balance;


        staminaCountText.text = string.Empty + playfabSubtractUserVirtualCurrencyAmount;

        // A balance of 0 or below locks play: the guard covers the play buttons and Lo and Hi
        // become non-interactable. For example, starting from 1 "ST", a loss returns 0 and locks;
        // the ten-"ST" reward callback unlocks them again.
        if (playfabSubtractUserVirtualCurrencyAmount <= 0)
        {
            Guard_Play_Button.SetActive(true);
            Play_Button_Hi.interactable = false;
            Play_Button_Lo.interactable = false;
        }
    }

    /// <summary>
    /// On failure nothing is locked, whatever the server balance now is.
    /// </summary>
    void OnSubtractUserVirtualCurrencyFailure(PlayFabError error)
    {
        print(error.Error);
    }

    /// <summary>
    /// Lights the dot matching the streak length. Lower dots are already lit from earlier wins, so
    /// the row fills up cumulatively. Example: wins one to three light dots 1–3; the fourth lights
    /// dot 4, resets the streak to 0, adds one "CP" and starts the celebration coroutine.
    /// </summary>
    void CheckClickyRoundWinningCount()
    {
        if (clickyRoundWinningCount == 1)
        {
            Indicator_Dot_Image_1.SetActive(true);
        }

        if (clickyRoundWinningCount == 2)
        {
            Indicator_Dot_Image_2.SetActive(true);
        }

        if (clickyRoundWinningCount == 3)
        {
            Indicator_Dot_Image_3.SetActive(true);
        }

        if (clickyRoundWinningCount == 4)
        {
            Indicator_Dot_Image_4.SetActive(true);
            clickyRoundWinningCount = 0;
            IncrementOneClickyPointsVirtualCurrency();
            StartCoroutine(HideWinningClickyImageAfterSomeTime());

        }
    }

    IEnumerator HideWinningClickyImageAfterSomeTime()
    {
        // After 0.3 s the winning image shows for 1 s, then all dots are cleared so the next
        // streak starts from an empty row.
        yield return new WaitForSeconds(0.3f);
        Winning_Clicky_Image.SetActive(true);
        yield return new WaitForSeconds(1f);
        Winning_Clicky_Image.SetActive(false);
        HideIndicatorDotOnLosingTheRound();
    }


    void HideIndicatorDotOnLosingTheRound()
    {
        // Shared by the lose branches and the streak celebration to clear all four dots.
        Indicator_Dot_Image_1.SetActive(false);
        Indicator_Dot_Image_2.SetActive(false);
        Indicator_Dot_Image_3.SetActive(false);
        Indicator_Dot_Image_4.SetActive(false);
    }

    //save game data function
    public void SaveGameData()
    {

        // Writes only the three local totals; currency balances live on PlayFab and are not stored
        // here.
        PlayerPrefs.SetInt("TotalWinCountSave", totalWinCount);
        PlayerPrefs.SetInt("TotalLoseCountSave", totalLoseCount);
        PlayerPrefs.SetInt("TotalPlayedCountSave", totalPlayedCount);
    }

    //load game data function
    public void LoadGameData()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so on a first run all totals start at 0.
        totalWinCount = PlayerPrefs.GetInt("TotalWinCountSave");
        totalLoseCount = PlayerPrefs.GetInt("TotalLoseCountSave");
        totalPlayedCount = PlayerPrefs.GetInt("TotalPlayedCountSave");
    }

    //ui button var
    public void DeleteStatisticsButton()
    {
        // Clears the totals in memory and in PlayerPrefs. The streak counters and currency
        // balances are left as they are.
        totalWinCount = 0;
        totalLoseCount = 0;
        totalPlayedCount = 0;

        PlayerPrefs.SetInt("TotalWinCountSave", totalWinCount);
        PlayerPrefs.SetInt("TotalLoseCountSave", totalLoseCount);
        PlayerPrefs.SetInt("TotalPlayedCountSave", totalPlayedCount);
    }

    //ui button function
    public void CloseRoundLosePopupBoard()
    {
        Round_Lose_Popup_Board.SetActive(false);
    }

    void DisplayWinShowText()
    {
        winShowText.text = "Win";
    }

    //display text function
    void DisplayText()
    {
        // Shows the face value as soon as a trigger is entered, before the round is scored.
        text.text = string.Empty + DiceDotCount;
    }

    //display total win count text
    void DisplayTotalWinCountText()
    {
        totalWinCountText.text = string.Empty + totalWinCount;
    }

    //display total lose count text
    void DisplayTotalLoseCountText()
    {
        totalLoseCountText.text = string.Empty + totalLoseCount;
    }

    //display total played count text
    void DisplayTotalPlayedCountText()
    {
        totalPlayedCountText.text = string.Empty + totalPlayedCount;
    }

    //sound play var
    void PlayDiceDropSound1()
    {
        ado.PlayOneShot(dice_Drop_Sound_1);
    }

    void PlayDiceDropSound2()
    {
        ado.PlayOneShot(dice_Drop_Sound_2);
    }

    void PlayDiceDropSound3()
    {
        ado.PlayOneShot(dice_Drop_Sound_3);
    }

    void PlayDiceDropSound4()
    {
        ado.PlayOneShot(dice_Drop_Sound_4);
    }

    void PlayDiceDropSound5()
    {
        ado.PlayOneShot(dice_Drop_Sound_5);
    }

    void PlayDiceDropSound6()
    {
        ado.PlayOneShot(dice_Drop_Sound_6);
    }

    public void PlayCoinWinSound()
    {
        ado.PlayOneShot(Coin_Win_Sound);
    }

    public void PlayStaminaLoseSound()
    {
        ado.PlayOneShot(Stamina_Lose_Sound);
    }

    public void PlayReceivedStaminaSound()
    {
        ado.PlayOneShot(Received_Stamina_Sound);
    }

    void BackButtonPress()
    {
        // Escape, which Unity also reports for the Android back button, opens the exit
        // confirmation page; Update polls it every frame.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Exit_Game_Page.SetActive(true);
        }
    }


    public void CloseGameQuitPageButton()
    {
        Exit_Game_Page.SetActive(false);
    }

    public void QuitGameButton()
    {
        // Application.Quit has no effect inside the editor.
        Application.Quit();
    }

    public void OpenStaminaRewardPageButton()
    {
        Stamina_Reward_Page.SetActive(true);
    }

    public void CloseStaminaRewardPageButton()
    {
        Stamina_Reward_Page.SetActive(false);
    }

    public void PlayAdsButton()
    {
        // Shows the rewarded video only when Tapdaq reports it ready for this tag. Otherwise it
        // requests another load and leaves the button usable so the player can retry.
        if (Tapdaq.AdManager.IsRewardedVideoReadyWithTag("rewarded-video-ad"))
        {
            Tapdaq.AdManager.ShowRewardVideo("rewarded-video-ad");
        }
        else
        {
            Tapdaq.AdManager.LoadRewardedVideoWithTag("rewarded-video-ad");
            Play_Ads_Button.interactable = true;
        }
    }

    public void CloseStaminaRewardFailedPageOkButton()
    {
        Stamina_Reward_Failed_Page.SetActive(false);
    }

    void OnEnable()
    {
        // TDCallbacks events are reached through the type and so are static. OnDisable removes the
        // same handlers so a disabled or destroyed controller stops receiving ad events after a
        // scene change.
        TDCallbacks.RewardVideoValidated += OnRewardVideoValidated;
        TDCallbacks.AdAvailable += OnAdAvailable;
        TDCallbacks.AdNotAvailable += OnAdNotAvailable;
        TDCallbacks.AdWillDisplay += OnAdWillDisplay;
    }

    void OnDisable()
    {
        TDCallbacks.RewardVideoValidated -= OnRewardVideoValidated;
        TDCallbacks.AdAvailable -= OnAdAvailable;
        TDCallbacks.AdNotAvailable -= OnAdNotAvailable;
        TDCallbacks.AdWillDisplay -= OnAdWillDisplay;
    }

    void OnRewardVideoValidated(TDVideoReward videoReward)
    {
        //RewardVideoValidated is true -- show sucess; false -- show fail 

        if (videoReward.Tag == "rewarded-video-ad")
        {
            // The reward is granted only for a validated video with the rewarded tag: ten "ST" are
            // added and the play controls are shown again. An invalid reward opens the failure
            // page and grants nothing.
            if (videoReward.RewardValid)
            {
                IncrementTenStaminaVirtualCurrency();
                PlayButton_Enable_Disable.SetActive(true);
            }

            else
            {
                Stamina_Reward_Failed_Page.SetActive(true);
            }
        }

    }

    void OnAdAvailable(TDAdEvent e)
    {
        // Availability and non-availability both leave the ad button interactable, and only
        // REWARD_AD events with the rewarded tag are handled.
        if (e.adType == "REWARD_AD" && e.tag == "rewarded-video-ad")
        {
            Play_Ads_Button.interactable = true;
        }
    }

    void OnAdNotAvailable(TDAdEvent e)
    {
        if (e.adType == "REWARD_AD" && e.tag == "rewarded-video-ad")
        {
            Play_Ads_Button.interactable = true;
        }
    }

    void OnAdWillDisplay(TDAdEvent e)
    {
     if (e.adType == "REWARD_AD" && e.tag == "rewarded-video-ad")
        {
            // Closes the offer page as the rewarded video starts.
            Stamina_Reward_Page.SetActive(false);
        }
    }



    public void ClaimStaminaButton()
    {
        Stamina_Reward_Page.SetActive(false);
        
    }

    //increment TEN STAMINA VARIABLE function
    void IncrementTenStaminaVirtualCurrency()
    {
        // Adds ten "ST" in one call; the guard and the Lo and Hi buttons are unlocked only when
        // PlayFab confirms the grant.
        var addPlayfabUserVirtualCurrencyRequest = new AddUserVirtualCurrencyRequest
        {
            VirtualCurrency = "ST",
            Amount = 10
        };

        PlayFabClientAPI.AddUserVirtualCurrency(
                    addPlayfabUserVirtualCurrencyRequest,
                    OnAddUserVirtualCurrencySuccess2,
                    OnAddUserVirtualCurrencyFailure2
             );
    }

    void OnAddUserVirtualCurrencySuccess2(ModifyUserVirtualCurrencyResult result)
    {
        staminaCountText.text = string.Empty + result.Balance;
        Guard_Play_Button.SetActive(false);
        Play_Button_Hi.interactable = true;
        Play_Button_Lo.interactable = true; 
    }

    void OnAddUserVirtualCurrencyFailure2(PlayFabError error)
    {
        print(error.Error);
    }

    //increment ONE CLICKY POINT VARIABLE function
    void IncrementOneClickyPointsVirtualCurrency()
    {
        // Adds one "CP" when a four-win streak completes.
        var addPlayfabUserVirtualCurrencyRequest = new AddUserVirtualCurrencyRequest
        {
            VirtualCurrency = "CP",
            Amount = 1
        };

        PlayFabClientAPI.AddUserVirtualCurrency(
                    addPlayfabUserVirtualCurrencyRequest,
                    OnAddUserVirtualCurrencySuccess,
                    OnAddUserVirtualCurrencyFailure
             );
    }

    void OnAddUserVirtualCurrencySuccess(ModifyUserVirtualCurrencyResult result)
    {
        // Holds the new "CP" balance until the coroutine writes it to both texts, one second after
        // PlayFab replies.
        clickyPointsHolder = result.Balance;
        StartCoroutine(IncrementClickyPointsTextShowingWait());
    }

    IEnumerator IncrementClickyPointsTextShowingWait()
    {
        yield return new WaitForSeconds(1f);
        clickyPointCountText.text = string.Empty + clickyPointsHolder;
        clickyPointsRemainingCountText.text = string.Empty + clickyPointsHolder;
        // Cleared after use; the next grant fills it again from its own result.
        clickyPointsHolder = 0;
    }

    void OnAddUserVirtualCurrencyFailure(PlayFabError error)
    {
        print(error.Error);
    }

    //get virtual currency from playfab cloud on start
    void RetrieveUserGamePointsDataFromPlayDatabaseOnStart()
    {
        // Fetches the inventory, whose VirtualCurrency dictionary holds every balance read in the
        // success handler.
        var playfabGetUserInventoryRequest = new GetUserInventoryRequest();


        PlayFabClientAPI.GetUserInventory(
                playfabGetUserInventoryRequest,
                OnGetUserInventorySuccess,
                OnGetUserInventoryFailure
            );
    }

    void OnGetUserInventorySuccess(GetUserInventoryResult result)
    {
        // The dictionary indexer throws when a code is absent. The player's VirtualCurrency must
        // contain "CO", "ST", "CP", "SO" and "AO", or the handler stops at the first missing code.
        coinCount = coins = result.VirtualCurrency["CO"];
        int virtualCurrencyStaminaValue = result.VirtualCurrency["ST"];
        int virtualCurrencyClickyPointsValue = result.VirtualCurrency["CP"];

        fentatecOffersCompletedCount = result.VirtualCurrency["SO"];
        affiliateOffersCompletedCount = result.VirtualCurrency["AO"];
        
        //update coin count
        coinCountText.text = string.Empty + coins;


        //update stamina count
        staminaCountText.text = string.Empty + virtualCurrencyStaminaValue;

        //update clicky points count
        clickyPointCountText.text = string.Empty + virtualCurrencyClickyPointsValue;
        clickyPointsRemainingCountText.text = string.Empty + virtualCurrencyClickyPointsValue;

        // Applies the same zero-or-below lock as a losing throw, so a player who opens the scene
        // without "ST" cannot throw until rewarded.
        if (virtualCurrencyStaminaValue <= 0)
        {
            Guard_Play_Button.SetActive(true);
            Play_Button_Hi.interactable = false;
            Play_Button_Lo.interactable = false;
        }

        // coinCount keeps the fetched balance; only coins is cleared once the text has been set.
        coins = 0;
    }

    void OnGetUserInventoryFailure(PlayFabError error)
    {
        print(error.Error);
    }

    void InterstitialAdShowing()
    {
        // Shows an interstitial once the counter reaches adsShowingRate, then restarts the count.
        // Example with a rate of 3: losses after a fresh scene take the counter to 1, 2 and 3, and
        // the third shows an ad. A win in between sets it to 5, so the next loss shows one at
        // once.
        if (interstitialAdShowingCount >= adsShowingRate)
        {
            // show an interstitial ad
            Tapdaq.AdManager.ShowInterstitial("interstitial-ad");
            interstitialAdShowingCount = 0;
        }
    }
    //ui button var
    public void GoToHelpPageButton()
    {
        SceneManager.LoadScene("HelpScene");
    }

    IEnumerator PlayButtonsShowingWaitOnStart()
    {
        // Hides the controls itself, so they stay hidden for two seconds after Start whatever
        // their state in the scene.
        PlayButton_Enable_Disable.SetActive(false);
        yield return new WaitForSeconds(2f);
        PlayButton_Enable_Disable.SetActive(true);
    }

}
