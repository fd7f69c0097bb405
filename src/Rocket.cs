/*
 * Fires a rocket along its local plus z axis with a single impulse when it starts. On its first
 * collision it spawns an explosion and destroys itself.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {
	
	public GameObject explosionPrefab;
	private GameObject explosionClone;
	
	public float throwHeight;
	public float throwWeight = 2000;
	
	// Use this for initialization
	void Start () {
		
		GetComponent<Rigidbody>().AddRelativeForce (new Vector3(0,0,throwWeight), ForceMode.Impulse);
		
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	void OnCollisionEnter (Collision col) {

		explosionClone = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;

		Destroy (gameObject);
		
	}
}
