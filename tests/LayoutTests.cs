/*
 * Checks RelativePositioner, RelativeScaler and RelativeSpacer, which place and size objects as
 * fractions of the orthographic camera's view or a parent spacer. Each test activates the item,
 * then runs one or two frames before reading its transform. The expected numbers come from the
 * helper's 16:9 view: 17.78 by 10 units, centred on the origin. The cases cover anchors, margins,
 * offsets, moving again after camera or property changes, aspect modes, zero-size and rotated
 * items, and a spacer that keeps its own scale.
 */
using UnityEngine;
using Xunit;

public class LayoutTests : SceneTest {
	[Fact]
	public void PositionerPutsTheObjectOnTheCameraViewAndMovesWithIt() {
		Camera cam = MakeCamera();
		GameObject item = MakeSprite("Item", 100f);
		RelativePositioner positioner = item.AddComponent<RelativePositioner>();
		// A quarter across from the left gives x = -8.89 + 0.25 × 17.78 = -4.44, and y is the
		// bottom at -5. The +0.5 in each axis puts the 1-unit sprite's lower-left corner on that
		// point.
		positioner.Position = new Vector2(0.25f, 0f);
		item.SetActive(true);
		Frames(2);
		Near(-4.44f + 0.5f, -5f + 0.5f, item.transform.position);

		// At aspect 1 the view is 10 wide, so x = -5 + 2.5 + 0.5 = -2 while y stays at -4.5.
		cam.aspect = 1f;
		Frames(2);
		Near(-2.5f + 0.5f, -4.5f, item.transform.position);
	}

	/// <summary>
	/// For TOP_RIGHT, the 2-unit sprite's top-right corner goes to the centre, putting its centre
	/// at -1. One margin unit more gives -2, and the 0.5 offset gives -1.5; in y, -1 - 1 + 0.25 =
	/// -1.75. CENTER gets no margin, only the offset.
	/// </summary>
	[Theory]
	[InlineData(RelativePositioner.AnchorPoint.TOP_RIGHT, -1.5f, -1.75f)]
	[InlineData(RelativePositioner.AnchorPoint.BOTTOM_CENTER, 0.5f, 2.25f)]
	[InlineData(RelativePositioner.AnchorPoint.CENTER_LEFT, 2.5f, 0.25f)]
	[InlineData(RelativePositioner.AnchorPoint.CENTER, 0.5f, 0.25f)]
	public void AnchorsTakeMarginsAndOffsetAndAPropertyChangeMovesAgain(RelativePositioner.AnchorPoint anchor, float x, float y) {
		MakeCamera();
		GameObject item = MakeSprite("Item", 200f);
		RelativePositioner positioner = item.AddComponent<RelativePositioner>();
		positioner.Position = new Vector2(0.5f, 0.5f);
		positioner.Anchor = anchor;
		// 108 pixels of a 1080 pixel high view of 10 units make one unit.
		positioner.PixelMargins = new RectOffset(108, 108, 108, 108);
		positioner.Offset = new Vector2(0.5f, 0.25f);
		item.SetActive(true);
		Frames(2);
		Near(x, y, item.transform.position);

		// A single frame is enough to re-place the item after the property change.
		positioner.Offset = Vector2.zero;
		Frames(1);
		Near(x - 0.5f, y - 0.25f, item.transform.position);
	}

	[Theory]
	[InlineData(RelativeScaler.AspectScaling.NO, 8.89f, 5f, 1f)]
	[InlineData(RelativeScaler.AspectScaling.FROM_VERTICAL, 5f, 5f, 5f)]
	[InlineData(RelativeScaler.AspectScaling.FROM_HORIZONTAL, 8.89f, 8.89f, 8.89f)]
	public void ScalerScalesToAFractionOfTheCameraView(RelativeScaler.AspectScaling aspect, float x, float y, float z) {
		MakeCamera();
		GameObject item = MakeSprite("Item", 100f);
		RelativeScaler scaler = item.AddComponent<RelativeScaler>();
		scaler.Size = new Vector2(0.5f, 0.5f);
		scaler.Aspect = aspect;
		item.SetActive(true);
		Frames(2);
		Near(x, y, item.transform.localScale);
		// Near checks only x and y, so z is asserted on its own.
		Assert.Equal(z, item.transform.localScale.z, 0.01f);
	}

	[Fact]
	public void ScalerResetsZeroSizeAndRefusesARotatedItem() {
		MakeCamera();
		GameObject empty = Make("Empty");
		// A SpriteRenderer with no sprite has zero size, and the scale of 3 is expected to fall
		// back to one.
		empty.AddComponent<SpriteRenderer>();
		empty.AddComponent<RelativeScaler>();
		empty.transform.localScale = new Vector3(3f, 3f, 3f);
		GameObject rotated = MakeSprite("Rotated", 100f);
		rotated.AddComponent<RelativeScaler>();
		rotated.transform.localScale = new Vector3(2f, 2f, 2f);
		// At 45 degrees the item is refused with a log, and its scale of 2 still ends at one.
		rotated.transform.eulerAngles = new Vector3(0f, 0f, 45f);
		empty.SetActive(true);
		rotated.SetActive(true);
		Frames(1);

		Assert.True(empty.transform.localScale == Vector3.one);
		Assert.True(rotated.transform.localScale == Vector3.one);
		Assert.Contains("Unable to scale a rotated item Rotated", Log.ToString());
	}

	[Fact]
	public void SpacerKeepsItsScaleLaysOutItsChildrenAndDrawsItsBounds() {
		MakeCamera();
		GameObject spacer = Make("Spacer");
		spacer.transform.position = new Vector3(1f, 1f, 0f);
		spacer.transform.localScale = new Vector3(4f, 2f, 1f);
		spacer.AddComponent<RelativeSpacer>().Size = new Vector2(0.1f, 0.1f);
		GameObject child = MakeSprite("Child", 100f, spacer.transform);
		// Half of the spacer's 4 and all of its 2 give a 2 by 2 child, so the fraction is taken of
		// the spacer, not of the camera view.
		child.AddComponent<RelativeScaler>().Size = new Vector2(0.5f, 1f);
		spacer.SetActive(true);
		child.SetActive(true);
		Frames(2);

		Assert.IsType<SpacerBoundsReader>(spacer.GetComponent<BoundsReader>());
		Assert.True(spacer.transform.localScale == new Vector3(4f, 2f, 1f));
		Near(2f, 2f, child.GetComponent<BoundsReader>().ObjectBounds.size);
		// The gizmo call writes to the captured console, where the spacer's bounds show up as its
		// position and 4 by 2 scale.
		PlayerLoop.DrawGizmos();
		Assert.Contains("wire cube at (1.00, 1.00, 0.00), size (4.00, 2.00, 1.00)", Log.ToString());
	}
}
