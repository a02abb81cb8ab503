// Stand-in for the Unity engine: cameras, renderers, meshes, text, assets, colliders and the console; nothing is drawn.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine.Rendering {
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine {
	public class Camera : Behaviour {
		private float m_aspect = -1f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		/// <summary>
		/// Pixel size is a settable, fixed 1920 by 1080 here; in Unity these are read-only and
		/// follow the screen or target texture.
		/// </summary>
		public int pixelWidth { get; set; } = 1920;
		public int pixelHeight { get; set; } = 1080;
		public int cullingMask { get; set; } = -1;
		public float aspect { get { return m_aspect > 0f ? m_aspect : (float)pixelWidth / pixelHeight; } set { m_aspect = value; } }
		public static Camera[] allCameras { get { return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray(); } }
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }
	}

	public class Renderer : Component {
		private Material m_instance;
		public Material sharedMaterial { get; set; }
		public Material material {
			get { if (m_instance == null || sharedMaterial != m_instance) sharedMaterial = m_instance = new Material(sharedMaterial); return m_instance; }
			set { sharedMaterial = m_instance = value; }
		}
		/// <summary>
		/// Renderers without geometry here, such as ParticleSystemRenderer, give zero-size bounds
		/// at their position; Unity's bounds follow what is drawn.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
		public override Bounds bounds { get { return sprite == null ? base.bounds : transform.TransformBounds(sprite.bounds); } }
	}

	public class MeshRenderer : Renderer {
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;
		public override Bounds bounds {
			get {
				TextMesh text = GetComponent<TextMesh>();
				MeshFilter filter = GetComponent<MeshFilter>();
				if (text != null) {
					// A plain measure: characterSize per character wide and per line high, centred.
					string[] lines = (text.text ?? "").Split('\n');
					return transform.TransformBounds(new Bounds(Vector3.zero, new Vector3(lines.Max(l => l.Length), lines.Length, 0f) * text.characterSize));
				}
				return (filter != null && filter.sharedMesh != null) ? transform.TransformBounds(filter.sharedMesh.bounds) : base.bounds;
			}
		}
	}

	public class ParticleSystemRenderer : Renderer { }

	public class MeshFilter : Component {
		public Mesh sharedMesh { get; set; }
	}

	public class Mesh : Object {
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Color32[] colors32 { get; set; }
		public Vector2[] uv { get; set; }
		public int[] triangles { get; set; } = new int[0];
		public Vector3[] normals { get; set; }

		public Bounds bounds {
			get {
				Bounds b = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
				foreach (Vector3 v in vertices) b.Encapsulate(new Bounds(v, Vector3.zero));
				return b;
			}
		}

		public void RecalculateNormals() {
			Vector3[] n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3) {
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
				n[a] += face; n[b] += face; n[c] += face;
			}
			normals = n.Select(v => v.normalized).ToArray();
		}
	}

	public class Texture2D : Object {
		/// <summary>
		/// Width and height are dropped; Unity's texture keeps its size.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class Sprite : Object {
		public Bounds bounds { get; private set; }
		/// <summary>
		/// The texture is ignored; only the rect, pivot and pixels per unit shape the bounds.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
			Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
			return new Sprite { bounds = new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f), size) };
		}
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component {
		public string text { get; set; }
		public Font font { get; set; } = Font.arial;
		public float characterSize { get; set; } = 1f;
	}

	public class Font : Object {
		internal static readonly Font arial = new Font { name = "Arial" };
		public Material material { get; } = new Material((Shader)null);
	}

	public class Material : Object {
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { if (source != null) { shader = source.shader; renderQueue = source.renderQueue; } }
	}

	public class Shader : Object {
		// The shader whose ShaderLab name line stands in a *.shader file beside the program.
		public static Shader Find(string name) {
			foreach (string file in Directory.EnumerateFiles(AppContext.BaseDirectory, "*.shader", SearchOption.AllDirectories)) {
				Match m = Regex.Match(File.ReadAllText(file), "^\\s*Shader\\s+\"([^\"]*)\"", RegexOptions.Multiline);
				// Each call returns a new Shader object, so two finds of one name are not ==;
				// Unity returns the same shader.
				if (m.Success && m.Groups[1].Value == name) return new Shader { name = name };
			}
			return null;
		}
	}

	public static class Resources {
		// The file under Resources/ beside the program whose path without its extension is the given one.
		public static T Load<T>(string path) where T : Object {
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(root)) return null;
			foreach (string file in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories)) {
				if (Path.ChangeExtension(Path.GetRelativePath(root, file), null).Replace('\\', '/') != path) continue;
				// Only a blank asset of type T named after the file is made; the file's contents
				// are not read, unlike Unity's Resources.Load.
				T asset = (T)Activator.CreateInstance(typeof(T));
				asset.name = Path.GetFileNameWithoutExtension(file);
				return asset;
			}
			return null;
		}

		public static T GetBuiltinResource<T>(string path) where T : Object { return path == "Arial.ttf" ? Font.arial as T : null; }
	}

	public class Gradient {
		public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
	}

	public struct GradientColorKey {
		public Color color;
		public float time;
		public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
	}

	public class Collider2D : Behaviour {
		public Vector2 offset { get; set; }
		internal virtual Vector2 localSize { get { return Vector2.zero; } }
		public Bounds bounds { get { return transform.TransformBounds(new Bounds(new Vector3(offset.x, offset.y), new Vector3(localSize.x, localSize.y))); } }
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size { get; set; } = Vector2.one;
		internal override Vector2 localSize { get { return size; } }
	}

	public static class Debug {
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	// Stands in for the scene view: each gizmo is written to the console.
	public static class Gizmos {
		public static Color color { get; set; } = Color.white;
		public static void DrawWireCube(Vector3 center, Vector3 size) { Console.WriteLine("Gizmo " + color + ": wire cube at " + center + ", size " + size); }
	}
}
