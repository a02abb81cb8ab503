using UnityEngine;

/// <summary>
/// Bounds reader of a spacer, which renders nothing: its bounds are centred on its position and sized by its scale.
/// </summary>
public class SpacerBoundsReader : BoundsReader {
	/// <summary>
	/// Fetches bounds for the spacer from its position and lossy scale.
	/// </summary>
	/// <returns>Bounds of the spacer.</returns>
	protected override Bounds GetBounds() {
		return new Bounds(this.transform.position, this.transform.lossyScale);
	}
}
