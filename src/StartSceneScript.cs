/*
 * Sets a 60 fps target, then repeatedly fetches a web page and picks the next scene from how much
 * data arrived.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using PlayFab;
using PlayFab.Json;
using PlayFab.ClientModels;

public class StartSceneScript : MonoBehaviour
{
    public StartSceneScript()
    {
    }

    public void Start()
    {
        //this will set the fps of the game to 60
        Application.targetFrameRate = 60;

        StartCoroutine(checkInternetConnection());
    }

    private void Update()
    {
    }

    private IEnumerator checkInternetConnection()
    {
        yield return new WaitForSeconds(0.1f);

        // Each pass waits 2.5 s and then for the request to finish. More than 8000 bytes loads
        // AuthenticationScene; anything else loads NoConnectionScene.
        while (true)
        {
            var www = new WWW("http://google.com");

            yield return new WaitForSeconds(2.5f);
            yield return www;

            print(www.bytesDownloaded);

            if (www.bytesDownloaded > 8000)
            {
                print("Connected");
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
