// The start: does Unity's part over the stand-in in stubs/UnityEngine. It builds a scene from the real components,
// setting their values on inactive objects before they wake, runs frames and prints what the components computed.
using System;
using UnityEngine;

public static class Program {
	public static void Main() {
		// Built first and tagged MainCamera, the tag Camera.main looks for among active, enabled
		// cameras.
		GameObject camObj = Make("Main Camera", null);
		camObj.tag = "MainCamera";
		// With the default orthographic size of 5, the view is 10 units high and 10 × 1920 / 1080
		// ≈ 17.78 units wide, the sizes given to the gradient mesh below.
		camObj.transform.position = new Vector3(0f, 0f, -10f);
		Camera cam = camObj.AddComponent<Camera>();
		cam.orthographic = true;
		camObj.SetActive(true);

		GameObject background = Make("Background", null);
		background.transform.position = new Vector3(0f, 0f, 10f);
		GradientMesh gradientMesh = background.AddComponent<GradientMesh>();
		gradientMesh.meshWidth = 17.78f;
		gradientMesh.meshHeight = 10f;
		gradientMesh.gradient = new Gradient();
		gradientMesh.gradient.colorKeys = new GradientColorKey[] {
			new GradientColorKey(new Color(0.1f, 0.1f, 0.4f), 0f),
			new GradientColorKey(new Color(0.5f, 0.2f, 0.6f), 0.5f),
			new GradientColorKey(new Color(1f, 0.6f, 0.2f), 1f)
		};
		background.SetActive(true);

		// A panel in the view's top-left corner, 20 pixels in; the sprite takes half of it at its bottom right.
		GameObject panel = Make("Panel", null);
		// This 8 by 4 scale also multiplies into the lossy scale of the child sprite made below.
		panel.transform.localScale = new Vector3(8f, 4f, 1f);
		panel.AddComponent<RelativeSpacer>();
		RelativePositioner panelPositioner = panel.AddComponent<RelativePositioner>();
		panelPositioner.Position = new Vector2(0f, 1f);
		panelPositioner.Anchor = RelativePositioner.AnchorPoint.TOP_LEFT;
		// The order is left, right, top, bottom, so the 20-pixel margins go to the left and top
		// edges.
		panelPositioner.PixelMargins = new RectOffset(20, 0, 20, 0);
		panel.SetActive(true);

		GameObject spriteObj = Make("Sprite", panel.transform);
		// 100 by 100 pixels at 100 pixels per unit, with a centred pivot, make a sprite one unit
		// square centred on its object.
		spriteObj.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f), 100f);
		RelativeScaler scaler = spriteObj.AddComponent<RelativeScaler>();
		scaler.Size = new Vector2(0.5f, 0.5f);
		scaler.Aspect = RelativeScaler.AspectScaling.FROM_VERTICAL;
		RelativePositioner spritePositioner = spriteObj.AddComponent<RelativePositioner>();
		spritePositioner.Position = new Vector2(1f, 0f);
		spritePositioner.Anchor = RelativePositioner.AnchorPoint.BOTTOM_RIGHT;
		spritePositioner.Offset = new Vector2(-0.25f, 0.25f);
		spriteObj.SetActive(true);

		GameObject textObj = Make("Title", null);
		TextMesh text = textObj.AddComponent<TextMesh>();
		text.text = "Hello";
		textObj.AddComponent<FontConfig>();
		textObj.SetActive(true);

		GameObject particles = Make("Sparks", null);
		particles.transform.localScale = new Vector3(2f, 2f, 2f);
		particles.AddComponent<ManagedParticleSystem>();
		// Nothing here adds a ParticleSystem; the lookup relies on ManagedParticleSystem having
		// brought one, or the next line throws.
		ParticleSystem system = particles.GetComponent<ParticleSystem>();
		// These module structs write through to the system, so setting values on the local copies
		// changes the system itself.
		ParticleSystem.MainModule main = system.main;
		main.gravityModifierMultiplier = 1f;
		ParticleSystem.NoiseModule noise = system.noise;
		noise.enabled = true;
		particles.AddComponent<ParticleRenderQueue>().renderQueue = 3100;
		particles.AddComponent<ParticleScaler>();
		particles.SetActive(true);

		PlayerLoop.RunFrame();
		PlayerLoop.RunFrame();
		Mesh mesh = background.GetComponent<MeshFilter>().sharedMesh;
		Console.WriteLine("Gradient: " + mesh.vertices.Length + " vertices, colours " + string.Join(" ", mesh.colors32)
			+ ", shader " + background.GetComponent<Renderer>().sharedMaterial.shader.name);
		// Materials compare by reference when both exist, so this tells whether the renderer holds
		// the font's own material object.
		Console.WriteLine("Text font: " + text.font.name + ", its material set: " + (textObj.GetComponent<Renderer>().sharedMaterial == text.font.material));
		Console.WriteLine("Render queue: " + particles.GetComponent<Renderer>().sharedMaterial.renderQueue
			+ "; managed particle systems: " + ParticleSystemManager.Instance.Systems.Count);
		Report(panel, spriteObj, system);

		Console.WriteLine("-- aspect 4:3, particle scale 3");
		// The set aspect overrides the pixel ratio from now on, so the 10-unit-high view narrows
		// to 10 × 4 / 3 ≈ 13.33 units.
		cam.aspect = 4f / 3f;
		particles.transform.localScale = new Vector3(3f, 3f, 3f);
		PlayerLoop.RunFrame();
		PlayerLoop.RunFrame();
		Report(panel, spriteObj, system);
		PlayerLoop.DrawGizmos();
	}

	/// <summary>
	/// Deactivates the new object before any component is added, so Awake and OnEnable wait for
	/// SetActive(true); parenting afterwards keeps its world position.
	/// </summary>
	private static GameObject Make(string name, Transform parent) {
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(false);
		gameObject.transform.parent = parent;
		return gameObject;
	}

	/// <summary>
	/// Prints the view and panel bounds from the panel's BoundsReader, the sprite's placement and
	/// bounds, and the particle module values read back from the system.
	/// </summary>
	private static void Report(GameObject panel, GameObject sprite, ParticleSystem system) {
		Console.WriteLine("Camera view: " + panel.GetComponent<BoundsReader>().CameraBounds + "; panel: " + panel.GetComponent<BoundsReader>().ObjectBounds);
		Console.WriteLine("Sprite position " + sprite.transform.position + ", scale " + sprite.transform.localScale
			+ ", bounds " + sprite.GetComponent<BoundsReader>().ObjectBounds);
		Console.WriteLine("Particles: start speed " + system.main.startSpeedMultiplier + ", gravity " + system.main.gravityModifierMultiplier
			+ ", noise octave " + system.noise.octaveMultiplier + ", strength " + system.noise.strengthMultiplier);
	}
}
