/*
 * Once at start, moves each listed object to the world point under its screen reference position,
 * as seen through this object's camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenFixPosition : MonoBehaviour {

    public List<GameObjectsToFix> gosToFix;
    public GameObject goTest;
    Camera cam;

	void Awake () {
        cam = GetComponent<Camera>();
	}

    void Start()
    {
        for (int i = 0; i < gosToFix.Count; i++)
        {
            // ScreenToWorldPoint reads refPos z as the distance in front of the camera.
            gosToFix[i].goToFix.transform.position = cam.ScreenToWorldPoint(gosToFix[i].refPos);
        }
    }
}

[System.Serializable]
public class GameObjectsToFix
{
    public GameObject goToFix;
    public Vector3 refPos;
}
