/*
 * At start, turns on one of two cameras by screen shape: the HD camera from a width-to-height
 * ratio of 1.6 up, otherwise the tablet camera.
 */
using UnityEngine;

public class CheckAspectRatio : MonoBehaviour {
	
	public GameObject CameraHD;
	public GameObject CameraTablet;
	private float aspectRatio;
	// Use this for initialization
	void Start () {
		// Casting to float keeps the fraction, so 1920x1080 gives about 1.78, which picks the HD
		// camera.
		aspectRatio = (float)Screen.width/ Screen.height;
		if (aspectRatio >= 1.6) {
			CameraHD.SetActive(true);
			CameraTablet.SetActive(false);
		}else{
			CameraHD.SetActive(false);
			CameraTablet.SetActive(true);		
		}
		
	}
}
