// Stand-in for the Android native functions plug-in: the store, mail, root and installed-app checks,
// answered from the phone stand-in (Phone).
public static class AndroidNativeFunctions
{
    public static void OpenGooglePlay(string packageName)
    {
        UnityEngine.Runtime.OpenApp("the store page of " + packageName);
    }

    public static void SendEmail(string subject, string message, string to)
    {
        UnityEngine.Runtime.OpenApp("a mail to " + to);
    }

    public static bool isDeviceRooted()
    {
        return Phone.rooted;
    }

    public static bool isInstalledApp(string packageName)
    {
        return Phone.installedPackages.Contains(packageName);
    }
}
