using UnityEngine;
using System.Collections;

/// <summary>
/// Fires at GameManager.currentTarget once it has been in sight for over 2 seconds, with single
/// shots or four-round bursts.
/// </summary>
public class DoneEnemyShooting : MonoBehaviour
{
    public float firstSightTimer;

    private Animator           anim;
    private DoneHashIDs        hash;
    private LineRenderer        laserShotLine;
    private Light               laserShotLight;
    private SphereCollider      col;
    private Transform           player;
    private DonePlayerHealth    playerHealth;
    public bool                shooting;
    private float               scaledDamage;
    public GameObject bulletSoundClone;
    public GameObject bulletSoundPrefab;
    public GameObject bulletClone;
    public GameObject bulletPrefab;
    public GameObject muzzleFlashClone;
    public GameObject muzzleFlashPrefab;
    public GameObject cartridgeClone;
    public GameObject cartridgePrefab;
    public GameObject weaponObject;
    public Transform bulletSpawnPoint;
    public Transform cartridgeSpawnPoint;
    public Transform playerShootPoint;
    private CharacterHealth characterHealth;
    public bool characterArmed;
    public bool fullAutoCharacter;

    public GameObject currentTarget;

    public float maximumDamage = 120f;
    public float minimumDamage = 45f;
    public float flashIntensity = 3f;
    public float fadeSpeed = 10f;


    void Awake ()
    {
        anim = GetComponent <Animator> ();
        laserShotLine = GetComponentInChildren <LineRenderer> ();
        col = GetComponent<SphereCollider>();
        currentTarget = GameManager.currentTarget;
        characterHealth = GetComponent<CharacterHealth>();
        shooting = false;
        // Copied once here, so later changes on DoneEnemyAI are not picked up.
        characterArmed = GetComponent<DoneEnemyAI>().characterArmed;


        // The damage range, e.g. 120 - 45 = 75 with the defaults.
        scaledDamage = maximumDamage - minimumDamage;
    }
    
    
    void Update ()
    {
        // If the player is playing/not dead
        if(!GameManager.playerDead && GameManager.gameStarted)
        {
            // Read every frame so the character follows target changes made in GameManager.
            currentTarget = GameManager.currentTarget;
            // Get the ai to lookat the target
            transform.LookAt(currentTarget.transform);
            // Point this character's bullet spawnpoint towards the player shootpoints
            bulletSpawnPoint.transform.LookAt(playerShootPoint);

            // If the target is the player his shoot point is found, otherwise the COM is found instead.
            if(currentTarget.name == "Player")
            {
                playerShootPoint = currentTarget.transform.FindChild("EnemyShootPoint");
            }
            else
            {
                playerShootPoint = currentTarget.transform.FindChild("COM");
            }

            // If the character is alive and the character is armed.
            if(characterHealth.health >= 0 && characterArmed)
            {
                if (anim.GetBool("PlayerInSight"))
                {
                    // Counts seconds of unbroken sight, read from the animator's PlayerInSight
                    // flag. Losing sight sets it back to 0.
                    firstSightTimer += 1 * Time.deltaTime;
                    
                    weaponObject.SetActive(true);
                }
                else
                {
                    firstSightTimer = 0;

                    weaponObject.SetActive(false);
                }

                // If not shooting, the timer has timed out and the player ins't dead
                if(!shooting && firstSightTimer > 2f && !GameManager.playerDead)
                {
                    // Aim this character towards where their bullets will fly
                    transform.LookAt(playerShootPoint);
                    
                    // Call the Shoot method.
                    Shoot ();
                }
            }
        }
    }


    void OnAnimatorIK(int layerIndex)
    {
    }


    void Shoot ()
    {
        // The shooting bool is set to true.
        shooting = true;
        // Cleared 0.3 s later by ResetAnimShot. Invoke finds methods by name, so the strings must
        // match the method names exactly.
        anim.SetBool("Shoot", true);
        // Call the Sound effect.
        ShotEffects ();
        // Invoke the Reset method.
        Invoke ("ResetAnimShot", 0.3f);
        // Float Random.Range includes both ends. This delay is the gap before the next Shoot can
        // start.
        if (fullAutoCharacter)
        {
            // Set a random time that the character will be shooting for.
            float repeatShoot = Random.Range(1.5f, 2f);
            Invoke("ResetShot", repeatShoot);
        }
        else
        {
            // Set a random time that the character will be shooting for.
            float repeatShoot = Random.Range(1.3f, 2f);
            Invoke("ResetShot", repeatShoot);
        }
    }

    
    void ShotEffects ()
    {
        // If the character is in full auto
        if(fullAutoCharacter == true)
        {
            // A burst is four shots 0.08 s apart, about 0.24 s in all, well inside the 1.5 s
            // minimum before the next burst.
            StartCoroutine(FullAutoSound());
        }
        else
        {
            // Play shot audio
            bulletSoundClone = Instantiate(bulletSoundPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation) as GameObject;
            bulletClone = Instantiate(bulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation) as GameObject;
            // Records this character on the bullet as its shooter.
            bulletClone.GetComponent<Bullet>().bulletOriginator = transform.gameObject;
        }
    }


    void ResetAnimShot()
    {
        anim.SetBool("Shoot", false);
    }


    void ResetShot()
    {
        // The shooting bool is set to false.
        shooting = false;
    }

    /// <summary>
    /// Each round overwrites bulletSoundClone and bulletClone, so the fields keep only the last
    /// round of the burst.
    /// </summary>
    IEnumerator FullAutoSound()
    {
        // Play shot audio
        bulletSoundClone = Instantiate(bulletSoundPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation) as GameObject;
        bulletClone = Instantiate(bulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation) as GameObject;
        bulletClone.GetComponent<Bullet>().bulletOriginator = transform.gameObject;
        
        yield return new WaitForSeconds(.08f);

        // Play shot audio
        bulletSoundClone = Instantiate(bulletSoundPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation) as GameObject;
        bulletClone = Instantiate(bulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation) as GameObject;
        bulletClone.GetComponent<Bullet>().bulletOriginator = transform.gameObject;
        
        yield return new WaitForSeconds(.08f);

        // Play shot audio
        bulletSoundClone = Instantiate(bulletSoundPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation) as GameObject;
        bulletClone = Instantiate(bulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation) as GameObject;
        bulletClone.GetComponent<Bullet>().bulletOriginator = transform.gameObject;
        
        yield return new WaitForSeconds(.08f);

        // Play shot audio
        bulletSoundClone = Instantiate(bulletSoundPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation) as GameObject;
        bulletClone = Instantiate(bulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation) as GameObject;
        bulletClone.GetComponent<Bullet>().bulletOriginator = transform.gameObject;
    }
}
