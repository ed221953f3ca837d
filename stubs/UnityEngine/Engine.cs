// Stand-in for the engine's runtime (UnityEngine): the frame loop, object lifecycles, prefabs and copies, Resources,
// Time, Input, Application and Debug. The Engine class is the host's part: it has no counterpart in the real API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// The host's side of the engine: build a scene's objects (fields set before Awake), make prefabs with Prefab,
	/// register assets with Resources.Register, call Play, then Tick once a frame. Reset clears everything between runs.
	/// </summary>
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal static bool playing;
		internal static int frame;
		internal static double now;

		/// <summary>A game object that lives outside the scene until Instantiate makes a live copy of it.</summary>
		public static GameObject Prefab(string name)
		{
			var go = new GameObject(name);
			go.isPrefab = true;
			return go;
		}

		/// <summary>Loads the scene built so far: Awake and OnEnable run for its objects in the order they were made.</summary>
		public static void Play()
		{
			playing = true;
			foreach (var go in objects.ToArray())
				if (go.transform.parent == null)
					Refresh(go);
		}

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Tick(float dt)
		{
			frame++;
			now += dt;
			Time.deltaTime = dt;
			Input.BeginFrame();
			// In this stub, bodies move once per Tick by the whole dt and no FixedUpdate message
			// is ever sent, unlike Unity, which steps physics on its fixed timestep and calls
			// FixedUpdate there.
			foreach (var body in Live<Rigidbody2D>())
				body.Step(dt);
			foreach (var mb in Live<MonoBehaviour>())
			{
				if (mb.started || !mb.on)
					continue;
				mb.started = true;
				Send(mb, "Start");
			}
			foreach (var mb in Live<MonoBehaviour>())
				if (mb.started && mb.on)
					Send(mb, "Update");
			foreach (var co in coroutines.ToArray())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
					coroutines.Remove(co);
				else if (frame >= co.resumeFrame && now >= co.resumeAt)
					Advance(co);
			}
			DG.Tweening.DOTween.Step(dt);
			foreach (var mb in Live<MonoBehaviour>())
				if (mb.started && mb.on)
					Send(mb, "LateUpdate");
			foreach (var obj in pendingDestroy.ToArray())
				DestroyNow(obj);
			pendingDestroy.Clear();
			Input.EndFrame();
		}

		/// <summary>Forgets every object, coroutine, tween, asset and input, and sets the clocks back to zero.</summary>
		public static void Reset()
		{
			foreach (var go in objects)
			{
				go.destroyed = true;
				foreach (var c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			DG.Tweening.DOTween.Clear();
			Resources.Clear();
			Input.SetMouse(Vector3.zero, false);
			Input.EndFrame();
			playing = false;
			frame = 0;
			now = 0;
			Time.deltaTime = 0f;
		}

		/// <summary>Where the pointer is, in screen pixels, and whether it is pressed.</summary>
		public static void SetMouse(Vector3 screenPosition, bool pressed) { Input.SetMouse(screenPosition, pressed); }

		internal static void Register(GameObject go) { objects.Add(go); }

		static bool IsLive(GameObject go)
		{
			Transform t = go.transform;
			while (t.parent != null)
				t = t.parent;
			return playing && !go.destroyed && !t.gameObject.isPrefab;
		}

		internal static List<T> Live<T>() where T : Component
		{
			var found = new List<T>();
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy && IsLive(go))
					foreach (var c in go.components)
						if (c is T t && !c.destroyed)
							found.Add(t);
			return found;
		}

		/// <summary>Brings each component of go and its children in line with whether it is active and enabled.</summary>
		internal static void Refresh(GameObject go)
		{
			if (!IsLive(go))
				return;
			bool active = go.activeInHierarchy;
			foreach (var c in go.components.ToArray())
			{
				if (c.destroyed)
					continue;
				if (active && !c.awoken)
				{
					c.awoken = true;
					c.EngineAwake();
				}
				bool on = active && c.isEnabled && c.awoken;
				if (on != c.on)
				{
					c.on = on;
					if (on)
						c.EngineEnable();
					else
						c.EngineDisable();
				}
			}
			foreach (var child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		internal static void Send(MonoBehaviour target, string message)
		{
			var key = (target.GetType(), message);
			if (!messages.TryGetValue(key, out MethodInfo method))
			{
				for (Type t = target.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[key] = method;
			}
			if (method == null)
				return;
			object result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
			if (result is IEnumerator routine)
				StartCoroutine(target, routine);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			if (!co.routine.MoveNext())
			{
				coroutines.Remove(co);
				return;
			}
			// In this stub, any yielded value other than WaitForSeconds, including a nested
			// IEnumerator or Coroutine, just resumes the routine on the next frame, whereas Unity
			// waits for a yielded coroutine to finish.
			var wait = co.routine.Current as WaitForSeconds;
			co.resumeFrame = frame + 1;
			co.resumeAt = wait != null ? now + wait.seconds - 1e-6 : 0;
		}

		internal static void DestroyLater(Object obj)
		{
			if (!pendingDestroy.Contains(obj))
				pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				foreach (var child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (var c in go.components.ToArray())
					Teardown(c);
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				Teardown(c);
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		static void Teardown(Component c)
		{
			if (c.on)
			{
				c.on = false;
				c.EngineDisable();
			}
			if (c.awoken)
				c.EngineDestroy();
			c.destroyed = true;
		}

		/// <summary>
		/// Instantiate: copies the object's whole hierarchy with its components. Serialized fields (public or
		/// [SerializeField]) are copied, with arrays, lists and [Serializable] classes copied deeply; references to
		/// objects inside the copied hierarchy point at their copies.
		/// </summary>
		internal static T Clone<T>(T original, Transform parent, bool worldSpace) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Only game objects and components can be copied in this stub, unlike Unity, whose
			// Instantiate also copies other objects such as a ScriptableObject.
			if (source == null)
				throw new NotSupportedException("Instantiate copies game objects and components only");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component from)
					CopyFields(from, pair.Value, from.GetType(), map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component from)
					((Component)pair.Value).EngineCloned(from);
			copy.name = source.name + "(Clone)";
			if (parent != null)
			{
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			if (worldSpace)
			{
				copy.transform.position = source.transform.position;
				copy.transform.eulerAngles = source.transform.eulerAngles;
			}
			Refresh(copy);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name) { layer = source.layer, tag = source.tag };
			if (!source.activeSelf)
				copy.SetActive(false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (var c in source.components.Skip(1))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (var child in source.transform.children)
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.parentTransform = copy.transform;
				copy.transform.children.Add(cc.transform);
			}
			return copy;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (!f.IsPublic && !engineType && f.GetCustomAttribute<SerializeField>() == null)
						continue;
					if (CopyValue(f.GetValue(from), map, out object value))
						f.SetValue(to, value);
				}
			}
		}

		static bool CopyValue(object value, Dictionary<object, object> map, out object copy)
		{
			copy = value;
			if (value == null || value is string || value.GetType().IsValueType)
				return true;
			if (value is Object obj)
			{
				copy = map.TryGetValue(obj, out object mapped) ? mapped : obj;
				return true;
			}
			if (value is Array array)
			{
				var result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					if (CopyValue(array.GetValue(i), map, out object item))
						result.SetValue(item, i);
				copy = result;
				return true;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var element in (IList)value)
					if (CopyValue(element, map, out object item))
						list.Add(item);
				copy = list;
				return true;
			}
			if (!type.IsSerializable)
				return false;
			copy = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, copy, type, map);
			return true;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get { return (float)Engine.now; } }
	}

	public static class Input
	{
		static bool pressed, wasPressed, down;

		public static Vector3 mousePosition { get; private set; }

		/// <summary>
		/// In this stub only button 0 ever reports a press, unlike Unity, which also reports the
		/// right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && pressed; }

		internal static void SetMouse(Vector3 position, bool isPressed)
		{
			mousePosition = position;
			pressed = isPressed;
		}

		internal static void BeginFrame()
		{
			down = pressed && !wasPressed;
		}

		internal static void EndFrame()
		{
			wasPressed = pressed;
			down = false;
		}
	}

	public static class Application
	{
		public static bool isPlaying { get { return Engine.playing; } }
		/// <summary>
		/// Fixed at false in this stub, unlike Unity, which gives true when running inside the
		/// Editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Resources
	{
		static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

		/// <summary>The host's part: makes asset loadable under path (no extension); one path may hold assets of several types.</summary>
		public static void Register(string path, Object asset) { assets.Add(new KeyValuePair<string, Object>(path, asset)); }

		internal static void Clear() { assets.Clear(); }

		public static Object Load(string path) { return Load<Object>(path); }

		/// <summary>
		/// In this stub, only assets added with Register are searched, not Resources folders as in
		/// Unity; an unknown path gives null in both.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			return assets.Where(a => a.Key == path).Select(a => As<T>(a.Value)).FirstOrDefault(a => a != null);
		}

		/// <summary>Every asset of type T in the folder and below, in the order they were registered.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = path.TrimEnd('/') + "/";
			return assets.Where(a => a.Key.StartsWith(folder)).Select(a => As<T>(a.Value)).Where(a => a != null).ToArray();
		}

		static T As<T>(Object asset) where T : Object
		{
			if (asset is T t)
				return t;
			var go = asset as GameObject;
			return go != null && typeof(Component).IsAssignableFrom(typeof(T)) ? go.GetComponent<T>() : null;
		}
	}
}
