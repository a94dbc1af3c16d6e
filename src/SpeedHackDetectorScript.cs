using UnityEngine;
using UnityEngine.SceneManagement;

public class SpeedHackDetectorScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void URD()
    {
        // Loads HelpScene in place of the current scene.
        SceneManager.LoadScene("HelpScene");
    }
}
