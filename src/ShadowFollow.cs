using UnityEngine;

public class ShadowFollow : MonoBehaviour {

	public GameObject GOtoFollow;
    Transform thisTransform;

	void Awake () {
        thisTransform = this.transform;
	}
	
	// Update is called once per frame
	void Update () {
        // Copies the full position every frame, height included; GOtoFollow must be assigned.
        thisTransform.position = GOtoFollow.transform.position;
	}
}
