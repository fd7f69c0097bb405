/*
 * Runs health, death and police behaviour through the loaded scene. Each test starts with
 * Scene.Start, calls Scene.StartGame where player input or game state is needed, and advances time
 * with Scene.Play or Scene.Until. It then checks health values, clones found by name and the
 * static GameManager counters. Damage expectations are written as arithmetic on 100 health so the
 * rule is readable in the assert. Where a counter may not start at zero, the test reads it first
 * and asserts the change.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class CharacterTests
{
	/// <summary>
	/// Looks the sheriff up by tag on each call, so it returns whichever object carries the tag in
	/// the current scene.
	/// </summary>
	static GameObject Sheriff() => GameObject.FindGameObjectWithTag("Sheriff");

	/// <summary>
	/// Each case sets off the blast 5 units along z from the sheriff and expects 100 minus the
	/// cause's figure, to three decimals: a Grenade leaves 100 - 90 = 10, and a Vehicle or Rocket
	/// leaves 0.
	/// </summary>
	[Theory]
	[InlineData("Vehicle", 100f)]
	[InlineData("Grenade", 90f)]
	[InlineData("Rocket", 100f)]
	public void BlastsHurtCharactersByCauseAndDistance(string cause, float damage)
	{
		Scene.Start();
		var health = Sheriff().GetComponent<CharacterHealth>();
		health.Damage(cause, health.transform.position + new Vector3(0, 0, 5), new RaycastHit());
		Assert.Equal(100 - damage, health.health, 3);
	}

	[Fact]
	public void BulletsHurtByDistanceFromThePlayerAndHeadshotsAddAHundred()
	{
		Scene.Start();
		// With weapon 2 and the sheriff 10 units from the origin, a body shot is expected to take
		// 50 * 0.75 = 37.5, leaving 62.5.
		Scene.Player.GetComponent<ThirdPersonShooter>().WeaponSelect(2);
		var health = Sheriff().GetComponent<CharacterHealth>();
		health.transform.position = new Vector3(0, 0, 10);
		// The origin stays at zero for both shots, so the RaycastHit's collider is the only thing
		// that tells a body shot from a headshot.
		var body = health.transform.Find("Root_jnt/Hips_jnt/Body_jnt").GetComponent<Collider>();
		var head = health.transform.Find("Root_jnt/Hips_jnt/Body_jnt/Spine_jnt/Head_jnt").GetComponent<Collider>();
		health.Damage("Bullet", Vector3.zero, new RaycastHit { collider = body });
		Assert.Equal(100 - 50 * 0.75f, health.health, 3);
		// Health is raised to 150 so the headshot's extra 100 stays above zero and stays
		// measurable: 150 - 37.5 - 100 = 12.5.
		health.health = 150;
		health.Damage("Bullet", Vector3.zero, new RaycastHit { collider = head });
		Assert.Equal(150 - 50 * 0.75f - 100, health.health, 3);
	}

	[Fact]
	public void CharacterDiesOnceIntoARagdollAndASheriffDropsACoin()
	{
		Scene.Start();
		var sheriff = Sheriff();
		// The material is taken before death so the ragdoll can be checked to carry the very same
		// material object.
		var material = sheriff.transform.Find("mesh_Base").GetComponent<SkinnedMeshRenderer>().material;
		int cops = GameManager.copCount;
		float characters = GameManager.characterCount, deadPolice = GameManager.deadLawEnforcementCount;
		var health = sheriff.GetComponent<CharacterHealth>();
		// Two point-blank grenades hit the same character, yet each counter below moves by exactly
		// one and there is one ragdoll, so the death is handled once.
		health.Damage("Grenade", sheriff.transform.position, new RaycastHit());
		health.Damage("Grenade", sheriff.transform.position, new RaycastHit());
		Scene.Play(0.1f);
		Assert.True(sheriff == null);
		var ragdoll = GameObject.Find("CharacterRagdoll(Clone)");
		Assert.Equal(1, Scene.Count("CharacterRagdoll(Clone)"));
		Assert.Same(material, ragdoll.transform.Find("mesh_Base").GetComponent<SkinnedMeshRenderer>().material);
		// The ragdoll shows the sheriff mesh and hides the riot-cop mesh, matching the type of
		// character that died.
		Assert.True(ragdoll.transform.Find("mesh_Sheriff").gameObject.activeSelf);
		Assert.False(ragdoll.transform.Find("mesh_RiotCop").gameObject.activeSelf);
		Assert.Equal(deadPolice + 1, GameManager.deadLawEnforcementCount);
		Assert.Equal(cops - 1, GameManager.copCount);
		Assert.Equal(characters - 1, GameManager.characterCount);
		var coin = GameObject.Find("Coin(Clone)");
		// The sheriff's coin is expected exactly one unit above the ragdoll.
		Assert.Equal(ragdoll.transform.position + Vector3.up, coin.transform.position);

		Scene.StartGame();
		float coins = GameManager.coins;
		// Walking the player onto the coin must remove it and add one to GameManager.coins.
		Host.WalkTo(coin.transform.position, 0.3f, 12f);
		Scene.Play(0.1f);
		Assert.True(coin == null);
		Assert.Equal(coins + 1, GameManager.coins);
		// After 20 more seconds the ragdoll itself must be gone.
		Scene.Play(20f);
		Assert.True(ragdoll == null);
	}

	[Fact]
	public void HelicopterBulletsHurtByDistanceAndKillOnce()
	{
		Scene.Start();
		var bullet = Host.Find<HelicopterController>("Helicopter").bulletPrefab;
		var pedestrian = GameObject.FindGameObjectWithTag("Character").GetComponent<CharacterHealth>();
		// Each shot starts 1 up and 3 units along -z from the pedestrian, shifted by x along the x
		// axis, and keeps the prefab's own direction.
		void Fire(float x) => Object.Instantiate(bullet, pedestrian.transform.position + new Vector3(x, 1, -3), Quaternion.identity);
		Fire(0);
		Scene.Play(0.2f);
		// It meets the capsule 1 up and a little in front of the root.
		Assert.InRange(100 - pedestrian.health, 2.5f * 1f, 2.5f * 1.2f);
		// At 1 health, both shots could kill. One ragdoll and a public death count of 1 show the
		// second shot does not kill again.
		pedestrian.health = 1;
		Fire(0);
		Fire(0.1f);
		Scene.Play(0.2f);
		Assert.True(pedestrian == null);
		Assert.Equal(1, Scene.Count("CharacterRagdoll(Clone)"));
		Assert.Equal(1, GameManager.deadPublicCount);
	}

	[Fact]
	public void PedestrianDeathCountsAsPublicAndLeavesNoCoin()
	{
		Scene.Start();
		var pedestrian = GameObject.FindGameObjectWithTag("Character").GetComponent<CharacterHealth>();
		// A Character-tagged pedestrian killed by a rocket counts as a public death and leaves a
		// ragdoll but, unlike the sheriff, no coin.
		pedestrian.Damage("Rocket", pedestrian.transform.position, new RaycastHit());
		Scene.Play(0.1f);
		Assert.Equal(1, GameManager.deadPublicCount);
		Assert.Null(GameObject.Find("Coin(Clone)"));
		Assert.NotNull(GameObject.Find("CharacterRagdoll(Clone)"));
	}

	[Fact]
	public void ACarDrivenIntoAPedestrianKillsIt()
	{
		Scene.Start();
		Scene.StartGame();
		Scene.Enter("PlayerCar");
		var pedestrian = GameObject.FindGameObjectWithTag("Character");
		var car = GameObject.Find("PlayerCar");
		// The entered car is placed 2 units along -z from the pedestrian. The log is passed as the
		// failure message so a failure shows what happened.
		car.transform.position = pedestrian.transform.position + new Vector3(0, 0, -2);
		Scene.Play(0.1f);
		Assert.Contains("vehicle hit", Scene.log.ToString());
		Assert.True(pedestrian == null, Scene.log.ToString());
		Assert.Equal(1, GameManager.deadPublicCount);
	}

	[Fact]
	public void PoliceSeeStopShootChaseAndGoBackToPatrol()
	{
		Scene.Start();
		var sheriff = Sheriff();
		var sight = sheriff.GetComponent<DoneEnemySight>();
		var nav = sheriff.GetComponent<NavMeshAgent>();
		var waypoints = GameObject.Find("CharacterWaypoints").GetComponentsInChildren<Transform>().Select(t => t.position).ToList();
		// GetComponentsInChildren includes the parent's own Transform, so the header's position
		// also counts as a valid waypoint here.
		Assert.Contains(nav.destination, waypoints);

		Scene.StartGame();
		Scene.Until(() => sight.playerInSight, 15f);
		float seen = Time.time;
		// Objects already tagged Untagged are taken now, so the set difference below finds only
		// bullets fired after the sighting.
		var before = GameObject.FindGameObjectsWithTag("Untagged");
		Scene.Play(0.1f);
		// On seeing the player, the sheriff must stop, and its first bullet must come no sooner
		// than about 2 s after the sighting.
		Assert.Equal(Vector3.zero, nav.desiredVelocity);
		Scene.Until(() => GameObject.FindGameObjectsWithTag("Untagged").Except(before).Any(o => o.name == "EnemyBullet(Clone)" && o.GetComponent<Bullet>().bulletOriginator == sheriff), 5f);
		Assert.True(Time.time - seen > 1.99f);

		// Flying off in the helicopter must move the sheriff's personal last sighting back to the
		// reset position, after which it returns to a waypoint.
		Scene.Enter("Helicopter");
		Host.Hold("SpeedUpPressed", 3f);
		var reset = GameObject.FindGameObjectWithTag("LastPlayerSighting").GetComponent<DoneLastPlayerSighting>().resetPosition;
		Assert.NotEqual(reset, sight.personalLastSighting);
		Scene.Until(() => sight.personalLastSighting == reset, 30f);
		Scene.Play(0.1f);
		Assert.Contains(nav.destination, waypoints);

		// Waiting at the header of a single waypoint, a new officer goes on to that waypoint.
		GameObject.Find("CharacterWaypoints").name = "OtherWaypoints";
		// The old group is renamed first so that a lookup of CharacterWaypoints finds this new
		// header, whose only point is 10 units along x.
		var header = new GameObject("CharacterWaypoints");
		header.transform.position = new Vector3(-80, 0, -80);
		var point = new GameObject("CharacterWaypoint");
		point.transform.parent = header.transform;
		point.transform.localPosition = new Vector3(10, 0, 0);
		var officer = (GameObject)Object.Instantiate(Scene.Manager.sheriffPrefab, header.transform.position, Quaternion.identity);
		// Play runs on a background thread joined with a 10 s limit, so a patrol that never
		// returns fails the test instead of blocking the run. IsBackground lets the process exit
		// even if it stays stuck.
		var run = new System.Threading.Thread(() => Scene.Play(1.5f)) { IsBackground = true };
		run.Start();
		Assert.True(run.Join(10000), "patrol hangs");
		Assert.Equal(point.transform.position, officer.GetComponent<NavMeshAgent>().destination);
	}

	[Fact]
	public void PoliceShotByThePlayerRaiseTheWantedLevelAndFollowThePlayer()
	{
		Scene.Start();
		Scene.Play(1f);
		var player = Scene.Player;
		var shooter = player.GetComponent<ThirdPersonShooter>();
		shooter.WeaponSelect(1);
		var sheriff = Sheriff();
		// The level is zeroed first so the 2 asserted later comes only from shooting the sheriff.
		GameManager.wantedLevel = 0;
		UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetButtonDown("Shoot");
		// The aim is redone each step toward the sheriff's current position, with Shoot held,
		// until the AI flags that the player shot it.
		Scene.Until(() => { Host.Aim(player, sheriff.transform.position); return sheriff.GetComponent<DoneEnemyAI>().characterShotbyPlayer; }, 5f);
		UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetButtonUp("Shoot");
		Scene.Play(0.1f);
		Assert.Equal(2, GameManager.wantedLevel);
		Scene.StartGame();
		Scene.Enter("PlayerCar");
		var car = GameObject.Find("PlayerCar");
		// Moving the driven car 5 units along x must carry the global last sighting to the car's
		// new position.
		car.transform.position += new Vector3(5, 0, 0);
		Scene.Play(0.1f);
		Assert.Equal(car.transform.position, GameObject.FindGameObjectWithTag("LastPlayerSighting").GetComponent<DoneLastPlayerSighting>().position);
	}

	[Fact]
	public void PedestriansAndPoliceSpawnAndLeaveWithThePlayersTrigger()
	{
		Scene.Start();
		Scene.Play(2f);
		var pedestrians = GameObject.FindGameObjectsWithTag("Character");
		// After 2 s there are three pedestrians, each with a material from the manager's list and
		// each headed for the Waypoint object.
		Assert.Equal(3, pedestrians.Length);
		var materials = Scene.Manager.characterMaterial;
		foreach (var pedestrian in pedestrians)
		{
			Assert.Contains(pedestrian.transform.Find("mesh_Base").GetComponent<Renderer>().material, materials);
			Assert.Equal(GameObject.Find("Waypoint").transform.position, pedestrian.GetComponent<NavMeshAgent>().destination);
		}
		var spawnPoints = GameObject.FindGameObjectsWithTag("CharacterSpawns").Select(s => s.transform.position).ToList();
		Assert.Single(GameObject.FindGameObjectsWithTag("Sheriff"));
		// The second sheriff appears between 5.8 and 6.1 s after start, within 1.5 units of a
		// CharacterSpawns point.
		Scene.Play(3.8f);
		Assert.Single(GameObject.FindGameObjectsWithTag("Sheriff"));
		Scene.Play(0.3f);
		var sheriffs = GameObject.FindGameObjectsWithTag("Sheriff");
		Assert.Equal(2, sheriffs.Length);
		Assert.Contains(spawnPoints, p => Vector3.Distance(p, sheriffs[1].transform.position) < 1.5f);

		Assert.True(GameObject.Find("Crate").GetComponent<BoxCollider>().enabled);
		Assert.False(GameObject.Find("Barrel").GetComponent<Rigidbody>().isKinematic);
		// The Props children at index 2 and 3 have their collider disabled and their body made
		// kinematic, unlike Crate and Barrel.
		var far = GameObject.Find("Props").transform.GetChild(2).gameObject;
		Assert.False(far.GetComponent<BoxCollider>().enabled);
		Assert.True(GameObject.Find("Props").transform.GetChild(3).GetComponent<Rigidbody>().isKinematic);

		Scene.StartGame();
		// Walking the player away to (-10, 0, -20) must leave all three pedestrians destroyed.
		Host.WalkTo(new Vector3(-10, 0, -20), 1f, 10f);
		Scene.Play(0.1f);
		Assert.All(pedestrians, p => Assert.True(p == null));
	}

	[Fact]
	public void PoliceOnFootChaseATargetOrPatrolTheirPointsInTurn()
	{
		Scene.Start();
		var chaser = Host.Find<AICharacterControlPolice>("ChasingOfficer");
		Assert.Equal(Scene.Player.transform.position, chaser.agent.destination);
		float distance = Vector3.Distance(chaser.transform.position, Scene.Player.transform.position);
		Scene.Play(1f);
		// The chasing officer must close at least 0.3 units on the player in 1 s. The patrolling
		// officer must then go from points[0] to points[1] and back.
		Assert.True(Vector3.Distance(chaser.transform.position, Scene.Player.transform.position) < distance - 0.3f);

		var officer = Host.Find<AICharacterControlPolice>("Officer");
		var first = officer.points[0].position;
		var second = officer.points[1].position;
		Assert.Equal(first, officer.agent.destination);
		Scene.Until(() => officer.agent.destination == second, 40f);
		Scene.Until(() => officer.agent.destination == first, 60f);
	}
}
