using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HowToGetMoreStaminaScript : MonoBehaviour
{
    public GameObject How_To_Get_More_Stamina_Page;

    public HowToGetMoreStaminaScript()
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

    public void CloseHowToGetMoreStaminaPageButton()
    {
        // Button handler; it deactivates the stamina help page and does nothing else.
        How_To_Get_More_Stamina_Page.SetActive(false);
    }
}
