// Stand-in for the engine's rendering types (UnityEngine, UnityEngine.Rendering, UnityEngine.UI): cameras, sprites,
// materials and UI elements hold their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An orthographic camera looking down z; the host sets its size and pixel dimensions.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		/// <summary>
		/// Fixed unless the host sets them; Unity reads the pixel size from the screen or target
		/// texture.
		/// </summary>
		public int pixelWidth = 1920;
		public int pixelHeight = 1080;

		static readonly List<Camera> enabledCameras = new List<Camera>();

		/// <summary>The first live, enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				enabledCameras.RemoveAll(c => c == null);
				return enabledCameras.Find(c => c.gameObject.tag == "MainCamera");
			}
		}

		internal override void EngineEnable() { enabledCameras.Add(this); }
		internal override void EngineDisable() { enabledCameras.Remove(this); }

		float halfWidth { get { return orthographicSize * pixelWidth / pixelHeight; } }

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (screen.x / pixelWidth * 2f - 1f) * halfWidth, p.y + (screen.y / pixelHeight * 2f - 1f) * orthographicSize, p.z + screen.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 p = transform.position;
			return new Vector3(((world.x - p.x) / halfWidth + 1f) * pixelWidth / 2f, ((world.y - p.y) / orthographicSize + 1f) * pixelHeight / 2f, world.z - p.z);
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		/// <summary>
		/// These draw nothing here; Unity draws gizmos in the editor's Scene view.
		/// </summary>
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public enum HideFlags { None }

	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture2D : Object
	{
		public int width, height;
		public TextureWrapMode wrapMode = TextureWrapMode.Clamp;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Bounds bounds;

		/// <summary>The sprite's bounds are rect's size over pixelsPerUnit, centred so that pivot (0-1) sits at the origin.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
			var center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f);
			return new Sprite { texture = texture, name = texture.name, bounds = new Bounds(center, size) };
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			// Any name yields a shader here, made and cached on first request; Unity returns null
			// for a shader it cannot find.
			if (!shaders.TryGetValue(name, out Shader shader))
				shaders[name] = shader = new Shader { name = name };
			return shader;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
		public Shader shader;
		public HideFlags hideFlags;

		public Material(Shader shader) { this.shader = shader; }

		public void SetFloat(string property, float value) { floats[property] = value; }
		public float GetFloat(string property) { return floats.TryGetValue(property, out float v) ? v : 0f; }
		public void SetTexture(string property, Texture2D value) { textures[property] = value; }
		public Texture2D GetTexture(string property) { return textures.TryGetValue(property, out Texture2D t) ? t : null; }
	}

	public class Renderer : Behaviour
	{
		public Material sharedMaterial;
		public int sortingLayerID;

		/// <summary>World-space bounds; the base renderer has no extent.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;

		public override Bounds bounds
		{
			get
			{
				if (sprite == null)
					return base.bounds;
				Vector3 scale = transform.lossyScale;
				Vector3 size = Vector3.Scale(sprite.bounds.size, scale);
				return new Bounds(transform.position + Vector3.Scale(sprite.bounds.center, scale), new Vector3(System.Math.Abs(size.x), System.Math.Abs(size.y), 0f));
			}
		}
	}
}

namespace UnityEngine.Rendering
{
	public class SortingGroup : Behaviour
	{
		public int sortingLayerID;
		public int sortingOrder;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.black;
	}

	public class Image : Behaviour
	{
		public Material material;

		/// <summary>No UI modifiers here, so what is drawn is the material itself.</summary>
		public Material materialForRendering { get { return material; } }
	}
}
