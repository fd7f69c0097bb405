using UnityEngine;

/// <summary>
/// Flies a helicopter. EngineForce is the lift applied every physics step against gravity (9.81),
/// so a lower value makes it sink. While heliActive it answers the PressedKeyCode controls, or, as a
/// spawned police helicopter, flies to a point above GameManager.currentTarget and fires at it.
/// </summary>
public class HelicopterController : MonoBehaviour
{
    public bool heliActive;
    public bool fireGun;
    public bool fireMissile;
    public bool spawnedPoliceHelicopter;

    public float EngineForce = 9.81f;
    public float climbSpeed = 5f;
    public float flySpeed = 15f;
    public float turnSpeed = 60f;
    public float pursuitHeight = 12f;     // Height above the target that a police helicopter holds.

    public GameObject bulletPrefab;       // HelicopterBullet, or BulletPoliceHelicopter on a police helicopter.
    public Transform gunPoint;
    public float fireRate = 0.1f;         // Seconds between shots.
    public Missile[] missiles;

    private Rigidbody rb;
    private float fireTimer;
    private int nextMissile;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        fireTimer -= Time.deltaTime;

        if (heliActive && spawnedPoliceHelicopter)
        {
            Pursue();
        }
        else if (heliActive)
        {
            float lift = Pressed(PressedKeyCode.SpeedUpPressed) - Pressed(PressedKeyCode.SpeedDownPressed);
            float forward = Pressed(PressedKeyCode.ForwardPressed) - Pressed(PressedKeyCode.BackPressed);
            float strafe = Pressed(PressedKeyCode.RightPressed) - Pressed(PressedKeyCode.LeftPressed);
            float turn = Pressed(PressedKeyCode.TurnRightPressed) - Pressed(PressedKeyCode.TurnLeftPressed);
            Vector3 flat = (transform.forward * forward + transform.right * strafe) * flySpeed;
            rb.velocity = new Vector3(flat.x, lift * climbSpeed, flat.z);
            transform.Rotate(0, turn * turnSpeed * Time.deltaTime, 0);
        }

        rb.AddForce(Vector3.up * EngineForce, ForceMode.Acceleration);

        if (fireGun && fireTimer <= 0)
        {
            Shoot();
        }

        if (fireMissile)
        {
            fireMissile = false;
            if (nextMissile < missiles.Length)
            {
                Missile missile = missiles[nextMissile++];
                missile.transform.parent = null;
                missile.launchMissile = true;
            }
        }
    }

    // The controls are the on-screen buttons named after PressedKeyCode's values.
    static float Pressed(PressedKeyCode key)
    {
        return CnControls.CnInputManager.GetButton(key.ToString()) ? 1f : 0f;
    }

    void Shoot()
    {
        fireTimer = fireRate;
        Instantiate(bulletPrefab, gunPoint.position, gunPoint.rotation);
    }

    /// <summary>
    /// Flies to the point above the target and, once there, fires at it: the player takes
    /// "PoliceHelicopterBullet" damage, or the vehicle the player is in does.
    /// </summary>
    void Pursue()
    {
        GameObject target = GameManager.currentTarget;
        if (!target)
        {
            return;
        }

        Vector3 toPoint = target.transform.position + Vector3.up * pursuitHeight - transform.position;
        rb.velocity = toPoint.normalized * Mathf.Min(flySpeed, toPoint.magnitude / Time.deltaTime);

        if (toPoint.magnitude < 1f && fireTimer <= 0)
        {
            gunPoint.LookAt(target.transform);
            Shoot();
            if (target.GetComponent<DonePlayerHealth>())
            {
                target.GetComponent<DonePlayerHealth>().TakeDamage("PoliceHelicopterBullet", gameObject);
            }
            else if (target.GetComponent<VehicleScript>())
            {
                target.GetComponent<VehicleScript>().Damage("PoliceHelicopterBullet", transform.position);
            }
        }
    }
}
