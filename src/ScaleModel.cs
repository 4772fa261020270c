/*
 * Fits a model, its parent and a sibling background to the screen aspect once on wake, blending
 * each size and position between a tall-screen layout and a 16:9 one.
 */
using UnityEngine;

public class ScaleModel : MonoBehaviour {

    private RectTransform background; //parent's background

    private float newScale;
    private float newPosY;
    private float newScaleBgX;
    private float newScaleBgY;
    private float newParentY;

    void Awake()
    {
        // The background is the parent's first child, so that child must have a RectTransform.
        background = transform.parent.GetChild(0).GetComponent<RectTransform>();
        // This is 1 at 16:9, and Mathf.Lerp clamps to 0..1, so wider screens get the 16:9 values.
        // Example: portrait 9:16 gives about 0.316, so scale is 500 + (125 - 500) * 0.316 ≈ 381.
        float ratio = (float)Screen.width / (float)Screen.height / (16.0f / 9.0f);

        //Scaling the model
        newScale = Mathf.Lerp(500, 125, ratio);
        newPosY = Mathf.Lerp(0, -289, ratio);
        transform.localScale = new Vector3(newScale, newScale, newScale);

        //Scaling background
        newScaleBgX = Mathf.Lerp(1000, 675, ratio);
        newScaleBgY = Mathf.Lerp(2600, 675, ratio);

        //Repositioning the model
        Vector3 newPos = transform.localPosition;
        transform.localPosition = new Vector3(newPos.x, newPosY, newPos.z);

        background.sizeDelta = new Vector2(newScaleBgX, newScaleBgY);

        //Repsitioning model's parent
        newParentY = Mathf.Lerp(150, 340, ratio);
        newPos = transform.parent.localPosition;
        transform.parent.localPosition = new Vector3(newPos.x, newParentY, newPos.z);
    }
}
