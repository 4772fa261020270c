/*
 * Scales the object from the screen aspect ratio and scrolls its material texture sideways over
 * time.
 */
using UnityEngine;

public class BackgroundScroll : MonoBehaviour
{
    private float max = 16.0f / 9.0f;
    private float min = 4.0f / 3.0f;
    private float newScaleX, newScaleY;
    private Transform background;
    public float scrollSpeed;
    public float newPosition;

    void Awake()
    {
        background = this.transform;

        float screenAspectRatio = (float)Screen.width / Screen.height;
        // Maps 4:3 to 0 and 16:9 to 1: a 16:10 screen (1.6) gives 0.6, so X is 0.348 and Y is
        // 0.19.
        float heightRatio = (screenAspectRatio - min) / (max - min);
        screenAspectRatio = Mathf.Clamp(screenAspectRatio, min, max);
        heightRatio = Mathf.Clamp(heightRatio, 0.0f, 1.0f);
        newScaleX = Mathf.Lerp(0.45f, 0.28f, heightRatio);
        newScaleY = Mathf.Lerp(0.25f, 0.15f, heightRatio);

        // newScaleX sets both x and y; newScaleY sets z.
        background.localScale = new Vector3(newScaleX, newScaleX, newScaleY);
    }

    void Update()
    {
        // Speed 0.1 at 12 s gives 1.2, wrapped to 0.2.
        float offset = Mathf.Repeat(Time.time * scrollSpeed, 1.0f);
        Vector2 newOffset = new Vector2(offset, 0.0f);

        // sharedMaterial changes every renderer that uses this material.
        GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_BaseTex", newOffset);
    }
}
