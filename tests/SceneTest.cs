using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Makes objects as the host does, runs frames, captures the console and destroys what it made.
public abstract class SceneTest : IDisposable {
	private readonly List<GameObject> made = new List<GameObject>();
	private readonly TextWriter console = Console.Out;
	protected readonly StringWriter Log = new StringWriter();

	protected SceneTest() {
		Console.SetOut(Log);
	}

	// Inactive, so its components can be set up before they wake.
	protected GameObject Make(string name, Transform parent = null) {
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(false);
		gameObject.transform.parent = parent;
		made.Add(gameObject);
		return gameObject;
	}

	// 16:9, orthographicSize 5.
	protected Camera MakeCamera(bool orthographic = true) {
		GameObject gameObject = Make("Camera");
		gameObject.tag = "MainCamera";
		Camera cam = gameObject.AddComponent<Camera>();
		cam.orthographic = orthographic;
		gameObject.SetActive(true);
		return cam;
	}

	protected GameObject MakeSprite(string name, float pixels, Transform parent = null) {
		GameObject gameObject = Make(name, parent);
		gameObject.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0f, 0f, pixels, pixels), new Vector2(0.5f, 0.5f), 100f);
		return gameObject;
	}

	protected static void Frames(int count) {
		for (int i = 0; i < count; i++) {
			PlayerLoop.RunFrame();
		}
	}

	protected static void Near(float x, float y, Vector3 actual) {
		Assert.Equal(x, actual.x, 0.01f);
		Assert.Equal(y, actual.y, 0.01f);
	}

	public void Dispose() {
		foreach (GameObject gameObject in made) {
			UnityEngine.Object.Destroy(gameObject);
		}
		Console.SetOut(console);
	}
}
