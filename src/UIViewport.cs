using UnityEngine;

/// <summary>
/// Attaching this script to a camera lets you show its contents within the bounds of another object,
/// sharing the same space in 3D.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]

public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
    public float fullSize = 1f;
	
	Camera mCam;
	
	void Start ()
	{
        mCam = GetComponent<Camera>();

        if (sourceCamera == null)
        {
            sourceCamera = Camera.main;
        }
    }
	
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Viewport rect is in 0..1 screen fractions and starts from the bottom-right y,
			// because screen y grows upward. For example, tl (100,500) and br (300,200) on a
			// 1000x1000 screen give (0.1, 0.2, 0.2, 0.3).
			Rect rect = new Rect(
					tl.x / Screen.width,
					br.y / Screen.height,
					(br.x - tl.x) / Screen.width,
					(tl.y - br.y) / Screen.height);

            // Orthographic size scales with the rect height, so a viewport half the screen tall
            // gets half of fullSize.
            float size = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
	}
}
