using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverviewPageScript : MonoBehaviour
{
    public GameObject Game_Overview_Page;

    public GameOverviewPageScript()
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

    /// <summary>
    /// Button handler; it only hides the page, leaving the object and its state intact.
    /// </summary>
    public void CloseGameOverviewPageButton()
    {
        Game_Overview_Page.SetActive(false);
    }
}
