/*
 * Tracks a character's health, turns named damage causes into health loss, and once health reaches
 * zero or below, replaces the animated character with a ragdoll prefab. Start caches the player,
 * mesh material and joint references that Damage and Dead rely on, so it must run before any
 * damage arrives. In Damage, the characterDying flag lets only the first lethal hit start the Dead
 * coroutine, while HitByCar starts it directly. Dead spawns the ragdoll, may drop a coin, updates
 * static GameManager counters and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class CharacterHealth : MonoBehaviour {
    public float health = 100f;
    public float lastExplosionForce;
    public GameObject player;
    public GameObject meshBase;
    public GameObject bodyJnt;
    public GameObject headJnt;
    public bool characterDead = false;
    public bool characterDying = false;
    public Material characterMeshMaterial;
    private GameObject characterDeadClone;
    public GameObject characterDeadPrefab;
    public bool isSheriff = false;
    public bool isPolice = false;
    public bool isSwat = false;
    public string characterType;
    private GameObject coinClone;
    public GameObject coinPrefab;

    // Use this for initialization
    void Start() {
        player = GameObject.Find("Player");
        meshBase = transform.Find("mesh_Base").gameObject;
        characterMeshMaterial = meshBase.GetComponent<SkinnedMeshRenderer>().material;

        characterDead = false;
        characterDying = false;

        // The first true flag in the order sheriff, police, swat wins; if none is set,
        // characterType keeps whatever value it already had.
        if (isSheriff) {
            characterType = "Sheriff";
        } else if (isPolice) {
            characterType = "Police";
        } else if (isSwat) {
            characterType = "Swat";
        }

        // Joints are looked up by hierarchy path only when not assigned; Dead later expects a
        // BoxCollider on the body joint and a SphereCollider on the head joint.
        if (!bodyJnt) {
            bodyJnt = transform.FindChild("Root_jnt/Hips_jnt/Body_jnt").gameObject;
        }
        if (!headJnt) {
            headJnt = transform.FindChild("Root_jnt/Hips_jnt/Body_jnt/Spine_jnt/Head_jnt").gameObject;
        }
    }

    // Update is called once per frame
    void Update() {

    }

    public void Damage(string damageCause, Vector3 damagePosition, RaycastHit charHitPoint) {
        if (damageCause == "Bullet") {
            GameObject shootSphere = player.transform.Find("ShootSphere").gameObject;
            SphereCollider shootSphereCollider = shootSphere.GetComponent<SphereCollider>();
            float shootStrength = player.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonShooter>().bulletStrength;
            // Damage falls off linearly with the target's distance from the player across the
            // ShootSphere radius: with radius 20 and distance 5 the factor is 0.75, so a strength
            // of 40 deals 30.
            float collisionFactor = (shootSphereCollider.radius - Vector3.Distance(transform.position, player.transform.position)) / shootSphereCollider.radius;
            float bulletDamage = collisionFactor * shootStrength;
            if (charHitPoint.transform.name == "Head_jnt") {
                // A head hit adds 100, so from full health it is lethal whenever the
                // distance-scaled part is not negative.
                bulletDamage += 100;
            }
            health -= bulletDamage;
            if (health <= 0 && !characterDying) {
                characterDying = true;
                StartCoroutine(Dead(charHitPoint));
            }
        } else if (damageCause == "HelicopterBullet") {
            float distance = Vector3.Distance(transform.position, damagePosition);
            // The helicopter gun's rule for vehicles: 2.5 per unit of distance.
            health -= (distance / 100) * 250;
            if (health <= 0 && !characterDying) {
                characterDying = true;
                StartCoroutine(Dead(charHitPoint));
            }
        } else if (damageCause == "Vehicle") {
            float distance = Vector3.Distance(transform.position, damagePosition);
            // Kept in the public lastExplosionForce; at distance 5 this is (15 - 5) * 10 = 100,
            // enough to kill from full health.
            lastExplosionForce = (15f - distance) * 10f;
            health -= lastExplosionForce;
            if (health <= 0 && !characterDying) {
                characterDying = true;
                StartCoroutine(Dead(charHitPoint));
            }
        } else if (damageCause == "Grenade") {
            float distance = Vector3.Distance(transform.position, damagePosition);
            // Grenades reach less far but fall off more steeply: at distance 5 this is (10 - 5) *
            // 18 = 90.
            lastExplosionForce = (10f - distance) * 18f;
            health -= lastExplosionForce;
            if (health <= 0 && !characterDying) {
                characterDying = true;
                StartCoroutine(Dead(charHitPoint));
            }
        } else if (damageCause == "Rocket") {
            float distance = Vector3.Distance(transform.position, damagePosition);
            lastExplosionForce = (15f - distance) * 10f;
            health -= lastExplosionForce;
            if (health <= 0 && !characterDying) {
                characterDying = true;
                StartCoroutine(Dead(charHitPoint));
            }
        }
    }

    public void HitByCar() {
        // Starts the death sequence at once, whatever the current health, passing an empty hit
        // point to the ragdoll.
        StartCoroutine(Dead(new RaycastHit()));
    }

    IEnumerator Dead(RaycastHit lastHitPoint) {
        // Hit colliders, animation and navigation are switched off first, so the character stops
        // moving and stops being hit during the short wait before it is replaced.
        bodyJnt.transform.GetComponent<BoxCollider>().enabled = false;
        headJnt.transform.GetComponent<SphereCollider>().enabled = false;
        GetComponent<Animator>().enabled = false;
        GetComponent<NavMeshAgent>().enabled = false;
        yield return new WaitForSeconds(.01f);
        characterDeadClone = Instantiate(characterDeadPrefab, transform.position, transform.rotation) as GameObject;
        GameObject deadMeshBase = characterDeadClone.transform.Find("mesh_Base").gameObject;
        // The ragdoll receives the live character's material, final hit point and type, so it
        // looks like the one it replaces.
        deadMeshBase.GetComponent<SkinnedMeshRenderer>().material = characterMeshMaterial;
        characterDeadClone.GetComponent<Ragdoll>().bulletHitPoint = lastHitPoint;
        characterDeadClone.GetComponent<Ragdoll>().characterType = characterType;
        // Only sheriff and swat characters drop a coin, spawned one unit above the character's
        // position.
        if (characterType == "Sheriff" || characterType == "Swat") {
            Vector3 tempCoinPos = transform.position;
            tempCoinPos.y += 1;
            coinClone = Instantiate(coinPrefab, tempCoinPos, transform.rotation) as GameObject;
        }
        if (GetComponent<DoneEnemyAI>().lawEnforcement) {
            GameManager.deadLawEnforcementCount += 1;
            GameManager.lastOfficerDownLocation = transform.position;
        } else {
            GameManager.deadPublicCount += 1;
        }
        // copCount drops for sheriff and police only; swat deaths leave it unchanged, while
        // characterCount drops for every death.
        if (isSheriff) {
            GameManager.copCount--;
        } else if (isPolice) {
            GameManager.copCount--;
        }
        GameManager.characterCount--;
        Destroy(gameObject);
    }

    void RemoveCharacter() {
        Destroy(gameObject);
    }
}
