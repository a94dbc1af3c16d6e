using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Exit hook for the no-connection screen; it only quits the application.
/// </summary>
public class ExitFromGameDueToNoConnection : MonoBehaviour
{
    public ExitFromGameDueToNoConnection()
    {
    }

    // Use this for initialization
    void Start ()
    {		
	}

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void ExitFromGame()
    {
        // Application.Quit is ignored inside the Unity editor, so test exits in a build.
        Application.Quit();
    }
}
