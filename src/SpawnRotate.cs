using UnityEngine;

public class SpawnRotate : MonoBehaviour
{
	private Transform tr;
	// Use this for initialization
	void Start ()
	{
		tr = GetComponent<Transform>();
	

    }
	
	// Update is called once per frame
	void Update ()
	{
			
		// A new random orientation every frame; anything copying this rotation gets the latest
		// one.
		tr.rotation = Quaternion.Euler(Random.Range(-180,180), Random.Range(-180,180), Random.Range(-180,180));
	
		
	}
	
}
