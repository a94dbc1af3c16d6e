using UnityEngine;

/// <summary>
/// Holds the last known coordinates for the payout form.
/// </summary>
public class UserLocationScript : MonoBehaviour
{

    //you have to enable location (if your device is having gps) on your device in order to get the coordinates, otherwise they stay at 0

    public float latitude;
    public float longitude;

    // Use this for initialization
    void Start()
    {
        UserLocationCheck();
    }

    // Update is called once per frame
    void Update()
    {
    }


    void UserLocationCheck()
    {
        // Reschedules itself every 2 s for as long as the object exists.
        Invoke("UserLocationCheck", 2f);
        Input.location.Start();
        // lastData stays zero until the location service is running and has a fix.
        latitude = Input.location.lastData.latitude;
        longitude = Input.location.lastData.longitude;
    }
}
