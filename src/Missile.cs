/*
 * Holds a missile idle until launchMissile is set, then fires it with an impulse, shows its trail
 * and spawns a launch sound. It explodes on its first collision or eight seconds after launch,
 * whichever comes first, and removes the launch sound with it.
 */
using UnityEngine;

public class Missile : MonoBehaviour {
	
	public GameObject explosionPrefab;
	private GameObject explosionClone;

	public GameObject launchSoundPrefab;
	private GameObject launchSoundClone;
	
	public float throwHeight;
	public bool launchMissile;
	public float throwWeight = -2000;

	public GameObject missileTrail;

	private float explodeTimer;
	public bool startTimer;
	// Use this for initialization
	void Start () {
		launchMissile = false;

		// A child named "RocketTrail" must exist, or this lookup fails in Start.
		missileTrail = transform.FindChild ("RocketTrail").gameObject;

		explodeTimer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (launchMissile == true) 
		{
			Launch();
			startTimer = true;
		}
		
		if (startTimer == true) 
		{
			explodeTimer += 1 * Time.deltaTime;

		}

		if (explodeTimer > 8) 
		{
			explosionClone = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;

			if(launchSoundClone){
				Destroy (launchSoundClone);
			}

			Destroy (gameObject);
			
		}
	}
	
	void OnCollisionEnter (Collision col) {
		explosionClone = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;

		if(launchSoundClone){
			Destroy (launchSoundClone);
		}

		Destroy (gameObject);
		
	}
	
	void Launch () {
		
		// Clearing the flag first makes Update launch only once each time the flag is set.
		launchMissile = false;
		
		missileTrail.SetActive(true);
		
		// The negative throwWeight pushes the missile along its local minus z axis.
		GetComponent<Rigidbody>().AddRelativeForce (new Vector3(0,0,throwWeight), ForceMode.Impulse);

		launchSoundClone = Instantiate(launchSoundPrefab, transform.position, Quaternion.identity) as GameObject;
		
	}
}
