/*
 * Polls connectivity for as long as this object runs. Each cycle requests a web page, waits 2.5
 * seconds and then for the download to finish, and loads "NoConnectionScene" when 8000 bytes or
 * fewer arrived.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InternetConnectionCheck : MonoBehaviour
{
    IEnumerator checkInternetConnection()
    {
        while (true)
        {
            WWW www = new WWW("http://google.com");
            yield return new WaitForSeconds(2.5f);
            yield return www;
            print(www.bytesDownloaded);

            if (www.bytesDownloaded > 8000)
            {
                print("Connected");
            }
            else
            {
                print("No connection");
                SceneManager.LoadScene("NoConnectionScene");
            }
            // This 15-second pause makes each cycle take at least 17.5 seconds.
            yield return new WaitForSeconds(15);
        }
    }

    void Start()
    {
        StartCoroutine(checkInternetConnection());
    }
}
