/*
 * Scales the object so that its bounds become a set fraction of the parent bounds on each axis,
 * and can copy one axis's scale onto the other to keep the aspect. Local scale is reset to one
 * when any bounds size is zero or the object is rotated. After rescaling, the own bounds reader is
 * invalidated so the next comparison sees the new size.
 */
using UnityEngine;

public class RelativeScaler : RelativeTransformerBase {
	public enum AspectScaling {
		NO,
		FROM_VERTICAL,
		FROM_HORIZONTAL
	}

	[SerializeField]
	private AspectScaling m_aspectScaling;
	[SerializeField]
	private Vector2 m_relativeSize = Vector2.one;

	public Vector2 Size {
		get { return m_relativeSize; }
		set { ApplyPropertyValue(ref m_relativeSize, value); }
	}

	public AspectScaling Aspect {
		get { return m_aspectScaling; }
		set { ApplyPropertyValue(ref m_aspectScaling, value); }
	}

	/// <summary>
	/// Gives the ratio of wanted size to current size per axis; e.g. parent width 10, fraction 0.5
	/// and own width 2 give 2.5, while a zero fraction on either axis returns one.
	/// </summary>
	private Vector3 GetRelativeScale(Bounds own, Bounds parent) {
		if (m_relativeSize.x == 0f || m_relativeSize.y == 0f) {
			return Vector3.one;
		} else {
			return new Vector3(parent.size.x * m_relativeSize.x / own.size.x, parent.size.y * m_relativeSize.y / own.size.y, 1f);
		}
	}

	protected override void OrderedUpdate() {
		Bounds parentBounds = ParentBounds, ownBounds = OwnBounds;
		if (parentBounds.size.x == 0f || parentBounds.size.y == 0f || ownBounds.size.x == 0f || ownBounds.size.y == 0f) {
			transform.localScale = Vector3.one;
			return;
		}

		// Check if has been rotated
		if (transform.eulerAngles != Vector3.zero) {
			Debug.LogWarning("Unable to scale a rotated item " + name);
			transform.localScale = Vector3.one;
			return;
		}

		Vector3 relScale = GetRelativeScale(ownBounds, parentBounds);

		// Check if scaling is needed on other axis, but scale is applied to another axis
		bool differsFromDesiredScale = false;
		// Only the axes that drive the scale are checked, each with a 1% tolerance; NO checks
		// both.
		if (m_aspectScaling == AspectScaling.FROM_VERTICAL || m_aspectScaling == AspectScaling.NO) {
			differsFromDesiredScale = (Mathf.Abs(relScale.y - 1f) > 0.01f);
		}
		if (!differsFromDesiredScale) {
			if (m_aspectScaling == AspectScaling.FROM_HORIZONTAL || m_aspectScaling == AspectScaling.NO) {
				differsFromDesiredScale = (Mathf.Abs(relScale.x - 1f) > 0.01f);
			}
		}

		if (differsFromDesiredScale) {
			float baseX = transform.localScale.x * relScale.x;
			float baseY = transform.localScale.y * relScale.y;

			// FROM_VERTICAL copies y's new scale to x and z, FROM_HORIZONTAL copies x's to y and
			// z, and NO keeps z unchanged.
			float finalX = (m_aspectScaling == AspectScaling.FROM_VERTICAL) ? baseY : baseX;
			float finalY = (m_aspectScaling == AspectScaling.FROM_HORIZONTAL) ? baseX : baseY;
			float finalZ = (m_aspectScaling == AspectScaling.NO) ? transform.localScale.z : finalX;

			transform.localScale = new Vector3(finalX, finalY, finalZ);
			OwnBoundsReader.Invalidate();
		}
	}
}
