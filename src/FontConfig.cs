using UnityEngine;

public class FontConfig : MonoBehaviour {
	private static Font unityDefaultFont;
	private static Font defaultFont;
	public static readonly string defaultFontName = "LiberationSans-Bold";

	[Tooltip("Set a custom font to use here, if you want to override the default font above.")]
	public Font customFont;
	[Tooltip("Target text mesh to apply the font for. If set, other text meshes in gameobject (or its children) won't be touched.")]
	public TextMesh targetText;
	[Tooltip("If true, font (default or custom) will be set no matter if it was the default Arial or something else.")]
	public bool alwaysApplyFont = true;
	public bool findChildTexts = true;

	private TextMesh[] texts;

	void Awake() {
		// Load default font from Resources, if no default is set.
		if (!unityDefaultFont) {
			unityDefaultFont = Resources.GetBuiltinResource<Font>("Arial.ttf");
			if (!unityDefaultFont) {
				Debug.LogError("Did not find the default Arial font!");
				// If either font is missing, the component does nothing at all, including for an
				// explicitly set custom font.
				return;
			}
		}
		if (!defaultFont) {
			defaultFont = Resources.Load<Font>("fonts/" + defaultFontName);
			if (!defaultFont) {
				Debug.LogError("Did not find default font: fonts/" + defaultFontName);
				return;
			}
		}
		// For alwaysApplyFont functionality:
		bool fail = false;
		if (targetText) {
			// An explicit target skips the child search, which also finds a text mesh that is
			// inactive at start-up.
			texts = new TextMesh[1];
			texts[0] = targetText;
		} else if (findChildTexts) {
			texts = this.GetComponentsInChildren<TextMesh>();
			if (texts == null || texts.Length == 0) {
				fail = true;
			}
		} else {
			texts = new TextMesh[1];
			texts[0] = this.GetComponent<TextMesh>();
			if (!texts[0]) {
				fail = true;
			}
		}
		if (fail) {
			Debug.LogError("Did not find any text meshes! Consider setting 'Target Text' if text mesh is initially disabled.");
			return;
		}
		OverrideFonts();
	}

	/// <summary>
	/// Checks if fonts on the object should be overridden, and performs overriding on those of which' fonts are
	/// set to default (thus not using any custom defined ones).
	/// </summary>
	private void OverrideFonts() {
		// The custom font takes priority over the loaded default.
		Font font = customFont ? customFont : defaultFont;
		for (int i = 0; i < texts.Length; i++) {
			TextMesh text = texts[i];
			// With alwaysApplyFont off, only texts still using the built-in Arial are replaced, so
			// fonts assigned elsewhere are kept.
			if (alwaysApplyFont || text.font == unityDefaultFont) {
				text.font = font;
				// The material is swapped along with the font; otherwise the text would render
				// with the previous font's atlas.
				text.GetComponent<Renderer>().sharedMaterial = font.material;
			}
		}
	}
}
