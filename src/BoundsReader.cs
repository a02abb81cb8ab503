using System;
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
/// <summary>
/// Base class for calculating the bounds/size of a GameObject.
/// </summary>
public class BoundsReader : MonoBehaviour {
	/// <summary>
	/// Event handler to use when something has caused the underlying bounds values to change.
	/// </summary>
	/// <param name="reader">Instance that had their bounds changed.</param>
	public delegate void ChangedHandler(BoundsReader reader);

	/// <summary>
	/// Event to fire (if not null) after a change has occurred to tell parties depend on this information to react.
	/// </summary>
	public ChangedHandler ChangedListener;

	/// <summary>
	/// Enable to make the behaviour continuously check whether the transform of the object (and camera) has changed.
	/// </summary>
	public bool checkTransform = true;
	/// <summary>
	/// Enable to make the behaviour continuously check whether the sprite value of a sprite renderer has changed.
	/// </summary>
	public bool checkSprite = true;
	/// <summary>
	/// Enable to make the behaviour continuously check whether a box collider 2D has changed.
	/// </summary>
	public bool checkBoxCollider = true;
	/// <summary>
	/// Enable to make the behaviour continuously check whether a mesh has changed.
	/// </summary>
	public bool checkMesh = true;
	/// <summary>
	/// Enable to make the behaviour continuously check whether a text mesh has changed.
	/// </summary>
	public bool checkText = true;

	/// <summary>
	/// EPSILON is compared against an angle in degrees, an aspect difference and a squared position
	/// distance, while SQR_EPSILON is compared against squared scale and box-collider differences.
	/// </summary>
	private const float EPSILON = 0.001f;
	private const float SQR_EPSILON = 0.00001f;
	/// <summary>
	/// Starts false, so the first read of ObjectBounds or CameraBounds always fetches fresh values.
	/// </summary>
	private bool m_isValid = false;

	private Bounds m_lastBounds;
	private Bounds m_lastCameraBounds;

	[SerializeField]
	private Camera m_camera;
	private SpriteRenderer m_spriteRenderer;
	private MeshFilter m_meshFilter;
	private TextMesh m_textMesh;
	private BoxCollider2D boxCollider;

	private Vector3 old_position;
	private Quaternion old_rotation;
	private Vector3 old_scale;
	private Vector2 oldBoxCenter;
	private Vector2 oldBoxSize;
	private float old_cameraAspect;
	private Sprite old_sprite;
	private Mesh old_mesh;
	private int old_layer;
	private string old_text;

	/// <summary>
	/// Camera representing the rendering camera used for this bounds/camera bounds calculation.
	/// </summary>
	public Camera RenderingCamera {
		get {
			// A layer change re-resolves the camera, because which camera renders the object can
			// depend on its layer.
			if (m_camera == null || old_layer != this.gameObject.layer) {
				old_layer = this.gameObject.layer;
				FetchRenderingCamera();
			}
			return m_camera;
		}
		set {
			// Assigning null does not clear the camera; it re-resolves the default one instead.
			if (value == null) {
				FetchRenderingCamera();
			} else {
				this.m_camera = value;
			}
		}
	}

	/// <summary>
	/// Bounds representing the size of the object.
	/// </summary>
	public Bounds ObjectBounds {
		get {
			// Bounds are computed lazily: Invalidate only clears the flag, and the next read
			// recomputes.
			if (!m_isValid) {
				FetchBounds();
			}
			return m_lastBounds;
		}
	}

	/// <summary>
	/// Camera bounds representing the size of the camera the object is placed into.
	/// </summary>
	public Bounds CameraBounds {
		get {
			if (!m_isValid) {
				FetchBounds();
			}
			return m_lastCameraBounds;
		}
	}

	void Awake() {
		m_spriteRenderer = this.GetComponent<SpriteRenderer>();
		m_meshFilter = this.GetComponent<MeshFilter>();
		m_textMesh = this.GetComponent<TextMesh>();
		boxCollider = this.GetComponent<BoxCollider2D>();
		old_layer = this.gameObject.layer;
	}

	void Update() {
		if (checkTransform) {
			// If position, scale, camera aspect or rotation (2D) has changed from stored values, set bounds as invalidated.
			Vector3 scaleDiff = (old_scale - this.transform.lossyScale);
			// Any single transform or camera-aspect change invalidates and returns, so the sprite,
			// mesh, collider and text checks are skipped for that frame.
			if (scaleDiff.sqrMagnitude > SQR_EPSILON
				|| Quaternion.Angle(old_rotation, this.transform.rotation) > EPSILON
				|| ((old_position - this.transform.position).sqrMagnitude > EPSILON)
				|| RenderingCamera == null
				|| Mathf.Abs(RenderingCamera.aspect - old_cameraAspect) > EPSILON
			) {
				Invalidate();
				return;
			}
		}
		// The sprite, mesh and text checks are in an else chain, so at most one of them
		// invalidates per frame; the collider check returns early before the text check.
		if (checkSprite && m_spriteRenderer != null && old_sprite != m_spriteRenderer.sprite) {
			// Has sprite changed.
			Invalidate();
		} else if (checkMesh && m_meshFilter != null && m_meshFilter.sharedMesh != old_mesh) {
			// Has mesh changed.
			Invalidate();
		} else {
			if (checkBoxCollider && boxCollider != null) {
				// Has box collider's center / size changed.
				Vector2 centerDiff = (oldBoxCenter - boxCollider.offset);
				if (centerDiff.sqrMagnitude > SQR_EPSILON || (oldBoxSize - boxCollider.size).sqrMagnitude > SQR_EPSILON) {
					Invalidate();
					return;
				}
			}
			if (checkText && m_textMesh != null && old_text != m_textMesh.text) {
				// Has text mesh's text changed.
				Invalidate();
			}
		}
	}

	void OnEnable() {
		// Invalidates on each enable, because the object may have moved or changed while it was
		// disabled.
		Invalidate();
	}

	/// <summary>
	/// Invalidate the current bounds of the element and notifies the registered changed listener.
	/// </summary>
	public void Invalidate() {
		// The listener is notified even when the bounds were already invalid, so listeners can
		// fire every frame while changes keep happening.
		if (m_isValid) {
			m_isValid = false;
		}
		NotifyChangingListeners();
	}

	/// <summary>
	/// Fetches bounds for the object in this reader.
	/// </summary>
	/// <returns>Bounds of the object.</returns>
	protected virtual Bounds GetBounds() {
		return this.gameObject.GetBounds(false, false);
	}

	/// <summary>
	/// Notifies all registered listeners for this reader (if any) about changes in its bounds.
	/// </summary>
	private void NotifyChangingListeners() {
		if (ChangedListener != null) {
			ChangedListener(this);
		}
	}

	/// <summary>
	/// Fetches bounds from object and camera.
	/// </summary>
	private void FetchBounds() {
		// The flag is set before the values are fetched, so a reentrant read during the fetch
		// returns the old cached values instead of recursing.
		m_isValid = true;
		m_lastBounds = this.GetBounds();
		// Camera bounds use this object's z, so they are comparable with the object bounds along
		// z.
		m_lastCameraBounds = this.GetCameraBounds();
		old_position = this.transform.position;
		old_scale = this.transform.lossyScale;
		old_cameraAspect = (RenderingCamera != null) ? RenderingCamera.aspect : 0f;
		old_rotation = this.transform.rotation;
		if (m_spriteRenderer != null) {
			old_sprite = m_spriteRenderer.sprite;
		}
		if (m_meshFilter != null) {
			old_mesh = m_meshFilter.sharedMesh;
		}
		if (m_textMesh != null) {
			old_text = m_textMesh.text;
		}
		if (boxCollider != null) {
			oldBoxCenter = boxCollider.offset;
			oldBoxSize = boxCollider.size;
		}
	}

	/// <summary>
	/// Fetches the bounds used by the object's rendering camera.
	/// </summary>
	/// <returns>Bounds used by the rendering camera.</returns>
	protected Bounds GetCameraBounds() {
		Camera cam = RenderingCamera;
		if (cam != null) {
			if (cam.orthographic) {
				// Example: orthographicSize 5 and aspect 16/9 give a size of about 17.78 by 10,
				// with zero depth.
				return new Bounds(
					new Vector3(
						cam.transform.position.x,
						cam.transform.position.y,
						this.transform.position.z
					),
					new Vector3(cam.orthographicSize * 2f * cam.aspect, cam.orthographicSize * 2f, 0f)
				);
			} else {
				throw new NotImplementedException("Camera " + cam.name + " is not orthographic");
			}
		} else {
			Debug.LogError(name + " doesn't have rendering camera!");
			return new Bounds(this.transform.position, Vector3.zero);
		}
	}

	/// <summary>
	/// Fetches rendering camera of the object (usually a parent camera).
	/// </summary>
	private void FetchRenderingCamera() {
		List<Camera> cams = gameObject.RenderingCameras(true);
		// The first camera from RenderingCameras wins; the main camera is only the fallback when
		// that list is empty.
		m_camera = (cams.Count > 0) ? cams[0] : Camera.main;
	}
}
