/*
 * Checks two timed or drawn effects in the loaded scene: the police light's flash pattern and the
 * lines drawn for a selected waypoint path.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LightTests
{
	[Fact]
	public void LightFlashesTwiceASecondAfterItsDelay()
	{
		Scene.Start();
		float loaded = Time.time - 0.1f;
		var light = Host.Find<Light>("PoliceLight");
		var flashes = new List<float>();
		float last = light.intensity;
		// A flash is each frame where intensity goes from 0 to 6. Four are expected in 2 s: the
		// first 0.5 s after load, the next 0.2 s later, and the third 1 s after the first.
		Host.onFrame = () => { if (light.intensity == 6 && last == 0) flashes.Add(Time.time); last = light.intensity; };
		Scene.Play(2f);
		Assert.Equal(4, flashes.Count);
		Assert.Equal(0.5f, flashes[0] - loaded, 1);
		Assert.Equal(0.2f, flashes[1] - flashes[0], 1);
		Assert.Equal(1f, flashes[2] - flashes[0], 1);
	}

	[Fact]
	public void SelectedPathDrawsLinesBetweenItsWaypoints()
	{
		Scene.Start();
		var path = GameObject.Find("PathGroup");
		// The lines are cleared first so only the three drawn on selection count, each running
		// from one child to the next.
		Gizmos.lines.Clear();
		Engine.Select(path);
		Assert.Equal(3, Gizmos.lines.Count);
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(path.transform.GetChild(i).position, Gizmos.lines[i].from);
			Assert.Equal(path.transform.GetChild(i + 1).position, Gizmos.lines[i].to);
		}
	}
}
