/*
 * Fits an orthographic camera to the screen and stores a scale factor and a half-height in static
 * fields that other UI code reads. Awake takes the Camera on this object if none is assigned and
 * runs AdjustViewPort once. UIAdapta later applies GetScaleValue to its own transform. The statics
 * keep the values from the most recent call, for every caller.
 */
using UnityEngine;

public class MyUICamera : MonoBehaviour {
    private static float _size = 568;
    private static float _scaleValue = 1;

    public Camera _camera;

    void Awake()
    {
        if(!_camera)
        {
            _camera = GetComponent<Camera>();
        }
        AdjustViewPort(_camera);
    }

    public static float GetScaleValue()
    {
        return _scaleValue;
    }

    public static float GetSize()
    {
        return _size;
    }

    public static void AdjustViewPort(Camera camera) {
        float ratio = (float)Screen.height / (float)Screen.width;

        float wideRatio = 1.775f + 0.05f;

        // Portrait ratios in (1.5, 1.825] cap the half-height at 568 and keep scale 1. For
        // example, 1080x1920 gives a ratio of about 1.78, normalSize about 568.9, capped to 568.
        if (ratio <= wideRatio && ratio > 1.5f) {
            // Half-height H*640/W*0.5 times 2 times the aspect W/H equals 640, so the visible
            // width is 640 units until the cap applies.
            float normalSize = Screen.height * 640 / (float)Screen.width * 0.5f;

            camera.orthographicSize = Mathf.Min(normalSize, 568);
            camera.aspect = (float)Screen.width / (float)Screen.height;
            camera.rect = new Rect(0, 0, 1, 1);

            _scaleValue = 1;
            _size = 568;
        } else {
            // Outside that range the half-height follows the screen with no cap, and the scale
            // grows in step. For example, 1125x2436 gives 2436*640/1125*0.5 ≈ 692.9, so
            // _scaleValue ≈ 1.22.
            float showSize = ((Screen.height * 640) / (float)Screen.width) * 0.5f;
            camera.orthographicSize = showSize;
            camera.aspect = (float)Screen.width / (float)Screen.height;
            camera.rect = new Rect(0, 0, 1, 1);

            _scaleValue = showSize / 568;
            _size = showSize;
        }
    }

  
}
