// Replacement for the outside input libraries: UnityStandardAssets.CrossPlatformInput's
// CrossPlatformInputManager and CnControls' CnInputManager. Both read the virtual axes and buttons
// that the host (the on-screen controls) sets here.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Dictionary<string, int> buttons = new Dictionary<string, int>();

		// Host: sets an axis, or presses and releases a button before the next frame.
		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void SetButtonDown(string name) => buttons[name] = Engine.frameCount + 1;
		public static void SetButtonUp(string name) => buttons.Remove(name);

		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
		public static bool GetButton(string name) => buttons.ContainsKey(name);
		// True only in the frame the button went down.
		public static bool GetButtonDown(string name) => buttons.TryGetValue(name, out int f) && f == Engine.frameCount;
	}
}

namespace CnControls
{
	public static class CnInputManager
	{
		public static float GetAxis(string name) => UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis(name);
		public static bool GetButton(string name) => UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton(name);
		public static bool GetButtonDown(string name) => UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown(name);
	}
}
