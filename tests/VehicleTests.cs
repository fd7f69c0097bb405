/*
 * Exercises vehicles and AI in the loaded scene: blasts and bullets, entering and leaving, damage
 * stages, the player's and police helicopters, and the traffic and chaser cars. Tests move
 * objects, set health or wheel values and spawn prefabs directly, then advance time with
 * Scene.Play or Scene.Until and read fields, tags, layers and object counts. A removed object is
 * detected through Unity's null comparison on destroyed objects.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class VehicleTests
{
	// Gives the car a copy of its body, so that it has two Vehicle colliders.
	static GameObject SecondBody(Transform car)
	{
		// The copy is placed at the car's own pose and parented to it, so it sits exactly on the
		// original Body. Tests use it to check that damage and sector counting work per car, not
		// per collider.
		var body = (GameObject)Object.Instantiate(car.Find("Body").gameObject, car.position, car.rotation);
		body.transform.parent = car;
		return body;
	}

	[Fact]
	public void BlastsAndBulletsHurtWhatTheyReachAndPushBodies()
	{
		Scene.Start();
		Scene.StartGame();
		Scene.Play(1f);
		var player = Scene.Player;
		var shooter = player.GetComponent<ThirdPersonShooter>();
		var car = GameObject.Find("PlayerCar").GetComponent<VehicleScript>();
		var barrel = GameObject.Find("Barrel").GetComponent<Rigidbody>();
		var at = new Vector3(6, 0, 2);
		// A car with two bodies and a character with two hit points are each hurt once.
		var secondBody = SecondBody(car.transform);
		var sheriff = GameObject.FindGameObjectWithTag("Sheriff").GetComponent<CharacterHealth>();
		sheriff.transform.position = at + new Vector3(0, 0, -5);
		// The expected damage falls off at 18 per metre inside a reach of 5 for the car and 10 for
		// the player. The sheriff, placed 5 m away, should lose 5 * 18 = 90, leaving 10.
		float carDamage = (5 - Vector3.Distance(car.transform.position, at)) * 18;
		float playerDamage = (10 - Vector3.Distance(player.transform.position, at)) * 18;
		Object.Instantiate(shooter.grenadePrefab.GetComponent<Grenade>().explosionPrefab, at, Quaternion.identity);
		Scene.Play(0.05f);
		Assert.Equal(100 - carDamage, car.vehicleHealth, 1);
		Assert.Equal(100 - playerDamage, player.GetComponent<DonePlayerHealth>().health, 1);
		Assert.Equal(100 - 5 * 18, sheriff.health, 1);
		Object.Destroy(secondBody);
		// The dot product checks that the barrel moves away from the blast centre, not merely that
		// it moves.
		Assert.True(barrel.velocity.magnitude > 0 && Vector3.Dot(barrel.velocity, barrel.transform.position - at) > 0);

		var enemyBullet = GameObject.FindGameObjectWithTag("Sheriff").GetComponent<DoneEnemyShooting>().bulletPrefab;
		float before = car.vehicleHealth;
		// The bullet starts 4 m ahead of the car, turned 180 degrees to face back toward it. It
		// should take 4 to 8 points and leave a single hit effect.
		Object.Instantiate(enemyBullet, car.transform.position + new Vector3(0, 1, 4), Quaternion.Euler(0, 180, 0));
		Scene.Play(0.2f);
		Assert.InRange(before - car.vehicleHealth, 4f, 8f);
		Assert.Equal(1, Scene.Count("VehicleHitEffect(Clone)"));

		var pedestrian = GameObject.FindGameObjectWithTag("Character");
		shooter.WeaponSelect(8);
		// onFrame re-aims at the pedestrian every frame, so the aim holds while the rocket is
		// fired and flies. The pedestrian is gone once the explosion has had a frame.
		Host.onFrame = () => Host.Aim(player, pedestrian.transform.position);
		Scene.Play(1f);
		Host.Hold("Shoot", 0.1f);
		Scene.Until(() => Scene.Count("RocketExplosion(Clone)") > 0, 3f);
		Scene.Play(0.1f);
		Assert.True(pedestrian == null);
	}

	[Fact]
	public void EnteringAndLeavingACarSwitchesCamerasControlsTagsAndEngine()
	{
		Scene.Start();
		Scene.StartGame();
		var gm = Scene.Manager;
		var car = GameObject.Find("PlayerCar");
		var player = Scene.Player;
		Assert.False(gm.vehicleEnterBtn.activeSelf);
		Scene.Enter("PlayerCar");
		Assert.Same(car, gm.vehicle);
		Assert.True(gm.carCamera.GetComponent<Camera>().enabled);
		Assert.False(gm.standardCamera.GetComponent<Camera>().enabled || gm.aimCamera.GetComponent<Camera>().enabled);
		Assert.Same(car.transform, gm.carCamera.GetComponent<RCCCarCamera>().playerCar);
		Assert.Equal(6.8f, gm.carCamera.GetComponent<RCCCarCamera>().distance);
		var controller = car.GetComponent<RCCCarControllerV2>();
		Assert.True(controller.enabled && controller.engineRunning && !controller.isAi);
		Assert.Equal("Player", car.tag);
		Assert.Equal("Untagged", player.tag);
		Assert.False(player.activeSelf);
		Assert.Same(car, GameManager.currentTarget);
		// Entering moves the car's first child to the driven layer and moves the Player tag from
		// the character to the car. The chaser test relies on this tag moving to the car. Leaving
		// reverses both and puts the character at ExitSpawn.
		Assert.Equal(GameScene.DrivenVehicleLayer, car.transform.GetChild(0).gameObject.layer);
		Assert.True(gm.vehicleControls.activeSelf && gm.vehicleExitBtn.activeSelf && !gm.playerControls.activeSelf);

		gm.ExitVehicle();
		Scene.Play(0.1f);
		Assert.True(player.activeSelf);
		Assert.Equal("Player", player.tag);
		Assert.Equal("Vehicle", car.tag);
		Assert.Equal(car.transform.Find("ExitSpawn").position.x, player.transform.position.x, 2);
		Assert.False(controller.enabled || controller.engineRunning);
		Assert.Equal(GameScene.VehicleLayer, car.transform.GetChild(0).gameObject.layer);
		Assert.True(gm.standardCamera.GetComponent<Camera>().enabled);
		Assert.Same(player, GameManager.currentTarget);
	}

	[Theory]
	[InlineData("Bullet", 40f)]
	[InlineData("EnemyBullet", 5f)]
	[InlineData("HelicopterBullet", 5f)]
	[InlineData("PoliceHelicopterBullet", 0.2f)]
	[InlineData("Vehicle", 80f)]
	[InlineData("Grenade", 54f)]
	[InlineData("Rocket", 200f)]
	public void VehicleDamageDependsOnItsCause(string cause, float damage)
	{
		Scene.Start();
		Scene.Player.GetComponent<ThirdPersonShooter>().WeaponSelect(8);
		var car = GameObject.Find("PlayerCar").GetComponent<VehicleScript>();
		// The hit point is 2 m from the car's centre. Grenade then gives (5 - 2) * 18 = 54,
		// matching the blast falloff, and Rocket's 200 takes health down to -100.
		car.transform.position = Scene.Player.transform.position + new Vector3(0, 0, 20);
		car.Damage(cause, car.transform.position + new Vector3(0, 0, 2));
		Assert.Equal(100 - damage, car.vehicleHealth, 3);
	}

	[Fact]
	public void DamagedCarsSmokeBurnAndExplodeKillingTheDriver()
	{
		Scene.Start();
		Scene.StartGame();
		Scene.Enter("PlayerCar");
		var car = GameObject.Find("PlayerCar");
		var vehicle = car.GetComponent<VehicleScript>();
		// Below 50 health the smoke shows, and below 25 the fire shows. The fire then drains about
		// 2 points a second, so 24 becomes 22 after 1 s.
		vehicle.vehicleHealth = 49;
		Scene.Play(0.1f);
		Assert.True(vehicle.vehicleSmoke.activeSelf);
		Assert.False(vehicle.vehicleFire.activeSelf);
		vehicle.vehicleHealth = 24;
		Scene.Play(1f);
		Assert.True(vehicle.vehicleFire.activeSelf);
		Assert.Equal(22, vehicle.vehicleHealth, 1);

		// Reaching zero while driven kills the player, burns the material, spawns one explosion,
		// untags the car and removes its controller. The wheels come loose about 0.5 s later, and
		// the script disables itself within 15 s.
		vehicle.vehicleHealth = 0.01f;
		Scene.Play(0.1f);
		Assert.Contains("Died In Vehicle", Scene.log.ToString());
		Assert.True(GameManager.playerDead);
		Assert.Equal("Burnt", vehicle.vehicleRenderer.GetComponent<Renderer>().material.name);
		Assert.Equal(1, Scene.Count("VehicleExplosion(Clone)"));
		Assert.Equal("Untagged", car.tag);
		Assert.True(car.GetComponent<RCCCarControllerV2>() == null);
		var wheel = car.transform.Find("Wheel Transforms").GetChild(0);
		float exploded = Time.time;
		Scene.Until(() => wheel.parent == null, 5f);
		Assert.Equal(0.5f, Time.time - exploded, 1);
		Assert.False(wheel.GetComponent<Rigidbody>().isKinematic);
		Assert.True(vehicle.enabled);
		Scene.Until(() => !vehicle.enabled, 15f);
	}

	[Fact]
	public void PoliceCarsShowLightsAndSirenOnCallAndCountTheirLoss()
	{
		Scene.Start();
		Scene.StartGame();
		var police = GameObject.Find("PoliceCar(Clone)").GetComponent<VehicleScript>();
		Scene.Play(0.1f);
		Assert.True(police.lights.activeSelf);
		Assert.True(police.audio.isPlaying);
		int cars = GameManager.copCarsCount;
		// A Rocket's 200 points destroys the police car, and the shared copCarsCount drops by one.
		police.Damage("Rocket", police.transform.position);
		Scene.Play(0.1f);
		Assert.Equal(cars - 1, GameManager.copCarsCount);
	}

	[Fact]
	public void HelicopterFliesFiresItsGunAndMissiles()
	{
		Scene.Start();
		Scene.StartGame();
		Scene.Enter("Helicopter");
		var gm = Scene.Manager;
		var heli = GameObject.Find("Helicopter");
		Assert.True(heli.GetComponent<HelicopterController>().heliActive);
		Assert.True(gm.helicopterControls.activeSelf);
		Vector3 start = heli.transform.position;
		// Holding SpeedUp for 1 s climbs about 10 m, and the height then holds for another second.
		// In the same time, Forward gives about 15 m and TurnRight about 60 degrees.
		Host.Hold("SpeedUpPressed", 1f);
		Assert.InRange(heli.transform.position.y - start.y, 9f, 11f);
		Scene.Play(1f);
		Assert.InRange(heli.transform.position.y - start.y, 9f, 11f);
		Host.Hold("ForwardPressed", 1f);
		Assert.InRange(heli.transform.position.z - start.z, 14f, 16f);
		Host.Hold("TurnRightPressed", 1f);
		Assert.InRange(heli.transform.eulerAngles.y, 55f, 65f);

		// Half a second of fire gives 4 to 6 bullets, about ten a second. No more appear once
		// firing stops.
		gm.HelicopterFireBullet();
		Scene.Play(0.5f);
		gm.HelicopterStopFireBullet();
		int bullets = Scene.Count("HelicopterBullet(Clone)");
		Assert.InRange(bullets, 4, 6);
		Scene.Play(0.5f);
		Assert.True(Scene.Count("HelicopterBullet(Clone)") <= bullets);

		var missile = GameObject.Find("Missile1");
		// A fired missile is unparented, shows its trail and moves off. It then makes exactly one
		// explosion within about 8 s.
		gm.HelicopterFireMissile();
		Scene.Play(0.1f);
		Assert.Null(missile.transform.parent);
		Assert.True(missile.transform.Find("RocketTrail").gameObject.activeSelf);
		Assert.True(missile.GetComponent<Rigidbody>().velocity.magnitude > 1f);
		Scene.Play(8.1f);
		Assert.True(missile == null);
		Assert.Equal(1, Scene.Count("RocketExplosion(Clone)"));
	}

	[Fact]
	public void PoliceHelicopterFliesAboveTheTargetAndHurtsIt()
	{
		Scene.Start();
		Scene.StartGame();
		// The helicopter should settle within 1 m of a point 12 m above the player. The damage
		// bound is 45 plus 75 * (20 - d) / 20 for d from 13 to 11, which gives 71.25 to 78.75.
		var police = (GameObject)Object.Instantiate(Scene.Manager.policeHelicopterPrefab, new Vector3(40, 20, 40), Quaternion.identity);
		police.GetComponent<HelicopterController>().spawnedPoliceHelicopter = true;
		var health = Scene.Player.GetComponent<DonePlayerHealth>();
		Scene.Until(() => health.health < 100, 15f);
		Assert.True(Vector3.Distance(Scene.Player.transform.position + new Vector3(0, 12, 0), police.transform.position) < 1f);
		Assert.InRange(100 - health.health, 75 * (20 - 13) / 20f + 45, 75 * (20 - 11) / 20f + 45);
		Assert.Equal(1, Scene.Count("BulletPoliceHelicopter(Clone)"));

		Scene.Enter("PlayerCar");
		var car = GameObject.Find("PlayerCar").GetComponent<VehicleScript>();
		// Once the player is in the car, the helicopter's fire hurts the car instead, for 1.2
		// points.
		Scene.Until(() => car.vehicleHealth < 100, 10f);
		Assert.Equal(100 - 1.2f, car.vehicleHealth, 2);
	}

	[Fact]
	public void DestroyedHelicopterFallsAndExplodesOnImpact()
	{
		Scene.Start();
		Scene.StartGame();
		Scene.Enter("Helicopter");
		Host.Hold("SpeedUpPressed", 1f);
		var heli = GameObject.Find("Helicopter");
		var vehicle = heli.GetComponent<VehicleScript>();
		// Two Rockets take the helicopter down. Its EngineForce drops to 7 so it falls, and it
		// explodes only on impact within 5 s, killing its driver.
		vehicle.Damage("Rocket", heli.transform.position);
		vehicle.Damage("Rocket", heli.transform.position);
		Scene.Play(0.5f);
		Assert.Equal(7, heli.GetComponent<HelicopterController>().EngineForce);
		Assert.True(heli.GetComponent<Rigidbody>().velocity.y < 0);
		Assert.Equal(0, Scene.Count("VehicleExplosion(Clone)"));
		Scene.Until(() => Scene.Count("VehicleExplosion(Clone)") == 1, 5f);
		Assert.Contains("Died In Vehicle", Scene.log.ToString());
		Assert.Equal("Burnt", vehicle.vehicleRenderer.GetComponent<Renderer>().material.name);
	}

	[Fact]
	public void TrafficCarFollowsItsPathInALoopAndBrakesAtTopSpeed()
	{
		Scene.Start();
		var car = Host.Find<AICarScript>("TrafficCar");
		// The car starts aiming at path node 1 under full torque with its wheels straight.
		// Reaching a node advances the index, and reaching node 3 wraps it to 0.
		Assert.Equal(1, car.currentPathObj);
		Assert.Equal(car.maxTorque, car.wheelRL.motorTorque);
		Assert.Equal(0, car.wheelFL.steerAngle, 3);
		var path = car.pathGroup;
		car.transform.position = path.GetChild(1).position + new Vector3(-10, 0, -10);
		Scene.Play(0.05f);
		Assert.True(car.wheelFL.steerAngle < 0);
		Assert.Equal(2, car.currentPathObj);
		car.transform.position = path.GetChild(2).position;
		Scene.Play(0.05f);
		car.transform.position = path.GetChild(3).position;
		Scene.Play(0.05f);
		Assert.Equal(0, car.currentPathObj);

		// An obstacle that only the centre ray meets, left of the car's line: it brakes and turns right.
		var obstacle = new GameObject("Obstacle") { layer = GameScene.VehicleLayer };
		obstacle.transform.position = car.transform.TransformPoint(new Vector3(-0.3f, 0.75f, 6f));
		obstacle.AddComponent<SphereCollider>();
		Scene.Play(0.05f);
		Assert.Equal(car.decellarationSpeed, car.wheelRL.brakeTorque);
		Assert.Equal(car.avoidSpeed, car.wheelFL.steerAngle);
		Object.Destroy(obstacle);

		// A rear wheel at 2000 rpm cuts the motor torque to 0. Standing at 0 rpm for over 2 s
		// makes the car reverse with full negative torque.
		car.wheelRL.rpm = 2000;
		Scene.Play(0.05f);
		Assert.Equal(0, car.wheelRL.motorTorque);
		car.wheelRL.rpm = 0;
		Scene.Play(2.1f);
		Assert.True(car.reversing);
		Assert.Equal(-car.maxTorque, car.wheelRL.motorTorque);
	}

	[Fact]
	public void BrakingSectorLetsOneCarCreepHoldsTheOthersAndReleasesThem()
	{
		Scene.Start();
		var first = Host.Find<AICarScript>("TrafficCar");
		var sector = GameObject.Find("BrakingSector");
		// A car with two bodies is still one car to the sector.
		SecondBody(first.transform);
		// A lone car in the sector creeps: inSector stays false while isBreaking is set and the
		// active brake light is shown. A second car arriving is held until the first leaves.
		first.transform.position = sector.transform.position;
		Scene.Play(0.1f);
		Assert.False(first.inSector);
		Assert.True(first.isBreaking);
		Assert.Same(first.activeBreakLight, first.breakingMesh.material);

		var second = ((GameObject)Object.Instantiate(first.gameObject, sector.transform.position + new Vector3(-3, 0, 0), first.transform.rotation)).GetComponent<AICarScript>();
		Scene.Play(0.1f);
		Assert.True(second.inSector);
		Assert.False(first.inSector);

		first.transform.position = sector.transform.position + new Vector3(30, 0, 0);
		Scene.Play(0.1f);
		Assert.False(first.isBreaking);
		Assert.Same(first.idleBreakLight, first.breakingMesh.material);
		Assert.False(second.inSector);

		// The car that came in first creeps on, whichever of the others leaves.
		first.transform.position = sector.transform.position;
		Scene.Play(0.1f);
		second.transform.position = sector.transform.position + new Vector3(-30, 0, 0);
		var third = ((GameObject)Object.Instantiate(second.gameObject, sector.transform.position + new Vector3(3, 0, 0), first.transform.rotation)).GetComponent<AICarScript>();
		Scene.Play(0.1f);
		Assert.True(third.inSector);
		Assert.False(first.inSector);
	}

	[Fact]
	public void CarCalledToThePlayerHeadsForTheWaypointNearestWhateverIsTaggedPlayer()
	{
		Scene.Start();
		var chaser = Host.Find<AICarScriptNew>("ChaserCar");
		// Before the game starts, the chaser drives at full torque toward PoliceWaypoint (5),
		// steering by the rule in Scene.Steer. After the player enters the car, its player field
		// points to the car, which now carries the Player tag.
		Assert.Equal("PoliceWaypoint (5)", chaser.nextWayPoint.name);
		Assert.Equal(chaser.maxTorque, chaser.wheelRL.motorTorque);
		Assert.Equal(Scene.Steer(chaser.transform, chaser.nextWayPoint, chaser.maxSteer), chaser.wheelFL.steerAngle, 1);
		Assert.NotEqual(0, chaser.wheelFL.steerAngle);
		Scene.StartGame();
		Scene.Enter("PlayerCar");
		Assert.Same(GameObject.Find("PlayerCar"), chaser.player);
	}
}
