using UnityEngine;

/// <summary>
/// Attached to the exit button of the scene that RootedDeviceCheck loads.
/// </summary>
public class ExitFromGameDueToDeviceIsRooted : MonoBehaviour {
    //this script is attached with ExitButton game object and it is placed inside RootedDeviceScene scene

    // Use this for initialization
    void Start () {		
	}
	
	// Update is called once per frame
	void Update () {		
	}

    public void ExitFromGame()
    {
        // Application.Quit is ignored in the Unity Editor; only a built player closes.
        Application.Quit();
    }
}
