/*
 * In each late update, fits this camera's viewport to the screen area between two transforms as
 * seen by the source camera. Its orthographic size becomes fullSize times that area's height
 * fraction. For example, corners at (100, 500) and (300, 200) on a 1000 by 1000 screen give rect
 * (0.1, 0.2, 0.2, 0.3).
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft, bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 min = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 max = sourceCamera.WorldToScreenPoint(bottomRight.position);

			Rect rect = new Rect(min.x / Screen.width, max.y / Screen.height,
				(max.x - min.x) / Screen.width, (min.y - max.y) / Screen.height);

			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
