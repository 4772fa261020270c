using UnityEngine;

//This script rotates 3D Models on mouse drag
public class Rotate3DModel : MonoBehaviour {
	float rotSpeed = 5;
    void OnMouseDrag ()
    { 
        // This RotateAround overload takes radians; one unit of mouse X is 5 degrees.
        float xAxisRotation = Input.GetAxis("Mouse X") * rotSpeed * Mathf.Deg2Rad; 
        transform.RotateAround (Vector3.up, -xAxisRotation); 
    }

}
