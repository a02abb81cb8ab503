using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that keeps track of the managed particle systems.
/// </summary>
public class ParticleSystemManager : MonoBehaviour {
	private static ParticleSystemManager instance;

	private readonly List<ParticleSystem> systems = new List<ParticleSystem>();

	/// <summary>
	/// The manager; created on a GameObject of its own on first use.
	/// </summary>
	public static ParticleSystemManager Instance {
		get {
			if (!instance) {
				instance = new GameObject("ParticleSystemManager").AddComponent<ParticleSystemManager>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Whether a manager lives (false once it is destroyed), so teardown can avoid creating one.
	/// </summary>
	public static bool HasInstance {
		get { return instance; }
	}

	/// <summary>
	/// The registered particle systems.
	/// </summary>
	public IList<ParticleSystem> Systems {
		get { return systems.AsReadOnly(); }
	}

	/// <summary>
	/// Registers a particle system, once.
	/// </summary>
	/// <param name="system">System to register.</param>
	public void AddSystem(ParticleSystem system) {
		if (!systems.Contains(system)) {
			systems.Add(system);
		}
	}

	/// <summary>
	/// Removes a registered particle system.
	/// </summary>
	/// <param name="system">System to remove.</param>
	public void RemoveSystem(ParticleSystem system) {
		systems.Remove(system);
	}
}
