/*
 * Forces this RectTransform to a fixed size of 2650 by 1639 on wake.
 */
using UnityEngine;

public class ScreenSizes : MonoBehaviour {

	void Awake () {
        GetComponent<RectTransform>().sizeDelta = new Vector2(2650, 1639);
	}
}
