using UnityEngine;
using UnityEngine.UI;

public class InstantHelpScript : MonoBehaviour
{
    public GameObject Instant_Help_Page;

    // Start is called before the first frame update
    void Start()
    {
        Instant_Help_Page.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CloseInstantHelpPageButton()
    {
        Instant_Help_Page.SetActive(false);
    }

    public void OpenInstantHelpPageButton()
    {
        // Opening help removes one object tagged Cube, if present, before showing the page.
        Destroy(GameObject.FindWithTag("Cube"));
        Instant_Help_Page.SetActive(true);
    }
}
