/*
 * Follows the police response once the game runs: the wanted level and its UI, the dispatch of
 * cars, helicopters and swat vans, officers leaving a van on foot, and how police cars choose a
 * target. State is read from the static GameManager and GameManagerJS, and the player is moved by
 * entering vehicles and holding input buttons for set times.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PoliceTests
{
	[Fact]
	public void WantedLevelRisesWithTimeAndDispatchesPolice()
	{
		Scene.Start();
		var gm = Scene.Manager;
		Scene.StartGame();
		Assert.True(GameManagerJS.gameStarted);
		Assert.Equal(2, GameManagerJS.globalWantedLevel);
		Assert.Equal(1, Scene.Count("Radio(Clone)"));
		Assert.True(gm.star1.activeSelf && gm.star2.activeSelf && gm.wantedText2.activeSelf);
		Scene.Play(0.5f);
		// Starting gives level 2 and one radio. After 0.5 s star2 is off and three cop cars are
		// counted, and by 5.5 s there are four, with the timer reading 00:05.
		Assert.False(gm.star2.activeSelf);
		Assert.Equal(3, GameManager.copCarsCount);
		Scene.Play(5f);
		Assert.Equal(4, GameManager.copCarsCount);
		Assert.Equal(2, Scene.Count("PoliceCar(Clone)", "Vehicle"));
		Assert.Equal("00:05", gm.wantedTime.text);

		Scene.Enter("Helicopter");
		Host.Hold("SpeedUpPressed", 3f);
		Scene.Until(() => GameManager.wantedLevel == 3, 60f);
		Assert.Equal(3, GameManagerJS.globalWantedLevel);
		Scene.Play(0.1f);
		Assert.Equal(1, GameManager.helicopterCount);
		// Level 3 brings one helicopter, spawned within 3 units of the spawn point farthest from
		// the current target.
		var farthest = gm.policeHelicopterSpawnPoints.OrderBy(p => Vector3.Distance(p.position, GameManager.currentTarget.transform.position)).Last();
		Assert.True(Vector3.Distance(GameObject.Find("PoliceHelicopter(Clone)").transform.position, farthest.position) < 3f);

		Scene.Until(() => GameManager.wantedLevel == 4, 31f);
		Scene.Play(0.1f);
		// Level 4 brings one swat van and a second within 26 s. Leaving the vehicle lets swat
		// officers out, and zero player health ends the game.
		Assert.Equal(1, GameManager.swatVanCount);
		Scene.Until(() => GameManager.swatVanCount == 2, 26f);

		Host.Hold("SpeedDownPressed", 3f);
		gm.ExitVehicle();
		Scene.Until(() => GameObject.FindGameObjectWithTag("Swat"), 8f);
		Scene.Player.GetComponent<DonePlayerHealth>().health = 0;
		Scene.Play(0.1f);
		Assert.True(GameManagerJS.gameOver);
	}

	[Fact]
	public void PoliceVanIdlesUntilTheGameRunsThenLetsFourOfficersOutNearThePlayerOnFoot()
	{
		Scene.Start();
		var van = ((GameObject)Object.Instantiate(Scene.Manager.swatVanPrefab, new Vector3(0, 0, -20), Quaternion.identity)).GetComponent<AIPoliceCarScript>();
		Scene.Play(1f);
		// Before the game starts, the van gets no motor torque and lets no one out.
		Assert.Equal(0, van.wheelRL.motorTorque);
		Assert.False(van.copsOut);

		Scene.StartGame();
		float copsOut = Time.time;
		Assert.True(van.playerOnFoot && van.copsOut);
		Assert.Equal(0, van.topSpeed);
		// With the player on foot, the van brakes at its deceleration value with top speed 0. It
		// lets two officers out after more than 1.8 s and four within 3.2 s more.
		Assert.Equal(van.decellarationSpeed, van.wheelRL.brakeTorque);
		Scene.Until(() => GameObject.FindGameObjectsWithTag("Swat").Length == 2, 2.2f);
		Assert.True(Time.time - copsOut > 1.8f);
		Scene.Until(() => GameObject.FindGameObjectsWithTag("Swat").Length == 4, 3.2f);
	}

	[Fact]
	public void PoliceCarsChaseADrivenCarInSightOrHeadForTheNearestVisibleWaypoint()
	{
		Scene.Start();
		Scene.StartGame();
		Scene.Enter("PlayerCar");
		var car = GameObject.Find("PlayerCar");
		// Spawned 15 units behind the driven car, this police car sees it and chases it directly
		// at 2000 torque.
		var chaser = ((GameObject)Object.Instantiate(Scene.Manager.policeCarPrefab, car.transform.position + new Vector3(0, 0, -15), Quaternion.identity)).GetComponent<AIPoliceCarScript>();
		Scene.Play(0.1f);
		Assert.True(chaser.playerInRange);
		Assert.False(chaser.playerOnFoot || chaser.copsOut);
		Assert.Same(car.transform, chaser.nextWayPoint);
		Assert.Equal(2000, chaser.wheelRL.motorTorque);

		var police = GameObject.Find("PoliceCar(Clone)").GetComponent<AIPoliceCarScript>();
		Assert.False(police.playerInRange);
		// The out-of-range car heads at 2800 torque for the waypoint nearest the player's car
		// among those with a collider, and reaches it within 5 s.
		var nearest = police.wayPointColliders.Where(w => w.GetComponent<Collider>())
			.OrderBy(w => Vector3.Distance(w.position, car.transform.position)).First();
		Assert.Same(nearest, police.nextWayPoint);
		Assert.Equal(2800, police.wheelRL.motorTorque);
		Assert.Equal(Scene.Steer(police.transform, nearest, police.maxSteer), police.wheelFL.steerAngle, 1);
		Assert.NotEqual(0, police.wheelFL.steerAngle);
		Scene.Play(5f);
		Assert.Equal(nearest.position, police.transform.position);

		// Stuck far off with no waypoint in sight, it stays put and counts again.
		var stuck = car.transform.position + new Vector3(0, 0, -60);
		police.transform.position = stuck;
		// A zero layer mask hides every waypoint. With nextWayPoint cleared, the car must stay put
		// and keep respawnCounter under respawnWait after 5.5 s.
		police.wayPointCheckLayerMask = 0;
		police.nextWayPoint = null;
		Scene.Play(5.5f);
		Assert.Null(police.nextWayPoint);
		Assert.True(police.respawnCounter < police.respawnWait);
		Assert.Equal(stuck, police.transform.position);
	}
}
