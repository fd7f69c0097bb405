/*
 * Builds the whole game scene in code: Start hands Build to Engine.sceneBuilder and then loads
 * level 0. Build sets the physics options, then creates prefabs in dependency order (effects and
 * sounds, projectiles, ragdolls, characters, vehicles), so each later builder can receive the
 * earlier objects as field values. It then lays out the level, the waypoints and spawns, the
 * interface, the player with its cameras and weapons, the GameManager wiring, the title actors,
 * the vehicles, the officers and the props. Small helpers create objects and components with given
 * values. Many objects are looked up later by name, tag or child path, so those strings must stay
 * as they are.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// The game's scene, built from the project's own classes as the engine would load it: the objects
/// that the scripts look up, with the values the scene sets. Plain placeholders stand in for art and
/// sound. Registered for Application.LoadLevel, so Play and Restart rebuild it.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Layer numbers used both as object layers and in bit masks. For example, 1 &lt;&lt;
	/// VehicleLayer | 1 &lt;&lt; HitPointLayer is 256 | 512 = 768. Layer 2 is Unity's built-in
	/// Ignore Raycast layer.
	/// </summary>
	public const int IgnoreRaycast = 2, VehicleLayer = 8, HitPointLayer = 9, WaypointLayer = 10, DrivenVehicleLayer = 11, VehicleDetectLayer = 12;

	// Registers the builder and loads the first scene.
	public static void Start()
	{
		// The lambda ignores the level index, so every level number produces the same scene. It is
		// assigned before LoadLevel(0) so that this first load already has a builder.
		Engine.sceneBuilder = level => Build();
		Application.LoadLevel(0);
	}

	/// <summary>
	/// The tag is only assigned when one is given, so untagged objects keep the default tag. The
	/// parent is set before localPosition, so the position is relative to the parent. With no
	/// parent it is the world position.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 position, string tag = null, int layer = 0)
	{
		var go = new GameObject(name);
		if (tag != null) go.tag = tag;
		go.layer = layer;
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// Shorthand for an untagged object on layer 0 at the parent's origin.
	/// </summary>
	static GameObject Make(string name, Transform parent = null) => Make(name, parent, Vector3.zero);

	/// <summary>
	/// center is a local offset from the object's origin. Callers raise it by half the height so
	/// the box rests on the origin, e.g. a 1.5 m high car body gets centre y 0.75.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger = false)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		box.isTrigger = trigger;
		return box;
	}

	static SphereCollider Sphere(GameObject go, float radius, bool trigger)
	{
		var sphere = go.AddComponent<SphereCollider>();
		sphere.radius = radius;
		sphere.isTrigger = trigger;
		return sphere;
	}

	static Rigidbody Body(GameObject go, float mass, bool gravity, bool kinematic = false)
	{
		var rb = go.AddComponent<Rigidbody>();
		rb.mass = mass;
		rb.useGravity = gravity;
		rb.isKinematic = kinematic;
		return rb;
	}

	/// <summary>
	/// Creates a named child under the parent, adds T to it, and returns the component rather than
	/// the GameObject, ready to assign to a typed field.
	/// </summary>
	static T Ui<T>(string name, Transform parent) where T : Component => Make(name, parent).AddComponent<T>();

	// A short-lived placeholder: a sound or an effect that removes itself.
	static GameObject Passing(string name, float life = 1f)
	{
		// Every short-lived prefab gets an AudioSource and an ObjectDestroyer whose timeToDestroy
		// is the given life, 1 second unless set.
		var go = Engine.Prefab(name);
		go.AddComponent<AudioSource>();
		go.AddComponent<ObjectDestroyer>().timeToDestroy = life;
		return go;
	}

	/// <summary>
	/// Exactly one of the four flags is true when type is "Vehicle", "Grenade", "Rocket" or
	/// "Bullet". Any other string leaves all four false. Explosions use a 3 second life.
	/// </summary>
	static GameObject Explosion(string name, string type, float radius)
	{
		var go = Passing(name, 3f);
		var force = go.AddComponent<ExplosiveForce>();
		force.radius = radius;
		force.vehicleExplosion = type == "Vehicle";
		force.grenadeExplosion = type == "Grenade";
		force.rocketExplosion = type == "Rocket";
		force.bulletExplosion = type == "Bullet";
		return go;
	}

	// A flying object with a trigger or solid sphere, started by its own script.
	static GameObject Projectile(string name, float radius, bool trigger, bool gravity, float life)
	{
		// Mass 1 with a sphere collider. A life of 0 or less adds no ObjectDestroyer, which is
		// what the grenade passes.
		var go = Engine.Prefab(name);
		Body(go, 1f, gravity);
		Sphere(go, radius, trigger);
		if (life > 0) go.AddComponent<ObjectDestroyer>().timeToDestroy = life;
		return go;
	}

	// The bones that the scripts find by path, with the hit points on the body and head.
	static void Skeleton(GameObject root, bool hitPoints)
	{
		// Builds the chain Root_jnt/Hips_jnt/Body_jnt with Body_jnt 1.1 m up. Head_jnt sits under
		// Spine_jnt, 0.3 m above each, so it ends at 1.1 + 0.3 + 0.3 = 1.7 m in the root's space.
		// Ragdoll and the player lookups find these bones by exactly this path.
		var bodyJoint = Make("Body_jnt", Make("Hips_jnt", Make("Root_jnt", root.transform).transform).transform, new Vector3(0, 1.1f, 0));
		var headJoint = Make("Head_jnt", Make("Spine_jnt", bodyJoint.transform, new Vector3(0, 0.3f, 0)).transform, new Vector3(0, 0.3f, 0));
		// Without hit points the skeleton is bare transforms: no tags, layers or colliders.
		if (!hitPoints) return;
		// Body and head are tagged CharacterHitPoint and put on the hit point layer, which is one
		// of the two layers in the aim and sensor masks.
		bodyJoint.tag = headJoint.tag = "CharacterHitPoint";
		bodyJoint.layer = headJoint.layer = HitPointLayer;
		Box(bodyJoint, new Vector3(0.6f, 0.8f, 0.4f), Vector3.zero);
		Sphere(headJoint, 0.15f, false);
	}

	/// <summary>
	/// Shared by Character, which reads entry 0, and the GameManager. It stays null until Build
	/// fills it, so every Character call must come after that.
	/// </summary>
	static Material[] characterMaterials;

	// A character on foot: pedestrian, sheriff or SWAT.
	static GameObject Character(string name, string tag, string type, GameObject ragdoll, GameObject coin, GameObject enemyBullet, GameObject shotSound)
	{
		// Builds a character prefab for the given tag and type. The shared part (mesh, bones,
		// agent, animator, capsule, health, pre-hit box) comes first. Pedestrians then return
		// early, and every other type gets the sight sphere, the enemy AI and a gun.
		var go = Engine.Prefab(name);
		go.tag = tag;
		// The root goes on Ignore Raycast, so rays using the 768 mask hit the body and head hit
		// points rather than the root.
		go.layer = IgnoreRaycast;
		var mesh = Make("mesh_Base", go.transform).AddComponent<SkinnedMeshRenderer>();
		mesh.material = characterMaterials[0];
		Skeleton(go, true);
		var nav = go.AddComponent<NavMeshAgent>();
		nav.stoppingDistance = 0.5f;
		go.AddComponent<Animator>();
		// With centre 0.9 and height 1.8, the capsule spans from the feet at y 0 to y 1.8.
		var capsule = go.AddComponent<CapsuleCollider>();
		capsule.center = new Vector3(0, 0.9f, 0);
		capsule.radius = 0.3f;
		capsule.height = 1.8f;
		var health = go.AddComponent<CharacterHealth>();
		health.characterDeadPrefab = ragdoll;
		health.coinPrefab = coin;
		// Both flags come from the type string. A pedestrian has neither set.
		health.isSheriff = type == "Sheriff";
		health.isSwat = type == "Swat";
		// A 1.2 × 1 × 1.2 trigger box whose centre is 0.5 m up, so it spans y 0 to 1 around the
		// character. It is tagged PreHitCollider.
		var preHit = Make("PreHitCollider", go.transform, new Vector3(0, 0.5f, 0), "PreHitCollider");
		Box(preHit, new Vector3(1.2f, 1f, 1.2f), Vector3.zero, true);
		preHit.AddComponent<PreHitCollider>();
		// The pedestrian branch returns before the 20 m trigger sphere, the sight, the shooting
		// component and the weapon are added.
		if (type == "Pedestrian")
		{
			Make("Character_Base", go.transform).AddComponent<Animator>();
			var walker = go.AddComponent<CharacterAI>();
			walker.waypoints = new Transform[2];
			// Pedestrians walk with CharacterAI; the enemy AI only tells CharacterHealth they are public.
			go.AddComponent<DoneEnemyAI>().enabled = false;
			return go;
		}
		// Sheriff and SWAT only: a 20 m trigger sphere on the root, alongside the sight and armed
		// enemy AI.
		Sphere(go, 20f, true);
		go.AddComponent<DoneEnemySight>();
		var ai = go.AddComponent<DoneEnemyAI>();
		ai.lawEnforcement = true;
		ai.characterArmed = true;
		// The gun sits at (0.3, 1.3, 0.3) and its bullet spawn 0.5 m ahead of it. Full-auto firing
		// is set only for the SWAT type.
		var weapon = Make("Weapon", go.transform, new Vector3(0.3f, 1.3f, 0.3f));
		var shooting = go.AddComponent<DoneEnemyShooting>();
		shooting.weaponObject = weapon;
		shooting.bulletSpawnPoint = Make("BulletSpawn", weapon.transform, new Vector3(0, 0.1f, 0.5f)).transform;
		shooting.bulletPrefab = enemyBullet;
		shooting.bulletSoundPrefab = shotSound;
		shooting.fullAutoCharacter = type == "Swat";
		return go;
	}

	/// <summary>
	/// With meshes false, only the bare skeleton is returned; the player ragdoll is built this way.
	/// </summary>
	static GameObject Ragdoll(string name, bool meshes)
	{
		var go = Engine.Prefab(name);
		Skeleton(go, false);
		if (!meshes) return go;
		go.AddComponent<Ragdoll>();
		Make("mesh_Base", go.transform).AddComponent<SkinnedMeshRenderer>();
		// The three named mesh children start inactive.
		foreach (var mesh in new[] { "mesh_Sheriff", "mesh_RiotCop", "mesh_Policeman" }) Make(mesh, go.transform).SetActive(false);
		// This path depends on the names Skeleton creates. The found body bone becomes a tagged,
		// gravity-free rigid body with the same box as a character's body hit point.
		var body = go.transform.Find("Root_jnt/Hips_jnt/Body_jnt").gameObject;
		body.tag = "Character";
		Body(body, 1f, false);
		Box(body, new Vector3(0.6f, 0.8f, 0.4f), Vector3.zero);
		return go;
	}

	// A vehicle with the children that VehicleScript and GameManager look up.
	static GameObject Vehicle(GameObject go, Material burnt, GameObject explosion, Vector3 size)
	{
		// Takes an existing object, so it serves both prefabs from Engine.Prefab and objects
		// placed in the scene. The root gets mass 1000 with gravity off.
		go.tag = "Vehicle";
		Body(go, 1000f, false);
		go.AddComponent<RCCCarControllerV2>();
		// The visible, solid part is a Body child tagged Vehicle on the vehicle layer. Its box is
		// raised by size.y / 2 so its bottom is level with the root.
		var body = Make("Body", go.transform, Vector3.zero, "Vehicle", VehicleLayer);
		Box(body, size, new Vector3(0, size.y / 2, 0));
		body.AddComponent<Renderer>().material = new Material("Paint");
		var wheels = Make("Wheel Transforms", go.transform);
		var wheelColliders = Make("Wheel Colliders", go.transform);
		foreach (var corner in new[] { "FL", "FR", "RL", "RR" })
		{
			// The first letter picks front or rear (z +1.5 or -1.5) and the second picks left or
			// right (x -1 or +1). For example, "RL" gives (-1, 0.4, -1.5).
			Vector3 at = new Vector3(corner[1] == 'L' ? -1 : 1, 0.4f, corner[0] == 'F' ? 1.5f : -1.5f);
			// Each wheel transform gets a kinematic 20 kg body. A WheelCollider twin with the same
			// name and position goes under "Wheel Colliders", which Wheels reads by name.
			Body(Make("Wheel" + corner, wheels.transform, at), 20f, false, true);
			Make("Wheel" + corner, wheelColliders.transform, at).AddComponent<WheelCollider>();
		}
		Make("Lights", go.transform).SetActive(false);
		Make("VehicleSmoke_Prefab", go.transform);
		Make("VehicleFire_Prefab", go.transform);
		// The driver's exit point is 2.5 m to the left. PoliceVehicle adds a passenger exit at the
		// mirrored +2.5 m.
		Make("ExitSpawn", go.transform, new Vector3(-2.5f, 0, 0));
		Make("COM", go.transform, new Vector3(0, 0.8f, 0));
		var vehicle = go.AddComponent<VehicleScript>();
		vehicle.vehicleHealth = 100;
		// Length decides the kind: the 4.5 m car is a car and the 6 m van a truck, and the two
		// flags are always opposite.
		vehicle.isCar = size.z < 5;
		vehicle.isTruck = !vehicle.isCar;
		vehicle.vehicleRenderer = body;
		vehicle.burntMat = burnt;
		vehicle.vehicleExplosionPrefab = explosion;
		return go;
	}

	/// <summary>
	/// Reads the four WheelCollider children that Vehicle created. Transform.Find returns null for
	/// a missing name, so a vehicle built without them fails on the chained call.
	/// </summary>
	static void Wheels(Transform car, out WheelCollider fl, out WheelCollider fr, out WheelCollider rl, out WheelCollider rr)
	{
		var colliders = car.Find("Wheel Colliders");
		fl = colliders.Find("WheelFL").GetComponent<WheelCollider>();
		fr = colliders.Find("WheelFR").GetComponent<WheelCollider>();
		rl = colliders.Find("WheelRL").GetComponent<WheelCollider>();
		rr = colliders.Find("WheelRR").GetComponent<WheelCollider>();
	}

	static GameObject PoliceVehicle(string name, bool van, GameObject officer, Material burnt, GameObject explosion)
	{
		// The van is 2.4 × 2.4 × 6 and the car 2 × 1.5 × 4.5. The length also decides isCar in
		// Vehicle.
		var size = van ? new Vector3(2.4f, 2.4f, 6f) : new Vector3(2f, 1.5f, 4.5f);
		var go = Vehicle(Engine.Prefab(name), burnt, explosion, size);
		Make("PassengerExitSpawn", go.transform, new Vector3(2.5f, 0, 0));
		// The rear exit is 1 m behind the back face: -6 / 2 - 1 = -4 for the van, and -3.25 for
		// the car.
		Make("RearExitSpawn", go.transform, new Vector3(0, 0, -size.z / 2 - 1));
		Make("Siren", go.transform).AddComponent<AudioSource>();
		var vehicle = go.GetComponent<VehicleScript>();
		vehicle.emergencyVehicle = true;
		vehicle.isAI = true;
		// Each police vehicle is either the sheriff car or the SWAT van, never both. Its officer
		// prefab matches.
		vehicle.isSheriffCar = !van;
		vehicle.isSwat = van;
		var ai = go.AddComponent<AIPoliceCarScript>();
		// The AI's wheel fields are filled straight from the colliders Vehicle created, so Vehicle
		// must run first.
		Wheels(go.transform, out ai.wheelFL, out ai.wheelFR, out ai.wheelRL, out ai.wheelRR);
		ai.onCall = true;
		ai.isSwatVan = van;
		ai.lawEnforcementPrefab = officer;
		ai.heightOffset = 0.75f;
		ai.frontSensorStartPoint = 3.5f;
		// The sensor mask is 768, vehicles and hit points. The waypoint mask is 1024, the layer
		// the police waypoint spheres use.
		ai.sensorLayerMask = 1 << VehicleLayer | 1 << HitPointLayer;
		ai.wayPointCheckLayerMask = 1 << WaypointLayer;
		ai.wayPointRayStartPoint = Make("WayPointRayStart", go.transform, new Vector3(0, 1.5f, 0)).transform;
		ai.dangerClose = 25;
		return go;
	}

	// A helicopter: the hull sits below a body tagged Helicopter, as Bullet and VehicleCollider expect.
	static GameObject Helicopter(GameObject go, Material burnt, GameObject explosion, GameObject bullet)
	{
		// Unlike cars, the helicopter root uses gravity and has no RCC controller or wheels.
		go.tag = "Helicopter";
		Body(go, 1000f, true);
		var body = Make("Body", go.transform, Vector3.zero, "Helicopter");
		// The hull is tagged Vehicle on the vehicle layer but nested under a Body tagged
		// Helicopter. Its 3 × 2 × 8 box is raised 1 m so its bottom meets the Body origin.
		var hull = Make("Hull", body.transform, Vector3.zero, "Vehicle", VehicleLayer);
		Box(hull, new Vector3(3, 2, 8), new Vector3(0, 1, 0));
		hull.AddComponent<Renderer>().material = new Material("HeliPaint");
		Make("Lights", go.transform).SetActive(false);
		Make("VehicleSmoke_Prefab", go.transform);
		Make("VehicleFire_Prefab", go.transform);
		Make("ExitSpawn", go.transform, new Vector3(-3, -0.5f, 0));
		Make("COM", go.transform, new Vector3(0, 1, 0));
		var heli = go.AddComponent<HelicopterController>();
		heli.bulletPrefab = bullet;
		heli.gunPoint = Make("GunPoint", go.transform, new Vector3(0, -0.3f, 4.5f)).transform;
		// The VehicleScript is added after the HelicopterController. It leaves isCar and isTruck
		// at their defaults and marks the vehicle airborne.
		var vehicle = go.AddComponent<VehicleScript>();
		vehicle.vehicleHealth = 100;
		vehicle.isAirbourne = true;
		vehicle.vehicleRenderer = hull;
		vehicle.burntMat = burnt;
		vehicle.vehicleExplosionPrefab = explosion;
		return go;
	}

	/// <summary>
	/// The scene builder. The order matters: prefabs are built before the objects that reference
	/// them, LastPlayerSighting exists before the player looks it up by tag, and the detector's
	/// VehicleCollider gets its gameManager only once the GameManager exists.
	/// </summary>
	public static void Build()
	{
		// The project's physics settings: queries pass through triggers, and the vehicle detector
		// meets vehicles only.
		Physics.queriesHitTriggers = false;
		// Every layer is ignored by the detector layer except the vehicle layer; the loop covers
		// all 32, including layer 12 itself. The player's 2.5 m detector therefore only meets
		// vehicle bodies.
		for (int layer = 0; layer < 32; layer++) Physics.IgnoreLayerCollision(VehicleDetectLayer, layer, layer != VehicleLayer);

		// Builds 38 placeholder materials named Character0 to Character37. The same array object
		// is later given to the GameManager.
		characterMaterials = new Material[38];
		for (int i = 0; i < characterMaterials.Length; i++) characterMaterials[i] = new Material("Character" + i);
		var burnt = new Material("Burnt");

		// Prefabs.
		var blood = Passing("Blood");
		var hitEffect = Passing("VehicleHitEffect");
		var coinSound = Passing("CoinSound");
		var shotSound = Passing("ShotSound");
		var grenadeExplosion = Explosion("GrenadeExplosion", "Grenade", 10);
		var rocketExplosion = Explosion("RocketExplosion", "Rocket", 10);
		var vehicleExplosion = Explosion("VehicleExplosion", "Vehicle", 10);
		// The bullet explosion gets radius 1 against 10 for the others.
		var bulletExplosion = Explosion("BulletExplosion", "Bullet", 1);

		// A local function so it can use blood and hitEffect, which must already exist. Player and
		// enemy bullets are identical: trigger spheres of 0.2 m, no gravity, a 2 second life,
		// throwWeight 30.
		GameObject BulletPrefab(string name)
		{
			var go = Projectile(name, 0.2f, true, false, 2f);
			var bullet = go.AddComponent<Bullet>();
			bullet.throwWeight = 30;
			bullet.bloodPrefab = blood;
			bullet.vehicleHitEffectPrefab = hitEffect;
			return go;
		}
		var playerBullet = BulletPrefab("PlayerBullet");
		var enemyBullet = BulletPrefab("EnemyBullet");
		// The grenade is solid, uses gravity and has no timed destroyer, since its life is 0.
		var grenade = Projectile("Grenade", 0.1f, false, true, 0);
		grenade.AddComponent<Grenade>().explosionPrefab = grenadeExplosion;
		// GetComponent returns the Grenade added on the line above.
		grenade.GetComponent<Grenade>().throwHeight = 4;
		grenade.GetComponent<Grenade>().throwWeight = 8;
		// The rocket is solid, with no gravity and a 5 second life. The helicopter bullets below
		// are triggers with a 3 second life.
		var rocket = Projectile("Rocket", 0.2f, false, false, 5f);
		rocket.AddComponent<Rocket>().explosionPrefab = rocketExplosion;
		rocket.GetComponent<Rocket>().throwWeight = 40;
		var heliBullet = Projectile("HelicopterBullet", 0.2f, true, false, 3f);
		heliBullet.AddComponent<HelicopterBullet>().throwWeight = 40;
		var policeHeliBullet = Projectile("BulletPoliceHelicopter", 0.2f, true, false, 3f);
		policeHeliBullet.AddComponent<BulletPoliceHelicopter>().throwWeight = 30;

		var coin = Engine.Prefab("Coin");
		Sphere(coin, 0.5f, true);
		coin.AddComponent<Coin>().soundPrefab = coinSound;
		// The full ragdoll, with meshes and a Ragdoll component, is shared by all three character
		// prefabs. The player's ragdoll is a bare skeleton.
		var characterRagdoll = Ragdoll("CharacterRagdoll", true);
		var playerRagdoll = Ragdoll("PlayerRagdoll", false);
		var pedestrian = Character("Pedestrian", "Character", "Pedestrian", characterRagdoll, coin, enemyBullet, shotSound);
		var sheriff = Character("Sheriff", "Sheriff", "Sheriff", characterRagdoll, coin, enemyBullet, shotSound);
		var swat = Character("Swat", "Swat", "Swat", characterRagdoll, coin, enemyBullet, shotSound);
		// Each police vehicle carries the officer prefab it deploys: the sheriff for the car, SWAT
		// for the van.
		var policeCar = PoliceVehicle("PoliceCar", false, sheriff, burnt, vehicleExplosion);
		var swatVan = PoliceVehicle("SwatVan", true, swat, burnt, vehicleExplosion);
		var policeHeli = Helicopter(Engine.Prefab("PoliceHelicopter"), burnt, vehicleExplosion, policeHeliBullet);
		policeHeli.GetComponent<HelicopterController>().heliActive = true;
		policeHeli.GetComponent<HelicopterController>().fireRate = 2f;
		policeHeli.GetComponent<VehicleScript>().isPoliceHelicopter = true;
		// An extra 20 m trigger sphere on its own child, created disabled.
		Sphere(Make("SphereCollider", policeHeli.transform), 20f, true).enabled = false;

		// The level.
		var level = Make("Level");
		// The 1 m thick terrain box is centred at y -0.5, so its top face is at y 0. The water
		// box's top is at y 0.1 (-0.5 + 1.2 / 2), 120 m to the south.
		Box(Make("Terrain", level.transform, Vector3.zero, "Terrain"), new Vector3(2000, 1, 2000), new Vector3(0, -0.5f, 0));
		Box(Make("Water", level.transform, new Vector3(0, 0, -120), "Water"), new Vector3(60, 1.2f, 30), new Vector3(0, -0.5f, 0));
		var skyBox = Make("SkyBox");
		skyBox.AddComponent<Renderer>().material = new Material("Sky");
		var mainLight = Make("MainLight").AddComponent<Light>();
		var trees = Make("Trees");
		// Created here because the player section finds it by this tag.
		Make("LastPlayerSighting", null, Vector3.zero, "LastPlayerSighting").AddComponent<DoneLastPlayerSighting>();

		var characterWaypoints = Make("CharacterWaypoints");
		Vector3[] walkPoints = { new Vector3(10, 0, 30), new Vector3(-10, 0, 30), new Vector3(-20, 0, 0), new Vector3(20, 0, 0), new Vector3(20, 0, -20), new Vector3(-20, 0, -20), new Vector3(0, 0, 40) };
		// The first point is named "Waypoint" and the rest "Waypoint (1)" to "Waypoint (6)".
		// Officers look up "Waypoint (3)" and "Waypoint (4)", which are (20, 0, 0) and (20, 0,
		// -20).
		for (int i = 0; i < walkPoints.Length; i++) Make(i == 0 ? "Waypoint" : "Waypoint (" + i + ")", characterWaypoints.transform, walkPoints[i]);

		var policeWaypoints = Make("PoliceWaypoints");
		Vector3[] drivePoints = { new Vector3(40, 1, 0), new Vector3(-40, 1, 0), new Vector3(0, 1, -40), new Vector3(0, 1, 40), new Vector3(20, 1, 20), new Vector3(-20, 1, 20), new Vector3(20, 1, -20), new Vector3(-20, 1, -20), new Vector3(60, 1, 60) };
		for (int i = 0; i < drivePoints.Length; i++)
			Sphere(Make("PoliceWaypoint (" + i + ")", policeWaypoints.transform, drivePoints[i], null, WaypointLayer), 1f, false);

		var pathGroup = Make("PathGroup");
		pathGroup.AddComponent<PathScript>();
		// A 60 m square loop. The traffic car starts on its first corner, (60, 0, 60).
		Vector3[] pathPoints = { new Vector3(60, 0, 60), new Vector3(120, 0, 60), new Vector3(120, 0, 120), new Vector3(60, 0, 120) };
		for (int i = 0; i < pathPoints.Length; i++) Make("Path (" + i + ")", pathGroup.transform, pathPoints[i]);
		// The braking sector sits at (90, 0, 60), halfway along the path's first edge. Its trigger
		// box is raised 1.5 m, so it spans y 0 to 3.
		var sector = Make("BrakingSector", null, new Vector3(90, 0, 60));
		Box(sector, new Vector3(12, 3, 8), new Vector3(0, 1.5f, 0), true);
		var braking = sector.AddComponent<BreakingSector>();
		braking.maxBreakTorque = 1000;
		braking.midBreakTorque = 200;
		braking.minCarSpeed = 10;

		// Creates a parent named header and children "header (0)", "header (1)" and so on at the
		// given points, and returns the child transforms in order.
		Transform[] Points(string header, params Vector3[] at)
		{
			var parent = Make(header).transform;
			var points = new Transform[at.Length];
			for (int i = 0; i < at.Length; i++) points[i] = Make(header + " (" + i + ")", parent, at[i]).transform;
			return points;
		}
		var pedestrianSpawns = Points("PedestrianSpawns", new Vector3(3, 0, 14), new Vector3(-3, 0, 16), new Vector3(0, 0, 20));
		var policeCarSpawns = Points("PoliceCarSpawns", new Vector3(60, 0, 0), new Vector3(-60, 0, 0), new Vector3(0, 0, -60));
		var policeHeliSpawns = Points("PoliceHelicopterSpawns", new Vector3(80, 25, 80), new Vector3(-80, 25, -80));
		// The character spawns are tagged and given 0.5 m trigger spheres. The returned array is
		// used only for this loop.
		foreach (var spawn in Points("CharacterSpawns", new Vector3(0, 0, -28), new Vector3(26, 0, -12), new Vector3(-26, 0, -12)))
		{
			spawn.tag = "CharacterSpawns";
			Sphere(spawn.gameObject, 0.5f, true);
		}

		// The interface.
		var canvas = Make("Canvas").transform;
		var gamePanel = Make("GamePanel", canvas);
		var stars = new GameObject[5];
		var wantedTexts = new GameObject[5];
		// Five stars and five wanted texts, named from 1, all hidden at start.
		for (int i = 0; i < 5; i++)
		{
			stars[i] = Make("Star" + (i + 1), gamePanel.transform);
			stars[i].SetActive(false);
			wantedTexts[i] = Make("WantedText" + (i + 1), gamePanel.transform);
			wantedTexts[i].SetActive(false);
		}
		var characterPanel = Make("CharacterPanel", canvas);
		var characterControls = Make("CharacterControls", canvas);
		var vehicleControls = Make("VehicleControls", canvas);
		var helicopterControls = Make("HelicopterControls", canvas);
		var enterButton = Make("EnterButton", canvas);
		var exitButton = Make("ExitButton", canvas);
		var vehiclePanel = Make("VehiclePanel", canvas);
		var helicopterPanel = Make("HelicopterPanel", canvas);
		var inventoryPanel = Make("InventoryPanel", canvas);
		var gameOverPanel = Make("GameOverPanel", canvas);
		// These start hidden. The character, vehicle, helicopter and inventory panels and the
		// title panel stay active.
		foreach (var panel in new[] { gamePanel, characterControls, vehicleControls, helicopterControls, enterButton, exitButton, gameOverPanel }) panel.SetActive(false);

		var healthBar = Make("HealthBar", gamePanel.transform);
		// A RectTransform added by hand, 350 × 30 at screen point (500, 50). HealthBar receives it
		// as healthTransform.
		var healthRect = healthBar.AddComponent<RectTransform>();
		healthRect.sizeDelta = new Vector2(350, 30);
		healthRect.position = new Vector3(500, 50, 0);

		var titlePanel = Make("TitlePanel", canvas);
		var title = titlePanel.AddComponent<MainTitleManager>();
		title.coinText = Ui<Text>("CoinText", titlePanel.transform);
		title.graphicLow = Ui<Button>("GraphicLow", titlePanel.transform);
		title.graphicMed = Ui<Button>("GraphicMed", titlePanel.transform);
		title.graphicHigh = Ui<Button>("GraphicHigh", titlePanel.transform);
		title.trees = trees;
		titlePanel.AddComponent<Share>().plus20 = Make("Plus20", titlePanel.transform);

		var shop = inventoryPanel.AddComponent<InventoryPurchases>();
		shop.weapon2Lock = Make("Weapon2Lock", inventoryPanel.transform); shop.weapon2Btn = Ui<Button>("Weapon2Button", inventoryPanel.transform);
		shop.weapon3Lock = Make("Weapon3Lock", inventoryPanel.transform); shop.weapon3Btn = Ui<Button>("Weapon3Button", inventoryPanel.transform);
		shop.weapon4Lock = Make("Weapon4Lock", inventoryPanel.transform); shop.weapon4Btn = Ui<Button>("Weapon4Button", inventoryPanel.transform);
		shop.weapon5Lock = Make("Weapon5Lock", inventoryPanel.transform); shop.weapon5Btn = Ui<Button>("Weapon5Button", inventoryPanel.transform);
		shop.weapon6Lock = Make("Weapon6Lock", inventoryPanel.transform); shop.weapon6Btn = Ui<Button>("Weapon6Button", inventoryPanel.transform);
		shop.weapon7Lock = Make("Weapon7Lock", inventoryPanel.transform); shop.weapon7Btn = Ui<Button>("Weapon7Button", inventoryPanel.transform);
		shop.weapon8Lock = Make("Weapon8Lock", inventoryPanel.transform); shop.weapon8Btn = Ui<Button>("Weapon8Button", inventoryPanel.transform);
		// Purchases cover weapons 2 to 8. Each has a lock object and a button, and every button
		// starts non-interactable.
		foreach (var button in new[] { shop.weapon2Btn, shop.weapon3Btn, shop.weapon4Btn, shop.weapon5Btn, shop.weapon6Btn, shop.weapon7Btn, shop.weapon8Btn }) button.interactable = false;
		shop.fundsBadText = Make("FundsBadText", inventoryPanel.transform);
		shop.fundsBadText.SetActive(false);
		shop.fundsGoodText = Make("FundsGoodText", inventoryPanel.transform);
		shop.checkPurchaseText = Ui<Text>("CheckPurchaseText", inventoryPanel.transform);
		shop.coinsText = Ui<Text>("ShopCoinsText", inventoryPanel.transform);
		shop.coinSoundPrefab = coinSound;

		// The player.
		var lastSighting = GameObject.FindGameObjectWithTag("LastPlayerSighting").GetComponent<DoneLastPlayerSighting>();
		var player = Make("Player", null, Vector3.zero, "Player");
		// The player's skeleton has no hit points, unlike the characters'.
		Skeleton(player, false);
		var character = player.AddComponent<ThirdPersonCharacter>();
		// This code adds no CapsuleCollider or Rigidbody to the player itself. Both are fetched
		// after ThirdPersonCharacter is added, so that order must stay.
		var capsule = player.GetComponent<CapsuleCollider>();
		capsule.center = new Vector3(0, 0.9f, 0);
		capsule.radius = 0.4f;
		capsule.height = 1.8f;
		player.GetComponent<Rigidbody>().useGravity = false;
		// A disabled 40 m trigger sphere, the same reach as the shooter's aimDistance.
		Sphere(Make("ShootSphere", player.transform), 40f, true).enabled = false;
		Make("EnemyShootPoint", player.transform, new Vector3(0, 1.2f, 0));
		var target1 = Make("CameraTarget1", player.transform, new Vector3(0, 1.5f, 0)).transform;
		var target2 = Make("CameraTarget2", player.transform, new Vector3(0, 1.5f, 0)).transform;
		// The SpawnDestroyer child has a 30 m trigger sphere and holds the sheriff and SWAT
		// prefabs.
		var spawner = Make("SpawnDestroyer", player.transform);
		Sphere(spawner, 30f, true);
		spawner.AddComponent<SpawnDestroyer>().sheriffPrefab = sheriff;
		spawner.GetComponent<SpawnDestroyer>().swatPrefab = swat;
		// The detector is on layer 12, so by the collision setup in Build it touches only the
		// vehicle layer.
		var detector = Make("VehicleCollider", player.transform, new Vector3(0, 1, 0), null, VehicleDetectLayer);
		Sphere(detector, 2.5f, true);

		var userControl = player.AddComponent<ThirdPersonUserControl>();
		// Uses the bone path Skeleton builds.
		userControl.bodySpine = player.transform.Find("Root_jnt/Hips_jnt/Body_jnt/Spine_jnt").gameObject;

		// The cameras.
		var titleCamera = Make("TitleCamera", null, new Vector3(0, 5, -15), "MainCamera");
		titleCamera.AddComponent<Camera>();
		var titleAnimator = titleCamera.AddComponent<Animator>();
		var titleCam = titleCamera.AddComponent<TitleCam>();
		var standardCamera = Make("StandardCamera", null, new Vector3(0, 3, -5), "MainCamera");
		standardCamera.AddComponent<Camera>();
		standardCamera.AddComponent<AudioSource>();
		var follow = standardCamera.AddComponent<SmoothFollowCSharp>();
		follow.player = player;
		follow.playerTarget1 = target1;
		follow.playerTarget2 = target2;
		standardCamera.SetActive(false);
		var cameraRoot = Make("CameraRoot");
		cameraRoot.AddComponent<CameraRoot>().player = player.transform;
		var aimCamera = Make("AimCamera", cameraRoot.transform, new Vector3(0.6f, 0.6f, -2f), "MainCamera");
		aimCamera.AddComponent<Camera>().enabled = false;
		var carCamera = Make("CarCamera", null, new Vector3(0, 3, -7), "MainCamera");
		carCamera.AddComponent<Camera>().enabled = false;
		// The car camera is pointed at the player's transform, not at any car.
		carCamera.AddComponent<RCCCarCamera>().playerCar = player.transform;
		titleCam.standardCam = standardCamera;
		titleCam.gamePanel = gamePanel;
		titleCam.characterControlPanel = characterControls;

		var health = player.AddComponent<DonePlayerHealth>();
		health.playerDeadPrefab = playerRagdoll;
		health.playerCamera = aimCamera;
		// This VehicleCollider's gameManager is assigned later, once the GameManager object
		// exists.
		detector.AddComponent<VehicleCollider>().enterVehicleBtn = enterButton;

		var bar = healthBar.AddComponent<HealthBar>();
		bar.maxHealth = 100;
		bar.healthTransform = healthRect;
		bar.healthText = Ui<Text>("HealthText", healthBar.transform);
		bar.visualHealth = healthBar.AddComponent<Image>();
		bar.player = player;

		// The weapons: one child per weapon with its bullet spawn, and the aim points.
		var shooter = player.AddComponent<ThirdPersonShooter>();
		shooter.aimDistance = 40;
		shooter.aimLayer = 1 << VehicleLayer | 1 << HitPointLayer;
		shooter.aimCamera = aimCamera;
		shooter.standardCamera = standardCamera;
		shooter.carCamera = carCamera;
		shooter.characterControlPanel = characterControls;
		shooter.bulletPrefab = playerBullet;
		shooter.bulletExpPrefab = bulletExplosion;
		shooter.bloodPrefab = blood;
		shooter.grenadePrefab = grenade;
		shooter.rocketPrefab = rocket;
		shooter.vehicleHitEffectPrefab = hitEffect;
		shooter.weapon1SoundPrefab = shooter.weapon2SoundPrefab = shooter.weapon3SoundPrefab = shooter.weapon4SoundPrefab = shotSound;
		shooter.weapon5SoundPrefab = shooter.weapon6SoundPrefab = shooter.weapon7SoundPrefab = shooter.weapon8SoundPrefab = shotSound;
		shooter.weapon2ReloadSoundPrefab = shotSound;
		shooter.weaponHeader = Make("Weapons", player.transform);
		var weapons = new GameObject[8];
		var spawns = new GameObject[8];
		var crosshairs = new GameObject[8];
		// Eight weapons named Weapon1 to Weapon8 under Weapons. Each gets a BulletSpawn child at
		// (0, 1.4, 0.8) and a crosshair Image on the character controls.
		for (int i = 0; i < 8; i++)
		{
			weapons[i] = Make("Weapon" + (i + 1), shooter.weaponHeader.transform);
			spawns[i] = Make("BulletSpawn", weapons[i].transform, new Vector3(0, 1.4f, 0.8f));
			crosshairs[i] = Make("Crosshair" + (i + 1), characterControls.transform);
			crosshairs[i].AddComponent<Image>();
		}
		shooter.weapon1 = weapons[0]; shooter.weapon2 = weapons[1]; shooter.weapon3 = weapons[2]; shooter.weapon4 = weapons[3];
		shooter.weapon5 = weapons[4]; shooter.weapon6 = weapons[5]; shooter.weapon7 = weapons[6]; shooter.weapon8 = weapons[7];
		shooter.weapon1BulletSpawn = spawns[0]; shooter.weapon2BulletSpawn = spawns[1]; shooter.weapon3BulletSpawn = spawns[2]; shooter.weapon4BulletSpawn = spawns[3];
		shooter.weapon5BulletSpawn = spawns[4]; shooter.weapon6BulletSpawn = spawns[5]; shooter.weapon7BulletSpawn = spawns[6]; shooter.weapon8BulletSpawn = spawns[7];
		shooter.crosshair1 = crosshairs[0]; shooter.crosshair2 = crosshairs[1]; shooter.crosshair3 = crosshairs[2]; shooter.crosshair4 = crosshairs[3];
		shooter.crosshair5 = crosshairs[4]; shooter.crosshair6 = crosshairs[5]; shooter.crosshair7 = crosshairs[6]; shooter.crosshair8 = crosshairs[7];
		var pellets = new Transform[6];
		var pelletPoints = new Transform[6];
		// The six pellet spawns all sit on Weapon3, weapons[2], at the same point. Their aim
		// points spread in x as (i - 2.5) × 0.6: -1.5, -0.9, -0.3, 0.3, 0.9, 1.5, 20 m ahead.
		for (int i = 0; i < 6; i++)
		{
			pellets[i] = Make("PelletSpawn" + (i + 1), weapons[2].transform, new Vector3(0, 1.4f, 0.8f)).transform;
			pelletPoints[i] = Make("ShotgunPoint" + (i + 1), player.transform, new Vector3((i - 2.5f) * 0.6f, 1.4f, 20f)).transform;
		}
		shooter.weapon3BulletSpawn1 = pellets[0]; shooter.weapon3BulletSpawn2 = pellets[1]; shooter.weapon3BulletSpawn3 = pellets[2];
		shooter.weapon3BulletSpawn4 = pellets[3]; shooter.weapon3BulletSpawn5 = pellets[4]; shooter.weapon3BulletSpawn6 = pellets[5];
		shooter.shotgunPoint1 = pelletPoints[0]; shooter.shotgunPoint2 = pelletPoints[1]; shooter.shotgunPoint3 = pelletPoints[2];
		shooter.shotgunPoint4 = pelletPoints[3]; shooter.shotgunPoint5 = pelletPoints[4]; shooter.shotgunPoint6 = pelletPoints[5];
		// The rocket dummy belongs to Weapon8, weapons[7].
		shooter.rocketDummy = Make("RocketDummy", weapons[7].transform);
		shooter.grenade = Make("HeldGrenade", player.transform, new Vector3(0.3f, 1.5f, 0));
		shooter.grenade.SetActive(false);
		shooter.grenadeSpawn = Make("GrenadeSpawn", player.transform, new Vector3(0, 1.5f, 1.5f)).transform;
		shooter.rayCastpoint1 = Make("RayCastPoint", player.transform, new Vector3(0, 1.3f, 0.5f)).transform;
		shooter.aimMarkerReset1 = Make("AimMarkerReset", player.transform, new Vector3(0, 1.3f, 20f)).transform;
		// The aim marker has no parent, so it does not move with the player. Its reset point is a
		// player child at the same local offset.
		shooter.aimMarker = Make("AimMarker", null, new Vector3(0, 1.3f, 20f));
		shooter.aimBase = Ui<Image>("AimBase", characterControls.transform);
		shooter.aimStick = Ui<Image>("AimStick", characterControls.transform);
		shooter.shootBtn = Make("ShootButton", characterControls.transform);
		shooter.lastPlayerSighting = lastSighting;

		// The game manager.
		var gameManager = Make("GameManager");
		var gm = gameManager.AddComponent<GameManager>();
		gameManager.AddComponent<GameManagerJS>();
		detector.GetComponent<VehicleCollider>().gameManager = gameManager;
		gm.player = player;
		gm.characterPrefab = pedestrian;
		gm.sheriffPrefab = sheriff;
		// The radio is a short-lived sound prefab with a 3 second life.
		gm.radioPrefab = Passing("Radio", 3f);
		gm.playerControls = characterControls;
		gm.vehicleControls = vehicleControls;
		gm.helicopterControls = helicopterControls;
		gm.vehicleEnterBtn = enterButton;
		gm.vehicleExitBtn = exitButton;
		gm.aimCamera = aimCamera;
		gm.standardCamera = standardCamera;
		gm.carCamera = carCamera;
		gm.spawnLocations = pedestrianSpawns;
		gm.characterMaterial = characterMaterials;
		gm.skyBox = skyBox;
		gm.mainLight = mainLight;
		gm.spawningOn = true;
		gm.star1 = stars[0]; gm.star2 = stars[1]; gm.star3 = stars[2]; gm.star4 = stars[3]; gm.star5 = stars[4];
		gm.wantedText1 = wantedTexts[0]; gm.wantedText2 = wantedTexts[1]; gm.wantedText3 = wantedTexts[2]; gm.wantedText4 = wantedTexts[3]; gm.wantedText5 = wantedTexts[4];
		gm.policeCarPrefab = policeCar;
		gm.swatVanPrefab = swatVan;
		gm.policeHelicopterPrefab = policeHeli;
		gm.policeCarSpawnPoints = policeCarSpawns;
		gm.policeHelicopterSpawnPoints = policeHeliSpawns;
		gm.gamePanel = gamePanel;
		gm.characterPanel = characterPanel;
		gm.vehiclePanel = vehiclePanel;
		gm.helicopterPanel = helicopterPanel;
		gm.inventoryPanel = inventoryPanel;
		gm.gameOverPanel = gameOverPanel;
		// In-game texts go under the game panel, and the end-of-game times under the game over
		// panel.
		gm.wantedTime = Ui<Text>("WantedTime", gamePanel.transform);
		gm.bestTime = Ui<Text>("BestTime", gamePanel.transform);
		gm.coinText = Ui<Text>("CoinText", gamePanel.transform);
		gm.levelTime = Ui<Text>("LevelTime", gameOverPanel.transform);
		gm.bestEndTime = Ui<Text>("BestEndTime", gameOverPanel.transform);
		gm.titleCamAnim = titleAnimator;
		gm.deadClip = new AudioClip("Dead");

		// The title actors.
		var titleActors = Make("TitleActors", null, new Vector3(0, 0, 200));
		var titleManager = titleActors.AddComponent<TitleManager>();
		titleManager.car1 = Make("TitleCar", titleActors.transform);
		titleManager.sheriffCar1 = Make("TitleSheriffCar", titleActors.transform);
		titleManager.robber1 = Make("TitleRobber", titleActors.transform);
		titleManager.robber1.AddComponent<Animator>();
		titleManager.sheriff1 = Make("TitleSheriff", titleActors.transform);
		titleManager.sheriff1.AddComponent<Animator>();
		titleManager.sheriff1BulletSpawn = Make("TitleBulletSpawn", titleManager.sheriff1.transform);
		titleManager.bulletPrefab = enemyBullet;

		// The vehicles: a traffic car on the path, a car that heads for the player, a car and a
		// helicopter to enter.
		var trafficCar = Vehicle(Make("TrafficCar", null, new Vector3(60, 0, 60)), burnt, vehicleExplosion, new Vector3(2f, 1.5f, 4.5f));
		// A yaw of 90 degrees turns the car's forward to +x, toward the path's next point (120, 0,
		// 60).
		trafficCar.transform.rotation = Quaternion.Euler(0, 90, 0);
		trafficCar.GetComponent<VehicleScript>().isAI = true;
		var traffic = trafficCar.AddComponent<AICarScript>();
		traffic.pathGroup = pathGroup.transform;
		Wheels(trafficCar.transform, out traffic.wheelFL, out traffic.wheelFR, out traffic.wheelRL, out traffic.wheelRR);
		// The brake light renderer swaps between the idle and active materials set below.
		traffic.breakingMesh = Make("BrakeLights", trafficCar.transform).AddComponent<Renderer>();
		traffic.idleBreakLight = new Material("BrakeLightIdle");
		traffic.activeBreakLight = new Material("BrakeLightActive");
		traffic.heightOffset = 0.75f;
		traffic.frontSensorStartPoint = 3.5f;
		traffic.rayMask = 1 << VehicleLayer | 1 << HitPointLayer;

		// The chaser has no rotation set. It collects waypoints within 60 m on the waypoint layer
		// and has the player as its target.
		var chaser = Vehicle(Make("ChaserCar", null, new Vector3(-60, 0, 60)), burnt, vehicleExplosion, new Vector3(2f, 1.5f, 4.5f));
		chaser.GetComponent<VehicleScript>().isAI = true;
		var chaserAI = chaser.AddComponent<AICarScriptNew>();
		Wheels(chaser.transform, out chaserAI.wheelFL, out chaserAI.wheelFR, out chaserAI.wheelRL, out chaserAI.wheelRR);
		chaserAI.player = player;
		chaserAI.onCall = true;
		chaserAI.wayPointCollectradius = 60;
		chaserAI.wayPointLayerMask = 1 << WaypointLayer;
		chaserAI.heightOffset = 0.75f;
		chaserAI.frontSensorStartPoint = 3.5f;
		chaserAI.sensorLayerMask = 1 << VehicleLayer | 1 << HitPointLayer;

		// The player's car gets no AI flag or controller script, only what Vehicle adds. It is
		// parented under a Vehicles group.
		var playerCar = Vehicle(Make("PlayerCar", Make("Vehicles").transform, new Vector3(7, 0, 4)), burnt, vehicleExplosion, new Vector3(2f, 1.5f, 4.5f));

		var helicopter = Helicopter(Make("Helicopter", null, new Vector3(-9, 1, 6)), burnt, vehicleExplosion, heliBullet);
		helicopter.GetComponent<HelicopterController>().climbSpeed = 10;
		// This helicopter has 300 health, against the 100 that Helicopter sets.
		helicopter.GetComponent<VehicleScript>().vehicleHealth = 300;
		var missiles = new Missile[2];
		for (int i = 0; i < 2; i++)
		{
			// Below the hull, clear of it whichever way the helicopter turns.
			var missile = Make("Missile" + (i + 1), helicopter.transform, new Vector3(i == 0 ? -1 : 1, -0.5f, 1));
			missile.transform.localRotation = Quaternion.Euler(0, 180, 0);
			// A 50 kg gravity-free body with a 0.3 × 0.3 × 1.5 box. The trail child starts hidden.
			Body(missile, 50f, false);
			Box(missile, new Vector3(0.3f, 0.3f, 1.5f), Vector3.zero);
			Make("RocketTrail", missile.transform).SetActive(false);
			missiles[i] = missile.AddComponent<Missile>();
			missiles[i].explosionPrefab = rocketExplosion;
			missiles[i].launchSoundPrefab = shotSound;
		}
		helicopter.GetComponent<HelicopterController>().missiles = missiles;

		// Police officers on foot: one patrols two points, the other has the player as its target.
		AICharacterControlPolice Officer(string name, Vector3 at)
		{
			var officer = Make(name, null, at, "Police", IgnoreRaycast);
			officer.AddComponent<ThirdPersonCharacterPolice>();
			officer.GetComponent<Rigidbody>().isKinematic = true;
			officer.GetComponent<CapsuleCollider>().center = new Vector3(0, 0.9f, 0);
			var control = officer.AddComponent<AICharacterControlPolice>();
			control.points = new[] { characterWaypoints.transform.Find("Waypoint (3)"), characterWaypoints.transform.Find("Waypoint (4)") };
			return control;
		}
		Officer("Officer", new Vector3(15, 0, -10));
		// Only the chasing officer gets the player as its target.
		Officer("ChasingOfficer", new Vector3(-15, 0, -10)).target = player.transform;

		// Props that wake near the player, and a flashing light.
		var props = Make("Props");
		// A crate and a barrel at each of two spots. The crate has only a collider and a
		// ColliderActivator. The barrel, 2 m to its east, also gets a 10 kg gravity-free body and
		// a RigidbodyActivator.
		foreach (var at in new[] { new Vector3(4, 0, -4), new Vector3(120, 0, 0) })
		{
			var crate = Make("Crate", props.transform, at, "StreetProp");
			Box(crate, Vector3.one, new Vector3(0, 0.5f, 0));
			crate.AddComponent<ColliderActivator>().player = player;
			var barrel = Make("Barrel", props.transform, at + new Vector3(2, 0, 0), "StreetProp");
			Box(barrel, Vector3.one, new Vector3(0, 0.5f, 0));
			Body(barrel, 10f, false);
			barrel.AddComponent<RigidbodyActivator>().player = player;
		}
		var light = Make("PoliceLight", null, new Vector3(0, 3, -6)).AddComponent<Light>();
		// The light starts at intensity 0. FlashingLights drives it with a 0.5 second delay.
		light.intensity = 0;
		var flashing = light.gameObject.AddComponent<FlashingLights>();
		flashing.lightSource = light;
		flashing.delay = 0.5f;
	}
}
