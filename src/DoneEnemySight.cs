using UnityEngine;

/// <summary>
/// A character's view of the current target: in sight while it is inside the trigger sphere,
/// within the field of view ahead and reached by a line of sight. Sightings are shared through
/// DoneLastPlayerSighting.
/// </summary>
public class DoneEnemySight : MonoBehaviour
{
    public float fieldOfViewAngle = 110f;               // Number of degrees, centred on forward, for the enemy see.
    public bool playerInSight;                          // Whether or not the target is currently sighted.
    public Vector3 personalLastSighting;                // Last place this enemy spotted the target.

    private SphereCollider col;                         // Reference to the sphere collider trigger component.
    private Animator anim;                              // Reference to the Animator.
    private DoneLastPlayerSighting lastPlayerSighting;  // Reference to last global sighting of the player.
    private Vector3 previousSighting;                   // Where the global sighting was on the previous frame.

    void Awake()
    {
        col = GetComponent<SphereCollider>();
        anim = GetComponent<Animator>();
        lastPlayerSighting = GameObject.FindGameObjectWithTag("LastPlayerSighting").GetComponent<DoneLastPlayerSighting>();

        personalLastSighting = lastPlayerSighting.resetPosition;
        previousSighting = lastPlayerSighting.resetPosition;
    }

    void Update()
    {
        // A change of the global sighting reaches every character.
        if (lastPlayerSighting.position != previousSighting)
            personalLastSighting = lastPlayerSighting.position;
        previousSighting = lastPlayerSighting.position;

        GameObject target = GameManager.currentTarget;
        playerInSight = false;
        if (target && target.activeInHierarchy)
        {
            Vector3 direction = target.transform.position - transform.position;
            RaycastHit hit;
            if (direction.magnitude <= col.radius && Vector3.Angle(direction, transform.forward) < fieldOfViewAngle * 0.5f
                && Physics.Raycast(transform.position + transform.up, direction, out hit, col.radius)
                && hit.transform.root == target.transform.root)
            {
                playerInSight = true;
                personalLastSighting = target.transform.position;
                lastPlayerSighting.position = target.transform.position;
                previousSighting = lastPlayerSighting.position;
            }
        }

        anim.SetBool("PlayerInSight", playerInSight);
    }
}
