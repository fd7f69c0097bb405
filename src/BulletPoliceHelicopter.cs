using UnityEngine;

public class BulletPoliceHelicopter : MonoBehaviour {
	public float throwHeight;
	public float throwWeight;
	// Use this for initialization
	void Start () {
		GetComponent<Rigidbody> ().AddRelativeForce (new Vector3(0f, 0f, throwWeight), ForceMode.Impulse);
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnTriggerEnter(Collider col) {
		// The bullet is destroyed on touching any trigger, and deals no damage.
		UnityEngine.GameObject.Destroy (gameObject);
    }
}
