// Stand-in for the engine's object model (UnityEngine): objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextID;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] int instanceID = ++nextID;
		[NonSerialized] string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceID; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		/// <summary>
		/// Unlike Unity, where a destroyed object's Equals(null) is true like its ==, this compares
		/// references only, so it gives false.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return instanceID; }

		public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original, null, true); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Engine.Clone(original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object { return Engine.Clone(original, parent, instantiateInWorldSpace); }

		/// <summary>The enabled components of type T on live, active objects.</summary>
		public static T[] FindObjectsOfType<T>() where T : Component { return Engine.Live<T>().FindAll(c => c.on).ToArray(); }

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.DestroyLater(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool isPrefab;
		[NonSerialized] bool active = true;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			Engine.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			Engine.Refresh(this);
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Engine.Refresh(this);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T found && !c.destroyed)
					return found;
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		/// <summary>Looks through this object and its active children, depth first.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found)
		{
			if (!go.active)
				return;
			foreach (var c in go.components)
				if (c is T t && !c.destroyed)
					found.Add(t);
			foreach (var child in go.transform.children)
				Collect(child.gameObject, found);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		[NonSerialized] internal bool awoken, on;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }

		internal virtual bool isEnabled { get { return true; } }
		internal virtual void EngineAwake() { }
		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }
		internal virtual void EngineDestroy() { }
		/// <summary>Called on a copy made by Instantiate, after its fields were copied from the original.</summary>
		internal virtual void EngineCloned(Component original) { }
	}

	public class Behaviour : Component
	{
		bool isOn = true;

		public bool enabled
		{
			get { return isOn; }
			set
			{
				if (isOn == value)
					return;
				isOn = value;
				Engine.Refresh(owner);
			}
		}

		internal override bool isEnabled { get { return isOn; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		internal override void EngineAwake() { Engine.Send(this, "Awake"); }
		internal override void EngineEnable() { Engine.Send(this, "OnEnable"); }
		internal override void EngineDisable() { Engine.Send(this, "OnDisable"); }
		internal override void EngineDestroy() { Engine.Send(this, "OnDestroy"); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int resumeFrame;
		internal double resumeAt;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Position, scale and a rotation about z, each relative to the parent.</summary>
	public sealed class Transform : Component
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent { get { return parentTransform; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Vector3 eulerAngles
		{
			// The summed angle is not wrapped, so local 350 under a parent at 20 gives 370, where
			// Unity returns eulerAngles within 0 to 360.
			get { return new Vector3(0f, 0f, worldAngle); }
			set { localEulerAngles = new Vector3(0f, 0f, value.z - (parentTransform == null ? 0f : parentTransform.worldAngle)); }
		}

		float worldAngle { get { return localEulerAngles.z + (parentTransform == null ? 0f : parentTransform.worldAngle); } }

		internal Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		static Vector3 Rotate(Vector3 p, float degrees)
		{
			double r = degrees / Mathf.Rad2Deg, c = Math.Cos(r), s = Math.Sin(r);
			return new Vector3((float)(p.x * c - p.y * s), (float)(p.x * s + p.y * c), p.z);
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = Rotate(Vector3.Scale(localScale, point), localEulerAngles.z) + localPosition;
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = Rotate((parentTransform == null ? point : parentTransform.InverseTransformPoint(point)) - localPosition, -localEulerAngles.z);
			return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
		}

		static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			float angle = worldAngle;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			// Only world position and z angle are kept; Unity also changes localScale so the world
			// scale stays the same.
			if (worldPositionStays)
			{
				position = world;
				eulerAngles = new Vector3(0f, 0f, angle);
			}
			Engine.Refresh(owner);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		/// <summary>
		/// The bounds are dropped here; Unity's RangeAttribute keeps them in its min and max
		/// fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
