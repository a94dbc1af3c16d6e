using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WhenWillIGetPaidScript : MonoBehaviour
{
    public GameObject When_Will_I_Get_Paid_Page;

    public WhenWillIGetPaidScript()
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

    public void CloseWhenWillIGetPaidPageButton()
    {
        // Button handler; it hides the page only, leaving the object ready to be reopened.
        When_Will_I_Get_Paid_Page.SetActive(false);
    }
}
