using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HowDoIGetPaidScript : MonoBehaviour
{
    public GameObject How_Do_I_Get_Paid_Page;

    public HowDoIGetPaidScript()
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
    /// Button handler; it hides the page only, and the page keeps its state for the next time it
    /// opens.
    /// </summary>
    public void CloseHowDoIGetPaidPageButton()
    {
        How_Do_I_Get_Paid_Page.SetActive(false);
    }
}
