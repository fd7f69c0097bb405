/*
 * Each physics step enables this object's BoxCollider while the assigned player is within 10 units
 * and disables it otherwise; objects without a BoxCollider are left untouched.
 */
using UnityEngine;

public class ColliderActivator : MonoBehaviour {
    public GameObject player;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void FixedUpdate() {
        float distanceToPlayer = Vector3.Distance(transform.position, player.transform.position);
        if (distanceToPlayer < 10) {
            if (GetComponent<BoxCollider>()) {
                GetComponent<BoxCollider>().enabled = true;
            }
        } else {
            if (GetComponent<BoxCollider>()) {
                GetComponent<BoxCollider>().enabled = false;
            }
        }
    }
}
