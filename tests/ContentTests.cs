/*
 * Checks FontConfig, which puts a font on text meshes and their renderers, and GradientMesh, which
 * builds a vertex-coloured plane from a Gradient. The FontConfig cases vary which texts are
 * changed: every child text, one target, only its own text, or only texts not given another font.
 * LiberationSans-Bold is the font expected to be applied, and Arial the one an untouched TextMesh
 * keeps. The GradientMesh cases read the built mesh back to check its rows, colours, triangles,
 * UVs and material.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ContentTests : SceneTest {
	/// <summary>
	/// The text object is activated at once, but under an inactive parent from Make it wakes only
	/// when the root does.
	/// </summary>
	private TextMesh MakeText(string name, Transform parent) {
		GameObject gameObject = Make(name, parent);
		TextMesh text = gameObject.AddComponent<TextMesh>();
		gameObject.SetActive(true);
		return text;
	}

	private static void HasFont(string fontName, TextMesh text) {
		Assert.Equal(fontName, text.font.name);
		// The font's material must also be the renderer's shared material, or the text would draw
		// with another material.
		Assert.Same(text.font.material, text.GetComponent<Renderer>().sharedMaterial);
	}

	[Fact]
	public void FontConfigSetsTheDefaultFontOnChildTexts() {
		GameObject root = Make("Root");
		// Second is a grandchild, so the child search has to reach past direct children.
		TextMesh first = MakeText("First", root.transform), second = MakeText("Second", first.transform);
		root.AddComponent<FontConfig>();
		root.SetActive(true);
		HasFont("LiberationSans-Bold", first);
		HasFont("LiberationSans-Bold", second);
	}

	[Fact]
	public void FontConfigTargetsOneTextWithACustomFontAndKeepsOtherFontsWhenNotAlwaysApplying() {
		GameObject root = Make("Root");
		TextMesh target = MakeText("Target", root.transform), other = MakeText("Other", root.transform);
		FontConfig config = root.AddComponent<FontConfig>();
		config.targetText = target;
		config.customFont = new Font { name = "Custom" };
		root.SetActive(true);
		HasFont("Custom", target);
		// With targetText set, only the target gets the custom font, and its sibling keeps Arial.
		Assert.Equal("Arial", other.font.name);

		GameObject second = Make("Second");
		TextMesh arial = MakeText("Arial", second.transform), custom = MakeText("Kept", second.transform);
		custom.font = config.customFont;
		// With alwaysApplyFont off, the Arial text gets the default font, but the text already on
		// the custom font is left alone.
		second.AddComponent<FontConfig>().alwaysApplyFont = false;
		second.SetActive(true);
		HasFont("LiberationSans-Bold", arial);
		Assert.Equal("Custom", custom.font.name);
	}

	[Fact]
	public void FontConfigTakesItsOwnTextOrLogsThatItFoundNone() {
		GameObject own = Make("Own");
		TextMesh text = own.AddComponent<TextMesh>();
		TextMesh child = MakeText("Child", own.transform);
		// With child search off, only the TextMesh on the config's own object is changed.
		own.AddComponent<FontConfig>().findChildTexts = false;
		own.SetActive(true);
		HasFont("LiberationSans-Bold", text);
		Assert.Equal("Arial", child.font.name);

		GameObject none = Make("None");
		// No TextMesh exists on or below this object, so the config can only log.
		none.AddComponent<FontConfig>();
		none.SetActive(true);
		Assert.Contains("Did not find any text meshes!", Log.ToString());
	}

	private GradientMesh MakeGradient(params GradientColorKey[] keys) {
		GameObject gameObject = Make("Gradient");
		GradientMesh gradientMesh = gameObject.AddComponent<GradientMesh>();
		// A 4 by 2 plane puts the top row at y = 1 and the bottom row at y = -1.
		gradientMesh.meshWidth = 4f;
		gradientMesh.meshHeight = 2f;
		gradientMesh.gradient = new Gradient { colorKeys = keys };
		return gradientMesh;
	}

	[Fact]
	public void GradientMeshBuildsAVertexColouredPlaneOnTheBackgroundShader() {
		Color top = new Color(1f, 0f, 0f), middle = new Color(0f, 1f, 0f), bottom = new Color(0f, 0f, 1f);
		GradientMesh gradientMesh = MakeGradient(new GradientColorKey(top, 0f), new GradientColorKey(middle, 0.5f), new GradientColorKey(bottom, 1f));
		gradientMesh.gameObject.SetActive(true);
		Mesh mesh = gradientMesh.GetComponent<MeshFilter>().sharedMesh;

		// There are two vertices per key row, and a key at time t sits at y = 1 - 2t, so times 0,
		// 0.5 and 1 give 1, 0 and -1.
		Assert.Equal(new[] { 1f, 1f, 0f, 0f, -1f, -1f }, mesh.vertices.Select(v => v.y));
		Assert.Equal(new Color32[] { top, top, middle, middle, bottom, bottom }, mesh.colors32);
		// Twelve indices make four triangles, which are the two quads between three rows.
		Assert.Equal(12, mesh.triangles.Length);
		// UVs are left unset unless generateUVs is on.
		Assert.Null(mesh.uv);
		Assert.Equal("Custom/Background (Vertex colored)", gradientMesh.GetComponent<MeshRenderer>().sharedMaterial.shader.name);
	}

	[Fact]
	public void GradientMeshFillsRowsOutsideItsKeysAndGeneratesUVsOnACustomMaterial() {
		Color first = new Color(1f, 0f, 0f), last = new Color(0f, 0f, 1f);
		GradientMesh gradientMesh = MakeGradient(new GradientColorKey(first, 0.25f), new GradientColorKey(last, 0.75f));
		gradientMesh.generateUVs = true;
		gradientMesh.customMaterial = new Material((Shader)null);
		gradientMesh.gameObject.SetActive(true);
		Mesh mesh = gradientMesh.GetComponent<MeshFilter>().sharedMesh;

		// Keys at 0.25 and 0.75 give rows at 0.5 and -0.5, with extra edge rows at 1 and -1
		// coloured like the nearest key.
		Assert.Equal(new[] { 1f, 0.5f, -0.5f, -1f }, mesh.vertices.Where((v, i) => i % 2 == 0).Select(v => v.y));
		Assert.Equal(new Color32[] { first, first, first, first, last, last, last, last }, mesh.colors32);
		// UV v runs 1 - t, so the rows get 1, 0.75, 0.25 and 0.
		Assert.Equal(new[] { 1f, 0.75f, 0.25f, 0f }, mesh.uv.Where((v, i) => i % 2 == 0).Select(v => v.y));
		Assert.Same(gradientMesh.customMaterial, gradientMesh.GetComponent<MeshRenderer>().sharedMaterial);
	}
}
