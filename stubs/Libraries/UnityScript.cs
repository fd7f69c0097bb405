// Replacement for the outside scripting runtimes: UnityScript.Lang.Array (a growable list where
// writing at index length appends) and the namespaces only named in using lines
// (UnityStandardAssets.ImageEffects, UnityStandardAssets.Vehicles.Car).
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();

		public int length => items.Count;

		public object this[int index]
		{
			get => items[index];
			set { if (index == items.Count) items.Add(value); else items[index] = value; }
		}
	}
}

namespace UnityStandardAssets.ImageEffects { }
namespace UnityStandardAssets.Vehicles.Car { }
