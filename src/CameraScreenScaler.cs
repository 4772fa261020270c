/*
 * Rescales the camera's field of view on enable so the view keeps the framing it had at 16:9.
 */
using UnityEngine;

public class CameraScreenScaler : MonoBehaviour
{
    Camera camera;
    float initialFov;
    public  float referenceAspect;
    public float finalFov;

    void Awake()
    {
        camera = GetComponent<Camera>();
        initialFov = camera.fieldOfView;
        referenceAspect = 16f/ 9f;
    }
    private void OnEnable()
    {
        // Example: 60 at a 4:3 screen gives 1.778 × 60 / 1.333 = 80.
        finalFov = referenceAspect * initialFov / camera.aspect;
        camera.fieldOfView = finalFov;
    }
}
