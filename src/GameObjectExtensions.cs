using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Helpers for reading bounds, rendering cameras and components of a GameObject.
/// </summary>
public static class GameObjectExtensions {
	/// <summary>
	/// Fetches the world bounds that encapsulate the object's renderers and 2D colliders.
	/// </summary>
	/// <param name="gameObject">Object to measure.</param>
	/// <param name="includeChildren">Whether the children's renderers and colliders count too.</param>
	/// <param name="includeInactive">Whether inactive children count too.</param>
	/// <returns>The bounds, or zero-size bounds at the object's position when it has no renderer or collider.</returns>
	public static Bounds GetBounds(this GameObject gameObject, bool includeChildren, bool includeInactive) {
		Renderer[] renderers = includeChildren ? gameObject.GetComponentsInChildren<Renderer>(includeInactive) : gameObject.GetComponents<Renderer>();
		Collider2D[] colliders = includeChildren ? gameObject.GetComponentsInChildren<Collider2D>(includeInactive) : gameObject.GetComponents<Collider2D>();
		IEnumerable<Bounds> parts = renderers.Select(r => r.bounds).Concat(colliders.Select(c => c.bounds));
		Bounds bounds = new Bounds(gameObject.transform.position, Vector3.zero);
		bool first = true;
		foreach (Bounds part in parts) {
			if (first) {
				bounds = part;
				first = false;
			} else {
				bounds.Encapsulate(part);
			}
		}
		return bounds;
	}

	/// <summary>
	/// Fetches the enabled cameras whose culling mask holds the object's layer.
	/// </summary>
	/// <param name="gameObject">Object to render.</param>
	/// <param name="parentsFirst">Whether cameras on the object's ancestors come before the others.</param>
	/// <returns>The cameras rendering the object.</returns>
	public static List<Camera> RenderingCameras(this GameObject gameObject, bool parentsFirst) {
		List<Camera> cameras = Camera.allCameras.Where(cam => (cam.cullingMask & (1 << gameObject.layer)) != 0).ToList();
		if (parentsFirst) {
			cameras = cameras.OrderBy(cam => gameObject.transform.IsChildOf(cam.transform) ? 0 : 1).ToList();
		}
		return cameras;
	}

	/// <summary>
	/// Fetches the component of the given type on the object, adding one if there is none.
	/// </summary>
	/// <returns>The existing or added component.</returns>
	public static T AddOrGetComponent<T>(this GameObject gameObject) where T : Component {
		T component = gameObject.GetComponent<T>();
		return (component != null) ? component : gameObject.AddComponent<T>();
	}
}
