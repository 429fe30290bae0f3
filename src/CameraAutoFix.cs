/*
 * Fits the attached camera to the screen once, in Awake, against a fixed 1080 by 1920 design size
 * (aspect 0.5625). FixScreen reads the orientation and aspect, then takes the orthographic or the
 * perspective path. Both paths change the view only for narrower portrait screens, and both
 * rescale the optional background. The frustum helpers use the _camera cached by FixScreen, so
 * they work only after Awake.
 */
using UnityEngine;

public class CameraAutoFix : MonoBehaviour
{
	private float designOrthographicSize;

	private float designHeight;

	private float designWidth;

	private float designAspect;

	private Camera _camera;

	[SerializeField]
	private Transform background;

	public void Awake()
	{
        FixScreen();
    }

    private void FixScreen()
    {
        ScreenOrientation designAutoRotation = Screen.orientation;
        _camera = gameObject.GetComponent<Camera>();
        bool _cameraOrthographic = _camera.orthographic;
        // Float division, because an integer ratio of width over height would truncate to 0.
        float _aspect = (float)Screen.width / Screen.height;

        designHeight = 1920;
        designWidth = 1080;

        designAspect = designWidth / designHeight;

        if (_cameraOrthographic)
        {
            OrthographicFix(designAutoRotation, _aspect);
        }
        else
        {
            PerspectiveFix(designAutoRotation, _aspect);
        }
    }

    private void OrthographicFix(ScreenOrientation designAutoRotation, float aspect)
    {
        designOrthographicSize = 9.6f;
        float designAspectSize = designOrthographicSize * designAspect;

        switch (designAutoRotation)
        {
            case ScreenOrientation.Portrait:
                // For aspect 0.4615 (1080 by 2340), 9.6 × 0.5625 = 5.4 and 5.4 / 0.4615 ≈ 11.7,
                // which keeps the design width visible. An exactly equal aspect matches neither
                // branch and leaves the camera's own size.
                if (aspect < designAspect)
                {
                    _camera.orthographicSize = designAspectSize / aspect;
                }
                if (aspect > designAspect)
                {
                    _camera.orthographicSize = designOrthographicSize;
                }
                break;
            case ScreenOrientation.PortraitUpsideDown:
                break;
            case ScreenOrientation.LandscapeLeft:
                break;
            case ScreenOrientation.LandscapeRight:
                break;
            case ScreenOrientation.AutoRotation:
                break;
        }

        if (background)
        {
            Vector3 localScalek = background.localScale;

            // Scales x and y by the aspect ratio; z is kept.
            float scale = designAspect / aspect;

            // With aspect 0.4615 the factor is about 1.22. This runs for every orientation, not
            // only portrait.
            background.localScale = new Vector3(localScalek.x * scale, localScalek.y * scale, localScalek.z);
        }
    }

    private void PerspectiveFix(ScreenOrientation designAutoRotation, float aspect)
    {
        float designeFieldOfView = 10f;

        switch (designAutoRotation)
        {
            case ScreenOrientation.Portrait:
                if (aspect < designAspect)
                {
                    // Same example: 10 × 1.22 ≈ 12.2 degrees. In every other case the camera keeps
                    // its own field of view.
                    _camera.fieldOfView = designeFieldOfView * (designAspect / aspect);
                }
                break;
            case ScreenOrientation.PortraitUpsideDown:
                break;
            case ScreenOrientation.LandscapeLeft:
                break;
            case ScreenOrientation.LandscapeRight:
                break;
            case ScreenOrientation.AutoRotation:
                break;
        }

        if (background)
        {
            Vector3 localScalek = background.localScale;

            float scale = localScalek.x * (aspect / designAspect);

            // Uses whatever field of view the camera ends up with, divided by 10. The y scale is
            // also divided by the screen aspect.
            background.localScale = new Vector3(scale * (_camera.fieldOfView / designeFieldOfView), scale / aspect * (_camera.fieldOfView / designeFieldOfView), localScalek.z);
        }
    }

    public struct CamereArea
    {
        public float height;
        public float width;
        public override string ToString()
        {
            return "(height:" + height + ";width:" + width + ")";
        }
    }

    public CamereArea GetCameraAreaWithDistance(float distance)
    {
        // Half the vertical angle is used, so the height and width below are half extents of the
        // view at that distance.
        float angle_radian = _camera.fieldOfView * 0.5f * Mathf.Deg2Rad;

        float aspect = _camera.aspect;

        float height = distance * Mathf.Tan(angle_radian);
        float width = height * aspect;

        return new CamereArea() { height = height, width = width };
    }

    public Vector3 ConvertWordPositionToCameraPosition(Vector3 wordPosition, float aimZ)
    {
        // x and y are scaled by the ratio of the visible areas at aimZ and at the point's depth,
        // both measured from the camera. z is returned unchanged.
        CamereArea originArea = GetCameraAreaWithDistance(wordPosition.z - _camera.transform.position.z);
        CamereArea aimArea = GetCameraAreaWithDistance(aimZ - _camera.transform.position.z);

        float scaleHeight = aimArea.height / originArea.height;
        float scaleWidth = aimArea.width / originArea.width;
        return new Vector3(wordPosition.x * scaleWidth, wordPosition.y * scaleHeight, wordPosition.z);
    }
}
