/*
 * Calls HitByCar on the parent's CharacterHealth when a "Vehicle" collider whose parent is tagged
 * "Player" enters this trigger.
 */
using UnityEngine;

public class PreHitCollider : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider col) {
		

		if (col.transform.tag == "Vehicle" && col.transform.parent.tag == "Player") {
			transform.parent.gameObject.GetComponent<CharacterHealth>().HitByCar();
			Debug.Log("vehicle hit");
		}
	}
}
