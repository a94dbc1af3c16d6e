/*
 * Gives a newly spawned die a random orientation and spin and caps its angular velocity at 40. It
 * also sets the global gravity to -270 on y.
 */
using UnityEngine;

public class DiceRotater : MonoBehaviour
{
	private Rigidbody rb;

	void Start ()
	{
		rb = GetComponent<Rigidbody> ();
		rb.MoveRotation(Quaternion.Euler(Random.Range(-180,180), Random.Range(-180,180), Random.Range(-180,180)));
		rb.angularVelocity = new Vector3(Random.Range(-180,180), Random.Range(-180,180), Random.Range(-180,180));
		rb.maxAngularVelocity = 40;
        Physics.gravity = new Vector3(0, -270, 0);
	}

	void Update(){
		
	}

	void FixedUpdate ()
	{
		
	}
}
