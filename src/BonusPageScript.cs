/*
 * Offers a bonus page with a rewarded video ad. IncrementBonusPageCount raises a counter persisted
 * in PlayerPrefs, and ShowBonusRewardedVideoAdPage opens the page once that counter reaches
 * Show_RVA_Bonus_Page. The watch button shows the tagged ad if it is ready, or requests a load and
 * disables itself until a Tapdaq callback re-enables it. A click on the ad resets the counter,
 * shows please-wait for four seconds, closes the page, and adds 50 "CO" currency through PlayFab.
 * The returned balance is written to DiceController's coin text. Cancelling the page also resets
 * the counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Tapdaq;
using PlayFab;
using PlayFab.ClientModels;

public class BonusPageScript : MonoBehaviour
{
    public Button Watch_Bonus_Rewarded_Video_Ad_Button;
    public Button Close_Bonus_Rewarded_Video_Ad_PageButton;
    public GameObject Bonus_Rewarded_Video_Ad_page;
    public GameObject Failed_To_Complete_Bonus_Steps_Page;
    public GameObject Please_Wait_Page;
    public GameObject Bonus_Cancel_Page;
    /// <summary>
    /// Found once in Awake and used after the currency grant to show the new balance and play the
    /// coin sound.
    /// </summary>
    DiceController diceController;

    /// <summary>
    /// Threshold compared with the saved counter: with 5, the page opens once the count reaches 5.
    /// </summary>
    public int Show_RVA_Bonus_Page;
    public int Show;
    public int bonusPageCount;

    void Awake()
    {
        diceController = FindObjectOfType<DiceController>();
    }

    void Start()
    {
        Bonus_Cancel_Page.SetActive(false);
        Please_Wait_Page.SetActive(false);
        Failed_To_Complete_Bonus_Steps_Page.SetActive(false);
        Bonus_Rewarded_Video_Ad_page.SetActive(false);
        AdManager.Init();
    }

    void Update()
    {
        
    }


    public void IncrementBonusPageCount()
    {
        bonusPageCount++;
        // Each increment is written to PlayerPrefs at once, so the count carries over between
        // sessions.
        PlayerPrefs.SetInt("BonusPageCountKey", bonusPageCount);
    }

    private void SetZeroBonusPageCount()
    {
        bonusPageCount = 0;
        PlayerPrefs.SetInt("BonusPageCountKey", bonusPageCount);
    }

    public void ShowBonusRewardedVideoAdPage()
    {
        // The in-memory value is replaced from PlayerPrefs, where GetInt gives 0 if nothing has
        // been saved yet.
        bonusPageCount = PlayerPrefs.GetInt("BonusPageCountKey");
        if (bonusPageCount >= Show_RVA_Bonus_Page)
        {
            Destroy(GameObject.FindWithTag("Cube"));
            Bonus_Rewarded_Video_Ad_page.SetActive(true);
        }
    }

    public void ShowBonusCancelPageButton()
    {
        Bonus_Cancel_Page.SetActive(true);
    }

    public void YesCancelBonusRewardedVideoAdPageButton()
    {
        // Confirming the cancel resets the count, so the page stays closed until the threshold is
        // reached again.
        SetZeroBonusPageCount();
        Bonus_Rewarded_Video_Ad_page.SetActive(false);
        Bonus_Cancel_Page.SetActive(false);
    }

    public void NoHideBonusCancelPageButton()
    {
        Bonus_Cancel_Page.SetActive(false);
    }

    public void WatchBonusRewardedVideoAdButton()
    {
        // The same tag is used here, in the load request and in every callback filter, and it must
        // stay identical in all of them.
        if (AdManager.IsRewardedVideoReadyWithTag("bonus-rewarded-video-ad"))
        {
            AdManager.ShowRewardVideo("bonus-rewarded-video-ad");
        }
        else
        {
            AdManager.LoadRewardedVideoWithTag("bonus-rewarded-video-ad");
            // The button stays disabled until OnAdAvailable, OnAdNotAvailable or OnAdWillDisplay
            // re-enables it for this tag.
            Watch_Bonus_Rewarded_Video_Ad_Button.interactable = false;
        }
    }

    public void HideFailedToCompleteBonusStepsPageButton()
    {
        Failed_To_Complete_Bonus_Steps_Page.SetActive(false);
    }

    private void OnEnable()
    {
        // Handlers are added in OnEnable and removed in OnDisable, so the static Tapdaq events do
        // not call into this component while it is disabled.
        TDCallbacks.RewardVideoValidated += OnRewardVideoValidated;
        TDCallbacks.AdAvailable += OnAdAvailable;
        TDCallbacks.AdNotAvailable += OnAdNotAvailable;
        TDCallbacks.AdWillDisplay += OnAdWillDisplay;
        TDCallbacks.AdClicked += OnAdClicked;
    }

    private void OnDisable()
    {
        TDCallbacks.RewardVideoValidated -= OnRewardVideoValidated;
        TDCallbacks.AdAvailable -= OnAdAvailable;
        TDCallbacks.AdNotAvailable -= OnAdNotAvailable;
        TDCallbacks.AdWillDisplay -= OnAdWillDisplay;
        TDCallbacks.AdClicked -= OnAdClicked;
    }

    private void OnRewardVideoValidated(TDVideoReward videoReward)
    {
        // Validation events for other tags are ignored.
        if (videoReward.Tag == "bonus-rewarded-video-ad")
        {
            if (videoReward.RewardValid)
            {
                Failed_To_Complete_Bonus_Steps_Page.SetActive(true);
            }
            else
            {
                Failed_To_Complete_Bonus_Steps_Page.SetActive(true);
            }
        }
    }

    void OnAdAvailable(TDAdEvent e)
    {
        // The filter on both ad type and tag keeps other ad placements from changing this button.
        if (e.adType == "REWARD_AD" && e.tag == "bonus-rewarded-video-ad")
        {
            Watch_Bonus_Rewarded_Video_Ad_Button.interactable = true;
        }
    }

    void OnAdNotAvailable(TDAdEvent e)
    {
        if (e.adType == "REWARD_AD" && e.tag == "bonus-rewarded-video-ad")
        {
            // The button is re-enabled even when no ad is available, so the user can press it
            // again to retry the load.
            Watch_Bonus_Rewarded_Video_Ad_Button.interactable = true;
        }
    }

    void OnAdWillDisplay(TDAdEvent e)
    {
        if (e.adType == "REWARD_AD" && e.tag == "bonus-rewarded-video-ad")
        {
            Watch_Bonus_Rewarded_Video_Ad_Button.interactable = true;
        }
    }

    void OnAdClicked(TDAdEvent e)
    {
        // The currency grant is started from the click event, not from reward validation.
        if (e.adType == "REWARD_AD" && e.tag == "bonus-rewarded-video-ad")
        {
            StartCoroutine(AfterClickingBonusRewardedVideoAdFunction());
        }
    }

    IEnumerator AfterClickingBonusRewardedVideoAdFunction()
    {
        // The counter is reset before the wait, so the page cannot reopen during the four seconds.
        SetZeroBonusPageCount();
        Failed_To_Complete_Bonus_Steps_Page.SetActive(false);
        Please_Wait_Page.SetActive(true);
        yield return new WaitForSeconds(4f);
        Please_Wait_Page.SetActive(false);
        Bonus_Rewarded_Video_Ad_page.SetActive(false);
        AddUserVirtualCurrencyRequest request = new AddUserVirtualCurrencyRequest()
        {
            VirtualCurrency = "CO",
            Amount = 50
        };

        PlayFabClientAPI.AddUserVirtualCurrency(request, OnAddUserVirtualCurrencySuccess4, OnAddUserVirtualCurrencyFailure4);
    }
    void OnAddUserVirtualCurrencySuccess4(ModifyUserVirtualCurrencyResult result)
    {
        // The text shows the balance returned by the server rather than adding 50 locally.
        diceController.coinCountText.text = "" + result.Balance;
        diceController.PlayCoinWinSound();
    }

    void OnAddUserVirtualCurrencyFailure4(PlayFabError error)
    {
        print(error.Error);
    }
}
