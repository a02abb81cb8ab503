using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base class for behaviours that transform their object relative to the bounds of its parent (or of its camera's view).
/// </summary>
[RequireComponent(typeof(BoundsReader))]
public abstract class RelativeTransformerBase : MonoBehaviour {
	private static readonly List<RelativeTransformerBase> enabledTransformers = new List<RelativeTransformerBase>();
	private static int lastOrderedFrame = -1;

	/// <summary>
	/// Set when a property has changed, so the next ordered update applies it even if no bounds changed.
	/// </summary>
	protected bool changedViaProperty;

	private BoundsReader m_boundsReader;

	/// <summary>
	/// Bounds reader of this object.
	/// </summary>
	protected BoundsReader OwnBoundsReader {
		get {
			if (m_boundsReader == null) {
				m_boundsReader = this.GetComponent<BoundsReader>();
			}
			return m_boundsReader;
		}
	}

	/// <summary>
	/// Bounds of this object.
	/// </summary>
	protected Bounds OwnBounds {
		get { return OwnBoundsReader.ObjectBounds; }
	}

	/// <summary>
	/// Bounds of the nearest ancestor with a bounds reader, or the view of the object's camera at the top level.
	/// </summary>
	protected Bounds ParentBounds {
		get {
			BoundsReader parentReader = (this.transform.parent != null) ? this.transform.parent.GetComponentInParent<BoundsReader>() : null;
			return (parentReader != null) ? parentReader.ObjectBounds : OwnBoundsReader.CameraBounds;
		}
	}

	/// <summary>
	/// Camera rendering this object.
	/// </summary>
	protected Camera RenderingCamera {
		get { return OwnBoundsReader.RenderingCamera; }
	}

	/// <summary>
	/// Stores a property value and marks the transformer to apply it on its next ordered update.
	/// </summary>
	/// <param name="field">Field backing the property.</param>
	/// <param name="value">New value.</param>
	protected void ApplyPropertyValue<T>(ref T field, T value) {
		field = value;
		changedViaProperty = true;
	}

	/// <summary>
	/// Transforms the object; called once a frame after the bounds readers' updates, parents before children.
	/// </summary>
	protected abstract void OrderedUpdate();

	private void OnEnable() {
		enabledTransformers.Add(this);
	}

	private void OnDisable() {
		enabledTransformers.Remove(this);
	}

	private void LateUpdate() {
		// The first transformer to get here in a frame runs all of them, ordered by hierarchy depth (a stable sort
		// keeps the order in which the components of one object were enabled).
		if (lastOrderedFrame == Time.frameCount) {
			return;
		}
		lastOrderedFrame = Time.frameCount;
		foreach (RelativeTransformerBase transformer in enabledTransformers.OrderBy(Depth).ToList()) {
			transformer.OrderedUpdate();
		}
	}

	private static int Depth(RelativeTransformerBase transformer) {
		int depth = 0;
		for (Transform parent = transformer.transform.parent; parent != null; parent = parent.parent) {
			depth++;
		}
		return depth;
	}
}
