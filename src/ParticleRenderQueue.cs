/*
 * Sets the particle renderer's material render queue from renderQueue on Awake.
 */
using UnityEngine;

public class ParticleRenderQueue : MonoBehaviour {
	public int renderQueue = 3000;

	private void Awake() {
		GetComponent<ParticleSystem>().GetComponent<Renderer>().material.renderQueue = renderQueue;
	}
}
