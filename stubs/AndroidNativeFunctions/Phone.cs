// Stand-in for the phone that the game runs on: one state that the phone plug-ins and Input.location
// read, and that the host's user sets (rooted, installed apps, granted permissions, location).
using System.Collections.Generic;

public static class Phone
{
    public static string packageName = "com.example.diceroll";
    public static bool rooted;
    public static bool locationEnabled;
    public static float latitude;
    public static float longitude;
    public static readonly HashSet<string> installedPackages = new HashSet<string>();
    public static readonly HashSet<string> grantedPermissions = new HashSet<string>();

    internal static void Reset()
    {
        rooted = false;
        locationEnabled = true;
        latitude = longitude = 0;
        installedPackages.Clear();
        grantedPermissions.Clear();
    }

    public static void Install(string package)
    {
        installedPackages.Add(package);
    }

    public static void Grant(string permission)
    {
        grantedPermissions.Add(permission);
    }
}
