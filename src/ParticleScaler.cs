using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleScaler : MonoBehaviour {
	/// <summary>
	/// Starts at 1, so the first update scales the systems by the object's initial lossy x scale.
	/// </summary>
	float prevXScale = 1f;
	List<ParticleSystem> particleSystems = new List<ParticleSystem>();

	void Awake() {
		this.GetComponentsInChildren(particleSystems);
		UpdateScale();
	}

	void OnEnable() {
		UpdateScale();
	}

	/// <summary>
	/// Set the scaling for AOE particles.
	/// </summary>
	/// <param name="scale">The X scale as float.</param>
	/// <param name="particleSystems">List of particle systems.</param>
	public void SetParticleSystemScale(float scale, IList<ParticleSystem> particleSystems) {
		foreach (var p in particleSystems) {
			var main = p.main;
			main.scalingMode = ParticleSystemScalingMode.Hierarchy;
			// The multipliers are applied on top of the current values, so the scale compounds.
			// Calling this directly, outside UpdateScale, leaves prevXScale out of step.
			main.startSpeedMultiplier *= scale;
			main.gravityModifierMultiplier *= scale;

			var noise = p.noise;
			if (noise.enabled) {
				noise.octaveMultiplier *= scale;
				noise.strengthMultiplier *= scale;
			}
		}
	}

	void Update() {
		UpdateScale();
	}

	/// <summary>
	/// Checks if the current X scale is different from the known previous X scale,
	/// and scales the particle systems accordingly.
	/// </summary>
	private void UpdateScale() {
		float xScale = this.transform.lossyScale.x;
		// Changes of 0.01 or less are ignored, but they are not lost, since prevXScale keeps the
		// old value until the gap exceeds the threshold.
		if (Mathf.Abs(xScale - prevXScale) > 0.01f) {
			// Only the ratio is applied. Example: a change from 2 to 3 multiplies by 1.5. A lossy
			// x scale of 0 would make the next ratio divide by zero.
			float ratio = xScale / prevXScale;
			prevXScale = xScale;
			SetParticleSystemScale(ratio, particleSystems);
		}
	}
}
