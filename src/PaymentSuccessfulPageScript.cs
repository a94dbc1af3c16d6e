/*
 * Sends the player back to "HomeScene" when the OK button handler runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PaymentSuccessfulPageScript : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void OkButton()
    {
        SceneManager.LoadScene("HomeScene");
    }
}
