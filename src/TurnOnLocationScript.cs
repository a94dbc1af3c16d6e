/*
 * Keeps a prompt page visible while the device reports location services turned off, checking
 * every two seconds. It offers to open the Android location settings or to return home.
 */
using DeadMosquito.AndroidGoodies;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TurnOnLocationScript : MonoBehaviour
{
    public GameObject Turn_On_Location_Page;

    void Start()
    {        
        Turn_On_Location_Page.SetActive(false);
        TurnOnLocationCheck();
    }

    void Update()
    {
        
    }

    public void TurnOnLocationCheck()
    {
        // Rescheduling comes first, so the check keeps repeating every two seconds without any
        // other caller.
        Invoke("TurnOnLocationCheck", 2.0f);

        if (!Input.location.isEnabledByUser)
        {
            Turn_On_Location_Page.SetActive(true);
        }
        else
        {
            Turn_On_Location_Page.SetActive(false);
        }
    }

    public void CancelButton()
    {
        SceneManager.LoadScene("HomeScene");
    }

    public void OkButton()
    {
        AGSettings.OpenSettingsScreen("android.settings.LOCATION_SOURCE_SETTINGS");
    }
}
