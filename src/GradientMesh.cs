using UnityEngine;

/// <summary>
/// Generates a gradient mesh based on the given gradient.
/// </summary>
public class GradientMesh : MonoBehaviour {
	public float meshWidth = 1f;
	public float meshHeight = 1f;
	public string meshName = "GradientPlane";
	[Tooltip("Gradient colors, from top to bottom.")]
	public Gradient gradient;

	[Tooltip("Set if you want to use a custom material. (Shader needs to support vertex color!)")]
	public Material customMaterial;
	[Tooltip("If you use custom material you probably want to enable this.")]
	public bool generateUVs = false;

	private Mesh m_mesh;

	protected void OnEnable() {
		SetupGradient();
	}

	/// <summary>
	/// Updates gradient of the object's mesh.
	/// </summary>
	[ContextMenu("Regenerate Mesh")]
	public void SetupGradient() {
		MeshFilter filter = gameObject.AddOrGetComponent<MeshFilter>();
		// Halves are passed because GenerateMesh spans minus to plus its arguments. A new mesh is
		// created on every enable or regenerate, and the one made before is destroyed.
		if (m_mesh != null) {
			DestroyImmediate(m_mesh);
		}
		filter.sharedMesh = m_mesh = GenerateMesh(meshWidth * 0.5f, meshHeight * 0.5f, null);
		MeshRenderer renderer = gameObject.AddOrGetComponent<MeshRenderer>();
		renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		renderer.receiveShadows = false;
		// Background gradient should be rendered behind everything else => should use an unlit colored shader (if no material
		// is set by owner) since:
		// * a) normal lit shaders (even built in mobile ones) suffer from nasty blacking out on certain angles
		// * b) need to render behind everything as otherwise would show up in front of anything that may not be perfectly behind it
		if (customMaterial != null) {
			renderer.material = customMaterial;
		} else {
			// Accessing renderer.material creates a per-renderer material instance.
			renderer.material.shader = Shader.Find("Custom/Background (Vertex colored)");
		}
	}

	/// <summary>
	/// Generates a gradient mesh.
	/// </summary>
	/// <param name="width">Positive half-width of the mesh (vertices go -width to width).</param>
	/// <param name="height">Positive half-height of the mesh (vertices go -height to height).</param>
	/// <param name="mesh">Mesh to modify; if not given, new will be created.</param>
	/// <returns>The modified (or newly created) mesh.</returns>
	private Mesh GenerateMesh(float width, float height, Mesh mesh) {
		if (mesh == null) {
			mesh = new Mesh();
		}
		mesh.name = meshName;
		var keys = gradient.colorKeys;
		// Any size above 2 helps hide the gradient mesh and its edges when rotating elements in high camera angle
		int verts = Mathf.Max(4, keys.Length * 2);
		bool setTop = false;
		bool setBottom = false;
		// Extra verts for filling out gradient if it ends before reaching the full height
		if (keys[0].time > 0f) {
			verts += 2;
			setTop = true;
		}
		// Extra verts for filling out gradient if it starts after the initial height
		if (keys[keys.Length - 1].time < 1f) {
			verts += 2;
			setBottom = true;
		}
		Vector3[] vertices = new Vector3[verts];
		Color32[] colors = new Color32[verts];
		Vector2[] uvs = generateUVs? new Vector2[verts] : null;
		int rows = verts / 2; // How many rows do we have
		int keyIndex = 0;
		for (int i = 0; i < rows; i++) {
			float y = 0f;
			if (i == 0) {
				y = height;
			} else if (setBottom && i == rows - 1) {
				y = -height;
			} else {
				// Key time 0 maps to the top and time 1 to the bottom. Example: height 0.5 and
				// time 0.25 give y = 0.25.
				y = height - keys[keyIndex].time * height * 2f;
			}
			vertices[i * 2 + 0] = new Vector3(-width, y, 0f);
			vertices[i * 2 + 1] = new Vector3(width, y, 0f);

			colors[i * 2 + 0] = keys[keyIndex].color;
			colors[i * 2 + 1] = keys[keyIndex].color;
			if (generateUVs) {
				float v = 1f - keys[keyIndex].time;
				// The first and last rows pin v to 1 and 0, so the UVs always cover the full
				// texture.
				if (i == 0) {
					v = 1f;
				} else if (i == rows - 1) {
					v = 0f;
				}
				uvs[i * 2 + 0] = new Vector2(0f, v);
				uvs[i * 2 + 1] = new Vector2(1f, v);
			}

			if (keyIndex + 1 < keys.Length) {
				// With a top filler row, the key index is held on row 0, so row 1 places the first
				// key at its own time.
				if (!setTop || i != 0) {
					keyIndex++;
				}
			}
		}
		// For N rows there are N - 1 quads between consecutive rows, each made of two triangles
		// with three indices.
		rows--; // Reduce count by 1, since it'd be going outside the bounds otherwise in grid creation loop
		int[] triangles = new int[(rows * 2 * 3)]; // row count * normal (x) row count * triangles per square (2) * x/y/z coord count per triangle
		int t = 0;
		for (int i = 0; i < rows; i++) {
			triangles[t++] = (i * 2 + 0);
			triangles[t++] = (i * 2 + 1);
			triangles[t++] = (i * 2 + 2);
			triangles[t++] = (i * 2 + 1);
			triangles[t++] = (i * 2 + 3);
			triangles[t++] = (i * 2 + 2);
		}
		mesh.vertices = vertices;
		mesh.colors32 = colors;
		if (generateUVs) {
			mesh.uv = uvs;
		}
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
		return mesh;
	}
}
