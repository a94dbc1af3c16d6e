/*
 * Runs the help screen. On start it initializes Tapdaq, hides the banner and hides all six help
 * pages. Each Open button then shows one page, and the back button returns to the home scene. The
 * per-page scripts in this program, such as HowToPlayPageScript, have the matching Close buttons,
 * which each deactivate only their own page.
 */
using UnityEngine;
using Tapdaq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HelpSceneScript : MonoBehaviour
{
    public GameObject Game_Overview_Page;
    public GameObject How_To_Play_Page;
    public GameObject How_To_Get_More_Stamina_Page;
    public GameObject When_Will_I_Get_Paid_Page;
    public GameObject How_Do_I_Get_Paid_Page;
    public GameObject Why_Submit_Button_Is_Locked_Page;

    public HelpSceneScript()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // The banner is hidden here; HomeSceneScript shows it again at the top when the home scene
        // starts.
        AdManager.Init();
        AdManager.HideBanner();

        // All pages start hidden so the scene opens on its menu. Opening one page does not close
        // another, so several can be active at once.
        Game_Overview_Page.SetActive(false);
        How_To_Play_Page.SetActive(false);

        How_To_Get_More_Stamina_Page.SetActive(false);

        When_Will_I_Get_Paid_Page.SetActive(false);
        How_Do_I_Get_Paid_Page.SetActive(false);
        Why_Submit_Button_Is_Locked_Page.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void GoBackToHomeScene()
    {
        // The scene is loaded by name, so "HomeScene" must be included in the build settings.
        SceneManager.LoadScene("HomeScene");
    }

    public void OpenGameOverviewPageButton()
    {
        Game_Overview_Page.SetActive(true);
    }

    public void OpenHowToPlayPageButton()
    {
        How_To_Play_Page.SetActive(true);
    }

    public void OpenHowToGetMoreStaminaPageButton()
    {
        How_To_Get_More_Stamina_Page.SetActive(true);
    }

    public void OpenWhenWillIGetPaidPageButton()
    {
        When_Will_I_Get_Paid_Page.SetActive(true);
    }

    public void OpenHowDoIGetPaidPageButton()
    {
        How_Do_I_Get_Paid_Page.SetActive(true);
    }

    public void OpenWhySubmitButtonIsLockedPage()
    {
        Why_Submit_Button_Is_Locked_Page.SetActive(true);
    }
}
