// Stand-in for the engine's UI components (UnityEngine.UI) and namespaces that the scripts only
// name in a using line (UnityEngine.SceneManagement): plain values, nothing drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
	}

	public struct ColorBlock
	{
		public float colorMultiplier;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public ColorBlock colors;
	}
}

namespace UnityEngine.SceneManagement { }
