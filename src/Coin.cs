/*
 * Spins the coin 200 degrees per second about the vertical axis; when a Player-tagged collider
 * enters its trigger, it spawns a pickup sound, adds one to GameManager.coins and destroys itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
    private GameObject soundClone;
    public GameObject soundPrefab;

    // Update is called once per frame
    void Update() {
        transform.Rotate(Vector3.up * 200 * Time.deltaTime);
    }

    void OnTriggerEnter(Collider col) {
        if (col.gameObject.transform.tag == "Player") {
            soundClone = Instantiate(soundPrefab, transform.position, Quaternion.identity) as GameObject;
            GameManager.coins += 1;
            Destroy(gameObject);
        }
    }
}
