using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HowToPlayPageScript : MonoBehaviour
{
    public GameObject How_To_Play_Page;

    public HowToPlayPageScript()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void CloseHowToPlayPageButton()
    {
        // Button handler; it hides the page without destroying it, so it can be shown again.
        How_To_Play_Page.SetActive(false);
    }
}
