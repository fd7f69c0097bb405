using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// What a user does through the engine: lets time pass and works the on-screen controls.
/// </summary>
public static class Host
{
	// Called after each frame.
	public static Action onFrame;

	public static void Play(float seconds) => Engine.Advance(seconds, onFrame);

	public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

	// Moves the stick toward a point, relative to the camera, until within reach.
	public static void WalkTo(Vector3 point, float within, float timeout)
	{
		var player = GameObject.Find("Player").transform;
		for (float t = 0; t < timeout && Vector3.Distance(player.position, point) > within; t += Engine.frameTime)
		{
			Vector3 direction = (point - player.position).normalized;
			Transform cam = Camera.main.transform;
			CrossPlatformInputManager.SetAxis("Horizontal", Vector3.Dot(direction, cam.right));
			CrossPlatformInputManager.SetAxis("Vertical", Vector3.Dot(direction, Vector3.Scale(cam.forward, new Vector3(1, 0, 1)).normalized));
			Play(Engine.frameTime);
		}
		CrossPlatformInputManager.SetAxis("Horizontal", 0);
		CrossPlatformInputManager.SetAxis("Vertical", 0);
	}

	// Turns the aim stick toward a point.
	public static void Aim(GameObject player, Vector3 point)
	{
		Vector3 local = player.transform.InverseTransformPoint(point);
		CrossPlatformInputManager.SetAxis("AimHorizontal", Mathf.Clamp(Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg / 20f, -1f, 1f));
	}

	public static void Hold(string button, float seconds)
	{
		CrossPlatformInputManager.SetButtonDown(button);
		Play(seconds);
		CrossPlatformInputManager.SetButtonUp(button);
	}
}
