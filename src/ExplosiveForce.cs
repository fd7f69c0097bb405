/*
 * Applies a one-off blast at this object's position when it starts. Every collider within radius
 * is sorted by tag, damage is sent to vehicle, player or character health scripts, and Rigidbodies
 * are pushed with AddExplosionForce at a power scaled for each kind of target. A player or
 * character whose health has fallen to zero or below gets a second, delayed push from
 * RagdollForce, which repeats the overlap query against Character-tagged bodies. The damage type
 * string chosen in Start is what those health scripts branch on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class ExplosiveForce : MonoBehaviour
{
    /// <summary>
    /// Sphere radius for both overlap queries and the distance falloff of every AddExplosionForce
    /// call.
    /// </summary>
    public float radius = 5f;
    /// <summary>
    /// Base impulse, divided per target kind: power 10 gives players 10/60 ≈ 0.17, hit points and
    /// Character bodies 0.5, ragdoll parts and plain rigidbodies 1, street props 5.
    /// </summary>
    public float power = 10f;
    public float playerDivide = 10f;
    public bool vehicleExplosion = false;
    public bool grenadeExplosion = false;
    public bool rocketExplosion = false;
    public bool bulletExplosion = false;
    private Rigidbody rb;
    public string damageType;

    void Start()
    {
        // The first set flag wins, in the order vehicle, grenade, rocket, bullet; with none set,
        // damageType keeps whatever value it was given in the Inspector.
        if (vehicleExplosion)
        {
            damageType = "Vehicle";
        }
        else if (grenadeExplosion)
        {
            damageType = "Grenade";
        }
        else if (rocketExplosion)
        {
            damageType = "Rocket";
        }
        else if (bulletExplosion)
        {
            damageType = "Bullet";
        }

        Vector3 explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        // A vehicle or a character with several colliders in the blast is hurt and pushed once.
        System.Collections.Generic.List<Transform> reached = new System.Collections.Generic.List<Transform>();
        foreach (Collider hit in colliders)
        {
            if (hit.transform.tag == "Vehicle")
            {
                if (reached.Contains(hit.transform.parent)) continue;
                reached.Add(hit.transform.parent);
                // The push uses the parent's Rigidbody, not one on the hit child collider.
                rb = hit.transform.parent.GetComponent<Rigidbody>();
                if (hit.transform.parent.tag == "Vehicle")
                {
                    if (hit.transform.parent.GetComponent<VehicleScript>())
                        hit.transform.parent.GetComponent<VehicleScript>().Damage(damageType, transform.position);
                }
                else if (hit.transform.parent.tag == "Helicopter")
                {
                    // A helicopter's VehicleScript sits one level higher, on the parent's parent.
                    if (hit.transform.parent.transform.parent.GetComponent<VehicleScript>())
                        hit.transform.parent.transform.parent.GetComponent<VehicleScript>().Damage(damageType, transform.position);
                }
                if (rb != null)
                {
                    // Upward modifier 2 adds lift to the push, and Impulse applies it in a single
                    // step.
                    rb.AddExplosionForce(power, explosionPos, radius, 2.0F, ForceMode.Impulse);
                }                
            }
            else if (hit.transform.tag == "Player")
            {
                // Only a CapsuleCollider on the player is acted on; any other player colliders in
                // the sphere are skipped.
                if (hit.GetType() == typeof(CapsuleCollider))
                {
                    // Bullet blasts skip player damage here; other types go to TakeDamage, where
                    // grenade, rocket and vehicle damage is (10 - distance) * 18, so 4 units away
                    // costs 108 health.
                    if (damageType != "Bullet")
                    {
                        hit.transform.gameObject.GetComponent<DonePlayerHealth>().TakeDamage(damageType, this.gameObject);
                    }
                    // Health is read after the damage call, so a blast that just killed the player
                    // starts the delayed ragdoll push instead of a direct one.
                    float playerHealth = hit.transform.gameObject.GetComponent<DonePlayerHealth>().health;
                    if (playerHealth <= 0)
                    {
                        StartCoroutine(RagdollForce());
                    }
                    else
                    {
                        rb = hit.transform.GetComponent<Rigidbody>();
                        if (rb != null)
                        {
                            rb.AddExplosionForce(power / 60, explosionPos, radius, 2.0F, ForceMode.Impulse);
                        }
                    }
                }
            }
            else if (hit.transform.tag == "CharacterHitPoint")
            {
                // Every hit point of one character shares the same root, which holds
                // CharacterHealth and the Animator, so the character is damaged once.
                Transform target = hit.transform.root;
                if (reached.Contains(target)) continue;
                reached.Add(target);

                if (damageType != "Bullet")
                {
                    target.GetComponent<CharacterHealth>().Damage(damageType, transform.position, new RaycastHit());
                }
                float characterHealth = target.GetComponent<CharacterHealth>().health;
                if (characterHealth <= 0)
                {
                    StartCoroutine(RagdollForce());
                }
                else
                {
                    // The surviving character is pushed through the hit point's own Rigidbody, not
                    // the root's.
                    rb = hit.transform.GetComponent<Rigidbody>();
                    if (damageType != "Bullet")
                    {
                        // Survivors of non-bullet blasts are knocked down through the root
                        // Animator's KnockDown trigger.
                        hit.transform.root.transform.GetComponent<Animator>().SetTrigger("KnockDown");
                    }
                    if (rb != null)
                    {
                        rb.AddExplosionForce(power / 20, explosionPos, radius, 1.0F, ForceMode.Impulse);
                    }
                }


            }
            else if (hit.transform.tag == "CharacterRagdoll")
            {
                Transform target = hit.transform.root;
                rb = hit.transform.GetComponent<Rigidbody>();

                // Ragdoll parts are not deduplicated, so each part's Rigidbody is pushed; the
                // root's Animator and NavMeshAgent are switched off first so they stop driving the
                // body.
                target.gameObject.GetComponent<Animator>().enabled = false;
                target.gameObject.GetComponent<NavMeshAgent>().enabled = false;
                if (rb != null)
                {
                    rb.AddExplosionForce(power / 10, explosionPos, radius, 4.0F, ForceMode.Impulse);
                }
            }
            else if (hit.transform.tag == "StreetProp")
            {
                rb = hit.transform.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    rb.AddExplosionForce(power / 2, explosionPos, radius, 5.0F, ForceMode.Impulse);
                }
            }
            else if (hit.transform.GetComponent<Rigidbody>())
            {
                rb = hit.transform.GetComponent<Rigidbody>();
                rb.AddExplosionForce(power / 10, explosionPos, radius, 5.0F, ForceMode.Impulse);
            }

        }
    }

    IEnumerator RagdollForce()
    {
        // The 0.05 s wait lets the second overlap query see bodies that exist after the death,
        // then every Character-tagged Rigidbody in range is pushed; one such coroutine starts per
        // target that died.
        yield return new WaitForSeconds(0.05f);

        Vector3 explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            if (hit.transform.tag == "Character")
            {
                rb = hit.transform.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    rb.AddExplosionForce(power / 20, explosionPos, radius, 4.0F, ForceMode.Impulse);
                }
            }
        }
    }
}
