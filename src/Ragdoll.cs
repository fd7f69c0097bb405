/*
 * Sets up a ragdoll when it starts by pushing every rigidbody near the bullet hit point outward
 * with an impulse. It then shows the mesh child matching characterType and removes itself after 20
 * seconds.
 */
using UnityEngine;

public class Ragdoll : MonoBehaviour {

	public RaycastHit bulletHitPoint;
	public float radius = 0.2f;
	public float power = 5;

	public string characterType;

	private Rigidbody rb;

	// Use this for initialization
	void Start () {

		// bulletHitPoint must be assigned before Start runs, for example straight after the
		// ragdoll is instantiated.
		Vector3 explosionPos = bulletHitPoint.point;

		Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
		
		foreach (Collider hit in colliders)
		{
			rb = hit.transform.GetComponent<Rigidbody>();
			
			if (rb != null){
				rb.AddExplosionForce(power, explosionPos, radius, 0.0F, ForceMode.Impulse);
			}
		}

		if (characterType == "Sheriff") {
			GameObject sheriff = transform.Find("mesh_Sheriff").gameObject;
			sheriff.SetActive (true);
		} else if (characterType == "Swat") {
			GameObject swat = transform.Find("mesh_RiotCop").gameObject;
			swat.SetActive (true);
		} else if (characterType == "Police") {
			GameObject police = transform.Find("mesh_Policeman").gameObject;
			police.SetActive (true);
		}

		// Invoke calls the parameterless Destroy below by name.
		Invoke ("Destroy", 20);
	}

	void Destroy(){

		Destroy (gameObject);

	}
}
