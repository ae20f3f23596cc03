using UnityEngine;

public class Waypoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Waypoint meshes stay visible only in waypoint debug mode; a MeshRenderer is required.
		if (FenneVelGame.Instance.debugModeWaypoint == false) {
			GetComponent<MeshRenderer>().enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
