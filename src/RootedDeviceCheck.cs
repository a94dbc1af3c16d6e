using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Placed in every scene except RootedDeviceScene.
/// </summary>
public class RootedDeviceCheck : MonoBehaviour {
    //this script is attached to every scene except RootedDeviceScene scene and this script is placed under Managers game object


	// Use this for initialization
	void Start () {		
	}
	
	// Update is called once per frame
	void Update () {

        // Checked every frame, so a device that becomes rooted during play is sent away on the
        // next frame.
        if (AndroidNativeFunctions.isDeviceRooted() == true)
        {
            // Loading the scene unloads this object, which stops the per-frame check.
            SceneManager.LoadScene("RootedDeviceScene");
        }
	}
}
