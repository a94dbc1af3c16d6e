/*
 * Shows a page asking for the fine location permission whenever it is not granted, rechecks every
 * 2 seconds, and offers a button into this app's system settings.
 */
using UnityEngine;
using DeadMosquito.AndroidGoodies;

public class EnableRequiredPermissionsScript : MonoBehaviour
{
    public GameObject Enable_Required_Permissions_Page;

    public EnableRequiredPermissionsScript()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        Enable_Required_Permissions_Page.SetActive(false);
        EnableRequiredPermissionsCheck();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void EnableRequiredPermissionsCheck()
    {
        // The next check is scheduled before this one runs, so polling repeats every 2 seconds and
        // hides the page again as soon as the permission is granted.
        Invoke("EnableRequiredPermissionsCheck", 2);

        if (AGPermissions.IsPermissionGranted("android.permission.ACCESS_FINE_LOCATION") == false)
        {
            Enable_Required_Permissions_Page.SetActive(true);
        }
        else
        {
            Enable_Required_Permissions_Page.SetActive(false);
        }
    }

    public void GoToSettingsButton()
    {
        AGSettings.OpenApplicationDetailsSettings(AGDeviceInfo.GetApplicationPackage());
    }
}
