/*
 * Throws a grenade with one impulse when it spawns, and replaces it with an explosion on its first
 * collision.
 */
using UnityEngine;

public class Grenade : MonoBehaviour {

    private GameObject explosionClone;
    public GameObject explosionPrefab;

    public float throwHeight;
    public float throwWeight;

    void Start()
    {

        // Relative force uses the grenade's local axes: throwHeight up and throwWeight forward.
        GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, throwHeight, throwWeight), ForceMode.Impulse);
    }



    void Update()
    {
	
    }

    void OnCollisionEnter(Collision col)
    {
        Debug.Log("Grenade Hit");
        explosionClone = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
        Destroy(gameObject);
    }


}
