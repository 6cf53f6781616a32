/*
 * Moves the "banner" and "text" children once at start to a fixed height below this object, scaled
 * to the main camera's orthographic view.
 */
using UnityEngine;

public class positionMoving : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Camera cam = Camera.main;

		// orthographicSize is half the view height, so size 5 gives height 10.
		float screenHeight = 2*cam.orthographicSize;
		float screenWidth = 2*cam.orthographicSize*cam.aspect;

		Transform banner = transform.FindChild("banner");
		Transform text = transform.FindChild("text");

		// With height 10 the children sit 4.5 units below this object, keeping their x and z.
		banner.transform.position = new Vector3(banner.transform.position.x,transform.position.y - 
			                                    screenHeight*0.45f, banner.transform.position.z);
		text.transform.position = new Vector3(text.transform.position.x,transform.position.y - 
			screenHeight*0.45f, text.transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
