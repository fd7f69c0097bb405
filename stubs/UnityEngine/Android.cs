// Stand-in for the device (UnityEngine's AndroidJavaClass and AndroidJavaObject): the objects keep
// what they are given, and startActivity prints the intent's action, type and text.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public readonly string className;
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public AndroidJavaObject(string className) { this.className = className; }

		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return this is T self ? self : default;
		}

		public void Call(string methodName, params object[] args)
		{
			if (methodName == "putExtra") values[(string)args[0]] = args[1];
			else if (methodName == "startActivity" && args[0] is AndroidJavaObject intent)
				Debug.Log("startActivity " + intent.Value("setAction") + " " + intent.Value("setType") + ": " + intent.Value(AndroidJavaClass.Static("android.content.Intent", "EXTRA_TEXT")));
			else values[methodName] = args.Length > 0 ? args[0] : null;
		}

		internal object Value(string key) => values.TryGetValue(key, out var v) ? v : null;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		internal static string Static(string className, string fieldName) => className + "." + fieldName;

		// A static field is its qualified name; an object field is a new object of that name.
		public T GetStatic<T>(string fieldName)
		{
			string qualified = Static(className, fieldName);
			if (typeof(T) == typeof(string)) return (T)(object)qualified;
			return (T)(object)new AndroidJavaObject(qualified);
		}
	}
}
