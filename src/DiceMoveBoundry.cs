/*
 * Keeps the rigidbody inside an axis-aligned box by clamping its position to the min/max bounds
 * every physics step.
 */
using UnityEngine;

public class DiceMoveBoundry : MonoBehaviour
{
	private Rigidbody rb;
	public float xMin , xMax, yMin, yMax, zMin, zMax;

	void Start ()
	{
		rb = GetComponent<Rigidbody> ();
	}

	void FixedUpdate ()
	{	
		rb.position = new Vector3
		(
		   Mathf.Clamp (rb.position.x, xMin, xMax), 
			Mathf.Clamp (rb.position.y, yMin, yMax), 
			Mathf.Clamp (rb.position.z, zMin, zMax)
		);
	}
}
