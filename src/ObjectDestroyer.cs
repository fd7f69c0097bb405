using UnityEngine;

public class ObjectDestroyer : MonoBehaviour {

	public float timeToDestroy;

	// Use this for initialization
	void Start () {
		// Destroys this object timeToDestroy seconds after Start, in scaled game time.
		Invoke ("DestroyObject", timeToDestroy);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void DestroyObject(){
	
	Destroy (gameObject);
	
	}

}
