using UnityEngine;

public class DiceRollTable_DontDestroyScript : MonoBehaviour
{
    public DiceRollTable_DontDestroyScript()
    {
    }

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        // The search includes this object, so more than one result means a persistent table
        // already exists and this copy is removed.
        GameObject[] diceRollTable = GameObject.FindGameObjectsWithTag("DiceRollTable");

        if (diceRollTable.Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
