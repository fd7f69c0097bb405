/*
 * Tracks a vehicle's or helicopter's health and turns it into wreckage when health runs out. Awake
 * finds the child objects the rest of the script depends on and enables the matching controller.
 * Update shows smoke and fire as health falls, starts destruction once, and drives the lights and
 * siren from the wanted level. Damage lowers health by cause and distance, and can record that the
 * wreck should be thrown with half force. Ground vehicles explode at once, while helicopters fall
 * and explode on their next collision.
 */
using UnityEngine;

using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;

public class VehicleScript : MonoBehaviour
{
	public float vehicleHealth;
	public bool isAI;
	public bool isCar;
	public bool isTruck;
	public bool isAirbourne;
	public bool emergencyVehicle;
	public bool onCall;
	public bool stationary;
	/// <summary>
	/// Set once destruction starts, so Update runs DestroyVehicle only one time.
	/// </summary>
	private bool vehicleDestroyed;
	/// <summary>
	/// True when the last vehicle hit took health to zero or below; Explode then halves its impulse
	/// and torque.
	/// </summary>
	private bool halfExplosionForce;
	private bool sirenOn;
	/// <summary>
	/// Marks that Explode has run, so a later collision does not explode the vehicle again.
	/// </summary>
	private bool totalled;
	private float lastExplosionForce;
	public GameObject vehicleRenderer;
	public Material burntMat;
	public GameObject player;
	public GameObject vehicleSmoke;
	public GameObject vehicleFire;
	private GameObject vehicleWheels;
	private GameObject vehicleWheelColliders;
	public GameObject vehicleExplosionPrefab;
	private GameObject vehicleExplosionClone;
	public GameObject lights;
	public AudioSource audio;
	public bool isSheriffCar;
	public bool isSwat;
	public bool isPoliceHelicopter;

	void Awake()
	{
		// The Lights, VehicleSmoke_Prefab and VehicleFire_Prefab children below must exist, and
		// Siren must exist on emergency vehicles, or Awake throws.
		player = GameObject.Find("Player");

		if (transform.tag == "Vehicle")
		{
			if (isAI)
			{
				GetComponent<RCCCarControllerV2> ().enabled = true;
				GetComponent<RCCCarControllerV2>().KillOrStartEngine(1);
				GetComponent<RCCCarControllerV2>().canControl = true;
			}
			else
			{
				GetComponent<RCCCarControllerV2>().enabled = false;
			}

			vehicleWheels = transform.FindChild("Wheel Transforms").gameObject;
			vehicleWheelColliders = transform.FindChild("Wheel Colliders").gameObject;
		}
		else if (transform.tag == "Helicopter")
		{
			GetComponent<HelicopterController>().enabled = true;
		}

		if (emergencyVehicle)
		{
			audio = transform.Find("Siren").GetComponent<AudioSource>();
		}
		sirenOn = false;
		onCall = false;
		lights = transform.Find("Lights").gameObject;

		vehicleSmoke = transform.FindChild("VehicleSmoke_Prefab").gameObject;
		vehicleSmoke.SetActive(false);

		vehicleFire = transform.FindChild("VehicleFire_Prefab").gameObject;
		vehicleFire.SetActive(false);

		vehicleDestroyed = false;
	}

	void Update()
	{
		if (vehicleHealth > 0)
		{
			// Below 50 health drains 1 per second, and below 25 a further 1, so a vehicle at 20
			// loses 2 per second until it reaches zero.
			if (vehicleHealth < 50)
			{
				vehicleSmoke.SetActive(true);
				vehicleHealth -= 1 * Time.deltaTime;
			}

			if (vehicleHealth < 25 && vehicleDestroyed == false)
			{
				vehicleFire.SetActive(true);
				vehicleHealth -= 1 * Time.deltaTime;
			}
		}
		else if (vehicleHealth <= 15 && vehicleDestroyed == false)
		{
			if (isAirbourne)
			{
				GetComponent<HelicopterController>().heliActive = false;
				// A large tipping impulse sends a destroyed aircraft into a tumble as it falls.
				GetComponent<Rigidbody>().AddTorque(Vector3.right * 600000, ForceMode.Impulse);
			}
			vehicleDestroyed = true;
			DestroyVehicle();
		}

		if (Input.GetKeyDown(KeyCode.L))
		{
			sirenOn = !sirenOn;
		}

		// Once set, onCall is only cleared by Explode.
		if (GameManager.wantedLevel > 0 && stationary == false)
		{
			onCall = true;
		}

		if (onCall && emergencyVehicle && !stationary && vehicleHealth > 0)
		{
			lights.SetActive(true);

			if (!audio.isPlaying) audio.Play();
		}
		else if (emergencyVehicle && !onCall && stationary)
		{
			lights.SetActive(false);

			if (audio.isPlaying) audio.Pause();
		}
	}

	public void Damage(string damageCause, Vector3 damagePosition)
	{
		if (damageCause == "Bullet")
		{
			SphereCollider shootSphere = player.transform.Find("ShootSphere").GetComponent<SphereCollider>();

			float bulletStrength = player.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonShooter>().bulletStrength;
			// Scales by the player's distance rather than by damagePosition: with radius 10 and
			// the player 4 away, the factor is 0.6 of bulletStrength.
			float distFromExplosion = (shootSphere.radius - Vector3.Distance(transform.position, player.transform.position)) / shootSphere.radius;
			float finalDamage = distFromExplosion * bulletStrength;
			vehicleHealth -= finalDamage;
		}
		else if (damageCause == "EnemyBullet")
		{
			float distFromBullet = Vector3.Distance(transform.position, damagePosition);
			// Damage grows with distance, so a hit 2 units away removes 5 health.
			float finalDamage = (distFromBullet / 100) * 250;
			vehicleHealth -= finalDamage;
		}
		else if (damageCause == "HelicopterBullet")
		{
			float distFromBullet = Vector3.Distance(transform.position, damagePosition);
			float finalDamage = (distFromBullet / 100) * 250;
			vehicleHealth -= finalDamage;
		}
		else if (damageCause == "PoliceHelicopterBullet")
		{
			float distFromBullet = Vector3.Distance(transform.position, damagePosition);
			float finalDamage = (distFromBullet / 100) * 10;
			vehicleHealth -= finalDamage;
		}
		else if (damageCause == "Vehicle")
		{
			float distFromExplosion = Vector3.Distance(transform.position, damagePosition);
			// A blast 3 units away removes 70 health, and a blast 10 or more away removes none.
			lastExplosionForce = (10 - distFromExplosion) * 10;
			if (vehicleHealth - lastExplosionForce <= 0)
			{
				halfExplosionForce = true;
			}
			else
			{
				halfExplosionForce = false;
			}
			vehicleHealth -= lastExplosionForce;
		}
		else if (damageCause == "Grenade")
		{
			float distFromExplosion = Vector3.Distance(transform.position, damagePosition);
			// A grenade 2 units away removes 54 health.
			lastExplosionForce = (5 - distFromExplosion) * 18;
			vehicleHealth -= lastExplosionForce;
		}
		else if (damageCause == "Rocket")
		{
			float distFromExplosion = Vector3.Distance(transform.position, damagePosition);
			lastExplosionForce = 200;
			vehicleHealth -= lastExplosionForce;
		}
	}

	private void DestroyVehicle()
	{
		// A player-driven ground vehicle still carries the Player tag here, so it takes the ground
		// path.
		if (transform.tag == "Vehicle" || (transform.tag == "Player" && !isAirbourne))
		{
			GetComponent<RCCCarControllerV2>().enabled = false;
			vehicleWheelColliders.SetActive(false);
			// Wheel colliders are disabled first so the car drops onto its body before the visible
			// wheels are detached.
			Invoke("WheelsOff", 0.5f);
			totalled = true;
			Explode();
		}
		else if (transform.tag == "Helicopter" || isAirbourne)
		{
			Rigidbody heliRB = GetComponent<Rigidbody>();
			heliRB.drag = 0;
			heliRB.angularDrag = 0;
			heliRB.constraints = RigidbodyConstraints.FreezeRotationZ;
			GetComponent<HelicopterController>().EngineForce = 7;
		}
	}

	/// <summary>
	/// Releases each wheel as a free falling body, then disables this script two seconds later,
	/// which stops Update.
	/// </summary>
	private void WheelsOff()
	{
		foreach (Transform wheel in vehicleWheels.transform)
		{
			Debug.Log(wheel.transform.name);

			wheel.gameObject.GetComponent<Rigidbody>().isKinematic = false;
			wheel.gameObject.GetComponent<Rigidbody>().useGravity = true;
			wheel.transform.parent = null;
		}
		Invoke("Destroyed", 2.0f);
	}

	private void Destroyed()
	{
		GetComponent<VehicleScript>().enabled = false;
	}

	public void LightsSiren()
	{
		sirenOn = !sirenOn;
	}

	void Explode()
	{
		onCall = false;
		// Toggles sirenOn rather than forcing it off.
		LightsSiren();
		if (transform.tag == "Player")
		{
			Debug.Log("Died In Vehicle");
			GameManager.playerDead = true;
		}

		vehicleExplosionClone = Instantiate(vehicleExplosionPrefab, transform.position, transform.rotation) as GameObject;

		// The integer overload of Random.Range gives a whole number from 5000 up to 17999.
		float addForce = Random.Range(5000, 18000);
		if (halfExplosionForce)
		{
			addForce = addForce / 2;
		}
		GetComponent<Rigidbody>().AddForce(new Vector3(0, addForce, 0), ForceMode.Impulse);


		float addTorqueX = Random.Range(8000, 12000);
		float addTorqueY = Random.Range(1000, 12000);
		float addTorqueZ = Random.Range(1000, 12000);
		if (halfExplosionForce)
		{
			addTorqueX = addTorqueX / 2;
			addTorqueY = addTorqueY / 2;
			addTorqueZ = addTorqueZ / 2;
		}
		GetComponent<Rigidbody>().AddTorque(new Vector3(addTorqueX, addTorqueY, addTorqueZ), ForceMode.Impulse);


		vehicleFire.SetActive(false);
		vehicleSmoke.SetActive(true);

		vehicleRenderer.GetComponent<Renderer>().material = burntMat;

		if (transform.tag == "Helicopter")
		{
			Destroy(GetComponent<HelicopterController>());
		}
		if (isSheriffCar)
		{
			// Keeps the GameManager tallies of active police units in step as each one is wrecked.
			GameManager.copCarsCount--;
		}
		else if (isSwat)
		{
			GameManager.swatVanCount--;
		}
		else if (isPoliceHelicopter)
		{
			GameManager.helicopterCount--;
		}

		// Clearing the tag stops the Player and Vehicle tag checks in this script from matching
		// the wreck again.
		transform.tag = "Untagged";


		// This script stays, so the WheelsOff and Destroyed invokes that DestroyVehicle scheduled
		// still run.
		Destroy(GetComponent<RCCCarControllerV2>());
	}

	public void OnCollisionEnter(Collision col)
	{
		// The first collision after a helicopter's destruction starts causes its explosion.
		if (vehicleDestroyed && totalled == false)
		{
			totalled = true;
			Explode();
		}

		if (col.transform.tag == "CharacterHitPoint" && transform.tag == "Player")
		{
			// Climbs three parents from the hit point to reach the character root, and kills only
			// on the Body_jnt hit point.
			GameObject crashedChar = col.transform.parent.transform.parent.transform.parent.gameObject;
			if (crashedChar.tag == "Character" && col.transform.name == "Body_jnt")
			{
				crashedChar.GetComponent<CharacterHealth>().health = 0;
			}
		}
		if (col.transform.tag == "PreHitCollider")
		{
			GameObject crashedChar = col.transform.parent.gameObject;
			crashedChar.GetComponent<CharacterHealth>().health = 0;
		}

		if (col.transform.tag == "Water" && transform.tag == "Player")
		{
			Debug.Log("Died In Water");
			GameManager.playerDead = true;
		}
	}

}
