/*
 * Turns physics on for this object only within 50 units of the player. Closer than that, the box
 * collider is enabled and the rigidbody is simulated. Farther away, the collider is disabled and
 * the rigidbody is made kinematic, and this is checked every physics step.
 */
using UnityEngine;

public class RigidbodyActivator : MonoBehaviour {

	public GameObject player;
	 
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		
		float distance = Vector3.Distance(transform.position,player.transform.position);
		
		if(distance < 50){
			
			if (GetComponent<BoxCollider>())
			{ GetComponent<BoxCollider>().enabled = true; }

			if(GetComponent<Rigidbody>())
			{ GetComponent<Rigidbody>().isKinematic = false; }

		} else {
			
			if(GetComponent<BoxCollider>())
			{ GetComponent<BoxCollider>().enabled = false; }
			
			if(GetComponent<Rigidbody>())
			{ GetComponent<Rigidbody>().isKinematic = true; }

		}
	}
}
