using System;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The engine's part: loads the game's scene and plays it as a user would, by clicks on the
/// buttons and input on the on-screen controls, printing what happens.
/// </summary>
public static class Program
{
	static int wanted = -1, copCars = -1, helicopters = -1, swatVans = -1, cops = -1;
	static float pedestrians = -1, publicDead, lawDead, coins = -1;

	public static void Main()
	{
		UnityEngine.Random.InitState(1);
		Host.onFrame = Report;
		GameScene.Start();
		Play(1f);
		Say("Title: " + Host.Find<MainTitleManager>("TitlePanel").coinText.text + " coins");

		// Share for coins, then buy a weapon from the pause menu's shop.
		Host.Find<Share>("TitlePanel").ShareButton();
		Play(3.5f);
		var gm = Host.Find<GameManager>("GameManager");
		gm.Pause();
		Play(0.1f);
		Host.Find<InventoryPurchases>("InventoryPanel").PurchaseWeaponCheck("Weapon2");
		Play(0.1f);
		gm.UnPause();
		Say("Weapon2 bought: " + (PlayerPrefs.GetInt("Weapon2") == 1) + ", coins " + GameManager.coins);

		// Play: the title camera's animation runs the advert step, Step1 and Step2.
		gm.TitleCamPlay();
		var titleCam = Host.Find<TitleCam>("TitleCamera");
		Play(0.5f);
		titleCam.advertStep = true;
		Play(0.1f);
		titleCam.Step1();
		Play(0.5f);
		titleCam.Step2();
		Play(1f);
		Say("Game started");

		// Walk, pick the weapon and shoot a pedestrian.
		var player = GameObject.Find("Player");
		Host.WalkTo(player.transform.position + new Vector3(0, 0, 3), 0.5f, 3f);
		var shooter = player.GetComponent<ThirdPersonShooter>();
		if (Host.Find<InventoryPurchases>("InventoryPanel").weapon2Btn.interactable) shooter.WeaponSelect(2); else shooter.WeaponSelect(1);
		var pedestrian = GameObject.FindGameObjectWithTag("Character");
		for (float t = 0; pedestrian && t < 10f; t += Engine.frameTime)
		{
			Host.Aim(player, pedestrian.transform.position);
			if (t > 1f) CrossPlatformInputManager.SetButtonDown("Shoot");
			Play(Engine.frameTime);
		}
		CrossPlatformInputManager.SetButtonUp("Shoot");
		CrossPlatformInputManager.SetAxis("AimHorizontal", 0);
		shooter.WeaponSelect(0);

		// Fly the helicopter while the wanted level rises, fire its gun and a missile.
		Host.WalkTo(GameObject.Find("Helicopter").transform.position, 3.5f, 8f);
		if (GameObject.Find("EnterButton"))
		{
			gm.EnterVehicle();
			Say("In the helicopter");
			Host.Hold("SpeedUpPressed", 5f);
			gm.HelicopterFireBullet();
			Play(1f);
			gm.HelicopterStopFireBullet();
			gm.HelicopterFireMissile();
			Say("Helicopter gun and missile fired");
			while (GameManager.wantedLevel < 4 && !GameManager.playerDead) Play(1f);
			Play(5f);
			// Fly over to the car and land beside it.
			Host.Hold("RightPressed", 22f / 15f);
			Host.Hold("SpeedDownPressed", 5f);
			if (!GameManager.playerDead) gm.ExitVehicle();
			Say("Out of the helicopter");
		}

		// Enter the car and leave it.
		Host.WalkTo(GameObject.Find("PlayerCar").transform.position, 3.5f, 8f);
		if (GameObject.Find("EnterButton") && !GameManager.playerDead)
		{
			gm.EnterVehicle();
			Say("In the car");
			Play(2f);
			gm.ExitVehicle();
			Say("Out of the car");
		}

		// Wait on foot until the police end the game.
		for (float t = 0; !GameManager.playerDead && t < 90f; t += 1f) Play(1f);
		Play(3f);
		Say("Game over: time " + gm.levelTime.text + ", best " + gm.bestEndTime.text + ", coins saved " + PlayerPrefs.GetFloat("CoinCount"));
		gm.Restart();
		Play(1f);
		Say("Restarted: " + (GameObject.Find("GameOverPanel") == null ? "title shown" : "game over still shown"));
	}

	static void Say(string line) => Console.WriteLine($"[{Time.time,6:F1}] {line}");

	static void Play(float seconds) => Host.Play(seconds);

	// Prints what changed in the frame.
	static void Report()
	{
		Report(ref wanted, GameManager.wantedLevel, "Wanted level {0}");
		Report(ref copCars, GameManager.copCarsCount, "Police cars {0}");
		Report(ref helicopters, GameManager.helicopterCount, "Police helicopters {0}");
		Report(ref swatVans, GameManager.swatVanCount, "SWAT vans {0}");
		Report(ref cops, GameManager.copCount, "Police on foot {0}");
		Report(ref pedestrians, GameManager.characterCount, "Pedestrians {0}");
		Report(ref publicDead, GameManager.deadPublicCount, "Pedestrians dead {0}");
		Report(ref lawDead, GameManager.deadLawEnforcementCount, "Police dead {0}");
		Report(ref coins, GameManager.coins, "Coins {0}");
	}

	static void Report<T>(ref T last, T now, string format)
	{
		if (!last.Equals(now)) Say(string.Format(format, now));
		last = now;
	}
}
