/*
 * Sends a helicopter bullet forward with one impulse and, on a trigger hit, damages a character or
 * vehicle and removes itself.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class HelicopterBullet : MonoBehaviour {

    public float throwHeight;
    public float throwWeight;

    void Start()
    {

        GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, 0, throwWeight), ForceMode.Impulse);
    }



    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {

        if (col.transform.tag == "Character")
        {

            // Only a CapsuleCollider counts, so other colliders on a character let the bullet
            // pass; damage goes to CharacterHealth on the root with an empty RaycastHit.
            if (col.GetType() == typeof(CapsuleCollider))
            {
                col.transform.root.transform.GetComponent<CharacterHealth>().Damage("HelicopterBullet", transform.position, new RaycastHit()); 

                Destroy(gameObject);
            }
        }

        else if (col.transform.tag == "Vehicle")
        {
            // VehicleScript is looked for on the hit collider's parent, then one level higher.
            if (col.transform.parent.tag == "Vehicle")
            {
                Debug.Log("Hit Helicopter Bullet");
                GameObject vehicleTarget = col.transform.parent.gameObject;

                if (vehicleTarget.GetComponent<VehicleScript>())
                {
                    vehicleTarget.GetComponent<VehicleScript>().Damage("HelicopterBullet", transform.position);

                }

                else if (vehicleTarget.transform.parent.GetComponent<VehicleScript>())
                {
                    vehicleTarget.transform.parent.GetComponent<VehicleScript>().Damage("HelicopterBullet", transform.position);

                }
            }

            // Any Vehicle-tagged hit removes the bullet, even when no damage was dealt; hits on
            // other tags leave it flying.
            Destroy(gameObject);
        }
    }
}
