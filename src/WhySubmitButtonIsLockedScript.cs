using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WhySubmitButtonIsLockedScript : MonoBehaviour
{
    public GameObject Why_Submit_Button_Is_Locked_Page;

    public WhySubmitButtonIsLockedScript()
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

    public void CloseWhySubmitButtonIsLockedPage()
    {
        // Button handler; it deactivates the locked-submit explanation page and changes nothing
        // else.
        Why_Submit_Button_Is_Locked_Page.SetActive(false);
    }
}
