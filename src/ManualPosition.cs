/*
 * Sets this element's Y position from the screen aspect ratio on Awake: 4:3 or narrower gives 485,
 * 16:9 or wider gives 373, with a linear blend between.
 */
using UnityEngine;

public class ManualPosition : MonoBehaviour {

	private RectTransform thisT;

    private float min = 4.0f / 3.0f;

    private float max = 16.0f / 9.0f;

	void Awake () {
        thisT = GetComponent<RectTransform>();
        float toCompare = (float)Screen.width / (float)Screen.height;
        // For a 3:2 screen, value is about 0.375, which gives a Y of about 443.
        float value = (toCompare - min) / (max - min);

        toCompare = Mathf.Clamp(toCompare, min, max);
        value = Mathf.Clamp01(value);

        float newPosY = Mathf.Lerp(485.0f, 373.0f, value);

        thisT.localPosition = new Vector3(thisT.localPosition.x, newPosY, thisT.localPosition.z);
    }
}
