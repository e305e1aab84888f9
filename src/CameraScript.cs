/*
 * Sizes the orthographic camera in Awake so that 1024 pixels span the screen width at 100 pixels
 * per unit, and raises the size further on screens wider than 4:3.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour 
{
	Camera cameraObject;

	void Awake ()
	{
		cameraObject = GetComponent<Camera> ();
		
		// Set a target 'width' for the orthographic camera...
		float targetWidth = 1024.0f;
		float targetHeight = 768.0f;
		
		float orthographicSize = ((targetWidth / Screen.width) * (Screen.height / 2.0f)) / 100.0f;
		
		float ratio = (1.0f * Screen.width / Screen.height);
		
		if (ratio > (targetWidth / targetHeight))
		{
			Debug.Log ("CHANGE ORTHO");
			// At 1920x1080, this turns 2.88 into 3.84.
			orthographicSize = (ratio / (targetWidth / targetHeight)) * orthographicSize;
		}

		cameraObject.orthographicSize = orthographicSize;
	}

	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
