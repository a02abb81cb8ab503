/*
 * Moves the object in x and y so that a chosen anchor point on its own bounds, pushed outward by
 * pixel margins, lands at a fractional position inside the parent bounds, plus an absolute world
 * offset. Each ordered update compares the current parent and own bounds against the last values
 * it stored. It repositions only when either set of bounds has moved or resized, or when
 * changedViaProperty is set. It then invalidates the own bounds reader so the moved bounds are
 * fetched again. The z position is kept as it is.
 */
using System;
using UnityEngine;

[DisallowMultipleComponent]
public class RelativePositioner : RelativeTransformerBase {
	public enum AnchorPoint {
		TOP_LEFT,
		TOP_CENTER,
		TOP_RIGHT,
		CENTER_LEFT,
		CENTER,
		CENTER_RIGHT,
		BOTTOM_LEFT,
		BOTTOM_CENTER,
		BOTTOM_RIGHT
	}

	[SerializeField]
	private Vector2 m_relativePosition = Vector2.zero;
	[SerializeField]
	private Vector2 m_absoluteOffset = Vector2.zero;
	[SerializeField]
	private AnchorPoint m_anchor = AnchorPoint.BOTTOM_LEFT;
	[SerializeField]
	private RectOffset m_pixelMargins = new RectOffset();

	private Bounds old_ownBounds;
	private Bounds old_parentBounds;
	private const float diffLimit = 0.00000001f;

	public Vector2 Position {
		get { return m_relativePosition; }
		set { ApplyPropertyValue(ref m_relativePosition, value); }
	}

	public Vector2 Offset {
		get { return m_absoluteOffset; }
		set { ApplyPropertyValue(ref m_absoluteOffset, value); }
	}

	public AnchorPoint Anchor {
		get { return m_anchor; }
		set { ApplyPropertyValue(ref m_anchor, value); }
	}

	public RectOffset PixelMargins {
		get { return m_pixelMargins; }
		set { ApplyPropertyValue(ref m_pixelMargins, value); }
	}

	private void Awake() {
		if (m_pixelMargins == null) {
			m_pixelMargins = new RectOffset();
		}
	}

	/// <summary>
	/// Maps a fraction onto the target bounds, measured from their bottom-left corner; e.g. min
	/// (-2,-1), size (4,2) and fraction (0.5,1) give (0,1), and fractions outside 0..1 land outside
	/// the bounds.
	/// </summary>
	protected Vector3 GetRelativePosition(Vector2 relativePosition, Bounds targetBounds) {
		Vector3 anchorPos = new Vector3(targetBounds.min.x, targetBounds.min.y, 0f);
		Vector3 position = Vector3.Scale(targetBounds.size, new Vector3(relativePosition.x, relativePosition.y));
		return anchorPos + position;
	}

	/// <summary>
	/// Returns the anchor's world point on the bounds, moved outward by the margin on each side the
	/// anchor touches, so CENTER takes no margin; without a camera all margins are zero, and a
	/// perspective camera throws.
	/// </summary>
	private static Vector3 GetAnchorPosition(AnchorPoint anchor, Bounds targetBounds, Camera renderingCamera, RectOffset margins) {
		// Margins
		float marginLeft = 0f, marginRight = 0f;
		float marginTop = 0f, marginBottom = 0f;
		float pixelSize;
		if (renderingCamera != null) {
			// For now only accepts orthographic aspect
			if (renderingCamera.orthographic) {
				// Multiply with orthographic height to get:
				// vertical unit size in pixels -> per pixel height -> margin height
				pixelSize = renderingCamera.orthographicSize * 2f / renderingCamera.pixelHeight;
				marginLeft = margins.left * pixelSize;
				marginRight = margins.right * pixelSize;
				marginTop = margins.top * pixelSize;
				marginBottom = margins.bottom * pixelSize;
			} else {
				throw new NotImplementedException();
			}
		}

		Vector3 pos = Vector3.zero;
		switch (anchor) {
			case AnchorPoint.BOTTOM_LEFT:
				pos = new Vector3(targetBounds.min.x, targetBounds.min.y) + new Vector3(-marginLeft, -marginBottom);
				break;
			case AnchorPoint.BOTTOM_CENTER:
				pos = new Vector3(targetBounds.center.x, targetBounds.min.y) + new Vector3(0f, -marginBottom);
				break;
			case AnchorPoint.BOTTOM_RIGHT:
				pos = new Vector3(targetBounds.max.x, targetBounds.min.y) + new Vector3(marginRight, -marginBottom);
				break;
			case AnchorPoint.TOP_LEFT:
				pos = new Vector3(targetBounds.min.x, targetBounds.max.y) + new Vector3(-marginLeft, marginTop);
				break;
			case AnchorPoint.TOP_CENTER:
				pos = new Vector3(targetBounds.center.x, targetBounds.max.y) + new Vector3(0f, marginTop);
				break;
			case AnchorPoint.TOP_RIGHT:
				pos = new Vector3(targetBounds.max.x, targetBounds.max.y) + new Vector3(marginRight, marginTop);
				break;
			case AnchorPoint.CENTER_LEFT:
				pos = new Vector3(targetBounds.min.x, targetBounds.center.y) + new Vector3(-marginLeft, 0f);
				break;
			case AnchorPoint.CENTER:
				pos = new Vector3(targetBounds.center.x, targetBounds.center.y);
				break;
			case AnchorPoint.CENTER_RIGHT:
				pos = new Vector3(targetBounds.max.x, targetBounds.center.y) + new Vector3(marginRight, 0f);
				break;
		}
		return pos;
	}

	protected override void OrderedUpdate() {
		Bounds parentBounds = ParentBounds, ownBounds = OwnBounds;
		// Changes whose squared size or center difference is below diffLimit are ignored, so tiny
		// float drift does not trigger a move.
		bool parentBoundsChanged = (((parentBounds.size - old_parentBounds.size).sqrMagnitude > diffLimit)
		|| ((parentBounds.center - old_parentBounds.center).sqrMagnitude > diffLimit));
		bool ownBoundsChanged = ((ownBounds.size - old_ownBounds.size).sqrMagnitude > diffLimit
		|| (ownBounds.center - old_ownBounds.center).sqrMagnitude > diffLimit);

		if (parentBoundsChanged || ownBoundsChanged || changedViaProperty) { // If some bounds or properties have changed
			if (parentBoundsChanged) {
				// Each snapshot is replaced only when its own check fired; otherwise the earlier
				// baseline stays.
				old_parentBounds = parentBounds;
			}
			if (ownBoundsChanged) {
				old_ownBounds = ownBounds;
			}
			// This is the pivot's distance from its anchor, and adding it makes the anchor, not
			// the pivot, hit the target; e.g. pivot (1,1), anchor (0,0) and target (5,3) put the
			// pivot at (6,4).
			Vector3 anchorOffset = this.transform.position - GetAnchorPosition(m_anchor, ownBounds, RenderingCamera, m_pixelMargins);

			Vector3 relPos = GetRelativePosition(m_relativePosition, parentBounds);
			Vector3 finalPos = relPos + anchorOffset + new Vector3(m_absoluteOffset.x, m_absoluteOffset.y);
			this.transform.position = new Vector3(finalPos.x, finalPos.y, this.transform.position.z);
			// The transform just moved, so the cached own bounds are stale until the reader
			// fetches them again.
			OwnBoundsReader.Invalidate();
		}
		// Cleared on every update, whether or not a reposition happened.
		changedViaProperty = false;
	}
}
