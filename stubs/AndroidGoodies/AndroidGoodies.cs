// Stand-in for the Android Goodies plug-in: permissions, the phone's settings screens and the game's
// package name, answered from the phone stand-in (Phone).
namespace DeadMosquito.AndroidGoodies
{
    public static class AGPermissions
    {
        public static bool IsPermissionGranted(string permission)
        {
            return Phone.grantedPermissions.Contains(permission);
        }
    }

    public static class AGSettings
    {
        public static void OpenApplicationDetailsSettings(string package)
        {
            UnityEngine.Runtime.OpenApp("the app settings of " + package);
        }

        public static void OpenSettingsScreen(string action)
        {
            UnityEngine.Runtime.OpenApp("the settings " + action);
        }
    }

    public static class AGDeviceInfo
    {
        public static string GetApplicationPackage()
        {
            return Phone.packageName;
        }
    }
}
