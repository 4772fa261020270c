/*
 * Each LateUpdate, eases this object toward the target's X and Z plus fixed offsets while keeping
 * its own height. It does nothing while no target is set.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	
	public Transform target;
    public float xOffset;
    public float zOffset;
	public float smoothTime = 0.3F;
	private Vector3 velocity = Vector3.zero;
	
	void LateUpdate () 
	{
		if(target)
		{
			Vector3 targetPosition = new Vector3(target.position.x + xOffset, this.transform.position.y, target.position.z + zOffset);
			transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, smoothTime);
		}
	}
}
