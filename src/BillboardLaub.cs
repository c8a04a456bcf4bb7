/*
 * Turns the object each frame to face the main camera, turning only around the vertical axis, and
 * hides its renderer while it is behind the camera.
 */
using UnityEngine;

public class BillboardLaub : MonoBehaviour
{
	
	Transform mainCamTransform;
	Transform cachedTransform;

	void Start ()
	{
		mainCamTransform = Camera.main.transform;
		cachedTransform = transform;
	}

	void Update ()
	{
			Vector3 relative;
			
			Vector3 temp = mainCamTransform.InverseTransformPoint(cachedTransform.position);
		if(temp.z >= 0.0f){
			relative = mainCamTransform.position - cachedTransform.position; 
			relative.x = relative.z = 0.0f;
			// The target is the camera's x and z at the object's own height, so only yaw changes.
			cachedTransform.LookAt(mainCamTransform.position - relative);  
			GetComponent<Renderer>().enabled = true;
		}else {
			GetComponent<Renderer>().enabled = false;
		}
		
	}
}
