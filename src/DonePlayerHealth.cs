using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Tracks player health. Death handling runs once, guarded by the playerDead flag.
/// </summary>
public class DonePlayerHealth : MonoBehaviour
{
    [Header("Options")]
    public float health = 100f;                             // Player starting health
    public float resetAfterDeathTime = 5f;                  // Reset time

    [Header("Player damage variables")]
    public float maximumDamage = 120f;                      // Maximum grenade damage
    public float minimumDamage = 45f;                       // Minimum grenade damage

    [Header("Script References")]
    public AudioClip deathClip;                             // Death sound clip

    private Animator anim;                                  // Animator variables
    private DonePlayerMovement playerMovement;              // Player movement variables
    private DoneHashIDs hash;                               // Hash variables
    private DoneSceneFadeInOut sceneFadeInOut;              // Scene variables
    private DoneLastPlayerSighting lastPlayerSighting;      // Player sighting variables
    private float timer;                                    // Timing
    private bool playerDead;                                // Player death
    private float scaledDamage;                             // Grenade damage calculator
    private GameObject playerDeadClone;
    public GameObject playerDeadPrefab;
    public GameObject playerCamera;

    void Awake()
    {
        // Sets references
        anim = GetComponent<Animator>();
        playerMovement = GetComponent<DonePlayerMovement>();
        lastPlayerSighting = GameObject.FindGameObjectWithTag("LastPlayerSighting").GetComponent<DoneLastPlayerSighting>();
        // Determines how much damage a grenade will do
        scaledDamage = (maximumDamage - minimumDamage);
        // Sets death bool to false
        playerDead = false;
    }

    /// <summary>
    /// Health is polled every frame, so damage from any source ends in a single PlayerDying call.
    /// </summary>
    void Update()
    {
        // When player is not dead and when the health drops or is equal to zero
        if (health <= 0f && !playerDead)
            // transitions to dying state
            PlayerDying();
    }

    void PlayerDying()
    {
        // Toggles boolean for states
        playerDead = true;
        // Sets layers to both 0
        anim.SetLayerWeight(1, 0);
        anim.SetLayerWeight(2, 0);
        // Sets parameter to player dead
        anim.SetBool("Death", playerDead);

        PlayerDead();
    }

    void PlayerDead()
    {
        // Sets animation float for player movement speed to zero
        anim.SetFloat("Forward", 0.0f);
        // Resets players last sighting position
        lastPlayerSighting.position = lastPlayerSighting.resetPosition;
        GameManager.playerDead = true;
    }

    void LevelReset()
    {
    }

    /// <summary>
    /// Damage is applied only while health is above zero. Unknown damage types and a null
    /// originator do nothing.
    /// </summary>
    public void TakeDamage(string damageType, GameObject originator)
    {
        if (damageType == "Bullet" && health > 0)
        {
            SphereCollider sc;
            if (originator)
            {
                sc = originator.GetComponent<SphereCollider>();
                // This is 1 at the blast centre, 0 at the collider radius and negative beyond it.
                // With defaults scaledDamage is 75. At radius 5 and distance 2 it is 0.6, so
                // damage is 75*0.6+45=90.
                float relativeHitDist = ((sc.radius - Vector3.Distance(originator.transform.position, transform.position)) / (sc.radius));
                float damage = scaledDamage * relativeHitDist + minimumDamage;
                // Past 1.6 times the radius the damage is zero or less, so it is skipped.
                if (damage > 0)
                {
                    health -= damage;
                }
            }
        }
        else if (damageType == "PoliceHelicopterBullet" && health > 0)
        {
            SphereCollider sc;
            if (originator)
            {
                // The radius comes from a child named "SphereCollider", not from the originator
                // itself.
                sc = originator.transform.Find("SphereCollider").GetComponent<SphereCollider>();
                float relativeHitDist = ((sc.radius - Vector3.Distance(originator.transform.position, transform.position)) / (sc.radius));
                float damage = scaledDamage * relativeHitDist + minimumDamage;
                if (damage > 0)
                {
                    health -= damage;
                }
            }
        }
        else if ((damageType == "Grenade" || damageType == "Rocket" || damageType == "Vehicle") && health > 0)
        {
            if (originator)
            {
                float distance = Vector3.Distance(transform.position, originator.transform.position);
                // This is linear falloff that ignores minimumDamage and maximumDamage. At 10 units
                // or more nothing happens; at 4 units the damage is 108.
                float damage = (10 - distance) * 18;
                if (damage > 0)
                {
                    health -= damage;
                }
                // Only blast damage starts the ragdoll here. Bullet deaths go through Update.
                if (health <= 0)
                {
                    StartCoroutine(RagdollDeath());
                }
            }
        }
    }

    IEnumerator RagdollDeath()
    {
        // The camera is detached first so it survives Destroy(gameObject).
        playerCamera.transform.parent = null;
        GetComponent<Animator>().enabled = false;
        yield return new WaitForSeconds(0.01f);
        // The ragdoll prefab takes the player's position and rotation just before this object is
        // destroyed.
        playerDeadClone = Instantiate(playerDeadPrefab, transform.position, transform.rotation) as GameObject;
        Destroy(gameObject);
    }
}
