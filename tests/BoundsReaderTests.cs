/*
 * Checks BoundsReader, which reports an object's bounds, the view of the camera that draws it, and
 * which camera that is. Each test builds inactive objects with the SceneTest helpers and adds the
 * reader. Only then does it activate the object, so the reader wakes with its renderer and camera
 * already in place. The cases cover the computed values, one listener call per kind of scene
 * change, camera choice by parent and culling mask, and what happens with no camera or a
 * perspective one.
 */
using System;
using UnityEngine;
using Xunit;

public class BoundsReaderTests : SceneTest {
	[Fact]
	public void ReadsObjectBoundsAndTheCameraView() {
		// The helper camera is 16:9 with orthographicSize 5, so its view is 10 units high and 10 ×
		// 16/9 ≈ 17.78 wide, as expected below.
		Camera cam = MakeCamera();
		cam.transform.position = new Vector3(1f, 2f, -10f);
		// 200 pixels at 100 pixels per unit make a sprite 2 units on a side.
		GameObject sprite = MakeSprite("Sprite", 200f);
		sprite.transform.position = new Vector3(3f, 4f, 5f);
		BoundsReader reader = sprite.AddComponent<BoundsReader>();
		sprite.SetActive(true);

		Assert.Same(cam, reader.RenderingCamera);
		Near(3f, 4f, reader.ObjectBounds.center);
		Near(2f, 2f, reader.ObjectBounds.size);
		Near(1f, 2f, reader.CameraBounds.center);
		// The view is centred on the camera in x and y but takes the object's depth of 5, not the
		// camera's -10.
		Assert.Equal(5f, reader.CameraBounds.center.z);
		Near(17.78f, 10f, reader.CameraBounds.size);
	}

	[Fact]
	public void InvalidatesOnEachKindOfChangeAndTellsTheListener() {
		Camera cam = MakeCamera();
		GameObject item = MakeSprite("Item", 100f);
		MeshFilter filter = item.AddComponent<MeshFilter>();
		TextMesh text = item.AddComponent<TextMesh>();
		BoxCollider2D box = item.AddComponent<BoxCollider2D>();
		BoundsReader reader = item.AddComponent<BoundsReader>();
		int told = 0;
		reader.ChangedListener = changed => told++;
		item.SetActive(true);
		// Each entry changes a different input of the bounds: transform, camera aspect, sprite,
		// mesh, collider size and text.
		Action[] changes = {
			() => item.transform.position = new Vector3(2f, 0f, 0f),
			() => cam.aspect = 1f,
			() => item.GetComponent<SpriteRenderer>().sprite = null,
			() => filter.sharedMesh = new Mesh(),
			() => box.size = new Vector2(6f, 1f),
			() => text.text = "Hello"
		};
		foreach (Action change in changes) {
			// Reading first gives the reader a computed value that the change then invalidates.
			// The frame before counting keeps an earlier notice out of this step's tally.
			Bounds fetched = reader.ObjectBounds;
			Frames(1);
			int count = told;
			change();
			Frames(1);
			Assert.Equal(count + 1, told);
		}
		// The expected values match the moved position and the 6 by 1 collider set above.
		Near(2f, 0f, reader.ObjectBounds.center);
		Near(6f, 1f, reader.ObjectBounds.size);
	}

	[Fact]
	public void ResolvesAParentCameraFirstAndAgainAfterALayerChange() {
		Camera main = MakeCamera();
		// Mask 1 covers layer 0 only, and the other camera sees layer 8 only, so the layer alone
		// decides which camera draws the item.
		main.cullingMask = 1;
		GameObject otherObject = Make("Other camera");
		Camera other = otherObject.AddComponent<Camera>();
		other.cullingMask = 1 << 8;
		otherObject.SetActive(true);
		GameObject item = MakeSprite("Item", 100f);
		BoundsReader reader = item.AddComponent<BoundsReader>();
		item.SetActive(true);

		Assert.Same(main, reader.RenderingCamera);
		item.layer = 8;
		// The new camera is returned without a frame or an Invalidate call.
		Assert.Same(other, reader.RenderingCamera);
		// Both cameras now see layer 0, so only the parenting can make the other camera win over
		// the main one.
		other.cullingMask = 1 | (1 << 8);
		item.layer = 0;
		item.transform.parent = other.transform;
		Assert.Same(other, reader.RenderingCamera);
	}

	[Fact]
	public void WithoutACameraLogsAnErrorAndWithAPerspectiveOneThrows() {
		GameObject item = MakeSprite("Item", 100f);
		item.transform.position = new Vector3(1f, 1f, 0f);
		BoundsReader reader = item.AddComponent<BoundsReader>();
		item.SetActive(true);

		Near(1f, 1f, reader.ObjectBounds.size);
		// With no camera, the camera bounds collapse to zero size at the object's position.
		Near(1f, 1f, reader.CameraBounds.center);
		Near(0f, 0f, reader.CameraBounds.size);
		Assert.Contains("Item doesn't have rendering camera!", Log.ToString());

		MakeCamera(false);
		// Invalidate drops the earlier result, so the next read resolves the new perspective
		// camera and throws.
		reader.Invalidate();
		Assert.Throws<NotImplementedException>(() => reader.CameraBounds);
	}
}
