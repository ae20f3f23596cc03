/*
 * Opens the URL set in the inspector when the object gets an OnClick message.
 */
using UnityEngine;

public class FenneVelOpenUrl : MonoBehaviour {
	
	public string andoidURL;
	
	void Awake () {
	
	}
	
	void OnClick() {
		Application.OpenURL(andoidURL);
	}
}
