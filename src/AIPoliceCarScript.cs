/*
 * Drives an AI police car on Unity wheel colliders. It heads for the visible police waypoint
 * nearest the player, or straight at the player once the player is in sight and within
 * dangerClose. Each running Update calls GetSteer, Move and Sensors in that order. Sensors may
 * replace the waypoint steering through AvoidSteer, and its flag count decides whether GetSteer
 * runs on the next frame. When the player is seen on foot, the car brakes and CopsExit spawns
 * officers once, and Respawn teleports a car that has been slow for too long.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AIPoliceCarScript : MonoBehaviour
{
    /// <summary>
    /// Local-space point written over the Rigidbody's computed centre of mass in Start.
    /// </summary>
    public Vector3 centerOfMass;
    public Transform playerPoint;
    /// <summary>
    /// Steer angle in degrees that GetSteer reaches when the target lies directly to the car's
    /// side.
    /// </summary>
    public float maxSteer = 15f;
    public WheelCollider wheelFL;
    public WheelCollider wheelFR;
    public WheelCollider wheelRL;
    public WheelCollider wheelRR;
    public int currentPathObj;
    public float distFromPath = 20;
    public float maxTorque = 50;
    /// <summary>
    /// Whole-number speed worked out in Move from the rear-left wheel only; BreakingSector also
    /// reads it.
    /// </summary>
    public float currentSpeed;
    /// <summary>
    /// Update overwrites this before driving: 0 when the player is on foot, 70 while chasing and 50
    /// while following waypoints.
    /// </summary>
    public float topSpeed = 150;
    /// <summary>
    /// Used as the rear-wheel brake torque by Move, Sensors and the on-foot stop; Update sets it to
    /// 20000 in both driving branches.
    /// </summary>
    public float decellarationSpeed = 10;
    public Renderer breakingMesh;
    public Material idleBreakLight;
    public Material activeBreakLight;
    public bool isBreaking;
    /// <summary>
    /// BreakingSector sets this, and while it is true Move leaves the motor and brake torques as
    /// the sector set them.
    /// </summary>
    public bool inSector;
    public float sensorLength = 5;
    /// <summary>
    /// Distance ahead of the car's pivot at which the three forward rays start.
    /// </summary>
    public float frontSensorStartPoint = 5;
    /// <summary>
    /// Sideways offset of the two front-side ray origins from the centre origin.
    /// </summary>
    public float frontSensorSideDist = 5;
    /// <summary>
    /// Degrees that the angled front rays are turned about the car's up axis, to the right and to
    /// the left.
    /// </summary>
    public float frontSensorsAngle = 30;
    public float sidewaySensorLength = 5;
    public float avoidSpeed = 10;
    /// <summary>
    /// Number of sensor rays that hit something not tagged Terrain in the last Sensors call. Update
    /// reads it before Sensors resets it, so it reflects the previous frame.
    /// </summary>
    int flag;
    public bool reversing;
    /// <summary>
    /// Shared timer: it first counts stalled time toward waitToReverse, then time spent reversing
    /// toward reverFor, and it is reset at each switch.
    /// </summary>
    public float reverCounter;
    public float waitToReverse = 2f;
    public float reverFor = 1.5f;
    /// <summary>
    /// Seconds the car must spend below 2 m/s before Respawn moves it.
    /// </summary>
    public float respawnWait = 5;
    public float respawnCounter;
    /// <summary>
    /// Added to the car's height for the forward ray origins only; the two sideways rays start at
    /// the pivot.
    /// </summary>
    public float heightOffset;
    public LayerMask sensorLayerMask;
    /// <summary>
    /// Update sets this to true whenever the global wanted level is above zero.
    /// </summary>
    public bool onCall;
    public bool stationary = true;
    public Transform wayPointHeader;
    /// <summary>
    /// GetComponentsInChildren includes the header's own Transform, so the header is also a
    /// waypoint candidate.
    /// </summary>
    public Transform[] wayPointColliders;
    public GameObject vehicleWayPointHeader;
    public GameObject player;
    public float wayPointCollectradius;
    public LayerMask wayPointLayerMask;
    public LayerMask wayPointCheckLayerMask;
    /// <summary>
    /// Either a waypoint, or the player's transform during a chase. It is null when no waypoint
    /// could be seen.
    /// </summary>
    public Transform nextWayPoint;
    public Collider[] playerCollider;
    public float playerRadius;
    public LayerMask playerLayerMask;
    public bool playerInRange;
    public bool playerOnFoot;
    public bool copsOut;
    public bool parked;
    /// <summary>
    /// Instantiated twice by CopsExit for a normal car and four times for a SWAT van.
    /// </summary>
    public GameObject lawEnforcementPrefab;
    public bool isSwatVan;
    public Transform wayPointRayStartPoint;
    public RaycastHit wayPointHitOut;
    public RaycastHit playerHitOut;
    public float distanceToPlayer;
    /// <summary>
    /// Distance below which a player in the line of sight starts the chase or the on-foot stop.
    /// </summary>
    public float dangerClose;
    public GameObject gameManager;
    /// <summary>
    /// Needs an active scene object named PoliceWaypoints; without one, Find returns null and
    /// reading its transform throws.
    /// </summary>
    public virtual void Start()
    {
        this.GetComponent <Rigidbody>().centerOfMass = this.centerOfMass;
        this.wayPointHeader = GameObject.Find("PoliceWaypoints").transform;
        this.wayPointColliders = this.wayPointHeader.gameObject.GetComponentsInChildren <Transform>();
        // The waypoints are collected first, so an on-call, unparked car picks one at start.
        if (onCall && !parked) this.GetPathToPlayer();
        else stationary = true;
    }

    /// <summary>
    /// Picks, from the waypoints that a linecast can reach, the one nearest the player in a
    /// straight line. For example, with visible A 30 units from the player and visible B 12 units
    /// away, B wins. When none is visible, nextWayPoint becomes null. Needs an object tagged
    /// Player.
    /// </summary>
    public virtual void GetPathToPlayer()
    {
        this.stationary = false;
        this.player = GameObject.FindGameObjectWithTag("Player");
        Transform wayPoint = null;
        float leastDist = float.PositiveInfinity;
        Vector3 playerPosition = this.player.transform.position;
        foreach (Transform wayPointCollider in this.wayPointColliders)
        {
            if (Physics.Linecast(this.wayPointRayStartPoint.position, wayPointCollider.position, out this.wayPointHitOut, this.wayPointCheckLayerMask))
            {
                // A waypoint counts as visible only if the first thing hit is itself, matched by
                // name. Any other object in between hides it.
                if (this.wayPointHitOut.transform.name == wayPointCollider.name)
                {
                    Debug.DrawLine(this.wayPointRayStartPoint.position, wayPointCollider.position, Color.green);
                    float dist = Vector3.Distance(wayPointCollider.position, playerPosition);
                    if (dist < leastDist)
                    {
                        wayPoint = wayPointCollider;
                        leastDist = dist;
                    }
                }
            }
            else
            {
                // Blue marks a linecast that hit nothing on the check layers.
                Debug.DrawLine(this.wayPointRayStartPoint.position, wayPointCollider.position, Color.blue);
            }

        }

        this.nextWayPoint = wayPoint;
    }

    public virtual void Update()
    {
        // Parked cars, and any car before the game starts or after it ends, do nothing at all.
        if (!parked && GameManagerJS.gameStarted && !GameManagerJS.gameOver)
        {
            if (GameManagerJS.globalWantedLevel > 0)
                this.onCall = true;
            // A car that is stationary and not on call stays idle.
            if (!this.stationary || this.onCall)
            {
                Vector3 sightStart = this.transform.position;
                // The sight ray starts at a fixed world height of 2, whatever the car's own
                // height.
                sightStart.y = 2;
                // With no layer mask, the linecast tests the default raycast layers. If it hits
                // nothing, none of the driving below runs this frame.
                if (Physics.Linecast(sightStart, this.player.transform.position, out this.playerHitOut))
                {
                    Debug.DrawLine(sightStart, this.player.transform.position, Color.yellow);
                    this.distanceToPlayer = Vector3.Distance(this.player.transform.position, this.transform.position);
                    if (this.playerHitOut.transform.tag == "Player" && this.distanceToPlayer < this.dangerClose)
                    {
                        playerInRange = true;
                        // Only an object named Player counts as on foot; any other object tagged
                        // Player starts the chase instead.
                        if (this.playerHitOut.transform.name == "Player")
                            this.playerOnFoot = true;
                        else
                            this.playerOnFoot = false;
                        if (playerOnFoot)
                        {
                            // Move and Sensors are not called in this branch, so only the rear
                            // brakes change here.
                            this.topSpeed = 0;
                            this.wheelRL.brakeTorque = this.decellarationSpeed;
                            this.wheelRR.brakeTorque = this.decellarationSpeed;
                            // copsOut makes the coroutine start once. Once it is set, both driving
                            // branches are skipped because they require !copsOut.
                            if (!this.copsOut)
                            {
                                this.copsOut = true;
                                StartCoroutine(this.CopsExit());
                            }
                        }
                        else if (!this.copsOut)
                        {
                            this.topSpeed = 70;
                            this.maxTorque = 2000;
                            this.decellarationSpeed = 20000;
                            this.player = GameObject.FindGameObjectWithTag("Player");
                            // Chasing aims straight at the player's transform. The tag checks in
                            // the branch below and in Respawn then force a new waypoint search once
                            // the chase ends.
                            this.nextWayPoint = player.transform;
                            // Skipped when last frame's sensors hit something, so the avoidance
                            // steer from the previous Sensors call stays in place.
                            if (this.flag == 0)
                                this.GetSteer();
                            this.Move();
                            this.Sensors();
                            this.Respawn();
                        }
                    }
                    else if (!this.copsOut)
                    {
                        // Runs before the waypoint check, so a teleport takes effect on the same
                        // frame the new target is driven toward.
                        this.Respawn();
                        this.playerInRange = false;
                        this.topSpeed = 50;
                        this.maxTorque = 2800;
                        this.decellarationSpeed = 20000;
                        // While no waypoint is visible, this search repeats on every frame.
                        if (this.nextWayPoint == null || this.nextWayPoint.tag == "Player")
                            this.GetPathToPlayer();
                        else
                        {
                            Debug.DrawLine(this.wayPointRayStartPoint.position, this.nextWayPoint.position, Color.green);
                            float dist = Vector3.Distance(this.transform.position, this.nextWayPoint.position);
                            // Within 8 units of the waypoint, the search runs again. It may return
                            // the same waypoint if that one is still nearest the player. The
                            // player check uses Unity's object truthiness.
                            if (dist <= 8 && this.player)
                                this.GetPathToPlayer();
                            if (this.flag == 0)
                                this.GetSteer();
                            this.Move();
                            this.Sensors();
                        }
                    }
                }
            }
        }
    }

    public virtual void GetSteer()
    {
        // The target is flattened to the car's own height and turned into local space, so x
        // measures how far it lies to the side.
        Vector3 relativeVector = this.transform.InverseTransformPoint(new Vector3(this.nextWayPoint.position.x, this.transform.position.y, this.nextWayPoint.position.z));
        // x divided by magnitude is the sine of the bearing, from -1 to 1. For example, with
        // maxSteer 15 and the target at local (5, 0, 5), the ratio is 0.707 and the steer is about
        // 10.6 degrees. A target straight behind gives 0.
        float newSteer = (this.maxSteer * (relativeVector.x / relativeVector.magnitude));
        this.wheelFL.steerAngle = newSteer;
        this.wheelFR.steerAngle = newSteer;
    }

    public virtual void Move()
    {
        // The circumference is taken as 6 × radius, and rpm × 60 / 1000 scales it per hour. With
        // radius 0.4 and 500 rpm: 6 × 0.4 × 500 × 60 / 1000 = 72.
        this.currentSpeed = 6 * this.wheelRL.radius * this.wheelRL.rpm * 60 / 1000;
        this.currentSpeed = Mathf.Round(this.currentSpeed);
        // When inSector is true, neither branch runs, so the sector's brake torques stay in place.
        if (this.currentSpeed <= this.topSpeed && !this.inSector)
        {
            if (!this.reversing)
            {
                this.wheelRL.motorTorque = this.maxTorque;
                this.wheelRR.motorTorque = this.maxTorque;
            }
            else
            {
                // While reversing, the same torque drives the rear wheels backward.
                this.wheelRL.motorTorque = -this.maxTorque;
                this.wheelRR.motorTorque = -this.maxTorque;
            }

            this.wheelRL.brakeTorque = 0;
            this.wheelRR.brakeTorque = 0;
        }
        else if (!this.inSector)
        {
            // Above topSpeed, the car coasts and brakes with decellarationSpeed.
            this.wheelRL.motorTorque = 0;
            this.wheelRR.motorTorque = 0;
            this.wheelRL.brakeTorque = this.decellarationSpeed;
            this.wheelRR.brakeTorque = this.decellarationSpeed;
        }
    }

    /// <summary>
    /// Casts up to eight rays and sums a signed avoidance value: hits on the right lower it and
    /// hits on the left raise it. The sum ranges from -1.5 to 1.5. Sensors then runs stall
    /// detection and reversing, and calls AvoidSteer if any counted ray hit.
    /// </summary>
    public virtual void Sensors()
    {
        this.flag = 0;
        float avoidMultiplier = 0;
        Vector3 sensorStartPos = new Vector3();
        RaycastHit hit = new RaycastHit();
        // Turns forward by plus or minus frontSensorsAngle about the car's up axis, for the angled
        // front-side rays.
        Vector3 rightAngledDirection = Quaternion.AngleAxis(this.frontSensorsAngle, this.transform.up) * this.transform.forward;
        Vector3 leftAngledDirection = Quaternion.AngleAxis(-this.frontSensorsAngle, this.transform.up) * this.transform.forward;
        sensorStartPos = this.transform.position;
        sensorStartPos.y = sensorStartPos.y + this.heightOffset;
        sensorStartPos += this.transform.forward * this.frontSensorStartPoint;
        // A centre hit only brakes, and a clear centre releases the brakes unless the car is over
        // top speed, where Move has braked. The later sensors add to avoidMultiplier.
        if (Physics.Raycast(sensorStartPos, this.transform.forward, out hit, this.sensorLength, this.sensorLayerMask))
        {
            if (hit.transform.tag != "Terrain")
            {
                this.flag++;
                this.wheelRL.brakeTorque = this.decellarationSpeed;
                this.wheelRR.brakeTorque = this.decellarationSpeed;
                Debug.DrawLine(sensorStartPos, hit.point, Color.red);
            }
        }
        else if (this.currentSpeed <= this.topSpeed)
        {
            this.wheelRL.brakeTorque = 0;
            this.wheelRR.brakeTorque = 0;
        }

        // Moves the origin from the centre sideways to the front-right position.
        sensorStartPos += this.transform.right * this.frontSensorSideDist;
        if (Physics.Raycast(sensorStartPos, this.transform.forward, out hit, this.sensorLength, this.sensorLayerMask))
        {
            if (hit.transform.tag != "Terrain")
            {
                this.flag++;
                avoidMultiplier -= 1;
                Debug.DrawLine(sensorStartPos, hit.point, Color.white);
            }
        }
        else if (Physics.Raycast(sensorStartPos, rightAngledDirection, out hit, this.sensorLength, this.sensorLayerMask) && hit.transform.tag != "Terrain")
        {
            avoidMultiplier -= 0.5f;
            this.flag++;
            Debug.DrawLine(sensorStartPos, hit.point, Color.white);
        }

        // The origin is rebuilt from the pivot because the previous one was moved right.
        sensorStartPos = this.transform.position;
        sensorStartPos.y = sensorStartPos.y + this.heightOffset;
        sensorStartPos += this.transform.forward * this.frontSensorStartPoint;
        sensorStartPos -= this.transform.right * this.frontSensorSideDist;
        if (Physics.Raycast(sensorStartPos, this.transform.forward, out hit, this.sensorLength, this.sensorLayerMask))
        {
            if (hit.transform.tag != "Terrain")
            {
                this.flag++;
                avoidMultiplier += 1;
                Debug.DrawLine(sensorStartPos, hit.point, Color.white);
            }
        }
        else if (Physics.Raycast(sensorStartPos, leftAngledDirection, out hit, this.sensorLength, this.sensorLayerMask) && hit.transform.tag != "Terrain")
        {
            this.flag++;
            avoidMultiplier += 0.5f;
            Debug.DrawLine(sensorStartPos, hit.point, Color.white);
        }

        // Side rays start at the pivot, with no height offset, and use sidewaySensorLength.
        if (Physics.Raycast(this.transform.position, this.transform.right, out hit, this.sidewaySensorLength, this.sensorLayerMask) && hit.transform.tag != "Terrain")
        {
            this.flag++;
            avoidMultiplier -= 0.5f;
            Debug.DrawLine(this.transform.position, hit.point, Color.white);
        }

        if (Physics.Raycast(this.transform.position, -this.transform.right, out hit, this.sidewaySensorLength, this.sensorLayerMask) && hit.transform.tag != "Terrain")
        {
            this.flag++;
            avoidMultiplier += 0.5f;
            Debug.DrawLine(this.transform.position, hit.point, Color.white);
        }

        // Straight hits on both front sides cancel to 0, so this tie-break ray also runs in that
        // case.
        sensorStartPos = this.transform.position;
        sensorStartPos.y = sensorStartPos.y + this.heightOffset;
        sensorStartPos += this.transform.forward * this.frontSensorStartPoint;
        // A centre-only obstacle gives no side bias, so the side of the car that the hit normal
        // points to decides the turn direction.
        // This ray does not increment flag.
        if (avoidMultiplier == 0 && Physics.Raycast(sensorStartPos, this.transform.forward, out hit, this.sensorLength, this.sensorLayerMask) && hit.transform.tag != "Terrain")
        {
            if (this.transform.InverseTransformDirection(hit.normal).x < 0)
                avoidMultiplier = -1;
            else
                avoidMultiplier = 1;
            Debug.DrawLine(sensorStartPos, hit.point, Color.white);
        }

        // Below 2 m/s for waitToReverse seconds, with the default 2, the car starts reversing.
        if (this.GetComponent <Rigidbody>().velocity.magnitude < 2 && !this.reversing)
        {
            this.reverCounter += Time.deltaTime;
            if (this.reverCounter >= this.waitToReverse)
            {
                this.reverCounter = 0;
                this.reversing = true;
            }

        }
        else if (!this.reversing)
            this.reverCounter = 0;
        if (this.reversing)
        {
            // The sign flips while reversing, because backing up turns the car the opposite way.
            avoidMultiplier *= -1;
            this.reverCounter += Time.deltaTime;
            if (this.reverCounter >= this.reverFor)
            {
                this.reverCounter = 0;
                this.reversing = false;
            }

        }

        // The tie-break ray does not count toward flag, but any centre hit already counted through
        // the first ray.
        if (this.flag != 0)
            this.AvoidSteer(avoidMultiplier);
    }

    public virtual void AvoidSteer(float senstivity)
    {
        // The value times avoidSpeed gives the steer angle. For example, 10 × -1.5 gives -15
        // degrees.
        this.wheelFL.steerAngle = this.avoidSpeed * senstivity;
        this.wheelFR.steerAngle = this.avoidSpeed * senstivity;
    }

    public virtual IEnumerator CopsExit()
    {
        // transform.Find searches direct children by name, so ExitSpawn and PassengerExitSpawn
        // must be children of the car, and RearExitSpawn as well for a SWAT van.
        yield return new WaitForSeconds(2);
        Transform driverExit = this.transform.Find("ExitSpawn");
        Transform passengerExit = this.transform.Find("PassengerExitSpawn");
        // A SWAT van releases four officers over about 5 seconds; a normal car releases two over
        // about 3 seconds.
        if (this.isSwatVan)
        {
            Transform rearExit = this.transform.Find("RearExitSpawn");
            Instantiate(this.lawEnforcementPrefab, passengerExit.position, passengerExit.rotation);
            Instantiate(this.lawEnforcementPrefab, rearExit.position, rearExit.rotation);
            yield return new WaitForSeconds(1);
            Instantiate(this.lawEnforcementPrefab, driverExit.position, driverExit.rotation);
            yield return new WaitForSeconds(2);
            Instantiate(this.lawEnforcementPrefab, rearExit.position, rearExit.rotation);
        }
        else
        {
            Instantiate(this.lawEnforcementPrefab, passengerExit.position, passengerExit.rotation);
            yield return new WaitForSeconds(1);
            Instantiate(this.lawEnforcementPrefab, driverExit.position, driverExit.rotation);
        }
    }

    public virtual void Respawn()
    {
        if (this.GetComponent <Rigidbody>().velocity.magnitude < 2)
        {
            // The counter is cleared only after a respawn attempt, so slow frames add up even when
            // fast driving comes between them.
            this.respawnCounter += Time.deltaTime;
            if (this.respawnCounter >= this.respawnWait)
            {
                if (nextWayPoint == null || nextWayPoint.tag == "Player")
                {
                    Debug.Log("No Waypoint Found");
                    // GetPathToPlayer can still leave nextWayPoint null when no waypoint is
                    // visible; then the car stays put and tries again after respawnWait.
                    this.GetPathToPlayer();
                }

                // The car moves onto the waypoint only when the search found one.
                if (nextWayPoint != null)
                    this.transform.position = nextWayPoint.position;
                this.respawnCounter = 0;
            }

            // While the car is slow, its roll is set to zero, which rights a car lying on its
            // side.
            Vector3 angles = this.transform.localEulerAngles;
            angles.z = 0;
            this.transform.localEulerAngles = angles;
        }
    }
}
