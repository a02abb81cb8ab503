/*
 * Checks ManagedParticleSystem registering with the ParticleSystemManager singleton,
 * ParticleRenderQueue giving a renderer a render queue, and ParticleScaler adjusting child systems
 * to the hierarchy's scale. The manager tests destroy the singleton's object themselves, because
 * SceneTest only destroys the objects it made.
 */
using UnityEngine;
using Xunit;

public class ParticleTests : SceneTest {
	[Fact]
	public void ManagerHoldsAManagedSystemUntilItIsDestroyed() {
		GameObject sparks = Make("Sparks");
		sparks.AddComponent<ManagedParticleSystem>();
		sparks.SetActive(true);
		// The ParticleSystem read here is not added by the test, so it comes with
		// ManagedParticleSystem.
		ParticleSystem system = sparks.GetComponent<ParticleSystem>();
		Assert.Contains(system, ParticleSystemManager.Instance.Systems);

		Object.Destroy(sparks);
		// Destroying the object removes its system from the manager's list at once.
		Assert.DoesNotContain(system, ParticleSystemManager.Instance.Systems);
		Object.Destroy(ParticleSystemManager.Instance.gameObject);
	}

	[Fact]
	public void DestroyingTheManagerFirstCreatesNoNewOneOnTeardown() {
		GameObject sparks = Make("Sparks");
		sparks.AddComponent<ManagedParticleSystem>();
		sparks.SetActive(true);
		Object.Destroy(ParticleSystemManager.Instance.gameObject);
		Assert.False(ParticleSystemManager.HasInstance);

		// Removing the system after the manager is gone must not bring a manager back.
		Object.Destroy(sparks);
		Assert.False(ParticleSystemManager.HasInstance);
	}

	[Fact]
	public void RenderQueueGoesOnTheRenderersOwnMaterial() {
		GameObject sparks = Make("Sparks");
		Material shared = new Material((Shader)null);
		sparks.AddComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial = shared;
		sparks.AddComponent<ParticleRenderQueue>().renderQueue = 3100;
		sparks.SetActive(true);

		Assert.Equal(3100, sparks.GetComponent<Renderer>().sharedMaterial.renderQueue);
		// The renderer ends on a different material with the new queue, and the shared one keeps
		// 2000.
		Assert.Equal(2000, shared.renderQueue);
	}

	[Fact]
	public void ScalerScalesChildSystemsWithTheLossyScaleCompoundingOverChanges() {
		GameObject root = Make("Root");
		root.transform.localScale = new Vector3(2f, 2f, 2f);
		ParticleSystem quiet = Make("Quiet", root.transform).AddComponent<ParticleSystem>();
		ParticleSystem noisy = Make("Noisy", root.transform).AddComponent<ParticleSystem>();
		ParticleSystem.NoiseModule noise = noisy.noise;
		noise.enabled = true;
		root.AddComponent<ParticleScaler>();
		// The children are activated first but stay inactive under the root until it is activated,
		// so all wake together.
		quiet.gameObject.SetActive(true);
		noisy.gameObject.SetActive(true);
		root.SetActive(true);
		Assert.Equal(ParticleSystemScalingMode.Hierarchy, quiet.main.scalingMode);
		// The default start speed of 5 doubles to 10 at root scale 2.
		Assert.Equal(10f, quiet.main.startSpeedMultiplier, 0.001f);

		root.transform.localScale = new Vector3(3f, 3f, 3f);
		Frames(1);
		root.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		Frames(1);
		// Nudging only x to 1.505 leaves the values where scale 1.5 put them, within the 0.001
		// tolerance.
		root.transform.localScale = new Vector3(1.505f, 1.5f, 1.5f);
		Frames(1);
		Assert.Equal(7.5f, noisy.main.startSpeedMultiplier, 0.001f);
		// The noisy system's noise is scaled like its speed: octave multiplier 0.5 becomes 0.75
		// and strength 1 becomes 1.5. The quiet one, with noise off, keeps 0.5.
		Assert.Equal(0.75f, noisy.noise.octaveMultiplier, 0.001f);
		Assert.Equal(1.5f, noisy.noise.strengthMultiplier, 0.001f);
		Assert.Equal(0.5f, quiet.noise.octaveMultiplier, 0.001f);
	}
}
