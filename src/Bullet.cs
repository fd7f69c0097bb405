/*
 * Moves a projectile and resolves what it hits. Start pushes it once along its local forward axis
 * with an impulse of throwWeight. On each trigger contact, the tag of the struck object decides
 * the outcome. Players take damage and get a blood effect. Characters simply stop the bullet.
 * Vehicles and helicopters pass damage to a VehicleScript on a parent object.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	public float throwHeight;
	public float throwWeight;
	public GameObject bulletOriginator;
	GameObject bloodClone;
	public GameObject bloodPrefab;
	GameObject vehicleHitEffectClone;
	public GameObject vehicleHitEffectPrefab;
	// Use this for initialization
	void Start () {
		GetComponent<Rigidbody> ().AddRelativeForce (new Vector3(0f, 0f, throwWeight), ForceMode.Impulse);
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnTriggerEnter(Collider col) {
		if (col.transform.tag == "Player") {
			// Only the capsule collider counts as a body hit; other player colliders let the
			// bullet pass through untouched.
			if (col.GetType() == typeof(CapsuleCollider)) {
                col.gameObject.GetComponent<DonePlayerHealth>().TakeDamage("Bullet", bulletOriginator);
				bloodClone = Instantiate(bloodPrefab, transform.position, transform.rotation) as GameObject;
				UnityEngine.GameObject.Destroy(gameObject);

            }
		}
        else if (col.transform.tag == "Character")
        {
            if (col.GetType() == typeof(CapsuleCollider))
            {
                UnityEngine.GameObject.Destroy(gameObject);
            }
        }
        else if (col.transform.tag == "Vehicle" || col.transform.tag == "Helicopter") {

			// If the parent carries none of these tags, nothing is damaged, but the bullet is
			// still destroyed below.
			if (col.transform.parent.tag == "Vehicle" || col.transform.parent.tag == "Player" || col.transform.parent.tag == "Helicopter") {


				GameObject vehicleCol = col.transform.parent.gameObject;
				if (col.transform.parent.tag == "Helicopter") {
					// For helicopters, the VehicleScript sits on the grandparent, one level above
					// the tagged parent.
					if (col.transform.parent.transform.parent.gameObject.GetComponent<VehicleScript> ()) {
						col.transform.parent.transform.parent.gameObject.GetComponent<VehicleScript> ().Damage ("Bullet",transform.position);
					}
					// The effect appears at the point on this bullet's bounds nearest the struck
					// collider's origin.
					Vector3 closestPoint=GetComponent<Collider>().ClosestPointOnBounds(col.transform.position);
					vehicleHitEffectClone = Instantiate (vehicleHitEffectPrefab,closestPoint, Quaternion.identity) as GameObject;
				} else {

					// Instantiate appends "(Clone)" to spawned names, so this matches enemy
					// bullets spawned from that prefab.
					if (gameObject.name == "EnemyBullet(Clone)") {
						if (vehicleCol.GetComponent<VehicleScript> ()) {
					
							vehicleCol.GetComponent<VehicleScript> ().Damage ("EnemyBullet", transform.position);
						}
						Vector3 closestPoint = GetComponent<Collider> ().ClosestPointOnBounds (col.transform.position);
						vehicleHitEffectClone = Instantiate (vehicleHitEffectPrefab, closestPoint, Quaternion.identity) as GameObject;
					} else {
						if (vehicleCol.GetComponent<VehicleScript> ()) {
							vehicleCol.GetComponent<VehicleScript> ().Damage ("Bullet", transform.position);
						}
					}
				}

			}


			// Any vehicle or helicopter contact ends the bullet, whether or not damage was
			// applied.
			UnityEngine.GameObject.Destroy (gameObject);

		}
	}
}
