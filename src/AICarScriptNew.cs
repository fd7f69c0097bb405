using UnityEngine;

/// <summary>
/// Drives toward the waypoint nearest the player and picks a new one each time it comes within 5
/// units. It uses the same sensors, but they have no special case for vehicles.
/// </summary>
[System.Serializable]
public class AICarScriptNew : MonoBehaviour
{
	public Vector3 centerOfMass;
	
	public Transform playerPoint;
	public float maxSteer = 15.0f;
	
	public WheelCollider wheelFL;
	public WheelCollider wheelFR;
	public WheelCollider wheelRL;
	public WheelCollider wheelRR;
	
	public int currentPathObj;
	public float distFromPath = 20;
	
	public float maxTorque = 50;
	public float currentSpeed;
	public float topSpeed = 150;
	public float decellarationSpeed = 10;
	public Renderer breakingMesh;
	public Material idleBreakLight;
	public Material activeBreakLight;
	public bool isBreaking;
	public bool inSector;
	public float sensorLength = 5;
	public float frontSensorStartPoint = 5;
	public float frontSensorSideDist = 5;
	public float frontSensorsAngle = 30;
	public float sidewaySensorLength = 5;
	public float avoidSpeed = 10;
	int flag = 0;
	public bool reversing = false;
	public float reverCounter = 0;
	public float waitToReverse = 2.0f;
	public float reverFor = 1.5f;
	public float respawnWait = 5;
	public float respawnCounter = 0;
	
	public float heightOffset = 0.0f;
	public LayerMask sensorLayerMask;
	
	public bool onCall;
	
	public bool stationary = true;

	public Collider[] wayPointColliders;
	
	public GameObject vehicleWayPointHeader;
	public GameObject player;
	
	public float wayPointCollectradius;
	public LayerMask wayPointLayerMask;
	
	
	public Transform nextWayPoint;

// Use this for initialization
public void Start () 
{
	GetComponent<Rigidbody>().centerOfMass = centerOfMass;
		
		if(onCall)
			GetPathToPlayer ();
		else
			stationary = true;
}

	/// <summary>
	/// Only waypoints within wayPointCollectradius of the car are candidates, and the one closest
	/// to the player wins. If no collider is found, nextWayPoint stays null and Update calls this
	/// again the next frame.
	/// </summary>
	public void GetPathToPlayer (){
		
		stationary = false;
		
		//gets all the waypoint colliders close to the car
		wayPointColliders = Physics.OverlapSphere(transform.position, wayPointCollectradius,wayPointLayerMask);
		
		
		Transform closestTransform = null;
		// Starting at Infinity lets the first collider always become the initial best.
		float distance = Mathf.Infinity;
		Vector3 originPos = player.transform.position;
		
		
		
		foreach (var c in wayPointColliders){
			//get each waypoints collider
			//calculate the distance to the player
			
			float curDistance = Vector3.Distance(c.transform.position, originPos);
			
			// A strict less-than keeps the earlier collider when two are the same distance away.
			if(curDistance < distance){
				closestTransform = c.transform;
				distance = curDistance;
			}
		}	
		//returns closest waypoint collider
		nextWayPoint = closestTransform;
		
		
}

	
	// Update is called once per frame
	public void Update () 
	{
		// An on-call car runs even when stationary is set. A car that is not stationary runs
		// regardless of onCall.
		if(!stationary || onCall)
		{
		if(nextWayPoint == null)
			GetPathToPlayer();
		else{
			//flag being used to conrol mutliple conditions that stops the car steering when detecting somehting
			// Check shit ahead
		if(flag == 0)
			GetSteer ();
	
		Move ();
		Sensors ();
		FindPlayer();
		
		//distance the car should follow to the waypoints
		float distFromNextWayPoint;
		distFromNextWayPoint = Vector3.Distance(transform.position, nextWayPoint.position);
		
		//if the random path doesnt generate a new way point....
		if(distFromNextWayPoint <= 5)	
			GetPathToPlayer();
		}

		}
		}
	public void FindPlayer(){
		player = GameObject.FindGameObjectWithTag("Player");
	}
	
	public void GetSteer(){
		//finding the next position to go to
		Vector3 relativeVector = transform.InverseTransformPoint(new Vector3(nextWayPoint.position.x,transform.position.y,nextWayPoint.transform.position.z));
		float newSteer = maxSteer * (relativeVector.x / relativeVector.magnitude);
		wheelFL.steerAngle = newSteer;
		wheelFR.steerAngle = newSteer;
	}

	public void Move(){
		
		//finding the current speed (note: 6 = nice number -- not in any unit)
			currentSpeed = 6 * wheelRL.radius * wheelRL.rpm *60/1000;
			currentSpeed = Mathf.Round(currentSpeed);

		if(currentSpeed <= topSpeed && !inSector)
		{
			if(!reversing)
			{
				wheelRL.motorTorque = maxTorque;
				wheelRR.motorTorque = maxTorque;
			}
			else
			{
				wheelRL.motorTorque = -maxTorque;
				wheelRR.motorTorque = -maxTorque;
			}
			wheelRL.brakeTorque = 0;
			wheelRR.brakeTorque = 0;

		}
		else
			if(!inSector)
		{
			wheelRL.motorTorque = 0;
			wheelRR.motorTorque = 0;

			wheelRL.brakeTorque = decellarationSpeed;
			wheelRR.brakeTorque = decellarationSpeed;

		}

	}
	
	//how many sensors r you using
	public void Sensors(){
		//1st iteration of detection, uses ray cast system and basically raycasts an arc in front of the player of length x
		//if there is any detection positive hits flag is incremented
		flag = 0;
		float avoidSen = 0;
		Vector3 sensorStartPos = new Vector3();
		RaycastHit hit;
		
		Vector3 lHit = Quaternion.AngleAxis(frontSensorsAngle, transform.up) * transform.forward;
		Vector3 rHit = Quaternion.AngleAxis(-frontSensorsAngle, transform.up) * transform.forward;
		
		//reset position
		sensorStartPos = transform.position;
		sensorStartPos.y += heightOffset;
		//move it to the front
		sensorStartPos += transform.forward * frontSensorStartPoint;
		if(Physics.Raycast(sensorStartPos, transform.forward, out hit, sensorLength, sensorLayerMask)){
			if(hit.transform.tag != "Terrain") {
				flag++;
				wheelRL.brakeTorque = decellarationSpeed;
				wheelRR.brakeTorque = decellarationSpeed;
				Debug.DrawLine(sensorStartPos, hit.point, Color.red);
			}
				
		}
			else if(currentSpeed <= topSpeed)
		{
			wheelRL.brakeTorque = 0;
			wheelRR.brakeTorque = 0;
		}

		//now move front sensor to the right
		//front right
		sensorStartPos += transform.right * (frontSensorSideDist);
		
		// A straight hit on the right weighs -1, which steers left. The angled ray is tried only
		// when the straight one misses, and it weighs -0.5.
		if(Physics.Raycast(sensorStartPos, transform.forward, out hit, sensorLength, sensorLayerMask)){
			if(hit.transform.tag != "Terrain") {
				flag++;
				avoidSen -= 1;
				Debug.Log("Avoiding");
				Debug.DrawLine(sensorStartPos, hit.point, Color.white);
			}
		}
		else
			if(Physics.Raycast(sensorStartPos, lHit, out hit, sensorLength, sensorLayerMask))
			if(hit.transform.tag != "Terrain"){
				avoidSen -= 0.5f;
				flag++;
				
				Debug.DrawLine(sensorStartPos, hit.point, Color.white);
		}
		
		//front left sensor...
		sensorStartPos = transform.position;
		sensorStartPos.y += heightOffset;
		sensorStartPos += transform.forward * frontSensorStartPoint;
		sensorStartPos -= transform.right * (frontSensorSideDist);
		//check the collisionsdd
		if(Physics.Raycast(sensorStartPos, transform.forward, out hit, sensorLength, sensorLayerMask)){
			if(hit.transform.tag != "Terrain") {
				flag++;
				avoidSen += 1;
				Debug.Log("Avoiding");
				Debug.DrawLine(sensorStartPos, hit.point, Color.white);
			}
		}
		else
			if(Physics.Raycast(sensorStartPos, rHit, out hit, sensorLength, sensorLayerMask))
			if(hit.transform.tag != "Terrain"){
				flag++;
				avoidSen += 0.5f;
				
				Debug.DrawLine(sensorStartPos, hit.point, Color.white);
		}
		
		
		
			//rightsensor
		if(Physics.Raycast(transform.position, transform.right, out hit, sidewaySensorLength, sensorLayerMask))
			if(hit.transform.tag != "Terrain"){
				flag++;			
				avoidSen -= 0.5f;
				
				Debug.DrawLine(transform.position, hit.point, Color.white);
		}
			
			//left sensor
		if(Physics.Raycast(transform.position, -transform.right, out hit, sidewaySensorLength, sensorLayerMask))
			if(hit.transform.tag != "Terrain"){
				flag++;			
				avoidSen += 0.5f;
				
				Debug.DrawLine(transform.position, hit.point, Color.white);
		}
		
		//check from the mid front sensor
		sensorStartPos = transform.position;
		sensorStartPos.y += heightOffset;
		sensorStartPos += transform.forward * frontSensorStartPoint;
		
		// The centre ray adds no flag, so on its own it cannot trigger AvoidSteer. It only picks a
		// direction when other hits summed to zero.
		if(avoidSen == 0)
		{
			if(Physics.Raycast(sensorStartPos, transform.forward, out hit, sensorLength, sensorLayerMask))
			if(hit.transform.tag != "Terrain"){
				
				if(transform.InverseTransformDirection(hit.normal).x >= 0)
				{
					avoidSen = 1;
				}
				else
				{
					avoidSen = -1;
				}
				Debug.DrawLine(sensorStartPos, hit.point, Color.white);
		}
		}

		
		
		
		//using the same sensor system to detect stationary items
		//using a mix of the same sensors...
		
		
		if(GetComponent<Rigidbody>().velocity.magnitude < 2 && !reversing)
		{
			//counter to precent bug
			reverCounter += Time.deltaTime;
			if(reverCounter >= waitToReverse)
			{
				reverCounter = 0;
				reversing = true;
			}
		}
		else
			if(!reversing)
			reverCounter = 0;
		
		
		if(reversing)
		{
			avoidSen *= -1;
			reverCounter += Time.deltaTime;
			if(reverCounter >= reverFor)
			{
				reverCounter = 0;
				reversing = false;
			}
			
		}
		
		if(flag != 0)
			AvoidSteer(avoidSen);
		
		
	}
	public void AvoidSteer(float senstivity){
		// The steer angle is avoidSpeed times the summed weight. For example, -1.5 with avoidSpeed
		// 10 gives -15 degrees.
		wheelFL.steerAngle = avoidSpeed * senstivity;
		wheelFR.steerAngle = avoidSpeed * senstivity;
		
	}
}
