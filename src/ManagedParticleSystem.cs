/*
 * Registers the attached particle system with ParticleSystemManager on Awake and removes it on
 * destroy.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ManagedParticleSystem : MonoBehaviour {
	private ParticleSystem system;

	private void Awake() {
		system = GetComponent<ParticleSystem>();
		ParticleSystemManager.Instance.AddSystem(system);
	}

	private void OnDestroy() {
		// Removal is skipped when no manager instance exists.
		if (ParticleSystemManager.HasInstance) {
			ParticleSystemManager.Instance.RemoveSystem(system);
		}
	}
}
