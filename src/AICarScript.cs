using UnityEngine;

/// <summary>
/// Drives along the children of pathGroup in order and loops back to the first one. Ray sensors can
/// brake the car, override its steering, or make it reverse when it has been stuck for a while.
/// </summary>
[System.Serializable]
public class AICarScript : MonoBehaviour
{
	public Vector3 centerOfMass;
	
	public UnityScript.Lang.Array path;
	public Transform pathGroup;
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
	public LayerMask rayMask;
	
	public bool engineSound = true;
	public bool aiOn = true;
	public bool noPath = true;
	
	public bool emergencyVehicleOnCall = false;
	public bool vehicleDetected = false;
	

// Use this for initialization
public void Start () 
{
	GetComponent<Rigidbody>().centerOfMass = centerOfMass;
		
		if(aiOn)
			GetPath ();
		vehicleDetected = false;
}

// Get the required path
public void GetPath(){
	//populate the path array
	var pathT = pathGroup.GetComponentsInChildren(typeof(Transform));
	path = new UnityScript.Lang.Array();
	foreach (Transform t in pathT){
		// GetComponentsInChildren also returns pathGroup's own Transform, so it is skipped here.
		// Only the children count as waypoints.
		if(t != pathGroup.transform){
			// Writing at index length appends, so the waypoints keep their hierarchy order.
			path[path.length] = t;
		}

	}
	
	noPath = false;

}
	
	// Update is called once per frame
	public void Update () 
	{
		// Once the car is tagged Player, this component removes itself. The rest of this frame
		// still runs.
		if (transform.tag == "Player")
			Destroy(GetComponent(typeof(AICarScript)));

		if(aiOn)
		{
			if(noPath)
				GetPath();
		// Check shit ahead
		if(flag == 0)
			GetSteer ();
	
		Move ();
		Sensors ();
		BreakingEffect ();

		}
	}

	
	public void GetSteer(){
		if(emergencyVehicleOnCall)
			return;
		
		//finding the next position to go to
		Transform goalPos = (Transform)path[currentPathObj];
		// The goal is moved to the car's own height so that a slope does not change the steering.
		Vector3 relativeVector = transform.InverseTransformPoint(new Vector3(goalPos.position.x,transform.position.y,goalPos.position.z));
		// relativeVector.x / magnitude is the sine of the angle to the goal. For example, a goal
		// at local (5, 0, 5) gives 5/7.07 = 0.707, which with maxSteer 15 steers 10.6 degrees
		// right.
		float newSteer = maxSteer * (relativeVector.x / relativeVector.magnitude);
		wheelFL.steerAngle = newSteer;
		wheelFR.steerAngle = newSteer;
		
		// Within distFromPath the target moves to the next waypoint. Past the last one it wraps to
		// index 0.
		if(relativeVector.magnitude <= distFromPath) {
			currentPathObj++;
			if(currentPathObj >= path.length)
				currentPathObj = 0;
		}
	}

	public void Move(){
		
		//finding the current speed (note: 6 = nice number -- not in any unit)
			currentSpeed = 6 * wheelRL.radius * wheelRL.rpm *60/1000;
			currentSpeed = Mathf.Round(currentSpeed);

		// While inSector is true neither branch runs, so motor and brake torque keep whatever was
		// last set.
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
	public void BreakingEffect(){
		if(isBreaking)
			breakingMesh.material = activeBreakLight;
		else
			breakingMesh.material = idleBreakLight;
	}
	
	//how many sensors r you using
	public void Sensors(){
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
		
		// Each front ray brakes on a hit. A miss releases the brakes only while no earlier ray has
		// hit and the car is within top speed, so it cancels neither braking for an obstacle nor
		// Move's braking above top speed.
		if(Physics.Raycast(sensorStartPos, transform.forward, out hit, sensorLength, rayMask)){
			if(hit.transform.tag != "Terrain") {
				
				
				// vehicleDetected is decided by this centre ray alone. Terrain or a miss clears
				// it.
				if(hit.transform.tag == "Vehicle")
					vehicleDetected = true;
				else
					vehicleDetected = false;
				flag++;
				wheelRL.brakeTorque = decellarationSpeed;
				wheelRR.brakeTorque = decellarationSpeed;
				Debug.DrawLine(sensorStartPos, hit.point, Color.red);
			}
			else
				vehicleDetected = false;
				
		}

			else
		{
			if(currentSpeed <= topSpeed)
			{
				wheelRL.brakeTorque = 0;
				wheelRR.brakeTorque = 0;
			}
			vehicleDetected = false;
		}

		
		
		
		
		//now move front sensor to the right
		//front right
		sensorStartPos += transform.right * (frontSensorSideDist);
		if(Physics.Raycast(sensorStartPos, transform.forward, out hit, sensorLength, rayMask)){
			if(hit.transform.tag != "Terrain") {
				flag++;
				wheelRL.brakeTorque = decellarationSpeed;
				wheelRR.brakeTorque = decellarationSpeed;
				Debug.DrawLine(sensorStartPos, hit.point, Color.red);
			}
				
		}
		else if(flag == 0 && currentSpeed <= topSpeed)
		{
			wheelRL.brakeTorque = 0;
			wheelRR.brakeTorque = 0;
		}
		
		//front left sensor...
		sensorStartPos = transform.position;
		sensorStartPos += transform.forward * frontSensorStartPoint;
		sensorStartPos -= transform.right * (frontSensorSideDist);
		sensorStartPos.y += heightOffset;
		//check the collisionsdd
		if(Physics.Raycast(sensorStartPos, transform.forward, out hit, sensorLength, rayMask)){
			if(hit.transform.tag != "Terrain") {
				flag++;
				wheelRL.brakeTorque = decellarationSpeed;
				wheelRR.brakeTorque = decellarationSpeed;
				Debug.DrawLine(sensorStartPos, hit.point, Color.red);
			}
		}
		else if(flag == 0 && currentSpeed <= topSpeed)
		{
			wheelRL.brakeTorque = 0;
			wheelRR.brakeTorque = 0;
		}
			
		
		
		
			//left sensor
		if(Physics.Raycast(transform.position, -transform.right, out hit, sidewaySensorLength, rayMask))
			if(hit.transform.tag != "Terrain" && hit.transform.tag != "Vehicle"){
				flag++;			
				avoidSen += 0.5f;
				
				Debug.DrawLine(transform.position, hit.point, Color.white);
		}
			
		//check from the mid front sensor
		
		sensorStartPos = transform.position;
		sensorStartPos += transform.forward * frontSensorStartPoint;
		sensorStartPos.y += heightOffset;
		// The centre ray only picks a side when no other sensor has set a direction. The side of
		// the car that the hit normal points to decides which way to turn.
		if(avoidSen == 0)
		{
			if(Physics.Raycast(sensorStartPos, transform.forward, out hit, sensorLength, rayMask))
			if(hit.transform.tag != "Terrain" && hit.transform.tag != "Vehicle"){
				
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
		
		//reverse
		if(GetComponent<Rigidbody>().velocity.magnitude < 1 && !reversing)
		{
				if(!vehicleDetected)
			{
				//counter to precent bug
			reverCounter += Time.deltaTime;
			if(reverCounter >= waitToReverse)
			{
				reverCounter = 0;
				reversing = true;
			}
		}
		}
		else
			if(!reversing)
			reverCounter = 0;
		
		//in reverse
		if(reversing)
		{
			// Steering is mirrored while reversing so that backing up turns the nose the same way.
			avoidSen *= -1;
			reverCounter += Time.deltaTime;
			if(reverCounter >= reverFor)
			{
				reverCounter = 0;
				reversing = false;
			}
			
		}
		
		// Avoidance steering replaces path steering only when at least one sensor counted a hit.
		if(flag != 0)
			AvoidSteer(avoidSen);
		
		
	}
	public void AvoidSteer(float senstivity){
		//dont turn when a vehicle is in the way
		if(!vehicleDetected)
		{
		wheelFL.steerAngle = avoidSpeed * senstivity;
		wheelFR.steerAngle = avoidSpeed * senstivity;
		}
		
	}
}
