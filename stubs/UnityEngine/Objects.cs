// Stand-in for the engine's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform, the attributes the scripts carry and the coroutine
// yield types. Written from the scripts' calls; the frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		[NonSerialized] internal int instanceId = ++lastId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName;

		public virtual string name { get => objectName; set => objectName = value; }
		public int GetInstanceID() => instanceId;

		// A destroyed object tests false and equal to null, as in the engine.
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
		public override int GetHashCode() => instanceId;
		/// <summary>
		/// Gives the bare name here. The engine's ToString also adds the type in brackets after the
		/// name.
		/// </summary>
		public override string ToString() => name;

		public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }

		/// <summary>
		/// Only a GameObject can be cloned here, and any other Object fails the cast. The engine
		/// also accepts a component, clones its object and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Engine.Instantiate((GameObject)original, position, rotation);
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	public class SerializeField : Attribute { }

	public sealed class GameObject : Object
	{
		[NonSerialized] public Transform transform;
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool isPrefab;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) : this(name, false) { }
		public GameObject() : this("New Game Object") { }
		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			isPrefab = prefab;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
			Engine.version++;
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool inScene => !destroyed && !transform.root.gameObject.isPrefab;

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			Engine.version++;
			if (!was && activeInHierarchy) Engine.AwakeHierarchy(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			if (type == typeof(RectTransform))
			{
				// A RectTransform takes the place of the plain Transform.
				var rt = new RectTransform();
				rt.gameObject = this;
				transform.CopyTo(rt);
				components[components.IndexOf(transform)] = rt;
				transform = rt;
				return rt;
			}
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			// The serializer gives public array fields an empty array.
			foreach (var f in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
				if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			components.Add(c);
			Engine.version++;
			if (inScene && activeInHierarchy && !Engine.loading) Engine.CallAwake(c);
			return c;
		}

		public T GetComponent<T>() { foreach (var c in components) if (c is T t && (bool)c) return t; return default; }
		public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c) && c) return c; return null; }
		public Component GetComponent(string type) { foreach (var c in components) if (c.GetType().Name == type && c) return c; return null; }
		public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>();
		public Component[] GetComponentsInChildren(Type type) => transform.GetComponentsInChildren(type);

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour) Engine.Call(c, methodName, value);
		}

		// Active objects of the running scene only.
		static IEnumerable<GameObject> Active => Engine.InScene<Transform>().Where(t => t).Select(t => t.gameObject);
		/// <summary>
		/// Matches the whole name only. The engine also reads a name containing slashes as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Active.FirstOrDefault(o => o.name == name);
		/// <summary>
		/// A tag that is not defined just finds nothing here. The engine throws instead.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Active.FirstOrDefault(o => o.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Active.Where(o => o.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren(typeof(T)).Cast<T>().ToArray();
		/// <summary>
		/// Inactive children are walked too. The engine's default skips components on inactive
		/// objects.
		/// </summary>
		public Component[] GetComponentsInChildren(Type type)
		{
			var found = new List<Component>();
			void Walk(Transform t)
			{
				foreach (var c in t.gameObject.components) if (type.IsInstanceOfType(c) && c) found.Add(c);
				foreach (var child in t.children) Walk(child);
			}
			Walk(transform);
			return found.ToArray();
		}
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool isEnabled = true;
		/// <summary>
		/// Setting enabled only flips the flag here. The engine also calls OnEnable or OnDisable.
		/// </summary>
		public bool enabled { get => isEnabled; set => isEnabled = value; }
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
		[NonSerialized] internal List<Engine.Routine> routines = new List<Engine.Routine>();
		[NonSerialized] internal List<Engine.Invocation> invocations = new List<Engine.Invocation>();

		// Runs the routine at once up to its first yield, as the engine does.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var r = new Engine.Routine { body = routine };
			routines.Add(r);
			Engine.Resume(this, r);
			return new Coroutine();
		}

		public void Invoke(string methodName, float time) =>
			invocations.Add(new Engine.Invocation { method = methodName, due = Time.time + time, repeat = -1 });
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			invocations.Add(new Engine.Invocation { method = methodName, due = Time.time + time, repeat = repeatRate });
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		[NonSerialized] public Vector3 localPosition;
		[NonSerialized] public Quaternion localRotation = Quaternion.identity;

		internal void CopyTo(Transform t)
		{
			t.parentTransform = parentTransform;
			t.children = children;
			t.localPosition = localPosition;
			t.localRotation = localRotation;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = t;
			foreach (var c in children) c.parentTransform = t;
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				Engine.version++;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root => parentTransform == null ? this : parentTransform.root;
		public bool IsChildOf(Transform ancestor) => this == ancestor || (parentTransform != null && parentTransform.IsChildOf(ancestor));
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) => Find(path);

		// The world pose, composed up the parent chain.
		void World(out Vector3 worldPosition, out Quaternion worldRotation)
		{
			// Scale takes no part in this composition. In the engine a parent's scale also moves
			// and sizes its children.
			worldPosition = localPosition;
			worldRotation = localRotation;
			for (var p = parentTransform; p != null; p = p.parentTransform)
			{
				worldPosition = p.localPosition + p.localRotation * worldPosition;
				worldRotation = p.localRotation * worldRotation;
			}
		}

		public Vector3 position
		{
			get { World(out var p, out _); return p; }
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get { World(out _, out var r); return r; }
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p) { World(out var wp, out var wr); return wp + wr * p; }
		public Vector3 InverseTransformPoint(Vector3 p) { World(out var wp, out var wr); return Quaternion.Inverse(wr) * (p - wp); }
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

		public void LookAt(Transform target) { if (target != null) LookAt(target.position); }
		public void LookAt(Vector3 point)
		{
			Vector3 d = point - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		/// <summary>
		/// The rect is centred on the object and sized by sizeDelta alone. In the engine the pivot
		/// and anchors also shape it.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
	}
}
