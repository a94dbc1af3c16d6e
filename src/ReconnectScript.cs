/*
 * Blocks input with a screen guard when the reconnect button is pressed, then probes a web address
 * and loads the authentication scene if more than 8000 bytes arrive, or the no-connection scene
 * otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ReconnectScript : MonoBehaviour
{
    public GameObject Screen_Guard;

    public ReconnectScript()
    {
    }

    // Use this for initialization
    void Start ()
    {
        // Kept hidden until a reconnect attempt begins.
        Screen_Guard.SetActive(false);
	}

    public void ReconncetButton()
    {
        Screen_Guard.SetActive(true);
        StartCoroutine(checkInternetConnection());
    }

    IEnumerator checkInternetConnection()
    {
        yield return new WaitForSeconds(0.1f);
        while(true)
        {
            var www = new WWW("http://google.com");
            // Waits a fixed 2.5 seconds before it also waits for the request to finish.
            yield return new WaitForSeconds(2.5f);
            yield return www;
            print(www.bytesDownloaded);

            if(www.bytesDownloaded > 8000)
            {
                print("Connected");
                // Intenet connection is found
                // Load "AuthenticationScene" Scene
                SceneManager.LoadScene("AuthenticationScene");
            }

            else
            {
                print("No connection");
                SceneManager.LoadScene("NoConnectionScene");
            }
        }
    }   
}
