using UnityEngine;

/// <summary>
/// Drives one character's movement: patrols the shared waypoint set, chases the last sighting and
/// stops to shoot. Police characters also react to being shot.
/// </summary>
public class DoneEnemyAI : MonoBehaviour
{
    public bool lawEnforcement;
    public bool characterArmed;
    public GameObject wayPointsHeader;
    public Transform[] patrolWayPoints;                // An array of waypoints the enemy will patrol.
    public float patrolSpeed = 2f;                          // The nav mesh agent's speed when patrolling.
    public float chaseSpeed = 5f;                           // The nav mesh agent's speed when chasing.
    public float chaseWaitTime = 5f;                        // The amount of time to wait when the last sighting is reached.
    public float patrolWaitTime = 1f;                       // The amount of time to wait when the waypoint is reached.


    private DoneEnemySight enemySight;                       // Reference to the DoneEnemySight script.
    private NavMeshAgent nav;                               // Reference to the nav mesh agent.
    private Transform player;                               // Reference to the player's transform.
    private DonePlayerHealth playerHealth;                   // Reference to the player's health script.
    private DoneLastPlayerSighting lastPlayerSighting;       // Reference to the last noted player position component.
    private float chaseTimer;                               // A timer for the chaseWaitTime.
    private float patrolTimer;                              // A timer for the patrolWaitTime.
    private int wayPointIndex;                              // A counter for the way point array..
    private CharacterHealth characterHealth;
    public bool characterShotbyPlayer;
    public string navigationDestination;


    void Awake()
    {
        // Setting up the references.
        enemySight = GetComponent<DoneEnemySight>();
        nav = GetComponent<NavMeshAgent>();
        lastPlayerSighting = GameObject.FindGameObjectWithTag("LastPlayerSighting").GetComponent<DoneLastPlayerSighting>();
        characterHealth = GetComponent<CharacterHealth>();
        wayPointsHeader = GameObject.Find("CharacterWaypoints");
        // GetComponentsInChildren includes the header's own transform, so the header is element 0
        // of the patrol list.
        patrolWayPoints = wayPointsHeader.GetComponentsInChildren<Transform>();
        GetClosestWaypoint(patrolWayPoints);
    }

    /// <summary>
    /// Sends the agent to the nearest patrol point and sets wayPointIndex to match, so patrol
    /// starts there. Needs at least one point, and the first wins a tie. The index is matched by
    /// name, so with repeated names the last match is used.
    /// </summary>
    void GetClosestWaypoint(Transform[] patrolWayPoints)
    {
        Transform closestWaypoint = null;

        float closestDistance = Mathf.Infinity;
        Vector3 currentPosition = transform.position;

        foreach (Transform tWaypoint in patrolWayPoints)
        {
            float distanceToWayPoint = Vector3.Distance(tWaypoint.position, currentPosition);

            if (distanceToWayPoint < closestDistance)
            {
                closestWaypoint = tWaypoint;
                closestDistance = distanceToWayPoint;
            } 
        }
        nav.destination = closestWaypoint.position;
        for (int i = 0; i < patrolWayPoints.Length; i++)
        { 
            if(patrolWayPoints[i].name == closestWaypoint.transform.name)
            {
                wayPointIndex = i;
            }
        }
    }

    void Update()
    {
        // If the enemy should be chasing...
        if(nav.isActiveAndEnabled && characterHealth.health >= 0)
        {
            // Branch order sets priority: shoot, then chase, then head for a downed officer, then
            // patrol. Unarmed non-police characters only patrol.
            if(lawEnforcement || characterArmed)
            {
                if (enemySight.playerInSight && characterHealth.health > 0 && !GameManager.playerDead)
                {
                    // ... shoot.
                    Shooting();
                }

                // Otherwise, if the last significant sighting does not equal the enemy's, it is still detecting the player...
                else if (enemySight.personalLastSighting != lastPlayerSighting.resetPosition && characterHealth.health > 0)
                {
                    // ... chase.
                    Chasing();
                }
                else if(GameManager.officerDown && !enemySight.playerInSight)
                {
                    // Once this differs from the reset position, the chase branch takes over from
                    // the next frame.
                    enemySight.personalLastSighting = GameManager.lastOfficerDownLocation;
                }
                else
                {
                    // ... otherwise patrol.
                    Patrolling();
                }
            }
            else
            {
                Patrolling();
            }        
        }

        // Checked outside the block above, so it runs even with the agent disabled or negative
        // health.
        if (characterShotbyPlayer)
        {
            ReactiveChase();
        }

    }

    void Shooting()
    {
        // Stop the enemy where it is.
        nav.Stop();
    }

    void Chasing()
    {
        // Let the NavMeshAgent move again.
        nav.Resume();
        // If the the last personal sighting of the player is not close...
        if ((enemySight.personalLastSighting - transform.position).sqrMagnitude > 2f)
        {
            // ... set the destination for the NavMeshAgent to the last personal sighting of the player.            
            nav.destination = enemySight.personalLastSighting;
        }
        // Set the appropriate speed for the NavMeshAgent.
        nav.speed = chaseSpeed;

        // If near the last personal sighting...
        if (nav.remainingDistance < nav.stoppingDistance)
        {
            // ... increment the timer.
            chaseTimer += Time.deltaTime;

            // If the timer exceeds the wait time...
            if (chaseTimer >= chaseWaitTime )
            {
                // ... reset last global sighting, the last personal sighting and the timer.
                lastPlayerSighting.position = lastPlayerSighting.resetPosition;
                // With the personal sighting reset, Update falls through to patrol.
                enemySight.personalLastSighting = lastPlayerSighting.resetPosition;
                chaseTimer = 0f;
            }
        }
        else
            // If not near the last sighting personal sighting of the player, reset the timer.
            chaseTimer = 0f;
    }

    void ReactiveChase()
    {
        if (lawEnforcement)
        {
            GameManager.isCharacterWanted = true;
            // Repeated every frame while characterShotbyPlayer is set, so the global sighting
            // follows the player.
            lastPlayerSighting.position = GameObject.FindGameObjectWithTag("Player").transform.position;
            if(GameManager.wantedLevel != 2)
            {
                GameManager.wantedLevel = 2;
            }
        }
        else
        {
            return;
        }
    }

    void Patrolling()
    {
        // Set an appropriate speed for the NavMeshAgent.
        nav.speed = patrolSpeed;
       

        // If near the next waypoint or there is no destination...
        if (nav.destination == lastPlayerSighting.resetPosition || nav.remainingDistance < nav.stoppingDistance)
        {
            // ... increment the timer.
            patrolTimer += Time.deltaTime;

            // If the timer exceeds the wait time...
            if (patrolTimer >= patrolWaitTime)
            {
                if (wayPointIndex == patrolWayPoints.Length - 1)
                {
                    // ... go back to the first waypoint.
                    wayPointIndex = 0;
                }
                else
                {
                    // Integer Random.Range excludes its maximum, so this picks any index, and the
                    // loop rejects the current one.
                    int randomNumber = Random.Range(0, patrolWayPoints.Length);
                    while (randomNumber == wayPointIndex)
                    {
                        randomNumber = Random.Range(0, patrolWayPoints.Length);
                    }
                    wayPointIndex = randomNumber;
                }

                // Reset the timer.
                patrolTimer = 0f;
            }
        }
        else
            // If not near a destination, reset the timer.
            patrolTimer = 0f;

        // Set the destination to the patrolWayPoint.
        nav.destination = patrolWayPoints[wayPointIndex].position;
        // Set destination debug
        navigationDestination = nav.destination + "WaypointIndex: " + wayPointIndex;
    }
}
