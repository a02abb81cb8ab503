/*
 * Turns off the inherited scaling and only draws its own bounds as a yellow wire box.
 */
using UnityEngine;

[RequireComponent(typeof(SpacerBoundsReader))]
public class RelativeSpacer : RelativeScaler {

	protected override void OrderedUpdate() {
	}

	private void OnDrawGizmos() {
		Gizmos.color = Color.yellow;
		Bounds bounds = OwnBounds;
		Gizmos.DrawWireCube(bounds.center, bounds.size);
	}
}
