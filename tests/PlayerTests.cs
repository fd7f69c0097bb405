/*
 * Drives the player by setting CrossPlatformInputManager axes and buttons, playing the scene for a
 * set time and then zeroing the input so the next step starts from rest. The tests check movement,
 * aiming, weapon fire and damage, death, and the cameras and health bar that follow the player.
 * AimUntilOnTarget is shared by the weapon tests: it steers the aim until crosshair1 turns green.
 * Damage asserts spell out the distance rules, such as (40 - d) / 40 * 10 for weapon 1.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void PlayerWalksTurnsJumpsAndAimsWithTheCamerasFollowing()
	{
		Scene.Start();
		var player = Scene.Player;
		var anim = player.GetComponent<Animator>();
		CrossPlatformInputManager.SetAxis("Vertical", 1);
		Scene.Play(0.5f);
		// Before Scene.StartGame, forward input must not move the player at all.
		Assert.Equal(0f, player.transform.position.z, 3);
		Scene.StartGame();
		Scene.Play(1f);
		CrossPlatformInputManager.SetAxis("Vertical", 0);
		// One second at full forward must carry the player 3 to 5 units along z, on the ground,
		// with Forward above 0.5.
		Assert.InRange(player.transform.position.z, 3f, 5f);
		Assert.Equal(0f, player.transform.position.y, 3);
		Assert.True(anim.GetFloat("Forward") > 0.5f);
		// The camera root sits exactly one unit above the player, and the standard camera sits 3
		// to 8 units away.
		Assert.Equal(player.transform.position + Vector3.up, GameObject.Find("CameraRoot").transform.position);
		Assert.InRange(Vector3.Distance(GameObject.Find("StandardCamera").transform.position, player.transform.position), 3f, 8f);

		CrossPlatformInputManager.SetAxis("Horizontal", 1);
		Scene.Play(0.3f);
		CrossPlatformInputManager.SetAxis("Horizontal", 0);
		Assert.True(player.transform.forward.x > 0.3f);
		Assert.True(anim.GetFloat("Turn") > 0f);

		CrossPlatformInputManager.SetButtonDown("Jump");
		Scene.Play(0.3f);
		CrossPlatformInputManager.SetButtonUp("Jump");
		// 0.3 s after the jump the player is above 0.8, and 1.5 s later it is back at 0.
		Assert.True(player.transform.position.y > 0.8f);
		Scene.Play(1.5f);
		Assert.Equal(0f, player.transform.position.y, 3);

		float yaw = player.transform.eulerAngles.y;
		CrossPlatformInputManager.SetAxis("AimHorizontal", 1);
		Scene.Play(0.5f);
		CrossPlatformInputManager.SetAxis("AimHorizontal", 0);
		// Adding 360 before the modulo keeps a turn that wraps past 0 degrees positive. Half a
		// second at full aim must turn 50 to 70 degrees.
		Assert.InRange((player.transform.eulerAngles.y - yaw + 360f) % 360f, 50f, 70f);

		var follow = Host.Find<SmoothFollowCSharp>("StandardCamera");
		follow.CameraPositionChange();
		// One change gives 2 and two more give 1 again, as a cycle of three positions would.
		Assert.Equal(2, follow.cameraPosition);
		follow.CameraPositionChange();
		follow.CameraPositionChange();
		Assert.Equal(1, follow.cameraPosition);

		// With no main camera the stick moves the player along the world's axes.
		foreach (var camera in GameObject.FindGameObjectsWithTag("MainCamera")) camera.tag = "Untagged";
		float z = player.transform.position.z;
		CrossPlatformInputManager.SetAxis("Vertical", 1);
		Scene.Play(0.5f);
		CrossPlatformInputManager.SetAxis("Vertical", 0);
		Assert.True(player.transform.position.z - z > 1f);
	}

	// Turns the aim stick toward the target until the crosshair shows it, then lets go.
	static void AimUntilOnTarget(GameObject player, Transform target)
	{
		// Only crosshair1 is watched, and both callers select weapon 1 first, which shows it.
		var crosshair = player.GetComponent<ThirdPersonShooter>().crosshair1.GetComponent<UnityEngine.UI.Image>();
		Scene.Until(() => { Host.Aim(player, target.position); return crosshair.color == Color.green; }, 3f);
		// Zeroing the aim axis stops the aim from drifting off the target during the shots that
		// follow.
		CrossPlatformInputManager.SetAxis("AimHorizontal", 0);
	}

	[Fact]
	public void WeaponShootsTheAimedPedestrianNoFasterThanItsShotTime()
	{
		Scene.Start();
		Scene.StartGame();
		var player = Scene.Player;
		var shooter = player.GetComponent<ThirdPersonShooter>();
		shooter.WeaponSelect(1);
		Assert.True(shooter.weapon1.activeSelf && shooter.crosshair1.activeSelf);
		Assert.False(shooter.weapon2.activeSelf || shooter.crosshair2.activeSelf);
		Assert.Equal(10f, shooter.bulletStrength);
		Assert.True(shooter.aimCamera.GetComponent<Camera>().enabled);

		var target = GameObject.FindGameObjectWithTag("Character").GetComponent<CharacterHealth>();
		AimUntilOnTarget(player, target.transform);
		int hits = 0;
		float health = target.health;
		// Each drop in health counts as one hit, and the baseline moves with it so a single bullet
		// is never counted twice.
		Host.onFrame = () => { if (target.health < health) { hits++; health = target.health; } };
		CrossPlatformInputManager.SetButtonDown("Shoot");
		Scene.Play(1.3f);
		CrossPlatformInputManager.SetButtonUp("Shoot");
		Scene.Play(0.5f);
		// Holding Shoot for 1.3 s, plus 0.5 s to let bullets land, must give exactly three hits.
		// That holds the rate of fire to the weapon's shot time.
		Assert.Equal(3, hits);
		float distance = Vector3.Distance(target.transform.position, player.transform.position);
		// Three hits at distance d take 3 * (40 - d) / 40 * 10. From 8 units that is 24, and the
		// one-unit slack covers movement while firing.
		Assert.InRange(100 - target.health, 3 * (40 - distance - 1) / 40 * 10, 3 * (40 - distance + 1) / 40 * 10);
	}

	[Fact]
	public void WeaponShotDamagesTheAimedVehicleByDistance()
	{
		Scene.Start();
		Scene.StartGame();
		var player = Scene.Player;
		var shooter = player.GetComponent<ThirdPersonShooter>();
		var car = GameObject.Find("PlayerCar").GetComponent<VehicleScript>();
		shooter.WeaponSelect(1);
		// Aimed at a pedestrian, then at the car brought into the line: only the car is hit.
		var pedestrian = GameObject.FindGameObjectWithTag("Character").transform;
		AimUntilOnTarget(player, pedestrian);
		// Halfway between the player and the pedestrian, the car sits in the line of fire.
		car.transform.position = (player.transform.position + pedestrian.position) / 2;
		Scene.Play(0.1f);
		Host.Hold("Shoot", 0.1f);
		Scene.Play(0.3f);
		float distance = Vector3.Distance(car.transform.position, player.transform.position);
		// The bullet that reaches the body and the aimed hit 0.3 s later each deal the rule's damage.
		Assert.Equal(100 - 2 * (40 - distance) / 40 * 10, car.vehicleHealth, 1);
		// One vehicle hit effect and no blood show that the pedestrian behind the car was not
		// struck.
		Assert.Equal(1, Scene.Count("VehicleHitEffect(Clone)"));
		Assert.Equal(0, Scene.Count("Blood(Clone)"));
	}

	[Fact]
	public void ShotgunBurstRocketAndGrenadeFireTheirProjectiles()
	{
		Scene.Start();
		Scene.StartGame();
		var shooter = Scene.Player.GetComponent<ThirdPersonShooter>();
		Scene.Play(1f);
		shooter.WeaponSelect(3);
		Host.Hold("Shoot", 0.1f);
		Scene.Play(0.02f);
		// Weapon 3 puts six pellets out in one shot.
		Assert.Equal(6, Scene.Count("PlayerBullet(Clone)"));

		shooter.WeaponSelect(4);
		shooter.WeaponSelect(5);
		Scene.Play(2f);
		Host.Hold("Shoot", 0.4f);
		// Weapon 5, selected right after 4, fires four bullets in a 0.4 s hold after a 2 s wait.
		Assert.Equal(4, Scene.Count("PlayerBullet(Clone)"));

		shooter.WeaponSelect(8);
		Scene.Play(2f);
		Host.Hold("Shoot", 0.1f);
		// Weapon 8 fires one rocket and hides rocketDummy while it flies.
		Assert.Equal(1, Scene.Count("Rocket(Clone)"));
		Assert.False(shooter.rocketDummy.activeSelf);

		Host.Hold("Grenade", 0.1f);
		// The Grenade button shows the grenade and hides weapon 8. The thrown grenade appears
		// within 1.6 s and explodes within 3 s more.
		Assert.True(shooter.grenade.activeSelf);
		Assert.False(shooter.weapon8.activeSelf);
		Scene.Play(1.6f);
		Assert.Equal(1, Scene.Count("Grenade(Clone)"));
		Scene.Until(() => Scene.Count("GrenadeExplosion(Clone)") == 1, 3f);
	}

	[Fact]
	public void WaterEndsTheGame()
	{
		Scene.Start();
		Scene.StartGame();
		Scene.Player.transform.position = GameObject.Find("Water").transform.position;
		Scene.Play(0.2f);
		Assert.Equal(0, Scene.Player.GetComponent<DonePlayerHealth>().health);
		Assert.True(GameManager.playerDead);
	}

	[Fact]
	public void BulletsAndBlastsHurtThePlayerByDistance()
	{
		Scene.Start();
		var player = Scene.Player;
		var health = player.GetComponent<DonePlayerHealth>();
		var sheriff = GameObject.FindGameObjectWithTag("Sheriff");
		var bulletPrefab = sheriff.GetComponent<DoneEnemyShooting>().bulletPrefab;
		sheriff.transform.position = new Vector3(0, 0, 5);
		// The sheriff's bullet starts 3 units ahead at height 1.2, turned 180 degrees toward the
		// player at the origin. Fired from 5 units, it must take 95 to 110 and leave one blood
		// effect.
		var bullet = (GameObject)Object.Instantiate(bulletPrefab, new Vector3(0, 1.2f, 3), Quaternion.Euler(0, 180, 0));
		bullet.GetComponent<Bullet>().bulletOriginator = sheriff;
		Scene.Play(0.3f);
		Assert.InRange(100 - health.health, 95f, 110f);
		Assert.Equal(1, Scene.Count("Blood(Clone)"));

		var heli = (GameObject)Object.Instantiate(Scene.Manager.policeHelicopterPrefab, new Vector3(0, 10, 0), Quaternion.identity);
		health.health = 100;
		health.TakeDamage("PoliceHelicopterBullet", heli);
		// With the helicopter 10 up, the damage is 75 * (20 - 10) / 20 + 45 = 82.5, leaving 17.5.
		// A Bullet whose source is the helicopter's SphereCollider child must count the same.
		Assert.Equal(100 - (75 * (20 - 10) / 20f + 45), health.health, 2);
		health.health = 100;
		health.TakeDamage("Bullet", heli.transform.Find("SphereCollider").gameObject);
		Assert.Equal(100 - (75 * (20 - 10) / 20f + 45), health.health, 2);
		health.health = 100;
		// At 40 up, beyond the 20 in the rule, a helicopter bullet does nothing, and a Laser
		// changes nothing either.
		heli.transform.position = new Vector3(0, 40, 0);
		health.TakeDamage("PoliceHelicopterBullet", heli);
		health.TakeDamage("Laser", heli);
		Assert.Equal(100, health.health);

		var origin = new GameObject("Blast");
		origin.transform.position = new Vector3(4, 0, 0);
		health.TakeDamage("Rocket", origin);
		// A rocket 4 units away takes 6 * 18 = 108, leaving -8 and turning the player into a
		// ragdoll.
		Assert.Equal(100 - 6 * 18, health.health, 2);
		Assert.True(health.health < 0);
		Scene.Play(0.1f);
		Assert.True(player == null);
		Assert.True(GameManager.playerDead);
		Assert.NotNull(GameObject.Find("PlayerRagdoll(Clone)"));
	}

	[Fact]
	public void PlayerDiesOnceAndTheHealthBarFollows()
	{
		Scene.Start();
		Scene.StartGame();
		var player = Scene.Player;
		var health = player.GetComponent<DonePlayerHealth>();
		var bar = Host.Find<HealthBar>("HealthBar");
		float fullX = bar.healthTransform.position.x;
		health.health = 75;
		Scene.Play(0.1f);
		Assert.Equal("75", bar.healthText.text);
		// The bar shifts left by 250 times the lost fraction: at 75 health, 250 * 0.25 = 62.5.
		Assert.Equal(fullX - 250f * 0.25f, bar.healthTransform.position.x, 2);
		Assert.Equal((Color)new Color32(100, 200, 0, 190), bar.visualHealth.color);
		health.health = 25;
		Scene.Play(0.1f);
		// At 25 health the bar turns from green-yellow to orange.
		Assert.Equal((Color)new Color32(255, 100, 0, 190), bar.visualHealth.color);

		var sighting = GameObject.FindGameObjectWithTag("LastPlayerSighting").GetComponent<DoneLastPlayerSighting>();
		health.health = -5;
		Scene.Play(0.05f);
		Assert.True(GameManager.playerDead);
		// This death plays the Death animation with layer 1 off and shows 0, and no ragdoll is
		// spawned.
		Assert.True(player.GetComponent<Animator>().GetBool("Death"));
		Assert.Equal(0, player.GetComponent<Animator>().GetLayerWeight(1));
		Assert.Equal("0", bar.healthText.text);
		health.health = 50;
		Scene.Play(0.05f);
		// Health set after death is kept as set, and the player is neither destroyed nor made a
		// ragdoll.
		Assert.Equal(50, health.health);
		Assert.True(player != null);
		Assert.Null(GameObject.Find("PlayerRagdoll(Clone)"));
	}

	[Fact]
	public void CameraLooksAtTheRagdollHeadAfterABlastDeath()
	{
		Scene.Start();
		Scene.StartGame();
		Scene.Player.GetComponent<DonePlayerHealth>().TakeDamage("Grenade", Scene.Player);
		Scene.Play(0.5f);
		var camera = GameObject.Find("StandardCamera").transform;
		var head = GameObject.Find("PlayerRagdoll(Clone)").transform.Find("Root_jnt/Hips_jnt/Body_jnt/Spine_jnt/Head_jnt");
		// Within 0.5 s of a grenade death, the standard camera must face the ragdoll's head to
		// within 1 degree.
		Assert.True(Vector3.Angle(camera.forward, head.position - camera.position) < 1f);
	}
}
