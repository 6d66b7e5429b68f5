using UnityEngine;

/// <summary>
/// This unity script let's you make 3D objects appear to be the size of the screen, completely filling it.
/// It's most often used with 3D backgrounds or for making director logos appear larger than they really are.
/// If used on a camera, the camera will be forced to have an orthographic size that causes this script to fit
/// the specified top-left and bottom-right transforms, keeping proper resolution in mind.
/// </summary>

[AddComponentMenu("NGUI/UI/Viewport Camera"), ExecuteInEditMode, RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// The reference camera is used to sync pan and scale values.
	/// </summary>
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate()
	{
		if (topLeft != null && bottomRight != null)
		{
			// Both corners are projected through the source camera, so this viewport follows that
			// camera's pan and zoom rather than this camera's own.
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// The rect is in normalized viewport units: x and width come from the top-left corner,
			// y from the bottom edge. For example, corners at screen x 100 and 500 on an 800-wide
			// screen give x 0.125 and width 0.5.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			float height = fullSize * rect.height;

			// Assigning only on change avoids rewriting camera state every frame.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != height) mCam.orthographicSize = height;
		}
	}
}
