using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scene for a test with its own PlayerPrefs file, as a fresh run of the game,
/// and records what the game prints.
/// </summary>
static class Scene
{
	public static StringWriter log;

	public static void Start(Action prefs = null)
	{
		PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		prefs?.Invoke();
		UnityEngine.Random.InitState(3);
		foreach (var axis in new[] { "Horizontal", "Vertical", "AimHorizontal", "AimVertical" }) CrossPlatformInputManager.SetAxis(axis, 0);
		foreach (var button in new[] { "Shoot", "Grenade", "Jump" }.Concat(Enum.GetNames(typeof(PressedKeyCode)))) CrossPlatformInputManager.SetButtonUp(button);
		// The statics that a fresh start of the game has.
		GameManager.copCount = 2;
		GameManager.deadPublicCount = 0;
		GameManager.officerDown = false;
		GameManagerJS.globalWantedLevel = 0;
		Time.timeScale = 1;
		log = new StringWriter();
		Console.SetOut(log);
		Host.onFrame = null;
		GameScene.Start();
		Play(0.1f);
	}

	public static void Play(float seconds) => Host.Play(seconds);

	// Play on the title: the title camera's animation then calls Step1 and Step2.
	public static void StartGame()
	{
		Host.Find<GameManager>("GameManager").TitleCamPlay();
		var titleCam = Host.Find<TitleCam>("TitleCamera");
		titleCam.Step1();
		titleCam.Step2();
		Play(0.1f);
	}

	public static GameObject Player => GameObject.Find("Player");
	public static GameManager Manager => Host.Find<GameManager>("GameManager");
	public static int Count(string name, string tag = "Untagged") => GameObject.FindGameObjectsWithTag(tag).Count(o => o.name == name);

	// Plays until the condition holds, or fails after the game time given.
	public static void Until(Func<bool> condition, float timeout)
	{
		for (float start = Time.time; !condition();)
		{
			Assert.True(Time.time - start < timeout, "timed out");
			Play(Engine.frameTime);
		}
	}

	// The steer that the AI cars' rule gives toward a target: maxSteer times the sine of the heading error.
	public static float Steer(Transform car, Transform target, float maxSteer)
	{
		Vector3 relative = car.InverseTransformPoint(new Vector3(target.position.x, car.position.y, target.position.z));
		return maxSteer * relative.x / relative.magnitude;
	}

	// Walks into the vehicle and takes it.
	public static void Enter(string vehicle)
	{
		Host.WalkTo(GameObject.Find(vehicle).transform.position, 3.5f, 10f);
		Assert.True(GameObject.Find("EnterButton") != null, "no Enter button");
		Manager.EnterVehicle();
		Play(0.1f);
	}
}
