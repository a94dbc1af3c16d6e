/*
 * Drives the payout scene's entry menu. It starts on Payout_Page with both region pages hidden,
 * swaps to the worldwide or India page on request, and returns to "HomeScene" from either close
 * handler.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Tapdaq;

public class PayoutSceneScript : MonoBehaviour
{
    [Header("-- Game object for Payout Page --")]
    public GameObject Payout_Page;
    public GameObject Worldwide_Payout_Page;
    public GameObject India_Payout_Page;

    [Header("-- Game Object --")]
    public GameObject Paytm_Notice_Page;

    void Start()
    {
        // Tapdaq's AdManager is initialised and then the banner is hidden, so no banner ad covers
        // the payout pages.
        AdManager.Init();
        AdManager.HideBanner();
        Payout_Page.SetActive(true);
        Worldwide_Payout_Page.SetActive(false);
        India_Payout_Page.SetActive(false);
    }

    public void WorldwideButton()
    {
        // The region page is shown before the chooser is hidden, so one page stays active
        // throughout.
        Worldwide_Payout_Page.SetActive(true);
        Payout_Page.SetActive(false);
    }

    public void IndiaButton()
    {
        India_Payout_Page.SetActive(true);
        Payout_Page.SetActive(false);
    }

    public void ClosePaytmNoticePageButton()
    {
        SceneManager.LoadScene("HomeScene");
    }

    public void ClosePayoutPageButton()
    {
        SceneManager.LoadScene("HomeScene");
    }
}
